/*
 * Sets the bar to the life ratio and hides it at zero.
 */
using UnityEngine;

public class LifeBarManager : MovableElementHUD
{
	public UIProgressBar LifeBar;

	public void Damage(float LifeRatio)
	{
		LifeBar.value = LifeRatio;
		gameObject.SetActive(LifeRatio > 0f);
	}
}
