/*
 * HUD marker that Show activates for Duration seconds; Update deactivates it once Time.time passes
 * the stored hide time.
 */
using UnityEngine;

public class ExclamationHud : MovableElementHUD
{
	public UISprite ExclamationSprite;

	private float _fHideTime;

	void Update()
	{
		if (Time.time > _fHideTime)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show(float Duration = 1.0f)
	{
		_fHideTime = Time.time + Duration;
		gameObject.SetActive(true);
	}

	protected override void SetVisibility(bool Visible)
	{
		ExclamationSprite.enabled = Visible;
	}
}
