/*
 * Describes one match: its mode, the players' configurations and an initial total time. It also
 * answers rule questions by mode: friendly fire, crystal, flag and enemy respawning, which HUD
 * parts to show, revival and forced respawn. The rule methods compare the stored mode case by case
 * and return a default for any mode not named, so a new mode silently gets those defaults.
 * Multiplayer is worked out from the player array length, not stored.
 */
using UnityEngine;

/// <summary>
/// It has match configuration: game mode, initial match time, players number,  their types and their colors.
/// </summary>
public class MatchConfiguration
{
    /// <summary>
    /// It also has player configurations: player type and player color.
    /// For multiplayer local modes (0-4 players), the activated heroes with their respective colors are set here.
    /// For both single and multiplayer modes, the respective controller and their team are stored here.
    /// </summary>
    PlayerConfiguration[] players;
    CGameManager.MODES mode;
    float initialTotalTime;

    /// <summary>
    /// Set to 10 in the constructor and read only through getTimeToWaitUntilAutomaticRespawn; no
    /// constructor argument sets it.
    /// </summary>
    float timeToWaitBeforeAutomaticRespawn;
    /// <summary>
    /// Starts at 3 and is the only public field, so it is the only value other code can change
    /// after construction.
    /// </summary>
    public float currentSurvivalFactorForEnemies;

	public MatchConfiguration (CGameManager.MODES mode, PlayerConfiguration[] players, float initialTotalTime)
    {
        this.mode = mode;
        // The array is kept by reference, so later changes the caller makes to it change this
        // configuration too.
        this.players = players;
        this.initialTotalTime = initialTotalTime;
        this.currentSurvivalFactorForEnemies = 3;
        this.timeToWaitBeforeAutomaticRespawn = 10;
    }

    public CGameManager.MODES getMode()
    {
        return this.mode;
    }
    
    /// <summary>
    /// True for two or more players; a one-player or empty array gives false.
    /// </summary>
    public bool isMultiplayer()
    {
        return this.getNumPlayers() > 1;
    }
    
    public int getNumPlayers()
    {
        return this.players.Length;
    }
    
    /// <summary>
    /// There is no bounds check, so valid indexes run from 0 to getNumPlayers() - 1.
    /// </summary>
    public PlayerConfiguration getPlayerConfiguration
        (int playerIndex)
    {
        return (this.players [playerIndex]);
    }
    
    /// <summary>
    /// True for deathmatch, versus, crystal attack and flag capture; arcade, survival and kill
    /// enemies return false. The weapon manager passes this result to each weapon it creates.
    /// </summary>
    public bool canHurtAnotherHeroes()
    {
        if (this.mode == CGameManager.MODES.MODE_DEATHMATCH) {
            return true;
        }
        
        if (this.mode == CGameManager.MODES.MODE_VERSUS) {
            return true;
        }
        
        if (this.mode == CGameManager.MODES.MODE_CRYSTAL_ATTACK) {
            return true;
        }
        
        if (this.mode == CGameManager.MODES.MODE_FLAG_CAPTURE) {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Every mode not listed as false returns true, so crystals respawn in arcade, survival and
    /// crystal attack.
    /// </summary>
    public bool canRespawnCrystals()
    {
        if (this.mode == CGameManager.MODES.MODE_DEATHMATCH) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_VERSUS) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_FLAG_CAPTURE) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_KILL_ENEMIES) {
            return false;
        }
        
        return true;
    }
    
    public bool canRespawnFlags()
    {
        if (this.mode == CGameManager.MODES.MODE_FLAG_CAPTURE) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true for every mode.
    /// </summary>
    public bool canRespawnEnemies()
    {
		return true;
    }
    
    /// <summary>
    /// Survival hides the enemies HUD only with two or more players: one-player survival returns
    /// true, four-player survival returns false.
    /// </summary>
    public bool IsEnemiesHUDNeeded()
    {
        if (this.mode == CGameManager.MODES.MODE_SURVIVAL_SP
            && this.isMultiplayer()) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_CRYSTAL_ATTACK) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_FLAG_CAPTURE) {
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// The crystals HUD shows for arcade, one-player survival, crystal attack and flag capture; it
    /// is hidden for multiplayer survival, deathmatch, versus and kill enemies.
    /// </summary>
    public bool IsCrystalsHUDNeeded()
    {
        if (this.mode == CGameManager.MODES.MODE_SURVIVAL_SP
            && this.isMultiplayer()) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_DEATHMATCH) {
            return false;
        }
        
        if (this.mode == CGameManager.MODES.MODE_VERSUS) {
            return false;
        }

        if (this.mode == CGameManager.MODES.MODE_KILL_ENEMIES) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only arcade and versus allow players to be revived.
    /// </summary>
    public bool CanRevivePlayers()
    {
        if (mode == CGameManager.MODES.MODE_ARCADE)
        {
            return true;
        }
        else if (mode == CGameManager.MODES.MODE_VERSUS)
        {
            return true;
        }
        else
        {
            return false;
        }



    }

    public float getInitialTotalTime()
    {
        return initialTotalTime;
    }

    public float getTimeToWaitUntilAutomaticRespawn()
    {
        return timeToWaitBeforeAutomaticRespawn;
    }
    /// <summary>
    /// Crystal attack, flag capture and kill enemies force a respawn; these are the same three
    /// modes that CoreSingleton's factories give a non-zero initial time.
    /// </summary>
    public bool mustRespawnAfterDeath()
    {
        if (mode == CGameManager.MODES.MODE_CRYSTAL_ATTACK)
        {
            return true;
        }
        else if (mode == CGameManager.MODES.MODE_FLAG_CAPTURE)
        {
            return true;
        }
        else if (mode == CGameManager.MODES.MODE_KILL_ENEMIES)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
