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

	// "Sí": el perfil vuelve al de un jugador nuevo y se guarda
	public void ResetGame()
	{
		CProfile.config = new CProfile.PROFILE_CONFIG();
		CProfileManager.profileManager.SaveProfile();

		GoBack();
	}
}
