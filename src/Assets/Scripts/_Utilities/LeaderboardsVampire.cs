using UnityEngine;

public class LeaderboardsVampire : MonoBehaviour
{

	bool _bCreated = false;
	void Awake()
	{
		if (_bCreated)
			Destroy(this.gameObject);
		else
		{
			DontDestroyOnLoad(this.gameObject);
			_bCreated = true;
		}
	}

	public static void         conectar()
	{


	}

	public void                 abrirPuntuaciones()
	{


	}

	public static void gestionMarcadores( int puntuacion, int mundo )
	{

	}
	
	public static int getHighestScore(int world)
	{
		return 0;
	}
	public static int getPlayerHighestScore(int world)
	{
		return 0;
	}
	public static void updateLeaderboards()
	{

	}
}
