/*
 * Keeps its GameObject across scene loads. In updateLeaderboards it submits the profile's best
 * points for the current world and level to the leaderboard of that world.
 */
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
		CProfile hProfile = CProfile.Instance;
		int iWorld = hProfile.getCurrentWorld();

		// Worlds are numbered from 1, so world 2 uses LeaderboardIds[1], and worlds outside 1 to 3
		// submit nothing.
		if (iWorld >= 1 && iWorld <= LeaderboardIds.Length)
		{
			Leaderboards_UM.Instance.CompareScores(LeaderboardIds[iWorld - 1], hProfile.getMaxPoints(iWorld, hProfile.getCurrentLevel()));
		}
	}

	private static readonly string[] LeaderboardIds = { "leaderboard_survival_graveyard", "leaderboard_survival_castle", "leaderboard_survival_forest" };
}
