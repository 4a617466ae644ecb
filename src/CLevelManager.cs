/*
 * Runs one level. Awake loads the level data for the current mode, world and level, and sizes the
 * item, reward and enemy pools from the largest spawn counts any mission can reach. Start fills
 * the bullet, blast and shield pools and then enters the hero-spawn state. Each frame, Update
 * calls the subclass handler for the current state, then updates heroes, crystals and the shared
 * bullet array, testing each live bullet against enemies, bosses, decorations, heroes and flags.
 * setState handles every state change: it records the two earlier states, raises LevelStateChanged
 * and applies side effects such as pausing, moving to the next mission, or saving progress and
 * loading the next scene. resetMission feeds the current mission's zone-0 data to the spawn zone
 * and the crystal respawner.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Abstract base for a level. Subclasses supply the per-state update handlers, hero updates, hero
/// blocking and hero state changes, and may override initialize, resetMission and setCurrentTime.
/// The class keeps the level's shared pools and counters.
/// </summary>
public abstract class CLevelManager : MonoBehaviour
{
   #region Structs

   /// <summary>
   /// Spawn setup for one zone of one mission. Awake and resetMission read only zone index 0. Awake
   /// expects itemsData to hold at least 52 entries and enemiesData at least 39, and resetMission's
   /// crystal setup reads four crystalsData entries.
   /// </summary>
   public struct STRZONECONFIG 
    {
        public int idZone;
        
        public int iMaxCrystals;
        public CLevelManager.STRITEMCONFIG[] crystalsData;
        public int iMaxItems;
        public CLevelManager.STRITEMCONFIG[] itemsData;
        public int iMaxEnemies;
        public CLevelManager.STRENEMYCONFIG[] enemiesData;
        public CLevelManager.STRDECORATIONCONFIG decorationData;
        
        public int iNumSubZones;
        public CLevelManager.STRSUBZONECONFIG[] subZoneData;
    }

    /// <summary>
    /// Subzone spawn setup. Awake scans the subzone's enemiesData up to index 38 to predict pool
    /// sizes, so each array needs at least 39 entries.
    /// </summary>
    public struct STRSUBZONECONFIG 
    {
        public int idSubZone;
        public int iMaxEnemies;

        public CLevelManager.STRENEMYCONFIG[] enemiesData;
    }

    /// <summary>
    /// Spawn and combat settings for one enemy type. Awake treats an entry with iLife of zero as
    /// absent. fMaxA, fMaxB and fMaxC are the constant, linear and squared coefficients of the
    /// per-mission maximum-count formula used in Awake.
    /// </summary>
    public struct STRENEMYCONFIG
    {
        public int inumStart;
        public int iNumEnemies;
        public float fWait;
        public float fStartTime;
        public float fMaxA;
        public float fMaxB;
        public float fMaxC;
        public float fRespawnTimeA;
        public float fRespawnTimeB;
        public float fRespawnTimeC;

        public int iLife;
        public int iDamage;
        public float fRotationSpeed;
        public float fBetweenAttackTime;
        public float fCriticalDamageMin;
        public float fCriticalDamageMax;
        public float fCriticalChance;

        public float fScaleIndex;//scalator rate for scalar system
        public float fScaleIndexB; //scalator rate for scalar system

        public XmlNode behaviorNode;
        public CBehaviorFactory.RESPAWN_TYPE respawnType;

        //sarkon
        public float fBetweenShots;
        public float fBulletAngle;
        public int   iNumberOfShoots;
        public float fBetweenBullets;
        public float fZoneShootingRadius;
        public float fAttackTime;
        public float fTwisterSpeed;
        public int   iTwisterBullets;

    }

    /// <summary>
    /// Spawn settings for an item or crystal type. Awake skips item entries whose fLifeTime is
    /// zero. configureCrystalsRespawn copies inumStart, fStartTime, the three fMax coefficients and
    /// the three fRespawnTime values into the crystal respawn data.
    /// </summary>
    public struct STRITEMCONFIG
    {
        public int inumStart;
        public int iNumItems;
        public float fWait;
        public float fStartTime;
        public float fMaxA;
        public float fMaxB;
        public float fMaxC;
        public float fRespawnTimeA;
        public float fRespawnTimeB;
        public float fRespawnTimeC;

        public float fLifeTime;

        public float requiredRestartsUnlock;
    }

    /// <summary>
    /// Setup for spawnable decorations in a zone. resetMission passes it to each
    /// CDecorationSpawnable in the level.
    /// </summary>
    public struct STRDECORATIONCONFIG
    {
        public int decorationType;

        public float timeBetweenWaves;
        public float cadenceNpc;
        public int numNpcs;
        public int numWaves;

        public int enemyType; //type of enemy index in the spawnable
        public CLevelManager.STRENEMYCONFIG enemyData; //base config of the enemy spawned
    }

    /// <summary>
    /// Whole-level configuration from CDataManager.processLevel. Arrays indexed by mission are read
    /// with _iCurrentMission, so each needs at least iNumMissions entries.
    /// </summary>
    public struct STRMATCHCONFIG
    {
        public int[] iPlayerStartLife;
        public int iNumMissions;
        public float[] fTime;
        public int[] iTargetScore;
        public int[] iTargetEnemies;

        public STRZONECONFIG[][] zoneData;//[mission][zone]
        public STRREWARDCONFIG[] rewardData;
    }

    public struct STRREWARDCONFIG
    {
        public float fChance;
        public int fMinValue;
        public int fMaxValue;
        public float fLifeTime;
    }

#endregion
   
   /// <summary>
   /// Must finish before Start. Start uses the level config, the weapon and shield flags, and the
   /// managers cached here. The HUD scene is loaded additively, so the level scene stays loaded
   /// alongside it.
   /// </summary>
   void Awake()
   {
      SceneManager.LoadScene("HUDMobile", LoadSceneMode.Additive);

      decorations = new List<CDecoration>();
      ghostTreeEnemies = new List<CEnemyGhostTreeNew>();
      skeletonBarrierEnemies = new List<CEnemySkeletonBarrier>();

      _inputManager = CGameManager.instanceInputManager ();
      _dataManager = CDataManager.instance ();
      goProfile = GameObject.Find ("/Profile").GetComponent<CProfile>();
      _hItemManager = CGameManager.instanceItemManager ();
      _heroManager = CGameManager.instanceHeroManager ();
      _hEnemyManager = CGameManager.instanceEnemyManager ();
      _hSoundManager = CGameManager.instanceSoundManager ();
      _hPowerUpManager = CGameManager.instancePowerUpManager();
      _hWeaponManager = CGameManager.instanceWeaponManager ();
      _gameManager = GameObject.Find ("Managers").GetComponent<CGameManager> ();
      _hCollisionMapManager = _gameManager.GetComponent<CollisionMapManager>();
      _goCamera = GameObject.Find ("/SinglePlayerCamera");
      _fade = GameObject.Find("Fade").GetComponent<Fade>();

      // CHero.BulletTimeEnabled is reached through the type name, so the handler stays registered
      // until OnDestroy removes it.
      CHero.BulletTimeEnabled += _BulletTimeEnabled;

      iLevel = goProfile.getCurrentLevel ();
      iWorld = goProfile.getCurrentWorld ();

      // levelPaths sets strDataLevel from the match mode, world and level, and it needs
      // _gameManager, iWorld and iLevel to be set first.
      levelPaths();

      // strDataLevel is static and keeps its value between scenes. This fallback applies only if
      // it is still null after levelPaths.
      if (strDataLevel == null)
         strDataLevel = strAuxDataLevel;
       
      float[] fMissionsTime;
      // processLevel fills the match config, the per-mission times, and the per-bullet-type and
      // per-shield enable flags. Start reads the two flag arrays.
      _dataManager.processLevel(strDataLevel,
                                out _levelConf,
                                out fMissionsTime,
                                out _bWeaponsEnabled,
                                out _bShieldsEnabled);
      
      //Control flags for instanced objects -------------------------------------------
      int[] predictItems = new int[52];
      // Largest instance counts per item type (52), reward type (2) and enemy type (39). They are
      // collected over all missions and handed to the managers so their pools can be sized once.
      int[] predictRewards = new int[2];
      int[] predictEnemies = new int[39];
      //Sistema Scaling - comenzamos en la mision 0
      //Calculate for each element a normalized time

    
       
      for(int time=0; time < _levelConf.iNumMissions; time++)
      {
      
          // Each mission time gets 60 seconds added before it goes into the formula. This changes
          // only the local array, not _levelConf.fTime. Example: a 120-second mission is evaluated
          // at t = 180.
          fMissionsTime[time] = fMissionsTime[time] + 60f;
      
        //OBTENER los maximos valores posibles aplicando las matemáticas de scaling para mision fScalIndex.

          for (int zz = 0; zz < 1; zz++)
          {
              // Only zone 0 of each mission is scanned. Its subzone enemy entries count toward the
              // same per-type predictions as the zone's own enemies.
              for (int indexSubZones = 0; indexSubZones < _levelConf.zoneData[time][zz].iNumSubZones; indexSubZones++)
              {
                  for (int indexEnemies = 0; indexEnemies < 39; indexEnemies++)
                  {
                      if (_levelConf.zoneData[time][zz].subZoneData[indexSubZones].enemiesData[indexEnemies].iLife != 0)
                      {
                          //min{x}  Se aplica Scalator Formula 
                          int max = (int)(_levelConf.zoneData[time][zz].subZoneData[indexSubZones].enemiesData[indexEnemies].fMaxA + _levelConf.zoneData[time][zz].subZoneData[indexSubZones].enemiesData[indexEnemies].fMaxB * fMissionsTime[time] +
                              _levelConf.zoneData[time][zz].subZoneData[indexSubZones].enemiesData[indexEnemies].fMaxC * fMissionsTime[time] * fMissionsTime[time]);

                          // The formula result is truncated to int. If it exceeds the subzone cap
                          // and the cap exceeds the current prediction, the cap is used; otherwise
                          // the raw result is used if it is larger. Example: A=2, B=0.05, C=0,
                          // t=180 gives 2+9=11. With cap 8 and prediction 0 the prediction becomes
                          // 8. With cap 20 the first test fails and it becomes 11.
                          if (max > _levelConf.zoneData[time][zz].subZoneData[indexSubZones].iMaxEnemies && _levelConf.zoneData[time][zz].subZoneData[indexSubZones].iMaxEnemies > predictEnemies[indexEnemies])
                              predictEnemies[indexEnemies] = _levelConf.zoneData[time][zz].subZoneData[indexSubZones].iMaxEnemies;
                          else if (max > predictEnemies[indexEnemies])
                              predictEnemies[indexEnemies] = max;
                      }
                  }
              }
              //Obtener los items manualmente, tanto ajustando el número máximo de items, como el máximo número de enemigos.
              for (int index = 0; index < 52; index++)
              {//...Algo parecido a los items.         
                  // Only items with a non-zero life time are predicted. The zone's iMaxItems acts
                  // as the cap, the same way iMaxEnemies does for enemies.
                  if (_levelConf.zoneData[time][zz].itemsData[index].fLifeTime != 0)
                  {//Ajustamos el maximo respecto los parametros del scalator y la dificultad.
                      int max = (int)(_levelConf.zoneData[time][zz].itemsData[index].fMaxA + _levelConf.zoneData[time][zz].itemsData[index].fMaxB * fMissionsTime[time] +
                                       _levelConf.zoneData[time][zz].itemsData[index].fMaxC * fMissionsTime[time] * fMissionsTime[time]);

                      if (max > _levelConf.zoneData[time][zz].iMaxItems && _levelConf.zoneData[time][zz].iMaxItems > predictItems[index])
                          predictItems[index] = _levelConf.zoneData[time][zz].iMaxItems;
                      else if (max > predictItems[index])
                          predictItems[index] = max;

                  }
              }

              // Both reward types get a fixed prediction of 20, regardless of the mission data.
              for (int index = 0; index < 2; index++)
              {
                  int max = 20;

                  if (max > predictRewards[index])
                      predictRewards[index] = max;
              }

              // The zone's own enemy list goes through the same formula, with the zone-level
              // iMaxEnemies as the cap, and shares the per-type maxima with the subzone pass.
              for (int indexEnemies = 0; indexEnemies < 39; indexEnemies++)
              {
                  if (_levelConf.zoneData[time][zz].enemiesData[indexEnemies].iLife != 0)
                  {
                      int max = (int)(_levelConf.zoneData[time][zz].enemiesData[indexEnemies].fMaxA + _levelConf.zoneData[time][zz].enemiesData[indexEnemies].fMaxB * fMissionsTime[time] +
                                       _levelConf.zoneData[time][zz].enemiesData[indexEnemies].fMaxC * fMissionsTime[time] * fMissionsTime[time]);

                      if (max > _levelConf.zoneData[time][zz].iMaxEnemies && _levelConf.zoneData[time][zz].iMaxEnemies > predictEnemies[indexEnemies])
                          predictEnemies[indexEnemies] = _levelConf.zoneData[time][zz].iMaxEnemies;
                      else if (max > predictEnemies[indexEnemies])
                          predictEnemies[indexEnemies] = max;
                  }
              }
          }
      }
     
      _goOdinRock = new List<GameObject>(20);
        
    
      // goSupport starts out holding prefabs. Each slot is replaced by an inactive scene instance,
      // which activeSupport later configures and resets.
      for(int i=0; i<goSupport.Length; ++i)
      {
         goSupport[i] = (GameObject)Instantiate(goSupport[i]);
         goSupport[i].SetActive(false);
      }
      
      // The predictions go out in Awake, before any manager's Start, which lets the managers size
      // their pools from them.
      _hItemManager.setPredictMaxItems (predictItems);
      _hItemManager.setPredictMaxRewards (predictRewards);
      _hEnemyManager.setPredictMaxEnemies (predictEnemies);  
      
      
      
      
      _iCurrentMission = 0;
      
      crystalRespawner = new CrystalsRespawner(this);
      
      _hHud = GameObject.Find ("Hud").GetComponent<CHud> ();
      
      _bFirstTimeBoss = false;

      // One bat-mode timer per hero slot, indexed by CHero.identifier in heroWaitsInBatMode and
      // cleared in restartLevel. The array allows four heroes.
      timeUntilHeroReturnsToLife = new float[4];

   }
   
   /// <summary>
   /// Removing the static-event handler stops it from being called on this destroyed manager. The
   /// pause HUD handler is removed only if PauseHudHasBeenInitialized has run.
   /// </summary>
   void OnDestroy()
   {
      CHero.BulletTimeEnabled -= _BulletTimeEnabled;
      if(PauseHUD != null) PauseHUD.LanguageChanged -= _hHud.UpdateTexts;
   }
   
   protected virtual void initialize(){}
   
   /// <summary>
   /// Every mode except arcade is reported to CGameManager as single-player survival. The data path
   /// switch below still tells the multiplayer modes apart.
   /// </summary>
   private void levelPaths()
   {
      Debug.Log(CoreSingleton.instance.matchConfiguration.getMode() + " " + iWorld + " " + iLevel);
      
      if(CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_ARCADE)
         _gameManager.setMode(CGameManager.MODES.MODE_ARCADE);
      else          
         _gameManager.setMode(CGameManager.MODES.MODE_SURVIVAL_SP);
         
      switch(CoreSingleton.instance.matchConfiguration.getMode())
      {
         default:
         case CGameManager.MODES.MODE_ARCADE:
            // Arcade level 10 is sent to a fixed sample data file. Any other level builds its path
            // from world and level, e.g. world 2 level 3 gives "SinglePlayer/World_2/Level_2_3".
            if(iLevel == 10)//just for check which levels there are
                 strDataLevel = "SinglePlayer/DataLevel1_2_jsample";
            else strDataLevel = string.Format("SinglePlayer/World_{0}/Level_{0}_{1}", iWorld, iLevel);
            break;
         case CGameManager.MODES.MODE_SURVIVAL_SP:
         	strDataLevel = string.Format("SurvivalSP/World_{0}/Level_{0}_{1}", iWorld, iLevel);
         	
         	break;
         case CGameManager.MODES.MODE_CRYSTAL_ATTACK:
            // Multiplayer modes pick one of XMLS_PER_MULTI_MODE data files at random. The integer
            // Random.Range excludes its upper bound, so the index is 0 to 2, and "D2" pads it,
            // e.g. "MultiCrystalAttack/01".
            strDataLevel
               = "MultiCrystalAttack/"
               + Random.Range(0, XMLS_PER_MULTI_MODE).ToString("D2");
            break;
         case CGameManager.MODES.MODE_DEATHMATCH:
            strDataLevel
               = "MultiDeathmatch/"
               + Random.Range(0, XMLS_PER_MULTI_MODE).ToString("D2");
            break;
         case CGameManager.MODES.MODE_FLAG_CAPTURE:
            strDataLevel
               = "MultiCaptureFlag/"
               + Random.Range(0, XMLS_PER_MULTI_MODE).ToString("D2");
            break;
         case CGameManager.MODES.MODE_KILL_ENEMIES:
            strDataLevel
               = "MultiKillEnemies/"
               + Random.Range(0, XMLS_PER_MULTI_MODE).ToString("D2");
            break;
         case CGameManager.MODES.MODE_VERSUS:
            strDataLevel
               = "MultiVersus/"
               + Random.Range(0, XMLS_PER_MULTI_MODE).ToString("D2");
            break;
      }
      
      Debug.Log(strDataLevel);
   }
   
   /*---------------------------------------------
    * Function: Start
    * Inherited from MonoBehaviour.
    ---------------------------------------------*/
   void Start() 
   {
      // The subclass hook runs first, so a subclass can prepare its own state before the pools,
      // heroes and mission are set up.
      initialize();
      
      _vSpawnZone = _gameManager.GetComponent<CSpawnZone> ();
      
      //Instantiating the amount of elements that
      //will be necessary to construct the level
      GameObject pre = null;
      
      CWeaponManager hWeaponManager = CGameManager.instanceWeaponManager();
      
      //Instantiating the maximum bullets of each type
      _goBullets = new List<GameObject>[(int)CBullet.BULLET_TYPE.TYPE_MAX];
      CWeapon weapon;
      int type;
      Transform bulletInstances = new GameObject("Bullet Instances").transform;
      
      // The pools are built from hero 0's 27 weapon slots. A bullet type gets a pool only if its
      // weapon is enabled and its type is among the cases below. Any other type's entry stays
      // null, and getTarget and addBullet look up these entries by type.
      for(int i = 0; i < 27; i++)
      {
         weapon = hWeaponManager.getHeroWeapon(0, i);
         type = weapon.getBulletType();
         
         if(!_bWeaponsEnabled[type])
            continue;
            
         switch(type)
         {
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT7:
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT1:
            case (int)CBullet.BULLET_TYPE.TYPE_ENERGY1:
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT4:
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT9:
            case (int)CBullet.BULLET_TYPE.TYPE_MEAT:
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT10:
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT11:
            case (int)CBullet.BULLET_TYPE.TYPE_SHOOT6:
            case (int)CBullet.BULLET_TYPE.TYPE_BOMB:
            case (int)CBullet.BULLET_TYPE.TYPE_DYNAMITE:
            case (int)CBullet.BULLET_TYPE.TYPE_DYNAMITE2:
               // Every listed type gets 10 pooled instances, except ENERGY1, which gets 20. A List
               // built with a capacity argument has exactly that Capacity, so the fill loop below
               // creates that many.
               if (type == (int)CBullet.BULLET_TYPE.TYPE_MEAT)  
                  _goBullets[type] = new List<GameObject> (10);
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_ENERGY1)  
                  _goBullets[type] = new List<GameObject> (20);//CAMBIO PARCHE 
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_SHOOT7)   
                  _goBullets[type] = new List<GameObject> (10);
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_SHOOT1)  
                  _goBullets[type] = new List<GameObject> (10);
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_SHOOT4)    
                  _goBullets[type] = new List<GameObject> (10);
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_SHOOT9)   
                  _goBullets[type] = new List<GameObject> (10);
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_SHOOT10)   
                  _goBullets[type] = new List<GameObject> (10);
               else if (type == (int)CBullet.BULLET_TYPE.TYPE_SHOOT11)   
                  _goBullets[type] = new List<GameObject> (10);
               else
                  _goBullets[type] = new List<GameObject> (10);
               
               // Pooled bullets are parented under one scene object and start inactive. addBullet
               // reuses them while their state is ST_NULL.
               for (int z = 0; z < _goBullets[type].Capacity; z++)
               {
                  pre = (GameObject)Instantiate(weapon.getBullet());
                  pre.transform.parent = bulletInstances;
                  pre.SetActive (false);
                  _goBullets[type].Add (pre);
               }
               break;
         }
      }
      
      // The plain-object bullet array holds 256 slots per player, e.g. 512 for two players.
      // HalfBullets is half of that, for the alternate-frame collision pass in updateBullets.
      NumberOfBullets = 256 * CoreSingleton.instance.matchConfiguration.getNumPlayers();
      HalfBullets = NumberOfBullets>>1;
      bullets = new Bullet[NumberOfBullets];
      for (int z = 0; z < NumberOfBullets; z++)
         bullets[z] = new Bullet();

      
      CBlast blast;
      int blastType;
      
      //Instantiating the maximum Blasts of each type
      _goBlasts = new List<GameObject>[(int)CBlast.BLAST_TYPE.TYPE_MAX];
      Transform blastInstances = new GameObject("Blast Instances").transform;
      // Each blast prefab gets three inactive instances. The pool is indexed by the prefab's own
      // blast type, not by the loop index, so the weapon manager's array order need not match the
      // enum.
      for(int i = 0; i < (int)CBlast.BLAST_TYPE.TYPE_MAX; i++)
      {
         blast = hWeaponManager.goBlasts[i].GetComponent<CBlast>();
         blastType = (int)blast.type;
         _goBlasts[blastType] = new List<GameObject> (3);
         
         for (int z = 0; z < _goBlasts[blastType].Capacity; z++)
         {
            pre = (GameObject)Instantiate(blast.gameObject);
            pre.transform.parent = blastInstances;
            pre.SetActive (false);
            _goBlasts[blastType].Add (pre);
         }
      }

      //Instanciamos los Shield
      Transform shieldInstances = new GameObject("Shield Instances").transform;
      // Only enabled shields are instantiated. Each instance replaces its prefab in the weapon
      // manager's array, and setDefaultShield is called for each enabled shield in index order.
      for (int i = 0; i < 3; i++)
      {
         if (!_bShieldsEnabled[i])
            continue;
            
         hWeaponManager.goShields[i] = (GameObject)Instantiate(hWeaponManager.goShields [i]) as GameObject;
         hWeaponManager.goShields[i].transform.parent = shieldInstances;
         hWeaponManager.goShields[i].SetActive (false);
         
         _heroManager.setDefaultShield((CShield.SHIELD_TYPE)i);
      }

      playLevelMusic();

      // The hero manager must start before the loop below, which reads each player's hero, bat and
      // bat particles.
      _heroManager.start();
      int num = CoreSingleton.instance.matchConfiguration.getNumPlayers ();
      _goBat = new GameObject[num]; _animBat = new Animation[num];_goBatparticles= new GameObject[num];
      HeroTransform = new Transform[num];HeroCHero = new CHero[num];
      for(int i = 0; i < num; ++i)
      {
         _goBat[i] = _heroManager.getBat(i);
         _animBat[i] = _goBat[i].GetComponent<Animation>();
         _goBatparticles[i] = _heroManager.getBatParticles(i);
         HeroCHero[i] = _heroManager.getHero(i);
         HeroTransform[i] = HeroCHero[i].gameObject.transform;
         
         
      }
      // Order matters here. resetMission needs _vSpawnZone from above, _resume re-enables input
      // and respawning, and only then does the level enter the hero-spawn state, whose entry code
      // turns respawning off again until play begins.
      resetMission ();
      _resume ();
      setState (STATES.STATE_SPAWN_HERO);
      GenerateCollisionMap();
      
      CrystalsGroupData.initialize();
   }
   
   public void GenerateCollisionMap()
   {
      _hCollisionMapManager.Initialize();

   }
   
   public int getWorld()
   {
      return iWorld;
   }
   
   public int getLevel()
   {
      return iLevel;
   }
   
   public CollisionMapManager.RandomPositionInfo GetRandomPosition(bool ForceFreePosition)
   {
      return _hCollisionMapManager.GetRandomPosition(ForceFreePosition);
   }
   
   /// <summary>
   /// Convenience overload that returns a position which the collision map does not have to report
   /// as free.
   /// </summary>
   public Vector3 GetRandomPosition()
   {
      return GetRandomPosition(false).Position;
   }
   
   public void ClearPosition(int Index)
   {
      _hCollisionMapManager.ClearPosition(Index);
   }
   
   
   /// <summary>
   /// Called from outside once the pause HUD exists, so the HUD's texts refresh on language
   /// changes. OnDestroy removes the handler.
   /// </summary>
   public void PauseHudHasBeenInitialized(PauseScreenManager PauseHUD)
   {
      this.PauseHUD = PauseHUD;
      
      this.PauseHUD.LanguageChanged += _hHud.UpdateTexts;
   }
   
   /// <summary>
   /// Clears every enemy, item and crystal, stops respawning, and reloads the current mission, not
   /// mission 0. It also clears every hero's bat-mode wait.
   /// </summary>
   public void restartLevel()
   {
      _hEnemyManager.killAllEnemies (null);
      _hItemManager.disappearAllItemsAndCrystals ();
      _setCanRespawnEnemies (false);
      _setCanRespawnItems (false);
      resetMission ();
      
      for (int z = 0; z < 4; z++)
            timeUntilHeroReturnsToLife[z] = 0;
   }
   
   /// <summary>
   /// Restores the clock to the mission's full time and loads zone 0 of the current mission into
   /// the spawn zone. It then re-initialises spawnable decorations and the crystal respawner from
   /// the same zone.
   /// </summary>
   protected virtual void resetMission()
   {
      setCurrentTime(_levelConf.fTime[_iCurrentMission]);
      _vSpawnZone.setEnemyConfig (_levelConf.zoneData[_iCurrentMission][0].enemiesData, _levelConf.zoneData[_iCurrentMission][0].iMaxEnemies);
      _vSpawnZone.setItemConfig (_levelConf.zoneData[_iCurrentMission][0].itemsData, _levelConf.zoneData[_iCurrentMission][0].iMaxItems, _levelConf.zoneData[_iCurrentMission][0].crystalsData, _levelConf.zoneData[_iCurrentMission][0].iMaxCrystals);
      _vSpawnZone.resetMission ();
     
     for(int z=0; z<decorations.Count; z++)
     {   
        
        CDecorationSpawnable _spawnable = decorations[z] as CDecorationSpawnable;
        
        if(_spawnable != null)
           _spawnable.init(_levelConf.zoneData[_iCurrentMission][0].decorationData);
             
        
        
         
     }
     configureCrystalsRespawn(_levelConf.zoneData[_iCurrentMission][0].iMaxCrystals, _levelConf.zoneData[_iCurrentMission][0].crystalsData);      
   }
#region state update
   
   /// <summary>
   /// Update stops while the component is disabled, so _pause, which sets enabled to false, freezes
   /// this whole loop until _resume. Heroes, crystals and bullets update every frame in every other
   /// state.
   /// </summary>
   public void Update()
   {
      switch (_currentState)
      {
         case STATES.STATE_SPAWN_HERO : _updateSpawnHero (); break;
         case STATES.STATE_INTRO : _updateIntro (); break;
         case STATES.STATE_GAME : _updateGame (); break;
         case STATES.STATE_GAMEOVER : _updateGameOver (); break;
         case STATES.STATE_COMPLETE_MISSION : _updateCompleteMission (); break;
         case STATES.STATE_COMPLETE_LEVEL : _updateCompleteLevel (); break;
         case STATES.STATE_PAUSE : _updatePause (); break;
      }

      updateHeroes ();
      updateCrystals ();
      updateBullets ();
   }
   
   protected abstract void _updateSpawnHero ();
   protected abstract void _updateIntro ();
   protected abstract void _updateGame ();
   protected abstract void _updateGameOver ();
   protected abstract void _updateCompleteMission ();
   protected abstract void _updateCompleteLevel ();
   protected abstract void updateHeroes ();
   /// <summary>
   /// Pause needs no per-frame work: _pause disables the component, so Update does not run while
   /// paused.
   /// </summary>
   protected void _updatePause(){}
#endregion
#region pause and resume

   /// <summary>
   /// Stops sounds, item and weapon updates, touch input and respawning, and raises the static
   /// pause flags for supports and flags. Time scale goes back to 1 during bullet time, and
   /// STATE_GAME restores the bullet-time scale.
   /// </summary>
   protected void _pause()
   {
      _hSoundManager.stopAllSounds (true);
      
      _hItemManager.pause ();
      _hWeaponManager.pause ();
      _inputManager.PauseTouchZone.DisableGUI(); 
       _inputManager.stickWalk.DisableGUI (); 
      _inputManager.stickShoot.DisableGUI ();
      _setCanRespawnEnemies (false);
      _setCanRespawnItems (false);
      
      CSupport.bPause = true;
     
      Flag.bPause = true;
     
      if (BulletTimeEnabled)
         Time.timeScale = 1f;

      this.enabled = false;
   }

   /// <summary>
   /// Undoes _pause. Touch controls are re-enabled only if the pause touch zone exists, and the
   /// bullet-time scale is not restored here.
   /// </summary>
   protected void _resume()
   {
      _hItemManager.resume ();
      _hWeaponManager.resume ();

      if(_inputManager.PauseTouchZone != null)
      {
         _inputManager.PauseTouchZone.EnableGUI();
         _inputManager.stickWalk.EnableGUI ();
         _inputManager.stickShoot.EnableGUI ();
      }
      _setCanRespawnEnemies (true);
      _setCanRespawnItems (true);
      
      CSupport.bPause = false;
      Flag.bPause = false;
      
      
      this.enabled = true;
   }
   
#endregion
   
   
   
   /// <summary>
   /// Shifts the history before anything else, so STATE_RESUME can go back to _lastLastState.
   /// Listeners are told before the entry actions for the new state run.
   /// </summary>
   public void setState (STATES state)
   {
      
      _lastLastState = _lastState;
      _lastState = _currentState;
      _currentState = state;

      if(LevelStateChanged != null)
         LevelStateChanged (state);

      switch (state)
      {
      case STATES.STATE_SPAWN_HERO:

         _fade.FadeInScene();

         _setCanRespawnEnemies (false);
         _setCanRespawnItems (false);

         break;

      case STATES.STATE_INTRO:
         
            for(int i=0; i < HeroCHero.Length; i++)
            {
               HeroCHero[i].getController().setActiveLeftJoystick(false);
               HeroCHero[i].getController().setActiveRightJoystick(false);
            }

            if(CProfile.getHasPurchased() == false)
            {
            }
           
            // Each player's bat plays a randomly chosen intro clip, which IntroAnimationToPlay
            // also stores in _sAnimToPlay.
            for(int i=0; i < _animBat.Length; i++)
               _animBat[i].Play(IntroAnimationToPlay());
         
         _hHud.startWave ();
         
         break;

      case STATES.STATE_GAME:

            // Entering play turns god mode off, gives back both joysticks, unblocks heroes and
            // allows all spawning. It reapplies the bullet-time scale that _pause or mission
            // completion reset to 1.
            foreach (var hero in HeroCHero)
            {
                hero.setGodMode(false);
                hero.getController().setActiveLeftJoystick(true);
                hero.getController().setActiveRightJoystick(true);
            }
            
            setBlockedAll (false, false, false, false);
            
            if (BulletTimeEnabled)
               Time.timeScale = BulletTimeScale;
            
         // Level music was paused when the mission completed, so it resumes only when play follows
         // directly from STATE_COMPLETE_MISSION.
         if(_lastState == STATES.STATE_COMPLETE_MISSION)
            StartCoroutine (_hSoundManager.resumeSoundMusic (sndLevel, goProfile.getMusicVol()));
         
         break;

      case STATES.STATE_PAUSE:
         
         _pause ();
            
         break;

      case STATES.STATE_RESUME:
         
         // Example: GAME, then PAUSE, then RESUME leaves _lastLastState = GAME and _lastState =
         // PAUSE. The nested call then returns to GAME with _lastState = RESUME.
         _resume ();
         
         setState (_lastLastState);
         
         break;
         
      case STATES.STATE_GAMEOVER:

    	 // Makes every spawned hero visible again before the end screens appear.
    	 for(int z=0; z<_heroManager.getNumSpawnedPlayers(); z++)
	         //Prevent glitch in level restart
	         HeroCHero[z].setHeroRender(true);
         
         
          
         _inputManager.PauseTouchZone.DisableGUI(); 
         _inputManager.stickWalk.DisableGUI (); 
         _inputManager.stickShoot.DisableGUI (); 
         
         Achievements.AddMatchesPlayed();
         
         _hSoundManager.stopAllSounds (false);
         StartCoroutine (_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_GAME_OVER, transform.position, goProfile.getMusicVol()));
         
         _hEnemyManager.killAllEnemies (null);
         _hItemManager.disappearAllItemsAndCrystals ();
 
         // Stores the same level as current, so a retry reloads this level.
         goProfile.setCurrentLevel (iLevel);
         
         setBlockedAll (true,true,true,true);
           
         
        // Outside arcade, every player the match result marks as winner plays the victory state.
        if(CoreSingleton.instance.matchConfiguration.getMode() != CGameManager.MODES.MODE_ARCADE)
        {
            for(int a=0; a<CoreSingleton.instance.matchConfiguration.getNumPlayers(); a++)
              if(CoreSingleton.instance.matchResult.getPlayer (a).getState () == PlayerResultState.WINNER)
                 HeroCHero[a].setState (CHeroManager.HERO_STATE.ST_VICTORY);
        }

        // Switching bullet time off through the static event also comes back to
        // _BulletTimeEnabled, which clears the local flag.
        if(BulletTimeEnabled)
           CHero.SetBulletTimeEnabledEvent(false, 1f);
        _goCamera.GetComponent<CSinglePlayerCamera>().FocusOnWinners();
        goProfile.addDeath();
        
        // A timeout hands the ending to the HUD coroutine. Otherwise the screen depends on mode:
        // arcade offers continue, single-player survival shows the score, and multiplayer modes
        // show the winner.
        if(_bTimeOut == true)
         StartCoroutine(_hHud.waitMetodoTimeOut());
        else
        {
           GameObject PauseHUDObj = GameObject.Find("PauseHUD");
      
           switch (CoreSingleton.instance.matchConfiguration.getMode())
           {

             default:

                ShowWinnerScreen(PauseHUDObj.GetComponent<ContinueScreenManager>());
                
                break;
                
             case CGameManager.MODES.MODE_ARCADE :

                PauseHUDObj.GetComponent<ContinueScreenManager>().EnableContinueScreen();

                  
                break;

              case CGameManager.MODES.MODE_SURVIVAL_SP :
              
                if(CoreSingleton.instance.matchConfiguration.isMultiplayer() == true)
                   ShowWinnerScreen(PauseHUDObj.GetComponent<ContinueScreenManager>());
                else
                   PauseHUDObj.GetComponent<ScoreScreenManager>().EnableScoreScreen();
              
                break;
           }
        }
         
      break;

      case STATES.STATE_COMPLETE_MISSION:
      { 
         for(int z=0; z<_heroManager.getNumSpawnedPlayers(); z++)
         {       
            HeroCHero[z].setHeroRender(true);             
            HeroCHero[z].setGodMode( true);
         }
         
         if (BulletTimeEnabled)
            Time.timeScale = 1f;
         
         StartCoroutine(_hSoundManager.pauseSoundMusic (sndLevel));
         
         // After a pause, RESUME calls setState again with this state. Checking _lastState stops
         // that second entry from advancing the mission index twice.
         if(_lastState != STATES.STATE_RESUME)
            _iCurrentMission++;
         
         // The clock is zeroed, then all enemies, items and shots are cleared and everything is
         // blocked until the subclass moves on to the next mission.
         setCurrentTime(0.0f);
         
         dissapearAndKillAll ();
         
         setBlockedAll (true,true,true,true);
      }
            
         break;
         
      case STATES.STATE_COMPLETE_LEVEL:   

    	 for(int z=0; z<_heroManager.getNumSpawnedPlayers(); z++)
         {       
            HeroCHero[z].setHeroRender(true);             
            HeroCHero[z].setGodMode( true);
         }
         
         _hSoundManager.stopAllSounds (false);
         StartCoroutine (_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_VICTORY, transform.position, goProfile.getMusicVol()));
         setBlockedAll (true,true,true,true)      ;
         setHeroesState (CHeroManager.HERO_STATE.ST_VICTORY);
         
         foreach (CHero hero in HeroCHero)
         {
             hero.getController().setActiveLeftJoystick(false);
             hero.getController().setActiveRightJoystick(false);
         }
         
         Achievements.AddMatchesPlayed();
         
         // Level 9 is treated as the world's boss level. Other levels advance the current level,
         // and arcade marks progress in zero-based profile indices. Example: world 1 level 3
         // completes slot (0,2) and unlocks slot (0,3) in each of the three difficulties that is
         // still closed.
         if (iLevel != 9)
         {
            goProfile.setCurrentLevel(iLevel + 1);
            if(CGameManager.gameMode == CGameManager.MODES.MODE_ARCADE)
            {
               goProfile.setCompletedLevel(iWorld-1, iLevel-1, goProfile.getDifficulty(true));
               
               for(int d=0; d<3; d++)
               {
                  if (goProfile.getLevelState (iWorld-1, iLevel, d) == CProfile.STATE.CLOSED)   
                     goProfile.setUnlockedLevel(iWorld-1, iLevel, d);
               }
                                 
            }
            
            
            // WaitForIt loads the level from the profile's current world and level, so
            // setCurrentLevel above must run first.
            StartCoroutine(WaitForIt());
         }
         
         else
         {
            //Unlock new boss or story boss
            if (CGameManager.gameMode == CGameManager.MODES.MODE_ARCADE)
            {
               goProfile.setCompletedLevel(iWorld-1, iLevel-1, goProfile.getDifficulty(true));
               
               // After a boss, arcade unlocks the first level of the next world in all three
               // difficulties. No world after world 3 is unlocked.
               if (iWorld < 3)
               {
                  for (int d = 0; d<3; d++)
                  {
                     if (goProfile.getLevelState(iWorld, 0, d) == CProfile.STATE.CLOSED)
                        goProfile.setUnlockedLevel(iWorld, 0, d);
                  }
               }
            }
            
            
               // Progress moves to level 1 of the next world. World 3 keeps its world number.
               goProfile.setCurrentLevel(1);
            if (iWorld == 1)
               goProfile.addWorlds (1,1);
            else if (iWorld == 2)
               goProfile.addWorlds (2,1);
            
            if(iWorld != 3)
               goProfile.setCurrentWorld (goProfile.getCurrentWorld()+1);
            
            StartCoroutine(WaitForBoss());
         }
         
         break;
         
      case STATES.STATE_EXITING:
            // Leaving the level restores normal time and calls _resume, so the component is
            // enabled and the pause flags are cleared before the scene changes.
            Time.timeScale = 1f;
            _resume();
            break;
   }   
}
   
    /// <summary>
    /// Only the first winner in player order is shown. Versus passes that hero's team, and the
    /// other modes pass -1.
    /// </summary>
    private void ShowWinnerScreen(ContinueScreenManager _hContinue)
    {  
      for(int a=0; a<CoreSingleton.instance.matchConfiguration.getNumPlayers(); a++)
        if(CoreSingleton.instance.matchResult.getPlayer (a).getState () == PlayerResultState.WINNER)
        {
           if(CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_VERSUS)
              _hContinue.EnableWinnerScreen(a, HeroCHero[a].getTeam());
           else
              _hContinue.EnableWinnerScreen(a, -1);
           break;
        }
    }
   
   /// <summary>
   /// Boss-level ending. After a pause, each hero is swapped for its bat, the outro plays, and the
   /// profile is saved. Then either the completion info is shown, or a world-specific scene loads:
   /// world 3 loads "StoryFinal", and worlds 2 and 1 use Loading.LoadLevel with fixed arguments.
   /// </summary>
   IEnumerator WaitForBoss()
   {
   	   
   	   yield return new WaitForSeconds(5.0f);
   	   
   	   int numPlayers = _heroManager.getNumSpawnedPlayers ();
   	   for(int i = 0; i < numPlayers; ++i)
   	   {
   	      CHero _goHero = _heroManager.getHero(i);

   	   	  _goBat[i].transform.position = _goHero.gameObject.transform.position;
   	      // The smoke effect is placed half a unit behind the bat on the z axis, at the hero's
   	      // position.
   	      Vector3 posSmoke = new Vector3(_goBat[i].transform.position.x, _goBat[i].transform.position.y, _goBat[i].transform.position.z - 0.5f);
   	      CUtil.playParticles(_goBatparticles[i], posSmoke);
   	   }
   	    
   	   yield return new WaitForSeconds(0.25f);
   	   
   	   for(int i = 0; i < numPlayers; ++i)
   	   {
   	   	  // The hero is hidden and the bat shown in the same pass, so the outro replaces the hero
   	   	  // on screen.
   	   	  _heroManager.getHero(i).setActiveHero(false);
   	   	   _goBat[i].SetActive(true);
   	   	   _animBat[i].Play( OutroAnimationToPlay());
   	   }
   	   
   	   yield return new WaitForSeconds(2.5f);

   	   CProfileManager.profileManager.SaveProfile();
   	   
   	   if(_bFirstTimeBoss)
   	   {
   	   	    _bFirstTimeBoss = false;
   	   	    Debug.Log("FTB=false");
   	   	   _hHud.cartelGameCompleteInfo ();
   	   }
   	   else 
   	   {
   	   	  yield return new WaitForSeconds(1.0f);
   	   	  
		   if(iWorld == 3)SceneManager.LoadScene("StoryFinal");
		   else if(iWorld == 2) Loading.LoadLevel (2,1);
		   else if(iWorld == 1) Loading.LoadLevel (1,1);
	
   	   }
   }
   
   
   /// <summary>
   /// Normal level ending. It plays the same bat outro as WaitForBoss, fades out, saves, and loads
   /// the level stored in the profile. The world is passed minus one, and the level is the next one
   /// set in STATE_COMPLETE_LEVEL.
   /// </summary>
   IEnumerator WaitForIt()
   {   	  
   	   int numPlayers = _heroManager.getNumSpawnedPlayers ();
   	   yield return new WaitForSeconds(5.0f);
   	   
   	   for(int i = 0; i < numPlayers; ++i)
   	   {
   	      CHero _goHero = _heroManager.getHero(i);

   	   	  _goBat[i].transform.position = _goHero.gameObject.transform.position;
   	      Vector3 posSmoke = new Vector3(_goBat[i].transform.position.x, _goBat[i].transform.position.y, _goBat[i].transform.position.z - 0.5f);
   	      CUtil.playParticles(_goBatparticles[i], posSmoke);
   	   }
   	    
   	   yield return new WaitForSeconds(0.25f);
   	   
   	   for(int i = 0; i < numPlayers; ++i)
   	   {
   	   	  _heroManager.getHero(i).setActiveHero(false);
   	   	   _goBat[i].SetActive(true);
   	   	   _animBat[i].Play( OutroAnimationToPlay());
   	   }
   	   
   	   yield return new WaitForSeconds(2.0f);
   	   
      	_fade.FadeOut ();

   	   CProfileManager.profileManager.SaveProfile();
   	    
   	   yield return new WaitForSeconds(1.0f);
   	  
       Loading.LoadLevel(goProfile.getCurrentWorld()-1, goProfile.getCurrentLevel());
   }
 
//----------------------------------------------------
 
   public void heroWaitsInBatMode (CHero hero, float timeToWait)
   {
      // CHero.identifier indexes the four-slot timer array, so it must be 0 to 3.
      timeUntilHeroReturnsToLife[hero.identifier] = timeToWait;
   }
   
   
   public void addMatchTime (float fTime)
   {
      
      // The clock never goes below zero. Example: 5 seconds left plus -8 gives -3, which is
      // clamped to 0.
      if (_fCurrentTime + fTime> 0)
         setCurrentTime(_fCurrentTime + fTime);
      else
         setCurrentTime(0);
   }

//get Functions ------------------------------------
   
   public GameObject getBoss ()
   {
      // Returns the first object tagged "boss", or null if none is in the scene.
      return GameObject.FindWithTag ("boss");
   }
   
   public GameObject getTargetEnemy(Vector3 position)
   {
      return _hEnemyManager.getNearestEnemy(position);
   }
   //ignoreMeat significa ignorar la Karne, en caso de los esqueletos, para poder matar karnes tambien
   public GameObject getTarget(bool ignoreMeat, bool ignoreHero, Vector3 position)
   {
         // Finds the nearest meat bullet still moving and returns it only if it is within that
         // bullet's own range. Otherwise it returns the nearest hero, or null when heroes are
         // ignored. Example: the nearest meat at 4 units with range 6 is returned; at 8 units the
         // hero is returned.
         int iAuxType = (int)CBullet.BULLET_TYPE.TYPE_MEAT;
         int index = -1;
         float currentFloat = float.MaxValue, auxFloat;
         CBullet cBullet = null;
       // If meat was never pooled because its weapon is disabled, the entry is null and this
       // search is skipped.
       if (ignoreMeat == false && _goBullets[iAuxType] != null)
       {
             for (int i = 0; i < _goBullets[iAuxType].Count; i++)
             {

                cBullet = _goBullets[iAuxType][i].GetComponent<CBullet>();
                if (cBullet.getState() == CBullet.BULLET_STATE.ST_MOVE)
                {
                   auxFloat = Vector3.Distance(_goBullets[iAuxType][i].transform.position, position);
                   if (auxFloat < currentFloat)
                   {
                      currentFloat = auxFloat;
                      index = i;
                   }
                }
             }
             
             if (index > -1 && Vector3.Distance(_goBullets[iAuxType][index].transform.position, position) < _goBullets[iAuxType][index].GetComponent<CBullet>().getRage())
                return _goBullets[iAuxType][index];
       }
         
         index = -1;
         currentFloat = float.MaxValue;
         
       if (ignoreHero == false)
            return _heroManager.getNearestHero(position);

      return null;
   }
      
   public bool addDecoration (CDecoration decoration)
   {
      // Decorations registered here are tested as bullet targets by their collision box, and
      // spawnable ones are re-initialised by resetMission.
      decorations.Add (decoration);
      return true;
   }
   
   public bool addGhostTree (CEnemyGhostTreeNew ghostTree)
   {
      ghostTreeEnemies.Add (ghostTree);
      return true;
   }
   
   public bool addSkeletonBarrier (CEnemySkeletonBarrier enemy)
   {
      skeletonBarrierEnemies.Add(enemy);
      return true;
   }
   
   public bool addSarkon (CEnemySarkon sarkon)
   {
      // Only one of each boss type is tracked. A later registration replaces the earlier one as a
      // bullet target.
      sarkonEnemy = sarkon;
      return true;
   }

   public bool addOrnak (CEnemyOrnak ornak)
   {
      ornakEnemy = ornak;
      return true;
   }

   public bool addGhoros(CEnemyGhoros ghoros)
   {
      ghorosEnemy = ghoros;
      return true;
   }

   public Bullet[] getBullets()
   {
      return bullets;
   }
   

   
   public bool addBullet(CBullet hBullet, bool bCauseDamage, Vector3 vDirHero, Vector3 vPosHero, GameObject heroOwner)
   {
      // These types use the GameObject pools built in Start and are driven by their own CBullet
      // components. Every other type uses the fixed Bullet array below.
      if(hBullet.type == CBullet.BULLET_TYPE.TYPE_BOMB || 
         hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT || 
         hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE ||
         hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2 ||
         hBullet.type == CBullet.BULLET_TYPE.TYPE_ENERGY1 ||
         hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT6 ||
         hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT9)
      {
         //Searching for a free element
         int count = 0;
   
         int type = (int)hBullet.type;
         bool bFinded = false;
         CBullet hAuxBullet = null;
         // Linear search for the first pooled instance in state ST_NULL.
         while(!bFinded && count < _goBullets[type].Count)
         {
            hAuxBullet = _goBullets[type][count].GetComponent<CBullet>();
            if(hAuxBullet.getState() == CBullet.BULLET_STATE.ST_NULL)
               bFinded = true;
            else count++;
         }
         
         //If there is no available element, create a new one
         if(!bFinded)
         {
            GameObject autoInst = (GameObject)Instantiate(_goBullets[type] [0]);
            _goBullets[type].Add(autoInst);
            hAuxBullet = autoInst.GetComponent<CBullet>();
         }
   
         hAuxBullet.spawn(hBullet, bCauseDamage, vPosHero, vDirHero);
         if(hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT)
         {
            // Meat is thrown with an upward impulse, and enemies are told to pick a new target,
            // since getTarget can now return this meat. Both dynamite types get a forward
            // acceleration force.
            hAuxBullet.GetComponent<Rigidbody>().AddForce(vDirHero.x * 150.0f, 150.0f, vDirHero.z * 150.0f, ForceMode.Impulse);
            _hEnemyManager.changeTarget();
         }
         else if(hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE)
            hAuxBullet.GetComponent<Rigidbody>().AddForce(vDirHero.x * (400.0f), 5f, vDirHero.z * (400.0f), ForceMode.Acceleration);
         else if(hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2)
            hAuxBullet.GetComponent<Rigidbody>().AddForce(vDirHero.x * (400.0f) , 5f, vDirHero.z * (400.0f), ForceMode.Acceleration);
          
         
         return true;
      }

      // Takes the first free slot. Returns false when all NumberOfBullets slots are in use, and
      // the shot is then dropped.
      for(int i=0; i < bullets.Length; ++i)
      {
         if(bullets[i].isFree())
         {
            bullets[i].spawn(hBullet, bCauseDamage, vPosHero, vDirHero, heroOwner);
            numBullets++;
            return true;
         }
      }
    
      return false;
   }
     
   void updateBullets()
   {
      // Every bullet moves each frame, but only half are collision-tested per frame. Frame parity
      // picks the even or odd indices. Example: on frame 7 flip is 1, so slots 1, 3, 5 and so on
      // are tested. NumberOfBullets is even, so the top index is NumberOfBullets - 1.
      int flip = Time.frameCount & 0x00000001;
      
      for (int z = 0; z < NumberOfBullets; z++)
         bullets[z].update();
      
      for (int z = 0; z < HalfBullets; z++)
      {
            checkBulletCollision(bullets [(z<<1)+flip]);
      }
   }
   
   /// <summary>
   /// Tests targets in a fixed order and stops at the first hit, setting the bullet to ST_NULL so
   /// its slot can be reused. A bullet can therefore damage at most one of the targets before the
   /// flag loop.
   /// </summary>
   void checkBulletCollision(Bullet bullet)
   {//Skip invalid bullets
      if (bullet.isFree())
         return;
      
      Vector3 posBullet = bullet.getPosition();
      
      //With enemies
      for(int i = 0; i < 39; i++)
      {
         // The enemy manager's per-type lists are walked for types 0 to 38. Types with no pool are
         // null and skipped.
         if(_hEnemyManager._goEnemies[i] != null)
         {
            for(int j = 0; j < _hEnemyManager._goEnemies[i].Count; j++)
            {
               if(!_hEnemyManager._CEnemies[i][j].isAlive())
                  continue;
               
               if(!_hEnemyManager._CEnemies[i][j].isCollisionable())
                  continue;

               if(bullet.checkCollision(_hEnemyManager._CEnemies[i][j].EnemyTransform.position))
               {
                  bullet.collideWithEnemy (_hEnemyManager._goEnemies[i] [j]);
                  bullet.setState (Bullet.BULLET_STATE.ST_NULL);
                  //recycling bullet
                  return;
               }
            }
         }
      }
      
      // Enemies spawned by decorations are kept in a separate list and use a separate hit
      // callback.
      List<GameObject> goEnemiesSD = _hEnemyManager._goSpawnDecorations;
      
      for(int i = 0; i < goEnemiesSD.Count; i++)
      {
         CEnemy hEnemy = goEnemiesSD[i].GetComponent<CEnemy>();
         if(!hEnemy.isAlive())
            continue;
         
         if(!hEnemy.isCollisionable())
            continue;

         if(bullet.checkCollision(goEnemiesSD[i].transform.position))
         {
            bullet.collideWithEnemySpawnDecoration (goEnemiesSD[i]);
            bullet.setState (Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }
      }
      
      // Decorations and ghost trees are hit by box containment, not by the bullet's own collision
      // test.
      for(int i = 0; i < decorations.Count; i++)
      {
         if(decorations[i].collisionBox.Contains (posBullet))
         {
            bullet.collideWithDecoration (decorations[i]);
            bullet.setState (Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }
      }
      
      for(int i = 0; i < ghostTreeEnemies.Count; i++)
      {
         if(ghostTreeEnemies[i].collisionBox.Contains (posBullet))
         {
            bullet.collideWithGhostTree (ghostTreeEnemies[i]);
            bullet.setState (Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }
      }
      
                  
      for(int i = 0; i < skeletonBarrierEnemies.Count; ++i)
      {
         if(!skeletonBarrierEnemies[i].isCollisionable())
            continue;
            
         if(bullet.checkCollision(skeletonBarrierEnemies[i].transform.position))
         {
            bullet.collideWithEnemy (skeletonBarrierEnemies[i].gameObject);
            bullet.setState (Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }
      }
      // more bullet collision checks ----------------------------
      if (sarkonEnemy && sarkonEnemy.collisionBox.Contains (posBullet))
      {
         bullet.collideWithSarkon(sarkonEnemy);
         bullet.setState (Bullet.BULLET_STATE.ST_NULL);
         //recycling bullet
         return;
      }
      
      // more bullet collision checks ----------------------------
      if (ornakEnemy)
      {
         // The main damage collider is tested before the front collider, so a point inside both
         // counts as a main-body hit.
         if (ornakEnemy.colliderDamage.bounds.Contains (posBullet))
         {
            bullet.collideWithOrnak(ornakEnemy);
            bullet.setState (Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }
         
         if(ornakEnemy.colliderDamageFront.bounds.Contains(posBullet))
         {
            bullet.collideWithOrnakFront(ornakEnemy);
            bullet.setState(Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }
      }

      // more bullet collision checks ----------------------------
      if (ghorosEnemy)
      {
          // Ghoros can be hit only while its damage collider is enabled.
          if (ghorosEnemy.colliderDamage.enabled)
          {
              if (ghorosEnemy.colliderDamage.bounds.Contains(posBullet))
              {
                  bullet.collideWithGhoros(ghorosEnemy);
                  bullet.setState (Bullet.BULLET_STATE.ST_NULL);
                  //recycling bullet
                  return;
              }
          }
      }

      int bulletTeam;
      CHero heroOwner;
      
      //the bullet can hurt... ask the bullet who can hurt, heros, enemies or maybe both?
      if(bullet.canHurtHeroes())
      {  
         //for each active hero, let's check if hurt, take care because the bullet can have an owner
         //and the bullet might not hurt the owner
         for(int i = 0; i < _heroManager.getNumPlayers(); ++i)
         {
            // A hero is skipped if it owns the bullet, is dead, or shares the owner's team. A
            // bullet without an owner can hit any living hero.
            CHero auxHero = _heroManager.getHero(i);
            heroOwner = bullet.getCHeroOwner();
            
            if(auxHero == heroOwner) //the bullet hero owner is not the same as player?
               continue;
               
            if(!auxHero.isAlive())  //is the hero alive?
               continue;
            
            // the two heroes co-exist in the same team?
            // the team must be set when selecting the hero, otherwise all heroes
            // stay by default in the same team (see CHeroManager)
            
            bulletTeam = auxHero.getTeam();
            
            if(heroOwner && bulletTeam == heroOwner.getTeam())  
               continue;
            
            if(!bullet.checkCollision(auxHero.transform.position))
               continue;
            bullet.collideWithHero (auxHero);
            bullet.setState (Bullet.BULLET_STATE.ST_NULL);
            //recycling bullet
            return;
         }// end-for   
      
      
      }//end-if bullet can hurt

      int iNumPlayers = _heroManager.getNumPlayers();
      
      //Check collision with flag
      for(int f = 0; f < iNumPlayers; f++)
      {
         // Flags are indexed by player. Only destroyable flags are tested. After a flag hit this
         // loop does not return, and it goes on to the remaining flags.
         Flag pFlag = _hItemManager.flags[f]; 
         
         if(pFlag == null)
            continue;

         if(!pFlag.isDestroyable())
            continue;

         //Bullets are meant to collide on the body of the flag and not on his root
         if(pFlag.checkCollision(bullet.getPosition()))
         {
            bullet.collideWithFlag(pFlag);
            bullet.setState(Bullet.BULLET_STATE.ST_NULL);
         }
      }
   }
 
   //--------------------------------------------------------------------------
    
   public bool addBlast(CBlast.BLAST_TYPE blastType, GameObject goOwner, Vector3 vPos, 
                        Vector3 vDir, int iDamage, float fDamageRadio, float fDuration,
                        float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, bool bCauseDamage)
   {
      // Same reuse scheme as the pooled bullets: the first blast in state ST_NULL is reused, or
      // the pool grows by cloning element 0. It always returns true.
      int count = 0;
      
      int type = (int)blastType;
      bool bFinded = false;
      CBlast hBlast = null;
      while(!bFinded && count < _goBlasts[type].Count)
      {
         hBlast = _goBlasts [type] [count].GetComponent<CBlast>();
         if(hBlast.getState() == CBlast.BLAST_STATE.ST_NULL)
            bFinded = true;
         else count++;
      }
      
      //If there is no available element, create a new one
      if(!bFinded)
      {
         GameObject autoInst = (GameObject)Instantiate(_goBlasts[type] [0]);
         _goBlasts[type].Add (autoInst);
         hBlast = autoInst.GetComponent<CBlast>();
      }
      
      hBlast.spawn(blastType, goOwner, vPos, vDir, iDamage, fDamageRadio, fDuration, fCriticalDamageMin, fCriticalDamageMax, fCriticalChance, bCauseDamage);
      
      return true;
   }

   public int getPlayerStartLife()
   {
      return _levelConf.iPlayerStartLife [_iCurrentMission];
   }
   
   public void registerOdinRock (GameObject goOdinRock)
   {
      _goOdinRock.Add (goOdinRock);
   }
   
   public void activeSupport (CSupport.SUPPORT_TYPE type, GameObject goOwner)
   {
      // goSupport holds the inactive instances made in Awake, indexed by support type. Setting the
      // owner before reset lets the reset use the new owner.
      CSupport support = goSupport[(int)type].GetComponent<CSupport>();
      support.setOwner (goOwner);
      support.reset ();
   }
   
#region PAUSE FUNCTIONS
   
   public void _setCanRespawnEnemies (bool respawn)
   {
      _vSpawnZone.setCanRespawnEnemies (respawn);
   }
   
   protected void _setCanRespawnItems (bool respawn)
   {
      _vSpawnZone.setCanRespawnItems (respawn);
   }
   
   protected void _setCanRespawnCrystals (bool respawn)
   {
      crystalRespawner.setCanSpawn (respawn);
   }
   
   /// <summary>
   /// The arguments say what to block, so each respawn switch receives the negation. Example:
   /// setBlockedAll(false, false, false, false) lets heroes act and turns on respawning of enemies,
   /// items and crystals.
   /// </summary>
   public void setBlockedAll(bool bHeroes, bool bEnemies, bool bItems, bool bCrystals)
   {
      _blokedHeroes (bHeroes);
      _setCanRespawnEnemies (!bEnemies);
      _setCanRespawnItems (!bItems);
      crystalRespawner.setCanSpawn (!bCrystals);
   }
   
   /// <summary>
   /// Clears enemies, items and crystals, and both kinds of enemy shots.
   /// </summary>
   public void dissapearAndKillAll ()
   {
      _hEnemyManager.killAllEnemies (null);
      _hItemManager.disappearAllItemsAndCrystals ();
      _hEnemyManager.deleteAllShoots ();
      _hEnemyManager.deleteNoEnemiesShoots ();
   }
   
#endregion
   
   public void setCrystalPosition ()
   {
   }
   
   public abstract void _blokedHeroes (bool bBlocked);
   public abstract void setHeroesState (CHeroManager.HERO_STATE state);

//getter functions

   public int getCurrentMission ()
   {
      return _iCurrentMission;
   }
   
   public int getTargetEnemies ()
   {
      return _levelConf.iTargetEnemies [_iCurrentMission];
   }
   
   public int getTargetScore ()
   {
      return _levelConf.iTargetScore [_iCurrentMission];
   }
   
   public int getStartLife ()
   {
      return _levelConf.iPlayerStartLife [_iCurrentMission];
   }
   
   public float getMissionTime ()
   {
      return _levelConf.fTime [_iCurrentMission];
   }
   
   public float getTimeBetweenMissions ()
   {
      return BETWEEN_MISSION_TIME;
   }

	public float getTimeCompleteLevel ()
	{
		return COMPLETE_LEVEL_TIME;
	}
   
   public bool isLastMission ()
   {
      // The mission index is zero-based. Example: with 3 missions the last one is index 2.
      return _iCurrentMission == _levelConf.iNumMissions - 1;
   }
   
   public void SetWaveFinished(bool b)
   {
      _bWaveFinished = b;
   }
   
   public void SetTimeoutFinished(bool b)
   {
      _bTimeOut = b;
   }
   
   // CRYSTALS ======================================
   public int getNumCrystals ()
   {
      return numCrystals;
   }
   
   /// <summary>
   /// The respawner may add crystals before the collision pass, which then updates them and handles
   /// pickups in the same frame.
   /// </summary>
   private void updateCrystals ()
   {
      crystalRespawner.update ();
      checkCollisionWithCrystals ();
   }
   
   public int getMaxRespawnCrystals ()
   {
      return maxRespawnCrystals;
   }
   
   /// <summary>
   /// The four respawn slots are created once and reset on each call from data[0] to data[3], so
   /// data needs at least four entries. Afterwards, a group respawner is added for each tagged
   /// object found in the scene.
   /// </summary>
   public void configureCrystalsRespawn (int maxCrystals, STRITEMCONFIG[] data)
   {
      maxRespawnCrystals = maxCrystals;
      
      if (crystalsRespawnData == null)
      {
         crystalsRespawnData = new CrystalsRespawnData[4];
         crystalsRespawnData[0] = new CrystalsRespawnData ();
         crystalsRespawnData[1] = new CrystalsRespawnData ();
         crystalsRespawnData[2] = new CrystalsRespawnData ();
         crystalsRespawnData[3] = new CrystalsRespawnData ();
      }
      
      for (int i = 0; i < 4; i++)
      {
         crystalsRespawnData[i].numStartInstances = data[i].inumStart;
         crystalsRespawnData[i].lastRespawnTime = 0;
         crystalsRespawnData[i].waitingTime = data[i].fStartTime;
         crystalsRespawnData[i].numInstances = 0;
         
         crystalsRespawnData[i].max = data[i].fMaxA;
         crystalsRespawnData[i].max2 = data[i].fMaxB;
         crystalsRespawnData[i].max3 = data[i].fMaxC;
         crystalsRespawnData[i].respawnTime = data[i].fRespawnTimeA;
         crystalsRespawnData[i].respawnTime2 = data[i].fRespawnTimeB;
         crystalsRespawnData[i].respawnTime3 = data[i].fRespawnTimeC;
      }
      
      GameObject[] terrainPosArray;
      int j;
      
      terrainPosArray = GameObject.FindGameObjectsWithTag("crystalsGroup1Respawn");
      for(j = 0; j < terrainPosArray.Length; j++)
         crystalRespawner.addCrystalGroupRespawner(Crystal.TYPE.GROUP1, terrainPosArray[j].transform.position, terrainPosArray[j].transform.rotation.y);
      
      terrainPosArray = GameObject.FindGameObjectsWithTag("crystalsGroup2Respawn");
      for(j = 0; j < terrainPosArray.Length; j++)
         crystalRespawner.addCrystalGroupRespawner(Crystal.TYPE.GROUP2, terrainPosArray[j].transform.position, terrainPosArray[j].transform.rotation.y);
      
      terrainPosArray = GameObject.FindGameObjectsWithTag("crystalsGroup3Respawn");
      for(j = 0; j < terrainPosArray.Length; j++)
         crystalRespawner.addCrystalGroupRespawner(Crystal.TYPE.GROUP3, terrainPosArray[j].transform.position, terrainPosArray[j].transform.rotation.eulerAngles.y);
   }

   /// <summary>
   /// Slot 0 belongs to ONLY and any unlisted type, and slots 1 to 3 to the three crystal groups.
   /// </summary>
   public CrystalsRespawnData getCrystalsRespawnData (Crystal.TYPE type)
   {
      switch (type)
      {
         case Crystal.TYPE.GROUP1:
            return crystalsRespawnData [1];
         case Crystal.TYPE.GROUP2:
            return crystalsRespawnData [2];
         case Crystal.TYPE.GROUP3:
            return crystalsRespawnData [3];
         case Crystal.TYPE.ONLY:
         default:
            return crystalsRespawnData [0];
      }
   }

   public Crystal addCrystal (Crystal.TYPE type, float x, float y, float z)
   {
      // The per-type and total counters rise only when the item manager actually creates a
      // crystal, and deleteCrystal lowers them again.
      Crystal cCrystal = _hItemManager.createCrystalAtPos (type, x, y, z);
      if (cCrystal == null)
         return null;
      
      CrystalsRespawnData data = getCrystalsRespawnData(cCrystal.getType());
      data.numInstances++;
      numCrystals++;
      return cCrystal;
   }

   public void deleteCrystal(Crystal crystal)
   {
      crystal.setState(Crystal.STATE.NULL);
      
      CrystalsRespawnData data = getCrystalsRespawnData(crystal.getType());
      
      data.numInstances--;
      numCrystals--;
   }

   /// <summary>
   /// The value compared against radio is a squared distance on the ground plane, since height is
   /// ignored. The caller therefore passes a squared radius, e.g. 9 counts crystals within 3 units.
   /// </summary>
   public int getNumCrystalsAtPos (Vector3 pos, float radio)
   {
      int count = 0;
      
      List<Crystal> lCrystals = _hItemManager.getCrystals ();
      int lengthList = lCrystals.Count;
      
      for(int i = 0; i < lengthList; i++)
      {
         Crystal cCrystal = lCrystals[i];

         if(!cCrystal.isFree())
         {
            Vector3 ePos = cCrystal.getPosition();
            
            float r2 = (pos.x - ePos.x) * (pos.x - ePos.x) + (pos.z - ePos.z) * (pos.z - ePos.z); 
            
            if(r2 < radio)
               count++;
         }
      }
      
      return count;
   }

   public Vector3 getRandomCrystalPosition (Vector3 actualPosition)
   {
      List<Crystal> lCrystals = _hItemManager.getCrystals ();      
      int numCrystals = lCrystals.Count;
      // Picks random indices until one lands on a pickable crystal at least 20 units away. The
      // check above makes sure such a crystal exists first.
      int index = Random.Range (0, numCrystals);
      
      // no pickable crystal far enough: a random place of the level (the loop below would never end)
      bool bFarCrystal = false;
      for (int i = 0; i < numCrystals; ++i)
         bFarCrystal |= Vector3.Distance (actualPosition, lCrystals[i].getPosition ()) >= 20 && lCrystals[i].isPickable();
      // With an empty crystal list the check also fails, so Random.Range(0, 0) is never used as an
      // index.
      if (!bFarCrystal)
         return GetRandomPosition ();
      
      while(Vector3.Distance (actualPosition, lCrystals[index].getPosition ()) < 20 || !lCrystals[index].isPickable())
      {
         index = Random.Range (0, numCrystals);
      } 
      
      Vector3 pos =lCrystals[index].getPosition ();

      return pos;
   }
   
   public Vector3 getNearCrystalPosition (Vector3 actualPosition)
   {
      List<Crystal> lCrystals = _hItemManager.getCrystals ();      
      
      int numCrystals = lCrystals.Count;
      
      // Returns the first pickable crystal, in list order, between 3 and 6 units away (more than
      // 3, at most 6). If none qualifies it falls back to a random far crystal or a random
      // position.
      for (int i = 0; i < numCrystals; ++i)
      {
         if ((Vector3.Distance (actualPosition, lCrystals[i].getPosition ()) > 3 &&
             Vector3.Distance (actualPosition, lCrystals[i].getPosition ()) <= 6)
               && lCrystals[i].isPickable())
            return lCrystals[i].getPosition ();
      }
      
      Vector3 pos = getRandomCrystalPosition (actualPosition);

      return pos;
   }

   private void checkCollisionWithCrystals ()
   {
      List<Crystal> lCrystals = _hItemManager.getCrystals ();
      int lengthList = lCrystals.Count;
      
      for(int i = 0; i < lengthList; i++)
      {
         Crystal cCrystal = lCrystals[i];
         
         // A released crystal is deleted here so the per-type and total counters stay right. Only
         // pickable crystals are tested against heroes.
         if(!cCrystal.isFree())
         {
            cCrystal.update();
            
            //Update Crystals type Particle
            if(cCrystal.getState() == Crystal.STATE.RELEASE)
               deleteCrystal(cCrystal);
            else if(cCrystal.isPickable())
            {
               // Only the first spawned hero touching the crystal takes it, because of the break
               // below. In arcade multiplayer every hero gets one crystal, with the picker's flag
               // set to true. Other modes credit only the picker.
               for (int j = 0; j < _heroManager.getNumSpawnedPlayers(); ++j)
               {
                  if (cCrystal.checkCollision (HeroTransform[j].position))
                  {
                     cCrystal.pickUp ();
                     
                     if (CoreSingleton.instance.matchConfiguration.getMode () == CGameManager.MODES.MODE_ARCADE && CoreSingleton.instance.matchConfiguration.isMultiplayer ())
                     {
                        for (int z = 0; z < _heroManager.getNumSpawnedPlayers (); ++z)
                        {
                           if (z == j)
                              HeroCHero[z].addCrystalPicked (1, true);
                           else 
                              HeroCHero[z].addCrystalPicked (1, false);
                        }
                     }
                     else 
                        HeroCHero[j].addCrystalPicked (1, true);
                      
                     HeroCHero[j].ShowCrystalPickedHUD (HeroTransform[j]);
                     
                     break;
                  }
               }
               
               // Gnome objects can also collect a pickable crystal. This test runs after the hero
               // loop, whether or not a hero took the crystal.
               if(aGnome != null)//if existsTheAdditionalGNOMEsystemLoaded
               {
                  for (int gameObjectFinder = 0; gameObjectFinder < aGnome.Length; gameObjectFinder++)
                  {
                     if(aGnome[gameObjectFinder] != null && aGnome[gameObjectFinder].activeSelf == true  && cCrystal.checkCollision(aGnome[gameObjectFinder].transform.position))
                     {
                         aGnome[gameObjectFinder].GetComponent<CEnemyFinder>().addCrystals();//call the function GNOME -> atract crystals
                         cCrystal.pickUp();		                             
                     }
                  }
               }
               
            }
         }
      }
   }
   
   // FLAGS ======================================
   
   public int getNumFlags ()
   {
      return numFlags;
   }

   public Flag addFlag (float x, float y, float z)
   {
      Flag cFlag = _hItemManager.createFlagAtPos (x, y, z);
      if (cFlag == null)
         return null;
      
      numFlags++;
      return cFlag;
   }

   public void removeFlag()
   {
      // The counter never drops below zero, so extra calls do nothing.
      if (numFlags <= 0)
         return;
      
      numFlags--;
   }
   
   
   // PAUSE GAME ======================================
   
   public void setPauseGame (bool bPause)
   {
      // Going through setState keeps the state history, so RESUME can return to whatever state was
      // active before the pause.
      if (bPause)
         setState (STATES.STATE_PAUSE);
      else
         setState (STATES.STATE_RESUME);
   }

   // OTHERS ======================================
   
   public int getNumberOfMissions ()
   {
      return _levelConf.iNumMissions;
   }
   
   public STRREWARDCONFIG[] getRewardConf()
   {
       return _levelConf.rewardData;
   }
   
   protected string IntroAnimationToPlay()
   {
   	// Random.Range with ints excludes 4, giving 0 to 3, and both 1 and 3 give IntroB. The clip
   	// name is also stored in _sAnimToPlay.
   	switch(Random.Range(0, 4))
      	{
            case 0:	_sAnimToPlay = "IntroA"; return "IntroA";
            case 1:   _sAnimToPlay = "IntroB"; return "IntroB";
            case 2:	_sAnimToPlay = "IntroC"; return "IntroC";
            default: 	_sAnimToPlay = "IntroB"; return "IntroB";
        }
   }
   
   protected string OutroAnimationToPlay()
   {
   		switch(Random.Range(0, 4))
      	{
            case 0: return "OutroA";
            case 1:   return "OutroB";
            case 2: return "OutroC";
            default:   return "OutroB";
        }
   }
   
   private void playLevelMusic ()
   {
      // Music plays only for worlds 1 to 3. Ordinary levels pick one of three tracks at random,
      // since the integer Random.Range(1, 4) gives 1 to 3, and store it in sndLevel so it can be
      // paused and resumed. Level 9 plays the world's boss track and leaves sndLevel unchanged.
      if(iWorld == 1 || iWorld == 2 || iWorld == 3)
      {
         if (iLevel != 9)
         {
            int AleatorioNumber = Random.Range(1,4);
            switch (AleatorioNumber)
            {
               case 1:
                  switch (iWorld)
                  {
                     case 1: 
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_1_1, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_1;
                        break;
                     case 2: 
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_2_1, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_2_1;
                        break;
                     case 3: 
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_3_1, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_3_1;
                        break;
                  }
                  break;
               case 2:
                  switch (iWorld)
                  {
                     case 1:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_1_2, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_2;
                        break;
                     case 2:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_2_2, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_2_2;
                        break;
                     case 3:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_3_2, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_3_2;
                        break;
                  }
                  break;
               case 3:
                  switch (iWorld)
                  {
                     case 1:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_1_3, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_3;
                        break;
                     case 2:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_2_3, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_2_3;
                        break;
                     case 3:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_3_3, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_3_3;
                        break;
                  }
                  break;
               default:
                  switch (iWorld)
                  {
                     case 1:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_1_2, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_1_2;
                        break;
                     case 2:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_2_2, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_2_2;
                        break;
                     case 3:
                        StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_WORLD_3_2, transform.position, goProfile.getMusicVol(), true));
                        sndLevel = CSoundManager.SOUND.SND_LVL_WORLD_3_2;
                        break;
                  }
                  break;
            }
         }
         else
         {
            switch (iWorld)
            {
               case 1:     StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_BOSS1, transform.position, goProfile.getMusicVol(), true)); break;
               case 2:     StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_BOSS2, transform.position, goProfile.getMusicVol(), true)); break;
               case 3:     StartCoroutine(_hSoundManager.playSoundMusic (CSoundManager.SOUND.SND_LVL_BOSS3, transform.position, goProfile.getMusicVol(), true)); break;
            }
         }
      }
   }

   //get
   public STATES getState()
   {
      return _currentState;
   }
   
   public CSoundManager.SOUND getMusicLevel ()
   {
      return sndLevel;
   }
   
   //BULLET TIME
   protected virtual void setCurrentTime(float time)
   {
      // Virtual so subclasses can react when resetMission, mission completion or addMatchTime
      // change the clock.
      _fCurrentTime = time;
   }

   private void _BulletTimeEnabled(bool IsEnabled, float TimeScale)
   {
      // Only stores the flag and scale. The scale is applied when the level enters STATE_GAME, and
      // reset to 1 on pause, mission completion or exit.
      BulletTimeEnabled = IsEnabled;
      BulletTimeScale = TimeScale;
   }

   
   //STATES
   public event System.Action<STATES> LevelStateChanged;
   
   public enum STATES
   {
      STATE_SPAWN_HERO,
      STATE_INTRO,
      STATE_GAME,
      STATE_PAUSE,
      STATE_RESUME,
      STATE_GAMEOVER,
      STATE_COMPLETE_MISSION,
      STATE_COMPLETE_LEVEL,
      STATE_END_SURVIVAL,
      STATE_EXITING,
      
      STATE_MAX
   }
   
   /// <summary>
   /// Seconds reported by getTimeBetweenMissions and getTimeCompleteLevel.
   /// </summary>
   protected const float BETWEEN_MISSION_TIME  = 8.0f;
   protected const float COMPLETE_LEVEL_TIME = 5.0f;
   
   /// <summary>
   /// Number of data files per multiplayer mode, picked at random by levelPaths.
   /// </summary>
   private const int XMLS_PER_MULTI_MODE = 3;
   
   public const string strAuxDataLevel = "Resources/Data/Levels/SinglePlayer/DataLevel1_2_jsample";
   /// <summary>
   /// Static, so it outlives the scene. levelPaths overwrites it in every Awake.
   /// </summary>
   public static string strDataLevel;

   /*---------------------------------------------
    * Declaracion de variables
    ---------------------------------------------*/

   /*-----------
    * Variables de bateman
    ----------*/
   protected GameObject[] _goBat;
   /// <summary>
   /// Per-player bat objects, particles and Animation components, filled in Start by player index
   /// and used for the intro and outro.
   /// </summary>
   protected GameObject[] _goBatparticles ;

   protected bool _bWaveFinished;
   protected bool _bTimeOut;  
   
   protected CSoundManager.SOUND sndLevel;

   /*----------
    * Variables control de mision
    ---------*/
   protected CLevelManager.STRMATCHCONFIG _levelConf;
   /// <summary>
   /// Indexed by bullet type and by shield index. Start uses them to skip pools for disabled
   /// weapons and shields.
   /// </summary>
   protected bool[] _bWeaponsEnabled;
   protected bool[] _bShieldsEnabled;

   /// <summary>
   /// Mission clock. resetMission sets it to the mission's full time, mission completion sets it to
   /// 0, and addMatchTime changes it without going below 0.
   /// </summary>
   public float _fCurrentTime; //Obtener este valor para poder usarlo en el scalator.

   /// <summary>
   /// Zero-based index into every per-mission array of _levelConf and into zoneData. It goes up in
   /// STATE_COMPLETE_MISSION.
   /// </summary>
   protected int _iCurrentMission;

     

   /*----------
    * Variables de objetos del motor conocidos y predefinidos de antemano
    ---------*/
   protected CDataManager               _dataManager;
   protected CItemManager               _hItemManager;
   protected CHeroManager               _heroManager;
   protected CEnemyManager              _hEnemyManager;
   protected CInputManager              _inputManager;
   protected CSoundManager              _hSoundManager;
   protected CWeaponManager             _hWeaponManager;
   protected CPowerUpManager            _hPowerUpManager;
   private CGameManager                _gameManager;
   protected CollisionMapManager        _hCollisionMapManager;
   protected GameObject                 _goCamera;

   /*----------
    * Otras variables de control de GameObjects: Balas, Elementos recogibles, etc
    ----------*/
    bool BulletTimeEnabled;
    /// <summary>
    /// Last bullet-time state and scale received from CHero's event.
    /// </summary>
    float BulletTimeScale;
    
    Fade _fade;
    private CSpawnZone _vSpawnZone;
    protected CProfile goProfile;
	
    protected int iLevel;
    protected int iWorld;
    
    private CrystalsRespawner crystalRespawner;

   /// <summary>
   /// Bullet and blast pools, indexed by bullet type and blast type. A bullet type with no pool has
   /// a null entry.
   /// </summary>
   public List<GameObject>[] _goBullets;
   public List<GameObject>[] _goBlasts;
   public GameObject[] goSupport;
   protected List<GameObject> _goOdinRock;
   
   protected CHud _hHud;
   
   protected Animation[] _animBat;
            
   protected string _sAnimToPlay;
            
   
   /*-----------
    * Añadimos las varaibles de Sistema de Estados( de Estado de juego "Level Manager")
    ------------*/
   protected CLevelManager.STATES _currentState;
   /// <summary>
   /// The two previous states, kept by setState. STATE_RESUME returns to _lastLastState, and
   /// STATE_COMPLETE_MISSION and STATE_GAME check _lastState.
   /// </summary>
   protected CLevelManager.STATES _lastState;
   protected CLevelManager.STATES _lastLastState;
    
   private int NumberOfBullets;
   /// <summary>
   /// Size of the fixed Bullet array and half of it, set together in Start. updateBullets needs
   /// NumberOfBullets to be even so every slot gets collision-tested.
   /// </summary>
   private int HalfBullets;
    private Bullet[] bullets;
   
   //Institucionalización para nuevos tipos de Enemigos
   private List<CEnemyGhostTreeNew> ghostTreeEnemies;
   /// <summary>
   /// Targets registered at run time through the add methods and tested by checkBulletCollision.
   /// Each boss slot holds at most one instance.
   /// </summary>
   private List<CDecoration> decorations;
   private CEnemySarkon       sarkonEnemy;
   private CEnemyOrnak       ornakEnemy;
   private CEnemyGhoros       ghorosEnemy;

   private List<CEnemySkeletonBarrier> skeletonBarrierEnemies;

   /*-----------
    * Para controlar los Heroes - Es de controlar TODOS
    ------------*/
   protected float[] timeUntilHeroReturnsToLife;


   

   /*-----------
    * Control del Boss
    ------------*/
    private bool _bFirstTimeBoss;
   

   private Transform[] HeroTransform;
   /// <summary>
   /// Per-player hero components and transforms, filled in Start in the hero manager's order.
   /// </summary>
   protected CHero[] HeroCHero;
   
   [System.NonSerialized]
   public PauseScreenManager    PauseHUD;

   //------------------------------------------------------
   // CRYSTALS
   
   private int numBullets;
   private int numCrystals;
   
   /// <summary>
   /// Four respawn slots: index 0 for ONLY and other types, 1 to 3 for the crystal groups. They are
   /// created on the first configureCrystalsRespawn call.
   /// </summary>
   private CrystalsRespawnData[] crystalsRespawnData;
   private Vector3[] crystalsGroup1Respawners;
   
   private int maxRespawnCrystals;
   
   //------------------------------------------------------
   //GNOMO
   
   [System.NonSerialized]
   public GameObject[]     aGnome;
   
   //------------------------------------------------------
   // FLAGS
   
   private int numFlags;
}
