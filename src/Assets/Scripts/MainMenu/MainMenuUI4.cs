/*
 * Title menu that steps through a sequence of panels with cross-fades. Awake hides the menu frame
 * and every panel graphic by zeroing alpha, and deactivates all panels but the first. Start fades
 * the title in and starts a looping blink of the instruction text. Submit and Cancel in Update
 * call SetCurrentPanel, which starts the fade coroutine and moves _iCurrentPanel. _bChangingPanels
 * blocks further presses until that coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;

public class MainMenuUI4 : MonoBehaviour
{
	public Graphic TitleLogoGO;
	public GameObject InstructionText;
	public GameObject MenuFrame;
	
	private Graphic InstTextGraph;
 	private Text InsText;
	
	[Header("UI PANELS")]
	public GameObject[] Panels;
	private int _iCurrentPanel;
	
	/// <summary>
	/// True while a panel cross-fade runs; Update sets it and only the end of ChangePanelCrossFade
	/// clears it.
	/// </summary>
	private bool _bChangingPanels;
	
	/// <summary>
	/// Lets changeText pause the blink loop in TextTilt while it swaps the instruction text.
	/// </summary>
	private bool _bTextTilting = true;

	[Header("TEXTS GO")]
	public Text ArcadeText;
	public Text SurvivalText;
	public Text CoopText;
	public Text MultiText;
	
	void Awake()
	{
		//Alpha Setting to 0
		Graphic[] menuframeGraphics = MenuFrame.GetComponentsInChildren<Graphic>();
		for(int i=0 ; i<menuframeGraphics.Length ; i++)
		{
			menuframeGraphics[i].canvasRenderer.SetAlpha(0f);
		}
		
		for(int i=0 ; i < Panels.Length ; i++)
		{
			Graphic[] graphics = Panels[i].GetComponentsInChildren<Graphic>();
			for(int j=0 ; j < graphics.Length ; j++)
			{
				graphics[j].canvasRenderer.SetAlpha(0f);
			}
		}
		for(int i = 1 ; i < Panels.Length ; i++)
		{
			Panels[i].SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start()
	{
		_iCurrentPanel = 0;
		_bChangingPanels = false;

		TitleLogoGO.canvasRenderer.SetAlpha(0f);
		
		InstTextGraph = InstructionText.GetComponent<Graphic>();
		InsText = InstructionText.GetComponent<Text>();
		
		InsText.text = CLocalization.GetText("MenuInput.Press") + " A " + CLocalization.GetText("MenuInput.Start"); 

		InstTextGraph.canvasRenderer.SetAlpha(0f);
		
		StartCoroutine(TitleFadeIn(0.5f));
		StartCoroutine(TextTilt());

		ArcadeText.text = CLocalization.GetText("game_modes.mode01");
		SurvivalText.text = CLocalization.GetText ("game_modes.mode02");
		CoopText.text = CLocalization.GetText ("game_modes.mode04");
		MultiText.text = CLocalization.GetText ("game_modes.mode03");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetButtonDown("Submit") && !_bChangingPanels )
		{
			// Submit advances only while a later panel exists; the Cancel check below needs an
			// index above 1, so panel 1 never returns to panel 0.
			if(_iCurrentPanel < Panels.Length - 1)
			{
				SetCurrentPanel(_iCurrentPanel);
				_bChangingPanels = true;
			}
		}
		
		if(Input.GetButtonDown("Cancel") && !_bChangingPanels)
		{
			if(_iCurrentPanel > 1)
			{
				SetCurrentPanel(_iCurrentPanel,true);
				_bChangingPanels = true;
			}
		}
	}
	
	IEnumerator TitleFadeIn(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		TitleLogoGO.CrossFadeAlpha(1f,2f,false);
	}
	
	IEnumerator TextTilt()
	{
		yield return new WaitForSeconds(1.5f);
		
		// Each blink cycle fades in over 0.25 s, holds 1.5 s, fades out and waits 0.25 s, about
		// 1.75 s in all; while paused, the loop just yields each frame.
		while(true)
		{
			if(!_bTextTilting)
			{
				yield return null;
				continue;
			}
			InstTextGraph.CrossFadeAlpha(1f,0.25f,false);
			yield return new WaitForSeconds(1.5f);
			InstTextGraph.CrossFadeAlpha(0f,0.25f,false);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	IEnumerator ChangePanelCrossFade(int currentPanel, int nextPanel)
	{
		Graphic[] currentGraphics = Panels[currentPanel].GetComponentsInChildren<Graphic>();
		for(int i=0 ; i < currentGraphics.Length ; i++)
		{
			currentGraphics[i].CrossFadeAlpha(0f,0.5f,false);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Panels[currentPanel].SetActive(false);
		Panels[nextPanel].SetActive(true);
		
		Graphic[] nextGraphics = Panels[nextPanel].GetComponentsInChildren<Graphic>();
		for(int i=0 ; i < nextGraphics.Length ; i++)
		{
			// Alpha is set to 0 first so the fade-in always starts from invisible.
			nextGraphics[i].canvasRenderer.SetAlpha(0f);
			nextGraphics[i].CrossFadeAlpha(1f,0.5f,false);
		}
		
		// Leaving panel 0 is when the menu frame, hidden since Awake, is activated and faded in.
		if(currentPanel == 0)
		{
			MenuFrame.SetActive(true);
			Graphic[] MenuFrameGraphics = MenuFrame.GetComponentsInChildren<Graphic>();
			for(int i=0 ; i < MenuFrameGraphics.Length ; i++)
			{
				MenuFrameGraphics[i].CrossFadeAlpha(1f,0.5f,false);
			}
		}
		
		_bChangingPanels = false;
	}
	
	IEnumerator changeText(string text)
	{
		_bTextTilting = false;
		InstTextGraph.CrossFadeAlpha(0f,0.5f,false);
		
		yield return new WaitForSeconds(0.5f);
		
		InsText.text = text;
		
		_bTextTilting = true;
	}
	
	void SetCurrentPanel(int Panel, bool back = false)
	{
		// The case is the panel being left: 0 also swaps the instruction text and moves to 1, 1
		// moves to 2, and 2 moves to 1 or 3 depending on back. The index then changes by one.
		// Example: Cancel at 2 fades panel 2 out, fades panel 1 in, and sets _iCurrentPanel to 1.
		switch (Panel) 
		{
			case 0:
				StartCoroutine(changeText(CLocalization.GetText("MenuInput.Press") + " A " + CLocalization.GetText("MenuInput.Select") + "\n" +
										  CLocalization.GetText("MenuInput.Press") + " Y " + CLocalization.GetText("MenuInput.Options")));
				StartCoroutine(ChangePanelCrossFade(_iCurrentPanel,_iCurrentPanel + 1));
				break;
			case 1:
				StartCoroutine(ChangePanelCrossFade(_iCurrentPanel,_iCurrentPanel + 1));
				break;
			case 2:
				StartCoroutine(ChangePanelCrossFade(_iCurrentPanel, back ? _iCurrentPanel - 1 : _iCurrentPanel + 1));
				break;
			default:
				break;
		}
		
		if(back)
		{
			_iCurrentPanel--;
		}
		else
		{
			_iCurrentPanel++;
		}
	}
}
