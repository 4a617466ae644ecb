/*
 * Runs story levels as a state machine that moves through spawn, intro, game, mission complete,
 * level complete and game over. It spawns each configured hero hidden and places a bat object on
 * it. The intro timer plays particles at the bats and then hands control to the heroes. During
 * play, a countdown runs while the current mission's crystal and enemy targets are checked against
 * hero 0. Each finished mission resets those counters for the next one. Level 9 skips the bats,
 * shows a boss crystal label and never completes a mission from _updateGame.
 */
using UnityEngine;
using System.Collections;

public class CHistoryLevelManager : CLevelManager {
	/// <summary>
	/// Length of the intro in seconds; _fTimeIntro starts at this value and is reduced every intro
	/// update.
	/// </summary>
	public const float TIME_INTRO = 5.0f;
    /// <summary>
    /// Stays null until the first spawn update fills it, so null marks that first pass in
    /// _updateSpawnHero.
    /// </summary>
    protected CHero[] heroes;
    /// <summary>
    /// Set once hero 0 reaches the current mission's target. In _updateCompleteMission it is
    /// cleared only when the next target is positive, so a target of 0 counts as met at once.
    /// </summary>
    protected bool _bScoreComplete;
    protected bool _bEnemyComplete;

    /// <summary>
    /// Lets the switch from intro to game happen only once, after the intro time runs out.
    /// </summary>
    bool bEnterGame = true;
    float _fTimeIntro = TIME_INTRO;
    /// <summary>
    /// Lets the bat impact particles and WaitALittle run only once per intro.
    /// </summary>
    bool bDoOnce = true;

    /// <summary>
    /// Lets the hurry warning show only once; _updateCompleteMission arms it again for the next
    /// mission.
    /// </summary>
    bool _bOncePerGame = true;

    public void OnGUI()
    {
    }

    protected override void _updateSpawnHero()
    {
        // The first call spawns the heroes; later calls wait until each hero reports that it has
        // spawned.
        if (heroes == null)
        {
            int numHeroes = CoreSingleton.instance.matchConfiguration.getNumPlayers();
            _heroManager.clearRespawnsZones();
            heroes = new CHero[numHeroes];
            for (int playerIndex = 0; playerIndex < numHeroes; playerIndex++)
            {
                heroes[playerIndex] = _heroManager.spawnHeroSinglePlayer();
				// Heroes stay invisible while spawning; the else branch turns rendering back on
				// once isSpawned is true.
				heroes [playerIndex].setHeroRender (false);
            }
            _heroManager.clearRespawnsZones();
            _goCamera.GetComponent<CSinglePlayerCamera>().setTargets(heroes);

				// At level 9 no bats are placed and the HUD switches to the boss crystal label.
				if(iLevel!=9) {
					for(int playerIndex = 0; playerIndex < numHeroes; playerIndex++)
					{
						_goBat[playerIndex].transform.position = heroes[playerIndex].gameObject.transform.position;
						_goBat[playerIndex].SetActive(true);
					}
				} else {
						_hHud.setBossCrystalLabel();
				}
		}
        else
        {
            for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++)
            {
                if (heroes[playerIndex].isSpawned())
                {
                    // Each spawned hero is blocked here; at levels other than 9 it is also made
                    // inactive but visible until the intro releases it.
                    heroes[playerIndex].setBlocked(true);
						if(iLevel!=9) { // Historia normal
							heroes [playerIndex].setActiveHero (false);
							heroes [playerIndex].setHeroRender (true);
						// Only player 0's spawn moves the level into the intro. At level 9 this
						// branch is skipped, so this method never changes state there.
						if (playerIndex == 0) {
                        setState(STATES.STATE_INTRO);
						}
						}
                }
            }
        }
    }

    protected override void _updateIntro()
    {
        // While time remains, nothing happens until player 0's bat animation stops; then one
        // particle burst plays and WaitALittle is started.
        _fTimeIntro -= Time.deltaTime;
        if (_fTimeIntro > 0.0f)
        {
			if (iLevel != 9) { // Historia Normal
				if (bDoOnce == true && !_animBat [0].IsPlaying (_sAnimToPlay)) {

					for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers (); playerIndex++) {
						// Each burst is placed at its bat, moved 0.5 units toward negative z.
						Vector3 posParticleImpact = new Vector3 (_goBat [playerIndex].transform.position.x, _goBat [playerIndex].transform.position.y, _goBat [playerIndex].transform.position.z - 0.5f);
						CUtil.playParticles (_goBatparticles [playerIndex], posParticleImpact);
					}
					// Started by name; about 0.25 s later it hides the bats and activates the
					// heroes, before the intro time ends.
					StartCoroutine ("WaitALittle");
					bDoOnce = false;
				}
			}
        }
        else if (bEnterGame)
        {
				// When the intro time runs out, bats are hidden and heroes activated again; at
				// level 9 this is the only place the heroes become active.
				for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++) {
						_goBat [playerIndex].SetActive (false);
						heroes [playerIndex].setActiveHero (true);
				}
        setState(STATES.STATE_GAME);
        bEnterGame = false;
		}
    }
    
    protected override void _updateGame()
	{
		// The clock runs while either target is unmet, and always at level 9. Once both are met on
		// other levels, the clock stops and the heroes are marked wave-completed.
		if (!_bScoreComplete || !_bEnemyComplete || iLevel == 9) {
	        setCurrentTime(_fCurrentTime - Time.deltaTime);
		    for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++)
	        {
	            heroes[playerIndex].isWaveCompleted = false;
	        }
		} else if (goProfile.getCurrentLevel() != 9) {
			for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++) {
						heroes [playerIndex].isWaveCompleted = true;
					}
		}
        // The HUD shows whole seconds, cut down rather than rounded: 19.7 shows as 19.
        _hHud.showTime((int)_fCurrentTime);
		// The first update under 20 seconds uses up the one-time flag; the hurry coroutine runs
		// only if a target is still unmet.
		if (_fCurrentTime < 20 && _bOncePerGame == true)
        {
            _bOncePerGame = false;
			if (!_bScoreComplete || !_bEnemyComplete) {
							StartCoroutine(_hHud.metodoHurry());
			}
        }

        //Time UP!?
        if (_fCurrentTime < 0.0f){
            // On timeout every spawned hero dies, _bTimeOut is set and the return skips the target
            // checks for this frame.
            for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++)
            {
                heroes[playerIndex].die();
            }
            _bTimeOut = true;
            setState(STATES.STATE_GAMEOVER);
            return;
        }

        //No heroes!?
        int numHeroesAlive = 0;
        // Counts living heroes over the configured player count; with none alive the level goes to
        // game over.
        for (int playerIndex = 0; playerIndex < CoreSingleton.instance.matchConfiguration.getNumPlayers(); playerIndex++)
        {
            if (heroes[playerIndex].isAlive())
            {
                numHeroesAlive += 1;
            }
        }
        if (numHeroesAlive == 0)
        {
            setState(STATES.STATE_GAMEOVER);
            return;
        }

        //Have we got enough crystals already!?
		if (!_bScoreComplete && heroes[0].getPickedCrystals() >= _levelConf.iTargetScore[_iCurrentMission])
	    {
	        // Only hero 0's count is checked. For example, a target of 30 with 30 crystals picked
	        // sets the flag. The HUD notice plays only for a positive target.
	        _bScoreComplete = true;
			if (_levelConf.iTargetScore[_iCurrentMission] > 0) {
							StartCoroutine(_hHud.metodoCrystalObtained());
			}
        }

        //Killed all enemies!?
		if (!_bEnemyComplete && heroes[0].getKilledEnemies () >= _levelConf.iTargetEnemies [_iCurrentMission])
	    {
	        // Same rule for enemies: a target of 0 is met silently on the first check.
	        _bEnemyComplete = true; 
			if (_levelConf.iTargetEnemies[_iCurrentMission] > 0 ) {
							StartCoroutine(_hHud.metodoEnemiesKilled());
			}
        }

		// Outside level 9, the mission completes only when both targets are met and the HUD
		// notices have finished. Hero 0's velocity is zeroed and the state changes before the HUD
		// and victory music coroutines start.
		if(iLevel != 9) {	//no es el nivel de la Historia final de juego
		if (_bScoreComplete && _bEnemyComplete && _hHud.CartelsFinished()) {
			_heroManager.getHero(0).GetComponent<Rigidbody>().velocity = Vector3.zero;
			setState(STATES.STATE_COMPLETE_MISSION);
			// At or past the last mission the level-complete message plays; otherwise the
			// wave-complete message plays.
			if(_iCurrentMission >= _levelConf.iNumMissions){
				StartCoroutine (_hHud.metodoLevelComplete ());
			} else {
				StartCoroutine (_hHud.waveComplete ());
						}
                StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_VICTORY, transform.position, goProfile.getMusicVol()));
            }
		} 
    }
    protected override void _updateGameOver()
    {
        // Called every update while in this state; it only clears the level through
        // dissapearAndKillAll.
        dissapearAndKillAll();
    }
    protected override void _updateCompleteLevel()
    {
        dissapearAndKillAll();
    }
    protected override void _updateCompleteMission()
    {
        dissapearAndKillAll();
		// After the last mission the level completes. Otherwise nothing happens until
		// _bWaveFinished is true; then counters reset, the hurry warning is armed again,
		// resetMission runs and play resumes.
		if (_iCurrentMission >= _levelConf.iNumMissions)
	    {
	        setState(STATES.STATE_COMPLETE_LEVEL);
	    }
	    else if (_bWaveFinished)
	    {
	        _bWaveFinished = false;
	        _bOncePerGame = true;
	        for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++)
	        {
	            heroes[playerIndex].setKilledEnemies(0);
				heroes[playerIndex].setPickedCrystals(0);
            }
	        resetMission();
			// A flag is cleared only for a positive target, so a mission with target 0 keeps that
			// goal already met.
			if (_levelConf.iTargetScore [_iCurrentMission] > 0) {
						_bScoreComplete = false;
			}
			if (_levelConf.iTargetEnemies [_iCurrentMission] > 0) {
						_bEnemyComplete = false;
			}
	        setState(STATES.STATE_GAME);
	    }
    }
    /// <summary>
    /// Overrides with an empty body, so no per-frame hero update from the base class runs in story
    /// levels.
    /// </summary>
    protected override void updateHeroes()
    {
    }
	/// <summary>
	/// Blocks or unblocks each spawned hero, using the same index range as the rest of this class.
	/// </summary>
	public override void _blokedHeroes(bool bBlocked)
    {
        for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++)
        {
            heroes[playerIndex].setBlocked(bBlocked);
        }
    }

    public override void setHeroesState(CHeroManager.HERO_STATE state)
    {
        for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++)
        {
            heroes[playerIndex].setState(state);
        }
    }

    /// <summary>
    /// Waits 0.25 s, then hides every spawned player's bat and gives that player control of its
    /// hero.
    /// </summary>
    IEnumerator WaitALittle()
    {
        yield return new WaitForSeconds(0.25f);
		for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++) {
						_goBat [playerIndex].SetActive (false);
						heroes [playerIndex].setActiveHero (true);
				}
    }
}
