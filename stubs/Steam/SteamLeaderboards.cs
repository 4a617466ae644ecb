// Stands in for the Steam leaderboard wrapper (SteamLeaderboards): src only names its UserLeaderboardInfo type
// (ScoreScreenMobile's two unsubscribed handlers), so only the entry type is here.
public class SteamLeaderboards
{
    public class UserLeaderboardInfo
    {
    }
}
