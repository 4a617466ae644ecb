/// <summary>
/// A player's match outcome, either winner or loser.
/// </summary>
public enum PlayerResultState
{
    WINNER,
    LOSER
}
