/*
 * Volume option frame: player 0's horizontal axis steps the music or sound volume by a tenth, and
 * the bar shows the stored value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OptionsFrameVolume : OptionsFrameBase
{
	public bool Music;
	public Image VolumeBar;
	public BaseScreenManager ScreenManager;

	private bool _bAxisHeld;

	void Update()
	{
		float fAxis = ScreenManager.GetAxis(0, BaseScreenManager.AxisActions.Horizontal);
		// Only a fresh push counts: _bAxisHeld keeps the last frame's state, so holding the stick
		// changes the volume once, and only while DefaultSelection is selected.
		if (!_bAxisHeld && Mathf.Abs(fAxis) > 0.5f && EventSystem.current.currentSelectedGameObject == DefaultSelection)
		{
			ChangeVolume(fAxis > 0f ? 0.1f : -0.1f);
		}
		_bAxisHeld = Mathf.Abs(fAxis) > 0.5f;
	}

	public void ChangeVolume(float Step)
	{
		CProfile hProfile = CProfile.Instance;
		// Rounding to tenths keeps repeated steps exact, e.g. 0.7 + 0.1 gives 0.8; the setters
		// then clamp, so 1.0 + 0.1 stays 1.0.
		float fVolume = Mathf.RoundToInt(((Music ? hProfile.getMusicVol() : hProfile.getSoundVol()) + Step) * 10f) / 10f;

		if (Music)
		{
			hProfile.setMusicVol(fVolume);
			CGameManager.instanceSoundManager().SetMusicVolume(hProfile.getMusicVol());
		}
		else
		{
			hProfile.setSoundVol(fVolume);
		}
		InitializeValue();
	}

	public override void InitializeValue()
	{
		VolumeBar.fillAmount = Music ? CProfile.Instance.getMusicVol() : CProfile.Instance.getSoundVol();
	}
}
