/*
 * Turns device and touch input into per-player controllers. Four controllers are built over the
 * Rewired players 0–3. Start creates the touch-stick prefab, looks up its walk and shoot sticks
 * and its pause zone, and shows the cursor only if a configured player uses the mouse. Each frame
 * resets and updates every controller, then lets the touch sticks override controller 0 and lets
 * the pause zone open the pause screen. It also counts down a short timer that other code can read
 * and reset.
 */
using UnityEngine;
using System;
using Rewired;

public class CInputManager : MonoBehaviour
{
	/// <summary>
	/// Passed to each PlayerController when it is built, so a change after the controllers exist
	/// does not reach them.
	/// </summary>
	public float JoystickDeadZone = 0.30f;

	/// <summary>
	/// Stick indices passed to TouchController.GetStick.
	/// </summary>
	public const int STICKWALK = 0;
	public const int STICKSHOOT = 1;

	public GameObject StickVisible;
	private bool mouseEnabled;

	private PlayerController[] controllers;

	private GameObject _stick;
	private TouchController _stickComponent;
	[NonSerialized]
	public TouchStick stickWalk;
	[NonSerialized]
	public TouchStick stickShoot;
	[NonSerialized]
	public TouchZone PauseTouchZone;
	private PauseScreenManager PauseManager;

	private int KeyboardPlayerIndex;
	private CHero KeyboardPlayerHero;
	private Transform KeyboardPlayerHeroTransform;
	private Camera MainCamera;
	/// <summary>
	/// Counts down by the frame time every Update and is not clamped at zero; resetEscapeTime sets
	/// it back to 0.5 s.
	/// </summary>
	private float _fTimeNoEscape = 0.5f;
	private CProfile _hProfile;

	private void Awake ()
	{
		// Built in Awake so other components can get controllers in their own Start;
		// getPlayerController also builds them if it is called first.
		InitializeControllers ();
	}

	private void Start ()
	{
		_hProfile = CProfile.Instance;
		_stick = (GameObject)Instantiate (StickVisible);
		_stickComponent = _stick.GetComponent<TouchController> ();
		stickWalk = _stickComponent.GetStick (STICKWALK);
		stickShoot = _stickComponent.GetStick (STICKSHOOT);
		PauseTouchZone = _stickComponent.GetZone (1);
		// Paired with the removal in OnDestroy. A new Action made from the same target and method
		// counts as equal, so the removal works.
		_hProfile.OnAutoaimChange += new Action<bool> (_hProfile_OnAutoaimChange);
		setAutoShoot ();

		//inicializamos los controles
		for (int i = 0; i < controllers.Length; ++i) {
			// Both joysticks start disabled on every controller.
			controllers [i].setActiveLeftJoystick (false);
			controllers [i].setActiveRightJoystick (false);
		}

		//comprobamos si hay un jugador que esta usando el teclado y el raton
		KeyboardPlayerIndex = -1;
		for (int index = 0; index < CoreSingleton.instance.matchConfiguration.getNumPlayers (); ++index) {
			if (CoreSingleton.instance.matchConfiguration.getPlayerConfiguration (index).getIsMouseUsed()) {
				KeyboardPlayerIndex = index;
				KeyboardPlayerHero = CGameManager.instanceHeroManager ().getHero (index);
				KeyboardPlayerHeroTransform = KeyboardPlayerHero.transform;
				mouseEnabled = true;
				break;
			}
		}
		Cursor.visible = mouseEnabled;

		MainCamera = Camera.main;
	}

	private void OnDestroy ()
	{
		if (_hProfile != null) {
			_hProfile.OnAutoaimChange -= new Action<bool> (_hProfile_OnAutoaimChange);
		}
	}

	private void Update ()
	{
		_fTimeNoEscape -= Time.deltaTime;

		// Device input is read before the touch sticks are applied, so an active touch stick
		// overwrites controller 0's walk or shoot values for this frame.
		for (int i = 0; i < controllers.Length; ++i) {
			controllers [i].reset ();
			controllers [i].update ();
		}

		//aplicar los valores del joystick virtual
		if( stickWalk.Pressed() ){
			controllers[ 0 ].setWalkDirection( stickWalk.GetVec3d( true, 0.0f ) );
		}
		if( stickShoot.Pressed() ){
			controllers[ 0 ].setShootDirection( stickShoot.GetVec3d( true, 0.0f ) );
			controllers[ 0 ].setShootingState( true );
		}

		//aplicar el valor pulsador pausa
		if (PauseTouchZone.JustUniPressed ()) {
			// The pause screen is looked up from the level manager on the first press and cached;
			// pause opens for player 0.
			if(PauseManager == null) {
				PauseManager = CGameManager.instanceLevelManager().PauseHUD;
			}
			PauseManager.EnablePause (0);
		}
	}

	private Vector3 GetPointAtHeight (Ray ray, float height)
	{
		// Finds where the ray crosses the horizontal plane y = height. For example, origin y 10,
		// direction (0,-1,0) and height 0 give t = 10, a point at y 0. The ray must not be
		// horizontal.
		return ray.origin + (ray.origin.y - height) / -ray.direction.y * ray.direction;
	}

	private void _hProfile_OnAutoaimChange (bool Enabled)
	{
		setAutoShoot ();
	}

	/// <summary>
	/// Has no body, so the calls from Start and from auto-aim changes do nothing.
	/// </summary>
	public void setAutoShoot ()
	{
	}

	public void resetEscapeTime ()
	{
		_fTimeNoEscape = 0.5f;
	}

	public float getTimeNoEscape ()
	{
		return _fTimeNoEscape;
	}

	private void InitializeControllers ()
	{
		// Builds the four controllers only once; later calls reuse them.
		if (controllers == null) {
			controllers = new PlayerController[4];
			for (int i = 0; i < 4; ++i) {
				controllers [i] = new PlayerController (ReInput.players.GetPlayer (i), JoystickDeadZone);
			}
		}
	}

	/// <summary>
	/// Valid indices are 0–3, matching the four Rewired players.
	/// </summary>
	public PlayerController getPlayerController (int index)
	{
		InitializeControllers ();
		return controllers [index];
	}
}
