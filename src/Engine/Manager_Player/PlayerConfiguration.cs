/*
 * Holds one player's setup for a match: hero type, color, team, controller index and whether mouse
 * input is used. The values are set by a constructor and read back through getters;
 * MatchConfiguration keeps an array of these, and CoreSingleton's factory methods build them.
 */
using UnityEngine;

/// <summary>
/// Player configuration to start a match: player type, color, list position, team and controller.
/// </summary>
public class PlayerConfiguration
{
    CHeroManager.HERO_COLORS color;
    CHeroManager.HERO_TYPES type;
    int team;
    int controllerIndex;
    bool useMouse;

	/// <summary>
	/// This four-argument form sets useMouse to true, so a caller that leaves out the last argument
	/// gets mouse input turned on.
	/// </summary>
	public PlayerConfiguration (CHeroManager.HERO_TYPES type, CHeroManager.HERO_COLORS color, int team, int controllerIndex)
    {
        this.type = type;
        this.color = color;
        this.team = team;
        this.controllerIndex = controllerIndex;
        this.useMouse = true;
    }

	public PlayerConfiguration (CHeroManager.HERO_TYPES type, CHeroManager.HERO_COLORS color, int team, int controllerIndex, bool useMouse)
    {
        this.type = type;
        this.color = color;
        this.team = team;
        this.controllerIndex = controllerIndex;
        this.useMouse = useMouse;
    }

    public CHeroManager.HERO_TYPES getType()
    {
        return this.type;
    }

    public CHeroManager.HERO_COLORS getColor()
    {
        return this.color;
    }

    public int getTeam()
    {
        return this.team;
    }

    public int getControllerIndex()
    {
        return this.controllerIndex;
    }

    public bool getIsMouseUsed()
    {
        return this.useMouse;
    }
}
