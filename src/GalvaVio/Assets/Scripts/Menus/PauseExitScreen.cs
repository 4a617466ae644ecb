using UnityEngine;

// Pantalla "¿Salir al menú?" del menú de pausa y de la pantalla de puntuación
public class PauseExitScreen : PauseScreen
{
	public GameObject NoButton;

	public void SetExitScreen()
	{
		bHasPreviousScreen = true;

		if (NoButton != null)
		{
			SetDefaultSelection(NoButton);
		}
	}

	public void Exit()
	{
		PauseScrManager.Exit();
	}
}
