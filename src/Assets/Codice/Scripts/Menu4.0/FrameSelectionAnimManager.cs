/*
 * Drives how a menu frame looks as it gains or loses selection. Awake reads the highlight and
 * normal colors from the attached Button or Selectable. SetFrameState then swaps the light and
 * dark title texts and cross-fades the frame and auxiliary images between those two colors. While
 * the frame is selected, a coroutine re-applies the selected color to the frames every 0.6 seconds
 * until _bSelected turns false.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FrameSelectionAnimManager : MonoBehaviour
{
	public Text ButtonTitle;
	public Text ButtonTitleDark;
	public Text[] auxText;
	public Text[] auxTextDark;
	public Image[] frame;
	public Image[] auxImages;
	private bool _bSelected;
	private Button _bttn;
	private Selectable _select;
	private Color SelectedColor;
	private Color DeselectedColor;

	void Awake()
	{
		// Button derives from Selectable, so the Selectable branch below runs only when no Button
		// is attached; with neither component, both colors keep their default value.
		_bttn = GetComponent<Button>();
		_select = GetComponent<Selectable>();

		if(_bttn != null)
		{
			SelectedColor = _bttn.colors.highlightedColor;
			DeselectedColor = _bttn.colors.normalColor;
		}
		else if (_select != null)
		{
			SelectedColor = _select.colors.highlightedColor;
			DeselectedColor = _select.colors.normalColor;
		}

		// The frames and aux images start fading toward the selected color and the light title is
		// shown, so the frame begins in its selected look until SetFrameState(false) is called.
		if (frame.Length > 0) 
		{
			for (int i = 0; i < frame.Length; i++) {
				frame[i].CrossFadeColor(SelectedColor, 0.5f,false,false);
			}
		}
		if (ButtonTitle != null) 
		{
			ButtonTitle.gameObject.SetActive(true);
			ButtonTitleDark.gameObject.SetActive(false);
		}
		if (auxImages.Length > 0) 
		{
			for (int i = 0; i < auxImages.Length; i++) {
				auxImages[i].CrossFadeColor(SelectedColor, 0.5f,false,false);
			}
		}

	}

	public void SetFrameState(bool state)
	{
		
		_bSelected = state;

		if (_bSelected) 
		{
			if (ButtonTitle != null) {
				ButtonTitle.gameObject.SetActive (true);
				ButtonTitleDark.gameObject.SetActive (false);
			}
			if (auxText.Length > 0) {
				for (int i = 0; i < auxText.Length; i++) {
					// An aux text is switched only if its dark twin is currently shown, so auxText
					// and auxTextDark must be parallel arrays of at least the same length.
					if (auxTextDark [i].gameObject.activeSelf) {
						auxText [i].gameObject.SetActive (true);
						auxTextDark [i].gameObject.SetActive (false);
					}
				}
			}
			if (auxImages.Length > 0) {
				for (int i = 0; i < auxImages.Length; i++) {
					auxImages[i].CrossFadeColor(SelectedColor, 0.25f,false,false);
				}
			}
			if (frame.Length > 0) 
			{
				StartCoroutine (FrameColorAnim ());
			}
		} 
		else
		{
			if (ButtonTitle != null) {
				ButtonTitle.gameObject.SetActive (false);
				ButtonTitleDark.gameObject.SetActive (true);
			}
			if (auxText.Length > 0) {
				for (int i = 0; i < auxText.Length; i++) {
					if (auxText [i].gameObject.activeSelf) {
						auxTextDark [i].gameObject.SetActive (true);
						auxText [i].gameObject.SetActive (false);
					}
				}
			}
			if (auxImages.Length > 0) {
				for (int i = 0; i < auxImages.Length; i++) {
					auxImages[i].CrossFadeColor(DeselectedColor, 0.25f,false,false);
				}
			}
			if (frame.Length > 0) 
			{
				StopCoroutine (FrameColorAnim ());
			}
			for (int i = 0; i < frame.Length; i++) {
				frame[i].CrossFadeColor(DeselectedColor, 0.5f,false,false);
			}
		}
		
	}
	
	IEnumerator FrameColorAnim()
	{
		// _bSelected is tested only at the top of each round, so after deselection the loop can
		// still run one more 1.2-second round of waits before it ends.
		while (_bSelected) 
		{
			for (int i = 0; i < frame.Length; i++) {
				frame [i].CrossFadeColor (SelectedColor, 0.5f, false, false);
			}
			yield return new WaitForSeconds (0.6f);
			for (int i = 0; i < frame.Length; i++) {
				frame [i].CrossFadeColor (SelectedColor, 0.5f, false, false);
			}
			yield return new WaitForSeconds (0.6f);
		}
	}
}
