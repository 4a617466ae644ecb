/// <summary>
/// Holds the game mode and the PlayerResult array of one match. It counts as multiplayer when there
/// is more than one entry, and getPlayer reads the array directly by index.
/// </summary>
public class MatchResult
{
    private PlayerResult[] players;
    private CGameManager.MODES mode;

    public MatchResult(CGameManager.MODES mode, PlayerResult[] players)
    {
        this.mode = mode;
        this.players = players;
    }

    public CGameManager.MODES getMode()
    {
        return mode;
    }

    public bool isMultiplayer()
    {
        return players.Length > 1;
    }

    public int getNumPlayers()
    {
        return players.Length;
    }

    public PlayerResult getPlayer(int playerIndex)
    {
        return players[playerIndex];
    }
}
