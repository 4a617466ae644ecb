/// <summary>
/// Holds one player's outcome of a match: a result state, a time, and counts of killed enemies,
/// picked crystals and picked flags. All are set once in the constructor and only read back through
/// getters.
/// </summary>
public class PlayerResult
{
    private PlayerResultState state;
    private float time;
    private int killedEnemies;
    private int pickedCrystals;
    private int pickedFlags;

    /// <summary>
    /// Values are stored exactly as given, with no range checks, so a negative time or count is
    /// kept as is.
    /// </summary>
    public PlayerResult(
        PlayerResultState state,
        float time,
        int amountOfKilledEnemies,
        int amountOfPickedCrystals,
        int amountOfPickedFlags)
    {
        this.state = state;
        this.time = time;
        killedEnemies = amountOfKilledEnemies;
        pickedCrystals = amountOfPickedCrystals;
        pickedFlags = amountOfPickedFlags;
    }

    public PlayerResultState getState()
    {
        return state;
    }

    public float getTime()
    {
        return time;
    }

    public int getKilledEnemies()
    {
        return killedEnemies;
    }

    public int getPickedCrystals()
    {
        return pickedCrystals;
    }

    public int getPickedFlags()
    {
        return pickedFlags;
    }

}
