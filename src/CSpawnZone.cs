/*
 * Drives timed spawning of items and enemies for a level zone from per-type configuration arrays
 * supplied by setItemConfig and setEnemyConfig. Each frame, Update advances a clock that counts
 * from the last config or reset. It then walks every item type and every enemy type, evaluating
 * quadratic curves in that clock for the allowed live count and for the delay between spawns.
 * Spawns are requested from the item and enemy managers, and the per-type and zone-wide counters
 * only grow when those calls report success; releaseItem and enemyDead shrink them again. Nothing
 * spawns until the matching setCanRespawn flag is turned on, and level pause or resume events
 * disable or re-enable the component.
 */
using UnityEngine;


public class CSpawnZone : MonoBehaviour{


    /// <summary>
    /// A fixed spawn area placed in the inspector, used by the INZONE respawn type: enemies appear
    /// between 0 and Radius from Position.
    /// </summary>
    [System.Serializable]
    private struct ZoneEnemySpawnInfo
    {
        public Vector3 Position;
        public float Radius;
    }

      

    /**** Members ****/
    public float _fRadius = 80f;

    [SerializeField]
    private ZoneEnemySpawnInfo[] EnemySpawnZones;

    /// <summary>
    /// Seconds of unpaused play since setItemConfig or resetMission zeroed it; this is the t in
    /// every spawn curve below. setEnemyConfig does not reset it.
    /// </summary>
    private float _fCurrentTime;
    
    /// <summary>
    /// Arrays are stored by reference, so the per-type counters and timers written here are also
    /// visible in the array the caller passed in.
    /// </summary>
    private CLevelManager.STRITEMCONFIG[] _strItemConfig;
    private int _iMaxItems;
    private bool _bCanRespawnItems;
    private int _iNumItems;

    private CLevelManager.STRENEMYCONFIG[] _strEnemyConfig;
    private int _iMaxEnemies;
    private bool _bCanRespawnEnemies;
    private int _iNumEnemies;

    private CLevelManager _hLevelManager;
    private CItemManager _hItemManager;
    private CEnemyManager _hEnemyManager;
    private CHeroManager _hHeroManager;
    private CHero _hHero;    

    /// <summary>
    /// Origin of the current enemy spawn, rewritten for each enemy type before its spawn call.
    /// </summary>
    private Vector3 _EnemeyOriginPosition;

    /**** Private methods ****/
    void Awake()
    {
        _hLevelManager = CGameManager.instanceLevelManager();
        _hItemManager = CGameManager.instanceItemManager();
        _hEnemyManager = CGameManager.instanceEnemyManager();
        _hHeroManager = CGameManager.instanceHeroManager();      
        // Unsubscribed in OnDestroy so the level manager stops calling into a destroyed zone.
        _hLevelManager.LevelStateChanged += LevelStateChanged;

        _iNumItems = 0;
        _bCanRespawnItems = false;

        _bCanRespawnEnemies = false;
    }

    void OnDestroy()
    {
        _hLevelManager.LevelStateChanged -= LevelStateChanged;
    }

    private void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                // Disabling the component stops Unity calling Update, so the clock and every wait
                // timer freeze until resume.
                this.enabled = false;
                break;
            case CLevelManager.STATES.STATE_RESUME:
                this.enabled = true;
                break;
        }
    }

    void Update()
    {
        _fCurrentTime += Time.deltaTime;

        _respawnItems();
        _respawnEnemies();
    }


    private void _respawnItems()
    {
		// The zone-wide item cap is checked once per frame, before any type is visited.
		if(!_bCanRespawnItems || _iNumItems >= _iMaxItems) return;

        for(int i = 0; i < (int)CItemManager.ITEM_TYPE.TYPE_MAX; i++)
        {
            // Live-count limit curve fMaxA + t·fMaxB + t²·fMaxC; types whose curve is zero or
            // negative at the current time are skipped entirely. For example, A=2, B=0.1, C=0 at
            // t=30 gives 5.
            if(_strItemConfig[i].fMaxA + _fCurrentTime * _strItemConfig[i].fMaxB + _fCurrentTime * _fCurrentTime * _strItemConfig[i].fMaxC > 0)
            {
                // Start allotment: while inumStart is positive, the type spawns one item per frame
                // once fStartTime has passed, without waiting on the respawn delay or the
                // live-count limit.
                if(_strItemConfig[i].inumStart > 0)
                {
                    if(_fCurrentTime > _strItemConfig[i].fStartTime)
                    {
                        // Items are placed around a randomly chosen hero, with 4 and 30 as the
                        // last arguments; counters change only on a reported success, so a failed
                        // attempt is retried next frame.
                        if(_hItemManager.respawnItem( (CItemManager.ITEM_TYPE)i, _strItemConfig[i], this, _hHeroManager.getRandomHero().transform.position, 4, 30))
                        {
                            _strItemConfig[i].inumStart--;
                            _strItemConfig[i].iNumItems++;
                            _iNumItems++;
                        }
                    }
                }
                else if(_strItemConfig[i].iNumItems < (int)(_strItemConfig[i].fMaxA + _fCurrentTime * _strItemConfig[i].fMaxB + _fCurrentTime * _fCurrentTime * _strItemConfig[i].fMaxC))
                {
                    // Reached only after the start allotment is used up and the live count is
                    // below the truncated curve value (5.9 allows 5); the wait only grows while
                    // the type is below that limit.
                    _strItemConfig[i].fWait += Time.deltaTime;
                    // Delay curve fRespawnTimeA + t·B + t²·C; for example, A=10, B=-0.1, C=0 at
                    // t=50 needs 5 seconds of accumulated wait.
                    if(_strItemConfig[i].fWait >= _strItemConfig[i].fRespawnTimeA + _fCurrentTime * _strItemConfig[i].fRespawnTimeB  + _fCurrentTime * _fCurrentTime * _strItemConfig[i].fRespawnTimeC)
                    {
                        if(_hItemManager.respawnItem( (CItemManager.ITEM_TYPE)i, _strItemConfig[i], this, _hHeroManager.getRandomHero().transform.position , 4, 30))
                        {
                            _strItemConfig[i].iNumItems++;
                            _iNumItems++;
                            // The wait restarts only after a successful spawn.
                            _strItemConfig[i].fWait = 0;
                        }
                    }
                }
            }
        }
    }


    public void setItemConfig( CLevelManager.STRITEMCONFIG[] strItemConfig, int iMaxItems, CLevelManager.STRITEMCONFIG[] strCrystalConfig, int iMaxCrystals)
    {
        // Restarting the clock makes every curve evaluate from t=0 for the new config.
        _fCurrentTime = 0;

        _strItemConfig = strItemConfig;
        _iMaxItems = iMaxItems;


    }


    public void resetMission()
    {
        // Clears the clock and item counts only; inumStart, fWait and the enemy counters keep
        // their values.
        _fCurrentTime = 0;

        for(int i = 0; i < (int)CItemManager.ITEM_TYPE.TYPE_MAX; i++)
        {
            _strItemConfig[i].iNumItems = 0;
            _iNumItems = 0;
        }
    }


    public void releaseItem( CItemManager.ITEM_TYPE type )
    {
        // Must be called once per despawned item of this type so the per-type and zone counts
        // match the live items.
        _strItemConfig[(int)type].iNumItems--;
        _iNumItems--;
    }


    public void setCanRespawnItems( bool bCanRespawnItems )
    {
        _bCanRespawnItems = bCanRespawnItems;
    }


    private void _respawnEnemies()
    {
		// Hero 0 is fetched every frame, even when spawning is blocked; AROUND_PLAYER and the
		// default case use its position.
		_hHero = _hHeroManager.getHero(0).GetComponent<CHero>();
        // Besides the zone's own flag and cap, the match configuration can block enemy spawns.
        if(!_bCanRespawnEnemies || _iNumEnemies >= _iMaxEnemies || !CoreSingleton.instance.matchConfiguration.canRespawnEnemies()) return;
        for(int i = 0; i < (int)CEnemyManager.ENEMY_TYPE.TYPE_MAX; i++)
        {
            // The cap is rechecked per type, so the loop stops as soon as a spawn fills the zone.
            if(_iNumEnemies >= _iMaxEnemies)
                break;
            if(_strEnemyConfig[i].fMaxA + _fCurrentTime * _strEnemyConfig[i].fMaxB + _fCurrentTime * _fCurrentTime  *_strEnemyConfig[i].fMaxC > 0)
            {
                float _iMinRadius;
                float _iMaxRadius;

                // Each respawn type picks an origin plus a minimum and maximum radius that are
                // handed to the enemy manager.
                switch (_strEnemyConfig[i].respawnType) 
                {
                    case CBehaviorFactory.RESPAWN_TYPE.INZONE:
                    {
                        // Random.Range with int arguments excludes the upper bound, so the drawn
                        // index always falls inside EnemySpawnZones.
                        var RandomZoneIndex = Random.Range(0, EnemySpawnZones.Length);
                        _EnemeyOriginPosition = EnemySpawnZones[RandomZoneIndex].Position;
                        _iMinRadius = 0f;
                        _iMaxRadius = EnemySpawnZones[RandomZoneIndex].Radius;
                        break;
                    }
                    case CBehaviorFactory.RESPAWN_TYPE.AROUND_PLAYER:
                    {
                        _EnemeyOriginPosition = _hHero.transform.position;
                        _iMinRadius = 8;
                        _iMaxRadius = 30;
                        break;
                    }
                    case CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE:
                    default:
                    {
                        _EnemeyOriginPosition = _hHero.transform.position;
                        _iMinRadius = 0.0f;
                        _iMaxRadius = _fRadius;
                        break;
                    }
                }

                // Same scheme as items: start allotment first, then curve-limited respawns, using
                // the origin and radii chosen above.
                if(_strEnemyConfig[i].inumStart > 0)
                {
                    if(_fCurrentTime > _strEnemyConfig[i].fStartTime)
                    {
                        if(_hEnemyManager.respawnEnemy( (CEnemyManager.ENEMY_TYPE)i, _strEnemyConfig[i], this, _EnemeyOriginPosition, _iMinRadius, _iMaxRadius))
                        {
                            _strEnemyConfig[i].inumStart--;
                            _strEnemyConfig[i].iNumEnemies++;
                            _iNumEnemies++;
                        }
                    }
                }
                else if(_strEnemyConfig[i].iNumEnemies < (int)(_strEnemyConfig[i].fMaxA + _fCurrentTime * _strEnemyConfig[i].fMaxB  + _fCurrentTime * _fCurrentTime * _strEnemyConfig[i].fMaxC))
                {
                    _strEnemyConfig[i].fWait += Time.deltaTime;
                    if(_strEnemyConfig[i].fWait >= _strEnemyConfig[i].fRespawnTimeA + _fCurrentTime * _strEnemyConfig[i].fRespawnTimeB + _fCurrentTime * _fCurrentTime *  _strEnemyConfig[i].fRespawnTimeC)
                    {
                        if(_hEnemyManager.respawnEnemy( (CEnemyManager.ENEMY_TYPE)i, _strEnemyConfig[i], this, _EnemeyOriginPosition, _iMinRadius, _iMaxRadius))
                        {
                            _strEnemyConfig[i].iNumEnemies++;
                            _iNumEnemies++;
                            _strEnemyConfig[i].fWait = 0;
                        }
                    }
                }
            }
        }
    }

    public void setEnemyConfig( CLevelManager.STRENEMYCONFIG[] strEnemyConfig, int iMaxEnemies )
    {
        _strEnemyConfig = strEnemyConfig;
        _iMaxEnemies = iMaxEnemies;
    }

    public void enemyDead( CEnemyManager.ENEMY_TYPE type )
    {
        // Counterpart of a successful respawnEnemy; call once per dead enemy of this type.
        _strEnemyConfig[(int)type].iNumEnemies--;
        _iNumEnemies--;
    }
		
    public void setCanRespawnEnemies( bool bCanRespawnEnemies )
    {
        _bCanRespawnEnemies = bCanRespawnEnemies;
    }

}
