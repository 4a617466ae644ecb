/*
 * Pools enemy instances by type and runs actions across all of them, such as spawning, area
 * damage, mass kills, status effects and target changes. Awake fills a prefab table indexed by
 * ENEMY_TYPE. Start then pre-instantiates, inactive, as many of each type as the counts given
 * through setPredictMaxEnemies, so those counts must be set before Start runs. respawnEnemy reuses
 * pool slots whose state is ST_NULL or ST_RELEASE and grows the pool when none is free. Spawned
 * decoration enemies and tagged tree objects sit outside the pool, and most bulk operations walk
 * them separately after the pooled lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class CEnemyManager : MonoBehaviour {

		[Header ("Enemy prefabs")]
		public GameObject prefabSkeleton;
		public GameObject prefabSkeleton2;
		public GameObject prefabSkeletonZone;
		public GameObject prefabSkeletonZone2;
		public GameObject prefabZombie;
		public GameObject prefabZombieTwister;
		public GameObject prefabGravekeeper;
		public GameObject prefabGhost;
		public GameObject prefabGhostShooter;
		public GameObject prefabGhostShooter2;
		public GameObject prefabFatZombie;
		public GameObject prefabFatZombie2;
		public GameObject prefabFatRollingZombie;
		public GameObject prefabBigBat;
		public GameObject prefabBigBat2;
		public GameObject prefabOrnak;

		public GameObject prefabTroll;
		public GameObject prefabTroll2;
		public GameObject prefabTrollZone;
		public GameObject prefabTrollZone2;
		public GameObject prefabGoblin;
		public GameObject prefabGoblinTwister;
		public GameObject prefabSpider;
		public GameObject prefabBigTroll;
		public GameObject prefabGnome;
		public GameObject prefabGnomeWanderer;
		public GameObject prefabServant;
		public GameObject prefabServantTwister;
		public GameObject prefabVampireZombie;
		public GameObject prefabVampireZombieZone;
		public GameObject prefabVampireZombieZone2;
		public GameObject prefabMiniDragon;
		public GameObject prefabMiniDragonShooter;
		public GameObject prefabMiniDragonShooter2;
		public GameObject prefabMiniDragonFlame;
		public GameObject prefabArmor;
		public GameObject prefabJoker;
		public GameObject prefabJokerTwister;
		public GameObject prefabGhoros;

		public GameObject prefabMiniSpider;

		public const int MAX_ENEMIES = 128;
		public const float	ENEMY_RESPAWN_RADIUS_MIN = 8.0f;
		public const float ENEMY_RESPAWN_RADIUS_MAX = 30.0f;
	
	public static float[] vfMaxLife = { 0.5f, 1.0f, 2.0f, 2.0f };

		/// <summary>
		/// Each value indexes _prefabEnemies, _goEnemies, _CEnemies and the prediction array, and
		/// TYPE_MAX is their length. TYPE_MAX is also passed as the type when kills of tree
		/// decorations are credited.
		/// </summary>
		public enum ENEMY_TYPE {

				TYPE_SKELETON = 0,
				TYPE_SKELETON_SHOOTER,
				TYPE_SKELETON_ZONE,
				TYPE_SKELETON_ZONE_2,
				TYPE_SKELETON_BARRIER,
				TYPE_ZOMBIE,
				TYPE_ZOMBIE_TWISTER,
				TYPE_BIG_BAT,
				TYPE_BIG_BAT_2,
				TYPE_GRAVEKEEPER,
				TYPE_GHOST,
				TYPE_GHOST_SHOOTER,
				TYPE_GHOST_SHOOTER2,
				TYPE_FATZOMBIE,
				TYPE_FATZOMBIE2,
				TYPE_FATROLLINGZOMBIE,
				TYPE_TROLL,
				TYPE_TROLL2,
				TYPE_TROLL_ZONE,
				TYPE_TROLL_ZONE_2,
				TYPE_GOBLIN,
				TYPE_GOBLIN_TWISTER,
				TYPE_SPIDER,
				TYPE_BIGTROLL,
				TYPE_GNOME,
				TYPE_GNOME_WANDERER,
				TYPE_SERVANT,
				TYPE_SERVANT_TWISTER,
				TYPE_VAMPIREZOMBIE,
				TYPE_VAMPIREZOMBIE_ZONE,
				TYPE_VAMPIREZOMBIE_ZONE_2,
				TYPE_MINIDRAGON,
				TYPE_MINIDRAGONSHOOTER,
				TYPE_MINIDRAGON_SHOOTER_2,
				TYPE_MINIDRAGON_FLAME,
				TYPE_ARMOR,
				TYPE_JOKER,
				TYPE_JOKER_TWISTER,
			TYPE_MINISPIDER,
				TYPE_MAX

		};

		/// <summary>
		/// respawnEnemy treats ST_NULL and ST_RELEASE as free pool slots, and area damage skips
		/// enemies in ST_NULL, ST_RELEASE or ST_FADEOUT.
		/// </summary>
		public enum ENEMY_STATE {
				ST_NULL = 0,
				ST_BORN_TO_KILL,
				ST_BORN_TO_WAIT,
				ST_BORN_TO_PICKUP,
				ST_CHASE,
				ST_ATTACK1, ST_ATTACK2, ST_ATTACK3,
				ST_BURN,
				ST_EXPLODE,
				ST_HIT,
				ST_WALK,
				ST_LAUGH,
				ST_WAIT,
				ST_FADEOUT,
				ST_RELEASE,
				ST_RUNAWAY
		};

	public enum BOSS_TYPE
	{
		TYPE_SARKON = 0,
		TYPE_GHOROS,
		TYPE_ORNAK,
		TYPE_MAX
	};

		// Lists and lists!!
		[NonSerialized]
		public List<GameObject> [] _goEnemies;
		/// <summary>
		/// Parallel to _goEnemies: index x of a type refers to the same instance in both lists. The
		/// entry for a type stays null when its predicted count was zero at Start.
		/// </summary>
		[NonSerialized]
		public List<CEnemy> [] _CEnemies;
		/// <summary>
		/// Enemies made by spawnEnemyDecoration. They are never pooled or reused, and
		/// deleteEnemyDecoration takes them off this list.
		/// </summary>
		[NonSerialized]
		public List<GameObject> _goSpawnDecorations;

		// Array of prefabs
		private GameObject[] _prefabEnemies;

		// Array of maximun number of enemies
		private int[] _iPredictMaxEnemies;

		/// <summary>
		/// Both managers are fetched in Awake. Start, respawnEnemy and the kill routines rely on
		/// them.
		/// </summary>
		private CHeroManager _heroManager;
		private CLevelManager _hLevelManager;

		/// <summary>
		/// Set by killAllEnemies to the alive count taken just before everything is damaged, so it
		/// holds how many were alive at that moment.
		/// </summary>
		[NonSerialized]
		public int EnemiesAlive;

		/// <summary>
		/// Start replaces this ten-slot array with every active object tagged "enemyDecoration", so
		/// its length follows the scene, not this initializer.
		/// </summary>
		[NonSerialized]
		public GameObject[] _goEnemiesDecoration = new GameObject[10];

		/*******************************************************************************************************************
	 * Awake
	 *******************************************************************************************************************/
		void Awake () {

				_heroManager = CGameManager.instanceHeroManager ();
				_hLevelManager = CGameManager.instanceLevelManager ();

				// Sized by TYPE_MAX so that any enum value can index it. Types that _initPrefab
				// does not assign keep a null prefab.
				_prefabEnemies = new GameObject[(int)ENEMY_TYPE.TYPE_MAX];

				_initPrefab ();

		} // End Awake

		/*******************************************************************************************************************
	 * Start
	 *******************************************************************************************************************/
		void Start () {

				// FindGameObjectsWithTag returns only active objects, so decorations that are
				// inactive at Start are never tracked here.
				_goEnemiesDecoration = GameObject.FindGameObjectsWithTag ("enemyDecoration");

				_goEnemies = new List<GameObject>[(int)ENEMY_TYPE.TYPE_MAX];
				_CEnemies = new List<CEnemy>[(int)ENEMY_TYPE.TYPE_MAX];

				_goSpawnDecorations = new List<GameObject> ();

				// Parent for all enemies
				Transform goParentEnemies = new GameObject ("Enemy Instances").transform;

				for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

						// A zero prediction leaves both lists for that type null. Every loop that
						// walks the pools checks this count, or the null list, before touching
						// them.
						if (_iPredictMaxEnemies [i] == 0)
								continue;

						_goEnemies [i] = new List<GameObject> (_iPredictMaxEnemies [i]);
						_CEnemies [i] = new List<CEnemy> (_iPredictMaxEnemies [i]);

						// Gnome instances are also handed to the level manager in an array sized
						// to the predicted count, filled at the same indexes as the pool.
						if (i == (int)CEnemyManager.ENEMY_TYPE.TYPE_GNOME)
								_hLevelManager.aGnome = new GameObject[_iPredictMaxEnemies [i]];


						// Instantiate number of enemies, keep them and start them deactivated
						for (int x = 0; x < _iPredictMaxEnemies [i]; x++) {

								// All pooled instances share one "Enemy Instances" parent created
								// above. Instances that respawnEnemy adds later are not parented
								// to it.
								GameObject goEnemy = GameObject.Instantiate (_prefabEnemies [i]) as GameObject;
								goEnemy.transform.parent = goParentEnemies;
								if (i == (int)CEnemyManager.ENEMY_TYPE.TYPE_GNOME)
										_hLevelManager.aGnome[x] = goEnemy;

								// Deactivated right away, so pooled enemies stay hidden until
								// respawnEnemy positions and activates them.
								goEnemy.SetActive (false);
								_goEnemies [i].Add (goEnemy);

								// The CEnemy is cached once per instance, so later loops avoid
								// GetComponent calls on pooled enemies.
								_CEnemies [i].Add (goEnemy.GetComponent<CEnemy> ());
						} // End FOR
				} // End FOR

		} // End Start

		/*******************************************************************************************************************
	 * _initPrefab
	 *******************************************************************************************************************/
		void _initPrefab () {

				// Maps each inspector prefab to its ENEMY_TYPE slot. Start instantiates from this
				// table, so a type with a nonzero prediction needs its prefab assigned here.
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SKELETON] = prefabSkeleton;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SKELETON_SHOOTER] = prefabSkeleton2;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SKELETON_ZONE] = prefabSkeletonZone;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SKELETON_ZONE_2] = prefabSkeletonZone2;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_ZOMBIE] = prefabZombie;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_ZOMBIE_TWISTER] = prefabZombieTwister;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GRAVEKEEPER] = prefabGravekeeper;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GHOST] = prefabGhost;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GHOST_SHOOTER] = prefabGhostShooter;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GHOST_SHOOTER2] = prefabGhostShooter2;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_FATZOMBIE] = prefabFatZombie;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_FATZOMBIE2] = prefabFatZombie2;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_FATROLLINGZOMBIE] = prefabFatRollingZombie;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_BIG_BAT] = prefabBigBat;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_BIG_BAT_2] = prefabBigBat2;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SERVANT] = prefabServant;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SERVANT_TWISTER] = prefabServantTwister;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_VAMPIREZOMBIE] = prefabVampireZombie;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_VAMPIREZOMBIE_ZONE] = prefabVampireZombieZone;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_VAMPIREZOMBIE_ZONE_2] = prefabVampireZombieZone2;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_MINIDRAGON] = prefabMiniDragon;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER] = prefabMiniDragonShooter;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_MINIDRAGON_SHOOTER_2] = prefabMiniDragonShooter2;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_MINIDRAGON_FLAME] = prefabMiniDragonFlame;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_ARMOR] = prefabArmor;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_JOKER] = prefabJoker;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_JOKER_TWISTER] = prefabJokerTwister;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_MINISPIDER] = prefabMiniSpider;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_TROLL] = prefabTroll;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_TROLL2] = prefabTroll2;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_TROLL_ZONE] = prefabTrollZone;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_TROLL_ZONE_2] = prefabTrollZone2;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GOBLIN] = prefabGoblin;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GOBLIN_TWISTER] = prefabGoblinTwister;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_SPIDER] = prefabSpider;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_BIGTROLL] = prefabBigTroll;

				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GNOME] = prefabGnome;
				_prefabEnemies [(int)ENEMY_TYPE.TYPE_GNOME_WANDERER] = prefabGnomeWanderer;

		} // End _initPrefab

		/*******************************************************************************************************************
	 * GetEnemiesAlive
	 *******************************************************************************************************************/
		int GetEnemiesAlive () {

				// Sums alive pooled enemies, alive spawned decorations and alive tree decorations,
				// skipping types with no pool.
				int iEnemiesAlive = 0;
				for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {
						if (_iPredictMaxEnemies [i] == 0)
								continue;

						for (int x = 0; x < _CEnemies[i].Count; x++) {
								if (_CEnemies [i][x].isAlive ()) {
										iEnemiesAlive++;
								}
						}
				}

				for (int i = 0; i < _goSpawnDecorations.Count; i++) {
						if (_goSpawnDecorations [i].GetComponent<CEnemy> ().isAlive ())
								iEnemiesAlive++;
				}

				// Tree decoration
				for (int i = 0; i < _goEnemiesDecoration.Length; i++) {
						// GetComponentInChildren also searches the object itself. When the root
						// holds the tree component, both lookups return the same one, and the
						// inequality check below stops it being counted twice.
						CEnemyGhostTreeNew enemyCTree = _goEnemiesDecoration [i].GetComponent<CEnemyGhostTreeNew> ();
						CEnemyGhostTreeNew enemyCTreeStar = _goEnemiesDecoration [i].GetComponentInChildren<CEnemyGhostTreeNew> () as CEnemyGhostTreeNew;
						if (enemyCTree != null && enemyCTree.isAlive ())
								iEnemiesAlive++;
						if (enemyCTreeStar != null && enemyCTreeStar != enemyCTree && enemyCTreeStar.isAlive ())
								iEnemiesAlive++;
				}

				return iEnemiesAlive;
		} // End GetEnemiesAlive

		/*******************************************************************************************************************
	 * killAllEnemies
	 *******************************************************************************************************************/
		public void killAllEnemies (GameObject hero = null) {

				// The hero is optional. Without it, enemies are still damaged but no kill is
				// credited.
				CHero heroC = null;

				if (hero != null) {
						heroC = hero.GetComponent<CHero> ();		
				} 

				// Taken before the damage loops so that the count reflects the enemies that are
				// about to die.
				EnemiesAlive = GetEnemiesAlive ();

				for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

						if (_iPredictMaxEnemies [i] == 0)
								continue;

						for (int x = 0; x < _CEnemies[i].Count; x++) {
								// We use the alive enemies for calculate number of kills only
								bool isEnemyAlive = _CEnemies [i] [x].CauseDamage (int.MaxValue, heroC);
								// CauseDamage's result decides whether a kill is credited. Damage
								// of int.MaxValue is meant to finish any enemy in one hit.
								if (isEnemyAlive && heroC != null) {
										_heroManager.addEnemyKilled (heroC.identifier, 1, _CEnemies [i] [x].EnemyTransform, _CEnemies [i] [x].iMaxLife, _CEnemies [i] [x].getType ());
								}
						}
				}
				
				// Kill decoration
				for (int i = 0; i < _goSpawnDecorations.Count; i++) {
						// Decorations are damaged the same way, with their own transform used for
						// the kill credit.
						CEnemy decorationEnemy = _goSpawnDecorations [i].GetComponent<CEnemy> ();
						bool isEnemyAlive = decorationEnemy.CauseDamage (int.MaxValue, heroC);
						if (isEnemyAlive && heroC != null) {
								_heroManager.addEnemyKilled (heroC.identifier, 1, _goSpawnDecorations [i].transform, decorationEnemy.iMaxLife, decorationEnemy.getType ());
						}
				}

				// Kill tree spwan
				for (int i = 0; i < _goEnemiesDecoration.Length; i++) {
						// The tree component on the root object is damaged only when a hero is
						// given. The lookup below reaches the root or child component whether or
						// not there is a hero.
						if (_goEnemiesDecoration [i].GetComponent<CEnemyGhostTreeNew> () != null) {
								if (heroC != null) {
										if (_goEnemiesDecoration [i].GetComponent<CEnemyGhostTreeNew> ().CauseDamage (int.MaxValue, heroC))
												_heroManager.addEnemyKilled (heroC.identifier, 1, _goEnemiesDecoration [i].transform, _goEnemiesDecoration [i].GetComponent<CEnemyGhostTreeNew> ().iMaxLife, ENEMY_TYPE.TYPE_MAX);
								}
						}
						// If the root holds the component, this returns the same instance that was
						// damaged just above, so it is hit a second time.
						CEnemyGhostTreeNew treeDestroy = _goEnemiesDecoration [i].GetComponentInChildren<CEnemyGhostTreeNew> () as CEnemyGhostTreeNew;
						bool isEnemyAlive = treeDestroy.CauseDamage (int.MaxValue, heroC);
						if (isEnemyAlive && heroC != null) {
								// Trees have no ENEMY_TYPE, so TYPE_MAX is passed as their type.
								_heroManager.addEnemyKilled (heroC.identifier, 1, _goEnemiesDecoration [i].transform, treeDestroy.iMaxLife, ENEMY_TYPE.TYPE_MAX);
						}
				}

		}

	/// <summary>
	/// Forwards scale and time to every pooled enemy of each populated type, whether or not it is
	/// active.
	/// </summary>
	public void giantAllEnemies(float scale, float time, GameObject hero = null)
	{
		for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++)
		{

		    if (_iPredictMaxEnemies[i] == 0)
						continue;

		    for (int x = 0; x < _CEnemies[i].Count; x++)
		    {
						_CEnemies[i][x].giantEnemy(scale, time);
		    }
		}
	}

		/// <summary>
		/// Runs the kill pass `times` times, half a second apart. hero must be non-null because its
		/// CHero is read up front, and kills are credited only when that component exists.
		/// </summary>
		public IEnumerator killAllEnemiesAndDropCrystalsLogic (GameObject hero, int times) {

				CHero hHero = hero.GetComponent<CHero> ();

				// Each round walks every pooled enemy again, so enemies spawned between rounds are
				// caught by later rounds.
				for (int j = 0; j < times; j++) {

						for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

								if (_iPredictMaxEnemies [i] == 0)
										continue;

								for (int x = 0; x < _CEnemies[i].Count; x++) {
										// We use the alive enemies for calculate number of kills only
										bool isEnemyAlive = _CEnemies [i] [x].CauseDamage (int.MaxValue, hHero);
										if (isEnemyAlive && hHero != null) {
												_heroManager.addEnemyKilled (hHero.identifier, 1, _CEnemies [i] [x].EnemyTransform, _CEnemies [i] [x].iMaxLife, _CEnemies [i] [x].getType ());
												// Every credited kill drops five crystals at ground
												// height in a plus shape around the enemy. For an
												// enemy at x=3, z=7 they land at (4,7), (3,6),
												// (2,7), (3,8) and (3,7).
												_hLevelManager.addCrystal (Crystal.TYPE.ONLY, _CEnemies [i] [x].EnemyTransform.position.x + 1.0f, 0.0f, _CEnemies [i] [x].EnemyTransform.position.z);
												_hLevelManager.addCrystal (Crystal.TYPE.ONLY, _CEnemies [i] [x].EnemyTransform.position.x, 0.0f, _CEnemies [i] [x].EnemyTransform.position.z - 1.0f);
												_hLevelManager.addCrystal (Crystal.TYPE.ONLY, _CEnemies [i] [x].EnemyTransform.position.x - 1.0f, 0.0f, _CEnemies [i] [x].EnemyTransform.position.z);
												_hLevelManager.addCrystal (Crystal.TYPE.ONLY, _CEnemies [i] [x].EnemyTransform.position.x, 0.0f, _CEnemies [i] [x].EnemyTransform.position.z + 1.0f);
												_hLevelManager.addCrystal (Crystal.TYPE.ONLY, _CEnemies [i] [x].EnemyTransform.position.x, 0.0f, _CEnemies [i] [x].EnemyTransform.position.z);
										}
								}
						} // End FOR

								// Decoration
								foreach (GameObject decoration in _goSpawnDecorations) {
										// Unlike pooled enemies, each decoration drops its five
										// crystals before it is damaged, whether or not it was
										// alive, and again on every round.
										_hLevelManager.addCrystal (Crystal.TYPE.ONLY, decoration.transform.position.x + 1.0f, 0.0f, decoration.transform.position.z);
										_hLevelManager.addCrystal (Crystal.TYPE.ONLY, decoration.transform.position.x, 0.0f, decoration.transform.position.z - 1.0f);
										_hLevelManager.addCrystal (Crystal.TYPE.ONLY, decoration.transform.position.x - 1.0f, 0.0f, decoration.transform.position.z);
										_hLevelManager.addCrystal (Crystal.TYPE.ONLY, decoration.transform.position.x, 0.0f, decoration.transform.position.z + 1.0f);
										_hLevelManager.addCrystal (Crystal.TYPE.ONLY, decoration.transform.position.x, 0.0f, decoration.transform.position.z);
										// Kill decoration
										CEnemy enemyC = decoration.GetComponent<CEnemy> ();
										bool isEnemyAlive = enemyC.CauseDamage (int.MaxValue, hHero);
										if (isEnemyAlive && hHero != null) {
												_heroManager.addEnemyKilled (hHero.identifier, 1, decoration.transform, enemyC.iMaxLife, enemyC.getType ());
										}
								}

								// Tree decorations
								foreach (GameObject decoration in _goEnemiesDecoration) {
										// The short-circuit keeps CauseDamage from running when
										// the root has no tree component. A root kill is credited
										// only when a CHero exists.
										if (decoration.GetComponent<CEnemyGhostTreeNew> () != null && decoration.GetComponent<CEnemyGhostTreeNew> ().CauseDamage (int.MaxValue, hHero) && hHero != null) {
												_heroManager.addEnemyKilled (hHero.identifier, 1, decoration.transform, decoration.GetComponent<CEnemyGhostTreeNew> ().iMaxLife, ENEMY_TYPE.TYPE_MAX);
										}
										CEnemyGhostTreeNew treeDestroy = decoration.GetComponentInChildren<CEnemyGhostTreeNew> () as CEnemyGhostTreeNew;
										bool isEnemyAlive = treeDestroy.CauseDamage (int.MaxValue, hHero);
										if (isEnemyAlive && hHero != null) {
												_heroManager.addEnemyKilled (hHero.identifier, 1, decoration.transform, treeDestroy.iMaxLife, ENEMY_TYPE.TYPE_MAX);
										}
								}
						// The delay between rounds. With times = 3, the rounds run at 0 s, 0.5 s
						// and 1.0 s.
						yield return new WaitForSeconds (.5f);
				} // End FOR

		} // End killAllEnemiesAndDropCrystalsLogic

		/// <summary>
		/// Public entry that runs the timed kill rounds as a coroutine on this manager.
		/// </summary>
		public void killAllEnemiesAndDropCrystals (GameObject hero, int times) {

				StartCoroutine (killAllEnemiesAndDropCrystalsLogic (hero, times));

		} // End killAllEnemiesAndDropCrystals

		/*******************************************************************************************************************
	 * effectAllEnemies
	 *******************************************************************************************************************/
		public void effectAllEnemies (GameObject hero, CStatusEfectManager.STATUS_EFFECT effect, int times) {

				// Runs the effect rounds as a coroutine on this manager, so the call returns at
				// once.
				StartCoroutine (effectAllEnemiesLogic (hero, effect, times));

		} // End effectAllEnemies

		/*******************************************************************************************************************
	 * effectAllEnemiesLogic
	 *******************************************************************************************************************/
		IEnumerator effectAllEnemiesLogic (GameObject hero, CStatusEfectManager.STATUS_EFFECT effect, int times) {

				// The hero position is sampled once, so every round measures distance from where
				// the hero stood when the effect began.
				Vector3 HeroPosition = hero.transform.position;
				CHero Hero = hero.GetComponent<CHero> ();

				for (int j = 0; j < times; j++) {

						for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

								// Checks for a null list instead of the prediction count. Both
								// mean the type has no pool.
								if (_goEnemies [i] == null)
										continue;

								for (int x = 0; x < _CEnemies[i].Count; x++) {						
										// Only active pooled enemies closer than 60 units get the
										// effect, tagged with the hero's identifier and a duration
										// of 15.
										if (_goEnemies [i] [x].activeSelf) {
												float Distance = Vector3.Distance (HeroPosition, _CEnemies [i] [x].EnemyTransform.position);

												if (Distance < 60.0f) {
														_CEnemies [i] [x].addStatusEffect (Hero.identifier, effect, 15.0f);
												}
										}
								}
						} // End FOR
						// Rounds are one second apart. With times = 2 the effect is applied at 0 s
						// and again at 1 s.
						yield return new WaitForSeconds (1.0f);
				} // End FOR

		} // End effectAllEnemiesLogic

		/*******************************************************************************************************************
	 * respawnEnemy
	 *******************************************************************************************************************/
		public bool respawnEnemy (
	        ENEMY_TYPE type,
	        CLevelManager.STRENEMYCONFIG conf,
	        CSpawnZone zone,
	        Vector3 origin,
	        float minRadius,
	        float maxRadius
    ) {

				// Scans the pool for a free slot. If none is found it grows the pool by one, then
				// places the enemy at a random level position and starts it, unless that position
				// lies outside the ring from minRadius up to, but not including, maxRadius around
				// origin. The type's lists must exist, which means a nonzero prediction at Start.
				bool found = false;
				int j = 0;
				int enemyType = (int)type;
				CEnemy enemyC = null;

				// Stops at the first enemy in ST_RELEASE or ST_NULL. If none is free, j ends equal
				// to the old pool size.
				while (!found && j < _iPredictMaxEnemies[enemyType]) {
						enemyC = _CEnemies [enemyType] [j];
						if (enemyC.getState () == ENEMY_STATE.ST_RELEASE || enemyC.getState () == ENEMY_STATE.ST_NULL) {
								found = true;
						} else
								j++;
				}

				// Create new enemy
				if (!found) {
						// With a pool of 4 all busy, j is 4. The new instance is appended at index
						// 4 and the count becomes 5, so j indexes it below.
						GameObject goEnemy = GameObject.Instantiate (_prefabEnemies [(int)type]) as GameObject;
						enemyC = goEnemy.GetComponent<CEnemy> ();
						_goEnemies[enemyType].Add (goEnemy);
						_CEnemies [enemyType].Add (enemyC);				
						// This writes into the array passed to setPredictMaxEnemies, so the
						// caller's counts grow with the pool.
						_iPredictMaxEnemies [enemyType]++;
				}
		
				// Zone enemies get origin and maxRadius as their area. This happens before the
				// position test, so it applies even when the spawn is then refused.
				CEnemyGenericZone enemyZones = enemyC as CEnemyGenericZone;
				if(enemyZones != null)
				{
					enemyZones.SetZone(origin, maxRadius);
				}

				CEnemyZoneTwister enemyZonesTwister = enemyC as CEnemyZoneTwister;
				if(enemyZonesTwister != null)
				{
					enemyZonesTwister.SetZone(origin, maxRadius);
				}

				// ---------------------
				// ShowEnemies
				// ---------------------
				Vector3 vPosition = _hLevelManager.GetRandomPosition ();
				// A single random position is tried. There is no retry on a miss.
				float distance = Vector3.Distance (vPosition, origin);
				// On a miss the slot is left untouched and inactive, and its state is unchanged,
				// so a later call can pick it again.
				if (distance < minRadius || distance >= maxRadius) {
						return false;
				}

				// j and enemyC refer to the same slot here, whether it was reused or just created.
				_CEnemies[enemyType] [j].EnemyTransform.position = vPosition;
				_goEnemies[enemyType] [j].SetActive (true);

				// Reset enemy for this type
				enemyC.reset ();
				enemyC.setType (type);
				enemyC.setConfig (conf);
				// ST_BORN_TO_KILL takes the slot out of the free states, so the next scan in
				// respawnEnemy skips it.
				enemyC.setState (ENEMY_STATE.ST_BORN_TO_KILL);

				enemyC.setZone (zone);		

				return true;

		} // End respawnEnemy

		/*******************************************************************************************************************
	 * spawnEnemyDecoration
	 *******************************************************************************************************************/
		public bool spawnEnemyDecoration (ENEMY_TYPE type, Vector3 pos, CLevelManager.STRENEMYCONFIG conf) {
				// Always instantiates a fresh instance, flattens it to y = 0 at the given x and z,
				// activates and starts it, and returns true.
				int enemyType = (int)type;
				CEnemy enemyC = null;

				// Create new enemy
				GameObject goEnemy = GameObject.Instantiate (_prefabEnemies [enemyType]) as GameObject;
				goEnemy.transform.position = new Vector3 (pos.x, 0.0f, pos.z);
				goEnemy.SetActive (true);

				// Tracked here so that counting, area damage and the kill routines reach it.
				_goSpawnDecorations.Add (goEnemy);
		
				enemyC = goEnemy.GetComponent<CEnemy> ();
				// Reset enemy for this type

				enemyC.reset ();
				enemyC.setType (type);
				enemyC.setConfig (conf);
				enemyC.setState (ENEMY_STATE.ST_BORN_TO_KILL);

				return true;

		} // End spawnEnemyDecoration

		/*******************************************************************************************************************
	 * deleteEnemyDecoration
	 *******************************************************************************************************************/
		public void deleteEnemyDecoration (GameObject go) {

				// Removing the object from the list at once keeps it out of later counts and area
				// damage.
				CEnemy c = go.GetComponent<CEnemy> ();

				_goSpawnDecorations.Remove (go);

				if (c != null) {
						// If the object has no CEnemy, it is only removed from the list.
						StartCoroutine (destroyEnemyDecoration (c, 2.0f));
				}

		} // End deleteEnemyDecoration

		/*******************************************************************************************************************
	 * destroyEnemyDecoration
	 *******************************************************************************************************************/
		IEnumerator destroyEnemyDecoration (CEnemy enemyToDestroy, float waitTime) {

				// The instance stays in the scene for waitTime seconds, two as called from
				// deleteEnemyDecoration, before DestroyMe is called.
				yield return new WaitForSeconds (waitTime);

				CEnemy enemy = enemyToDestroy;
				enemy.DestroyMe ();

		} // End destroyEnemyDecoration

		/*******************************************************************************************************************
	 * addDamageAllEnemiesInArea
	 *******************************************************************************************************************/
		public void addDamageAllEnemiesInArea (Vector3 vCenter, float fRadius, int iDamage, GameObject goOwner, MonoBehaviour Owner) {

				// Damages every active pooled enemy other than goOwner within fRadius, then every
				// decoration within range. Distances are measured from goOwner's position.
				for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

						if (_iPredictMaxEnemies [i] == 0)
								continue;

						for (int x = 0; x < _goEnemies[i].Count; x++) {
								// Ignore if it's myself
								if (_goEnemies [i] [x] != goOwner && _goEnemies [i] [x].activeInHierarchy) {
										// The distance must be strictly less than fRadius. An
										// enemy exactly at fRadius is not hit.
										float fDistance = Vector3.Distance (goOwner.transform.position, _CEnemies[i] [x].EnemyTransform.position);
										if (fDistance < fRadius) {
												// Enemies that are unspawned, released or fading out
												// take no damage.
												if (_CEnemies [i] [x].getState () != ENEMY_STATE.ST_NULL && 
														_CEnemies [i] [x].getState () != ENEMY_STATE.ST_RELEASE && 
														_CEnemies [i] [x].getState () != ENEMY_STATE.ST_FADEOUT) {
															_CEnemies [i] [x].CauseDamage (iDamage, Owner);
												}
										}
								}
						}
				}

						// Decorations have no check against the owner or on active state, only the
						// range and state checks.
						for (int z = 0; z < _goSpawnDecorations.Count; z++) {
								float fDistance = Vector3.Distance (goOwner.transform.position, _goSpawnDecorations [z].transform.position);
								CEnemy enemyC = _goSpawnDecorations [z].GetComponent<CEnemy> ();
								if (fDistance < fRadius) {
										if (enemyC.getState () != ENEMY_STATE.ST_NULL && 
												enemyC.getState () != ENEMY_STATE.ST_RELEASE && 
												enemyC.getState () != ENEMY_STATE.ST_FADEOUT) {
															enemyC.CauseDamage (iDamage, Owner);
										}
								}
						}

		} // End addDamageAllEnemiesInArea

		/*******************************************************************************************************************
	 * setPredictMaxEnemies
	 *******************************************************************************************************************/
		public void setPredictMaxEnemies (int[] iPredictMaxEnemies) {

				// Keeps a reference to the caller's array rather than a copy. Start sizes the
				// pools from it, and respawnEnemy increments its entries.
				_iPredictMaxEnemies = iPredictMaxEnemies;

		} // End setPredictMaxEnemies

		/*******************************************************************************************************************
	 * deleteAllShoots
	 *******************************************************************************************************************/
		public void deleteAllShoots () {

				// Only skeleton-shooter instances are cleared, each cast to CEnemyGeneric.
				if (_iPredictMaxEnemies [(int)ENEMY_TYPE.TYPE_SKELETON_SHOOTER] == 0)
						return;

				for (int x = 0; x < _CEnemies[(int)ENEMY_TYPE.TYPE_SKELETON_SHOOTER].Count; x++) {
						(_CEnemies [(int)ENEMY_TYPE.TYPE_SKELETON_SHOOTER] [x] as CEnemyGeneric).deleteAllShoots ();
				}

		} // End deleteAllShoots

		/*******************************************************************************************************************
	 * deleteNoEnemiesShoots
	 *******************************************************************************************************************/
		public void deleteNoEnemiesShoots () {

				// FindGameObjectsWithTag finds only active objects, so this hides every active
				// object tagged "enemyShoot".
				GameObject[] aGoShoots = GameObject.FindGameObjectsWithTag ("enemyShoot");
				for (int i = 0; i < aGoShoots.Length; i++) {
						aGoShoots [i].SetActive (false);
				}

		} // End deleteNoEnemiesShoots

		/*******************************************************************************************************************
	 * changeTarget
	 *******************************************************************************************************************/
		public void changeTarget () {

				// Each pooled enemy, active or not, is told to change its target.
				for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

						if (_iPredictMaxEnemies [i] == 0)
								continue;

						for (int x = 0; x < _CEnemies[i].Count; x++) {

								_CEnemies [i] [x].changeTarget ();
						}
				}

		} // End changeTarget

		/// <summary>
		/// Returns the closest pooled enemy that is alive and not frozen, or null if none
		/// qualifies. Decorations are not considered.
		/// </summary>
		public GameObject getNearestEnemy (Vector3 pos) {
				GameObject goNearestEnemy = null;
				// Holds the type index of the current best match and serves only to tell whether
				// any enemy matched.
				int iNearestEnemyIndex = -1;
				float maxDistance = float.MaxValue;

				for (int i = 0; i < (int)ENEMY_TYPE.TYPE_MAX; i++) {

						if (_iPredictMaxEnemies [i] == 0)
								continue;

						for (int x = 0; x < _CEnemies[i].Count; x++) {

							if (_CEnemies [i] [x].isAlive () && !_CEnemies [i] [x].isStatusEffectActivate (CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)) {
									float distance = Vector3.Distance (_CEnemies [i] [x].EnemyTransform.position, pos);
									// The strict comparison keeps the first enemy found when two
									// are at exactly the same distance.
									if (distance < maxDistance) {
											maxDistance = distance;
											iNearestEnemyIndex = i;
											goNearestEnemy = _goEnemies [i] [x];
									}
							}
						}
				}

				if (iNearestEnemyIndex > -1) {
						return goNearestEnemy;
				}

				return null;
		}
} // End CEnemyManager
