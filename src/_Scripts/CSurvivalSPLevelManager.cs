/*
 * Runs non-story match modes through the shared level-manager state machine. initialize picks a
 * GameBehaviour for the configured mode, and _updateGame hands the rules to it: update, time
 * delta, end check and result. Spawn and intro follow the same bat pattern as story levels, and
 * the intro's end also enables both joysticks. In single-player survival, the end of the intro
 * also loads the stored high scores. Time is kept in step between the base class and the game
 * object through the setCurrentTime override. Heroes that are down are revived through a per-slot
 * countdown.
 */
using UnityEngine;
using System.Collections;

public class CSurvivalSPLevelManager : CLevelManager {
	public const float TIME_INTRO = 5.0f;
	protected CHero[] heroes;
	protected bool _bScoreComplete;
	protected bool _bEnemyComplete;
	/// <summary>
	/// Static, so these scores outlive this manager; they are loaded when the intro ends in
	/// single-player survival mode.
	/// </summary>
	public static int _iPlayerHightScore;
	public static int _iHighScore = 0;
	
	bool bEnterGame = true;
	float _fTimeIntro = TIME_INTRO;
	bool bDoOnce = true;
	/// <summary>
	/// Lets only the first updateLeaderboards call reach LeaderboardsVampire.
	/// </summary>
	bool _bGetLeaderboard = true;
	
	
	private GameBehaviour game;
	
	protected override void initialize() {
		base.initialize ();
		// Any mode not listed here falls through to SurvivalGame.
		switch (CoreSingleton.instance.matchConfiguration.getMode ()) {
			case CGameManager.MODES.MODE_CRYSTAL_ATTACK:
				game = new CrystalAttackGame (_heroManager);
				break;
			case CGameManager.MODES.MODE_DEATHMATCH:
				game = new DeathmatchGame(_heroManager);
				break;
			case CGameManager.MODES.MODE_VERSUS :
				game = new VersusGame(_heroManager);
				break;
			case CGameManager.MODES.MODE_FLAG_CAPTURE:
				game = new FlagCaptureGame (_heroManager,this);
				break;
			case CGameManager.MODES.MODE_KILL_ENEMIES:
				game = new KillEnemiesGame (_heroManager,this);
				break;
			default:
				game = new SurvivalGame (_heroManager);
				break;
		}
		
	}
	
	protected override void resetMission() {
        base.resetMission();
		
		// A positive configured total time replaces the time set by base.resetMission; zero or
		// less leaves it as is.
		float currentTime = CoreSingleton.instance.matchConfiguration.getInitialTotalTime ();
		if (currentTime > 0) {
			setCurrentTime (currentTime);
		}
	}
	
	/// <summary>
	/// Empty, so this state does nothing in these modes.
	/// </summary>
	protected override void _updateCompleteLevel(){
	}
	
	protected override void _updateSpawnHero()
	{
		if (heroes == null)
		{
			_heroManager.clearRespawnsZones();
			int numHeroes = CoreSingleton.instance.matchConfiguration.getNumPlayers();
			heroes = new CHero[numHeroes];
			
			for (int playerIndex = 0; playerIndex < numHeroes; playerIndex++)
			{
				heroes[playerIndex] = _heroManager.spawnHeroSinglePlayer();
				heroes [playerIndex].setHeroRender (false);
			}
			_heroManager.clearRespawnsZones();
			
			_goCamera.GetComponent<CSinglePlayerCamera>().setTargets(heroes);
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
					heroes[playerIndex].setBlocked(true);
					if(iLevel!=9)  {
						heroes [playerIndex].setActiveHero (false);
						heroes [playerIndex].setHeroRender (true);
						// Unlike story levels, every spawned hero moves the state to intro, not
						// only player 0.
						setState (STATES.STATE_INTRO);
					}
				}
			}
		}
	}
	
	protected override void _updateIntro()
	{
		_fTimeIntro -= Time.deltaTime;
		// Runs on every intro update, but only the first call does anything.
		updateLeaderboards();
		
		if (_fTimeIntro > 0.0f)
		{
			if (iLevel != 9) { // Historia Normal
				if (bDoOnce == true && !_animBat [0].IsPlaying (_sAnimToPlay)) {
					
					for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers (); playerIndex++) {
						Vector3 posParticleImpact = new Vector3 (_goBat [playerIndex].transform.position.x, _goBat [playerIndex].transform.position.y, _goBat [playerIndex].transform.position.z - 0.5f);
						CUtil.playParticles (_goBatparticles [playerIndex], posParticleImpact);
					}
					StartCoroutine ("WaitALittle");
					bDoOnce = false;
				}
			}
		}
		else if (bEnterGame)
		{
			
			for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++) {
				_goBat [playerIndex].SetActive (false);
				heroes [playerIndex].setActiveHero (true);
				// Each hero's controller joysticks are enabled only at this point, after the
				// intro.
				heroes[playerIndex].getController().setActiveLeftJoystick(true);
				heroes[playerIndex].getController().setActiveRightJoystick(true);
			}
			if(CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
			{
				// Both scores are read for the profile's current world and level.
				_iHighScore = goProfile.getMaxGlobalPoints(goProfile.getCurrentWorld(),goProfile.getCurrentLevel());
				_iPlayerHightScore = goProfile.getMaxPoints(goProfile.getCurrentWorld(),goProfile.getCurrentLevel());
			}
			setState(STATES.STATE_GAME);
			
			bEnterGame = false;
		}
	}
	
	protected override void _updateGame()
	{
		game.update ();
		// Time changes by whatever delta the game returns. For example, 30 plus 0.02 gives 30.02,
		// and the HUD shows 30. Through the override the same value also reaches the game object.
		setCurrentTime (_fCurrentTime + game.getDeltaTime());
		_hHud.showTime((int)_fCurrentTime);
		_hHud.fSurvivalSPTime = _fCurrentTime;
		
		
		if (game.isMatchFinished ()) {
			// Acts only if the intro has not already used the one-time leaderboard flag.
			updateLeaderboards();
			CoreSingleton.instance.matchResult = game.getMatchResult();
			setState(STATES.STATE_GAMEOVER);
		}
		
	}
	
	protected override void _updateGameOver()
	{
		// Game over moves straight on to STATE_END_SURVIVAL.
		setState(STATES.STATE_END_SURVIVAL);
	}
	protected override void _updateCompleteMission()
	{
		
	}
	
	protected override void updateHeroes()
	{
		// Checks four fixed slots; a timer of 0 means that slot is not reviving. A positive timer
		// counts down and updates the HUD. On reaching 0 it restores the hero with
		// goProfile.getHeroLife(1) as both current and max life, revives it and clears the timer.
		for(int i = 0; i < 4; ++i)
		{
			if( timeUntilHeroReturnsToLife[ i ] > 0.0f ){
				timeUntilHeroReturnsToLife[ i ] -= Time.deltaTime;
				HeroCHero[ i ].UpdateReviveCountdownHUD( timeUntilHeroReturnsToLife[ i ] );
				if( timeUntilHeroReturnsToLife[ i ] <= 0.0f ){
					int life = goProfile.getHeroLife (1);
					HeroCHero[ i ].setCurrentLife( life );
					HeroCHero[ i ].setMaxLife( life );
					HeroCHero[ i ].returnsToLife();
					timeUntilHeroReturnsToLife[ i ] = 0.0f;
				}
			}
		}
	}
	/// <summary>
	/// Blocks or unblocks each spawned hero.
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
	/// About 0.25 s after the impact particles, hides the bats and activates the heroes.
	/// </summary>
	IEnumerator WaitALittle()
	{
		yield return new WaitForSeconds(0.25f);
		for (int playerIndex = 0; playerIndex < _heroManager.getNumSpawnedPlayers(); playerIndex++) {
			_goBat [playerIndex].SetActive (false);
			heroes [playerIndex].setActiveHero (true);
		}
	}
	
	
	private void updateLeaderboards() {
		if (_bGetLeaderboard) {
				LeaderboardsVampire.updateLeaderboards();
				_bGetLeaderboard = false;
			}
	}
	
	/// <summary>
	/// Sends every time change to both the base class and the game object, so their clocks agree.
	/// </summary>
	protected override void setCurrentTime(float time) {
		base.setCurrentTime (time);
		game.setCurrentTime (time);
	}
}
