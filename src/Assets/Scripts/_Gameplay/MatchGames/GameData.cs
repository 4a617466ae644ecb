public class GameData
{
	// Teams as CHero.getTeam() gives them (CoreSingleton.createVersusMatch puts players in teams 0 and 1)
	public class Team
	{
		public const int TEAM_NONE = -1;
		public const int TEAM_1 = 0;
		public const int TEAM_2 = 1;
	}
}
