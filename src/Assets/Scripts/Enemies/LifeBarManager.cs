using UnityEngine;

// Barra de vida que sigue a un enemigo o a una bandera; se ve al recibir daño
public class LifeBarManager : MovableElementHUD
{
	public UIProgressBar LifeBar;

	public void Damage(float LifeRatio)
	{
		LifeBar.value = LifeRatio;
		gameObject.SetActive(LifeRatio > 0f);
	}
}
