using UnityEngine;

public class ResetGameScreen : MenuScreen
{
	[Header("Reset Game Screen")]
	public GameObject NoButton;

	// Se abre siempre con el "No" seleccionado
	public void ResetScreen()
	{
		SetDefaultSelection(NoButton);
	}
}
