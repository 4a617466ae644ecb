/*
 * Builds and runs the player heroes for a match. Awake copies the inspector spawn zones and
 * creates an inactive hero, bat and smoke object for each configured player, setting controller,
 * type, color and team from the match configuration. start() turns on weather effects based on the
 * profile's world and level, then starts each hero. spawnHeroSinglePlayer activates heroes in
 * index order, so _iNumHeroes bounds targeting, area damage and random picks. Kill credit and
 * cross-team damage are routed through the heroes, their HUDs and the profile according to the
 * match mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class CHeroManager : MonoBehaviour 
{
	public static float[] vfMaxLife = { 1.5f, 1, 0.5f, 0.5f };

	public const int MAX_HEROES = 4;
	public const int MAX_LIFE = 600;

	int _iPlayerStartLife;

	public enum HERO_TYPES 
	{
		TYPE_ANARA,
		TYPE_TAUR,
		TYPE_ADORA,
		TYPE_DRYAD,
		TYPE_MAX
	}

	public enum HERO_STATE 
	{
		ST_NULL,
		ST_SPAWN,
		ST_STANDBY,
		ST_WALK,		
		ST_VICTORY,
		ST_DEATH,
		ST_BREATH,
		ST_DEATH_FOREVER,
		ST_RELEASE
	}

	public enum HERO_COLORS 
	{
		COLOR_BLUE,		
		COLOR_GREEN,
		COLOR_RED,
		COLOR_YELLOW,		
		COLOR_MAX
	} 

	/// <summary>
	/// Inspector-edited spawn data; Awake copies each entry into a HeroSpawnData with a Free flag.
	/// </summary>
	[System.Serializable]
	private struct HeroSpawnInfo 
	{
		public Vector3 Position;
		public CGameManager.MODES Mode;		
	}

	/// <summary>
	/// A class rather than a struct, so the temporary list in spawnHeroSinglePlayer holds the same
	/// objects as spawnZones and clearing Free there marks the real zone.
	/// </summary>
	private class	HeroSpawnData
	{			
		public Vector3			Position;
		public CGameManager.MODES	Mode;
		public bool				Free;		
	}

	[SerializeField]
	HeroSpawnInfo[] HeroSpawnZones;
	
	[SpaceAttribute(16)]

	public GameObject[] goHeroPrefabs;
	/// <summary>
	/// Only a scratch holder for the prefab chosen in the current Awake iteration.
	/// </summary>
	GameObject goHero;
	CHero[] 	heroes;

	public GameObject[] goBatPrefabs;
	GameObject[] 		_goBats;

	HeroSpawnData[]	spawnZones;

	/// <summary>
	/// Count of spawned heroes; heroes[0] to heroes[_iNumHeroes - 1] are the active ones.
	/// </summary>
	int _iNumHeroes;

	CShield.SHIELD_TYPE _defaultShield;

	CEventManager _eventManager;
	CEventSpawnHero _hEventSpawnHero;
	CProfile goProfile;

	/// <summary>
	/// Position used by the last spawn, returned by getHeroSpawnPos.
	/// </summary>
	Vector3 vPos;

	public GameObject goBatSmokeParticles;
	GameObject[] _goBatSmokeParticles;

	public GameObject goRain;
	GameObject _goRain;

	public GameObject goFireScroll;
	GameObject _goFireScroll;

	int _realHeroLife;

	MatchConfiguration matchConfiguration;


	void Awake () 
	{		
		spawnZones = new HeroSpawnData[HeroSpawnZones.Length];

		for ( int i = 0; i < HeroSpawnZones.Length; i++) 
		{
			spawnZones[i] = new HeroSpawnData();
			spawnZones[i].Position	= HeroSpawnZones[i].Position;
			spawnZones[i].Mode		= HeroSpawnZones[i].Mode;
			spawnZones[i].Free 		= true;
		}
		
		_eventManager = CGameManager.instanceEventManager();

		goProfile = GameObject.Find("/Profile").GetComponent<CProfile>();

		matchConfiguration = CoreSingleton.instance.matchConfiguration;
		
		//Instance heroes
		int iNumPlayers = matchConfiguration.getNumPlayers();

		// All three arrays are indexed by player index, so hero i, bat i and smoke object i belong
		// together.
		heroes 								= new CHero[iNumPlayers];
		_goBats 							= new GameObject[iNumPlayers];
		_goBatSmokeParticles				= new GameObject[iNumPlayers];


		//Instanciate weather params and activate corresponding ones

		_goRain	= Instantiate( goRain );
		_goRain.SetActive( false );

		_goFireScroll	= Instantiate( goFireScroll );
		_goFireScroll.SetActive( false );

		for ( int i = 0; i < iNumPlayers; ++i ) 
		{
			PlayerConfiguration playerConfiguration = matchConfiguration.getPlayerConfiguration(i);

			// The hero type enum is used as an index, so goHeroPrefabs and goBatPrefabs must be
			// ordered like HERO_TYPES.
			goHero = goHeroPrefabs[ (int)playerConfiguration.getType() ];

			
			
			//Instance particle object
			
			_goBatSmokeParticles[i] = Instantiate( goBatSmokeParticles );
			_goBatSmokeParticles[i].SetActive( false );
			
			//Instanciate bat
			
			_goBats[i] = Instantiate( goBatPrefabs[ (int)playerConfiguration.getType() ] );
			_goBats[i].SetActive( false );
			
			//Instance hero
			
			GameObject goHeroNew = Instantiate( goHero );


			// Heroes stay inactive until spawnHeroSinglePlayer places and enables them.
			goHeroNew.SetActive( false );
			
			heroes[i] = goHeroNew.GetComponent<CHero>();
			
			heroes[i].setIdentifier( i );
			// The controller comes from the configured controller index, which need not equal the
			// player index.
			heroes[i].setController( CGameManager.instanceInputManager().getPlayerController( playerConfiguration.getControllerIndex() ) );
			heroes[i].setType( playerConfiguration.getType() );
			heroes[i].setColor( playerConfiguration.getColor() );
			heroes[i].setTeam( playerConfiguration.getTeam() );
		}
		
		_iNumHeroes 						= 0;				
		
		//create spawn event

		_hEventSpawnHero = new CEventSpawnHero();	
	}
	
	public void start() 
	{
		print("world: "+goProfile.getCurrentWorld() + "level: "+goProfile.getCurrentLevel());

		// Rain only in world 1, levels 5 to 7; world 2 gets the fire scroll instead.
		if(goProfile.getCurrentWorld() == 1)
		{
			if(goProfile.getCurrentLevel() == 5  || goProfile.getCurrentLevel() == 6  || goProfile.getCurrentLevel() == 7 )
			{
				_goRain.SetActive( true );
			}
		}

		if(goProfile.getCurrentWorld() == 2){
			_goFireScroll.SetActive( true );

		}

		for ( int i = 0; i < heroes.Length; ++i ) 
		{			
			heroes[i].start();

		}


		// Needs at least one hero; the effects sit at height 10, with their z taken from hero 0's
		// y coordinate.
		_goRain.transform.position = new Vector3( heroes[0].gameObject.transform.position.x , 10, heroes[0].gameObject.transform.position.y);
		_goFireScroll.transform.position = new Vector3( heroes[0].gameObject.transform.position.x , 10, heroes[0].gameObject.transform.position.y);


		// After five seconds the effects are parented to hero 0 so they follow that hero.
		StartCoroutine(	parentParticles( 5 ) );
	}

	

	IEnumerator	parentParticles( float seconds )
	{
		yield return new WaitForSeconds(seconds);
		_goRain.transform.parent = heroes[0].gameObject.transform;
		_goFireScroll.transform.parent = heroes[0].gameObject.transform;

		yield return null;
		
	}
	
	/// <summary>
	/// Only spawned, alive heroes count; when more than one is spawned, heroes with the death
	/// status effect are skipped too. Example: with two spawned, hero 0 dying at distance 1 and
	/// hero 1 at distance 5, hero 1 is returned; with one spawned, a dying hero is still returned.
	/// Returns null if none qualify.
	/// </summary>
	public GameObject getNearestHero( Vector3 pos ) 
	{		
		bool 	bCheckLastAlive = (getNumSpawnedPlayers() > 1);
		int 	iIndex = -1;
		float	fDist = float.MaxValue;
		
		//Get nearest player to shoot at (not the last one dead, except when there is only the dead hero)
		for ( int i = 0; i < getNumSpawnedPlayers(); ++i ) 
		{			
			if (heroes[i].isAlive()) 
			{				
				if (!(bCheckLastAlive && heroes[i].isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))) 
				{					
					float fDistTmp = Vector3.Distance(heroes[i].gameObject.transform.position, pos);
					
					if (fDistTmp < fDist) 
					{						
						fDist 	= fDistTmp;
						iIndex	= i;
					}
				}
			}
		}

		if (iIndex > -1) 
		{						
			return heroes[iIndex].gameObject;
		}

		return null;
	}

	public int getNumPlayers () 
	{
		return heroes.Length;
	}
	public int getNumSpawnedPlayers() 
	{
		return _iNumHeroes;
	}
	public CHero getHero( int index ) 
	{
		return heroes[index];
	}

	public GameObject getBat( int index ) 
	{
		return _goBats[index];
	}
	
	public GameObject getBatParticles( int index ) 
	{		
		return _goBatSmokeParticles[index];
	}

	public CHero getRandomHero() 
	{
		// The integer Random.Range excludes its upper bound, so the pick is among spawned heroes
		// only.
		return heroes[ UnityEngine.Random.Range( 0, _iNumHeroes ) ];
	}

	/// <summary>
	/// Hits alive heroes without the death effect whose distance is strictly under fRadius,
	/// applying damage and then vForce as an impulse.
	/// </summary>
	public void addDamageAllHeroesInArea( Vector3 vCenter, float fRadius, int iDamage, GameObject goOwner, MonoBehaviour Owner, Vector3 vForce ) 
	{
		for ( int i = 0; i < getNumSpawnedPlayers(); ++i ) 
		{			
			CHero hero = heroes[i];
			
			if (hero.isAlive() && !hero.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH)) 
			{								
				float fDist = Vector3.Distance( heroes[i].gameObject.transform.position, vCenter );
				
				if ( fDist < fRadius ) 
				{										
					hero.CauseDamage( iDamage, Owner );
					heroes[i].gameObject.GetComponent<Rigidbody>().AddForce(vForce, ForceMode.Impulse);
				}
			}
		}
	}

	/// <summary>
	/// Marks every zone free again so later spawns can reuse them.
	/// </summary>
	public void clearRespawnsZones() 
	{		
		for ( int i = 0; i < spawnZones.Length; ++i ) 
		{
			spawnZones[i].Free = true;
		}
	}

	/// <summary>
	/// Precondition: _iNumHeroes is below heroes.Length, otherwise indexing the next hero fails.
	/// </summary>
	public CHero spawnHeroSinglePlayer() 
	{		
		CHero hero = null;
		
		List<HeroSpawnData> zones = new List<HeroSpawnData>();

		for ( int i = 0; i < spawnZones.Length; ++i ) 
		{			
			if ( spawnZones[i].Free ) 
			{				
				zones.Add(spawnZones[i]);
			}
		}
		
		if ( zones.Count == 0 ) 
		{			
			// No free zone: the hero spawns at the origin and no zone is marked.
			vPos = Vector3.zero;
		} 
		else if ( zones.Count == 1)
		{			
			vPos = zones[0].Position;
			zones[0].Free = false;
		}
		else
		{
			// With several free zones one is picked at random and taken, so consecutive spawns
			// don't share a zone until clearRespawnsZones runs.
			int rand = UnityEngine.Random.Range(0, zones.Count);
			vPos = zones[rand].Position;
			zones[rand].Free = false;
		}
		
		heroes[_iNumHeroes].gameObject.transform.position = vPos;
		heroes[_iNumHeroes].gameObject.SetActive( true );
		
		hero = heroes[_iNumHeroes];
		
		
		// Current and max life both come from the profile's life value for this hero type's level.
		int iMaxLife  												= goProfile.getHeroLife(goProfile.getLevelHero((int)hero.getType(), false));

		hero.setCurrentLife( iMaxLife );
		hero.setMaxLife( iMaxLife );
		
		// Counted before spawn() and the event, so this hero is already included in
		// getNumSpawnedPlayers.
		_iNumHeroes++;
		
		//Create event for inform of spawn
		_hEventSpawnHero.heroColor	= hero.getColor();
		_hEventSpawnHero.heroType	= hero.getType();
		
		hero.spawn();
		
		// The default shield is only applied when heroes can't hurt each other; setDefaultShield
		// must have been called first, otherwise the enum's default value is used.
		if (!matchConfiguration.canHurtAnotherHeroes())
		{
			hero.setShield(_defaultShield);
		}
		
		// One event object is reused for every spawn, its fields overwritten each time.
		_eventManager.newEvent( _hEventSpawnHero, true, 0f );
		
		return hero;
	}
	public void	setDefaultShield( CShield.SHIELD_TYPE shield ) 
	{		
		_defaultShield = shield;
	}
	
	public Vector3 getHeroSpawnPos() 
	{		
		return vPos;
	}
	
	public void addEnemyKilled( int HeroIndex, int EnemiesKilled, Transform enemyPosition, int maxLife, CEnemyManager.ENEMY_TYPE type = CEnemyManager.ENEMY_TYPE.TYPE_MAX ) 
	{		
		switch ( matchConfiguration.getMode() ) 
		{			
		case CGameManager.MODES.MODE_ARCADE:			
			// In multiplayer arcade every player is credited with the kills; only the killer's
			// profile entry gets the true flag.
			if (matchConfiguration.isMultiplayer()) 
			{				
				// Loops over the configured player count, not the spawned count.
				for ( int i = 0; i < CoreSingleton.instance.matchConfiguration.getNumPlayers(); ++i ) 
				{										
					heroes[i].addKilledEnemies( EnemiesKilled );
					
					if (type == CEnemyManager.ENEMY_TYPE.TYPE_GNOME)
					{
						heroes[i].addKilledGnome();
					}

					if ( i == HeroIndex ) 
					{						
						goProfile.addKill(CoreSingleton.instance.matchConfiguration, i,EnemiesKilled, maxLife, true );
					} 
					else 
					{						
						goProfile.addKill(CoreSingleton.instance.matchConfiguration, i,EnemiesKilled, maxLife, false );
					}					
					heroes[i].goHud.showEnemiesKilled( i,enemyPosition );
				}

			} 
			else 
			{				
				heroes[HeroIndex].addKilledEnemies( EnemiesKilled );

				if (type == CEnemyManager.ENEMY_TYPE.TYPE_GNOME)
				{
					heroes[HeroIndex].addKilledGnome();
				}

				goProfile.addKill(CoreSingleton.instance.matchConfiguration, HeroIndex,EnemiesKilled, maxLife, true );
				heroes[HeroIndex].goHud.showEnemiesKilled( HeroIndex,enemyPosition );
			}
			break;

		case CGameManager.MODES.MODE_SURVIVAL_SP:	

			heroes[HeroIndex].addKilledEnemies( EnemiesKilled );

			if (type == CEnemyManager.ENEMY_TYPE.TYPE_GNOME)
			{
				heroes[HeroIndex].addKilledGnome();
			}

			goProfile.addKillSurvival(CoreSingleton.instance.matchConfiguration, HeroIndex,EnemiesKilled, maxLife);

			heroes[HeroIndex].goHud.showEnemiesKilledSurvival( HeroIndex, enemyPosition );
			break;
		
		// Killing a wandering gnome resets the hero's kill count to zero after adding a gnome;
		// other kills add normally and nothing is recorded in the profile.
		case CGameManager.MODES.MODE_KILL_ENEMIES:
			if (type == CEnemyManager.ENEMY_TYPE.TYPE_GNOME_WANDERER)
			{
				heroes[HeroIndex].addKilledGnome();
				heroes[HeroIndex].setKilledEnemies(0);
			}
			else
			{
				heroes[HeroIndex].addKilledEnemies( EnemiesKilled );
			}

			heroes[HeroIndex].goHud.showEnemiesKilledSurvival( HeroIndex, enemyPosition );
			break;
		
		// Kills in crystal attack mode record nothing.
		case CGameManager.MODES.MODE_CRYSTAL_ATTACK:
			break;
		
		// Other modes count kills and gnomes on the hero and HUD only, without a profile entry.
		default:			
			heroes[HeroIndex].addKilledEnemies( EnemiesKilled );

			if (type == CEnemyManager.ENEMY_TYPE.TYPE_GNOME)
			{
				heroes[HeroIndex].addKilledGnome();
			}

			heroes[HeroIndex].goHud.showEnemiesKilledSurvival( HeroIndex, enemyPosition );
			break;
		}
	}

	/// <summary>
	/// Targets every hero in the array on a different team, spawned or not, each through its own
	/// coroutine.
	/// </summary>
	public void	CauseDamageToAllEnemyHeroes( CHero OtherHero, float Delay ) 
	{		
		for ( int i = 0; i < getNumPlayers(); ++i ) 
		{			
			if ( heroes[i].getTeam() != OtherHero.getTeam() ) {
				
				StartCoroutine( CauseDamageToEnemyHero(heroes[i], OtherHero, Delay) ); 
			}
		}
	}
	
	IEnumerator CauseDamageToEnemyHero( CHero Hero, CHero OtherHero, float Delay ) 
	{
		if ( Delay > 0 ) 
		{			
			yield return new  WaitForSeconds( Delay );
		}
		
		// Damage is one eighth of the target's max life, truncated: a max life of 600 gives 75.
		// With Delay 0 the damage lands within the StartCoroutine call.
		Hero.CauseDamage( (int)(Hero.getMaxLife() * 0.125f), (MonoBehaviour)OtherHero );
	}
}
