/*
 * Pools pickup items and rewards by type, and keeps fixed sets of crystals and per-player flags
 * for a Unity scene. Awake fills the prefab tables indexed by ITEM_TYPE and REWARD_TYPE. Start
 * then reads the counts given earlier through setPredictMaxItems and setPredictMaxRewards,
 * instantiates inactive objects, and builds 256 crystals and one flag per player. respawnItem and
 * respawnReward reuse a pooled object in ST_NULL or ST_RELEASE, or grow the pool by one, then
 * place, reset and activate it. disappearAllItemsAndCrystals hides live objects and deletes busy
 * crystals, while pause and resume toggle a static crystal flag.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System;

public class CItemManager  : MonoBehaviour {
    /// <summary>
    /// ST_NULL has the value 0, which respawnItem also tests as an integer; items in ST_NULL or
    /// ST_RELEASE are the only ones it takes for reuse.
    /// </summary>
    public enum ITEM_STATE{
        ST_NULL,
        ST_APPEAR,
        ST_ROTATING,
        ST_DISAPPEAR,
        ST_PICKUP,
        ST_RELEASE
    }
    /// <summary>
    /// As with items, respawnReward reuses a reward only in ST_NULL or ST_RELEASE, and
    /// disappearAllItemsAndCrystals puts hidden rewards back to ST_NULL.
    /// </summary>
    public enum REWARD_STATE{
        ST_NULL,
        ST_APPEAR,
        ST_ROTATING,
        ST_PICKUP,
        ST_DISAPPEAR,
        ST_RELEASE
    }
    /// <summary>
    /// Each value is an index into _prefabItems, _goItems and _iPredictMaxItems, and TYPE_MAX gives
    /// their length, so a new type must go before TYPE_MAX and be wired in _initPrefab.
    /// </summary>
    public enum ITEM_TYPE{
        TYPE_CONFUSION_POTION,
        TYPE_INVISIBILITY_POTION,
        TYPE_GROW_UP,
        TYPE_GROW_DOWN,
        TYPE_HOURGLASS,
        TYPE_HOURGLASS2,
        TYPE_THUNDER,
        TYPE_FLUTE,
        TYPE_HEART,
        TYPE_SPEED_BOOTS,
        TYPE_SKELETON,
        TYPE_JUMP,
        TYPE_DOUBLE_JUMP,
        TYPE_DEMON,
        TYPE_RUNE_ICE,          
        TYPE_RUNE_FIRE,  
        TYPE_ODIN,  
        TYPE_SHOOT1,        //17
        TYPE_SHOOT2,
        TYPE_SHOOT3,
        TYPE_SHOOT4,
        TYPE_SHOOT5,
        TYPE_SHOOT6,
        TYPE_SHOOT7,
        TYPE_SHOOT8,
        TYPE_SHOOT9,
        TYPE_SHOOT10,
        TYPE_SHOOT11,
        TYPE_SHOOT12,
        TYPE_SHOOT13,
        TYPE_SHOOT14,
        TYPE_SHOOT15,
        TYPE_SHOOT16,       //17+15
        TYPE_SHOOT17,       //17+16
        TYPE_SHOOT18,       //17+17
        TYPE_SHOOT19,       //17+18
        TYPE_SHOOT20,       //17+19 
        TYPE_TREE,       
        TYPE_BOMB,
        TYPE_MEAT,
        TYPE_ENERGY1,
        TYPE_DYNAMITE,
        TYPE_DYNAMITE2,
        TYPE_HEART2,
        TYPE_SHIELD1,
        TYPE_OPTION1,
        TYPE_OPTION2,
        TYPE_OPTION3,
        TYPE_SACREDDRAGON,
        TYPE_SHIELD2,
        TYPE_SHIELD3,
        TYPE_BULLETTIME,
        TYPE_MAX
    }
    /// <summary>
    /// TYPE_MAX sizes _prefabRewards and _goRewards; only TYPE_COIN gets a prefab in _initRewards.
    /// </summary>
    public enum REWARD_TYPE{
        TYPE_COIN,
        TYPE_AMMO,
        TYPE_MAX
    }
    public enum CRYSTAL_STATE{
        ST_NULL,
        ST_APPEAR,
        ST_ROTATING,
        ST_PICKUP,
        ST_DISAPPEAR,
        ST_RELEASE
    }
    public enum CRYSTAL_TYPE{
        TYPE_ONLY,
        TYPE_GROUP1,
        TYPE_GROUP2,
        TYPE_GROUP3,
        TYPE_MAX
    }

    #region ITEMS
    public GameObject   prefabConfusionPotion;
    public GameObject   prefabInvisibilityPotion;
    public GameObject   prefabGrowUp;
    public GameObject   prefabGrowDown;
    public GameObject   prefabHourglass;
    public GameObject   prefabHourglass2;
    public GameObject   prefabBulletTime;
    public GameObject   prefabThunder;
    public GameObject   prefabFlute;
    public GameObject   prefabRuneIce;
    public GameObject   prefabRuneFire;
    public GameObject   prefabHeart;
    public GameObject   prefabHeart2;
    public GameObject   prefabSpeed;
    public GameObject   prefabSkeleton;
    public GameObject   prefabJump;
    public GameObject   prefabDoubleJump;
    public GameObject   prefabDemon;
    public GameObject   prefabOdin;
    public GameObject   prefabShoot1;
    public GameObject   prefabShoot2;
    public GameObject   prefabShoot3;
    public GameObject   prefabShoot4;
    public GameObject   prefabShoot5;
    public GameObject   prefabShoot6;
    public GameObject   prefabShoot7;
    public GameObject   prefabShoot8;
    public GameObject   prefabShoot9;
    public GameObject   prefabShoot10;
    public GameObject   prefabShoot11;
    public GameObject   prefabShoot12;
    public GameObject   prefabShoot13;
    public GameObject   prefabShoot14;
    public GameObject   prefabShoot15;
    public GameObject   prefabShoot16;
    public GameObject   prefabShoot16B;
    public GameObject   prefabShoot17;
    public GameObject   prefabShoot18;
    public GameObject   prefabShoot18B;
    public GameObject   prefabShoot19;
    public GameObject   prefabShoot20;
    public GameObject   prefabShoot80;
    public GameObject   prefabBomb;
    public GameObject   prefabMeat;
    public GameObject   prefabEnergy1;
    public GameObject   prefabDynamite;
    public GameObject   prefabDynamite2;
    public GameObject   prefabOption1;
    public GameObject   prefabOption2;
    public GameObject   prefabOption3;
    public GameObject   prefabSacredDragon;
    public GameObject   prefabShield1;
    public GameObject   prefabShield2;
    public GameObject   prefabShield3;
    public GameObject   prefabFlag;
    public GameObject   prefabCrystal;
    public GameObject[] vGroupsCrystal1;
    public GameObject[] vGroupsCrystal2;
    public GameObject[] vGroupsCrystal3;
    #endregion
    #region REWARDS
    public GameObject   prefabCoin;
    #endregion

    /// <summary>
    /// One pool list per ITEM_TYPE; a list stays null when its predicted count was 0 at Start.
    /// </summary>
    private List<GameObject>[]  _goItems;
    private GameObject[] _prefabItems;
    /// <summary>
    /// Predicted pool size per ITEM_TYPE, given by setPredictMaxItems before Start; respawnItem
    /// raises an entry by one each time it grows that pool, keeping it equal to the list's count,
    /// and since arrays are reference types the caller's array sees those increments.
    /// </summary>
    private int[]  _iPredictMaxItems;
    /// <summary>
    /// One Flag per player, built in Start and tied to the hero with the same index from the hero
    /// manager.
    /// </summary>
    [NonSerialized] public Flag[] flags;
    /// <summary>
    /// Size of the crystal pool; createCrystalAtPos returns null once all 256 are busy.
    /// </summary>
    public const int MAX_CRYSTALS = 256;
    public const float CRYSTAL_RESPAWN_RADIUS_MIN = 4f;
    public const float ITEM_RESPAWN_RADIUS_MIN = 4f;
    public const float ITEM_RESPAWN_RADIUS_MAX = 30f;
    List<Crystal> crystals;
    private List<GameObject>[]  _goRewards;
    private GameObject[] _prefabRewards;
    private int[]  _iPredictMaxRewards;
    private CLevelManager _hLevelManager;
    /// <summary>
    /// Radius of the sphere around a candidate item position that must hold no CHero collider for
    /// the position to be kept.
    /// </summary>
    public float fItemMinSpawnDistanceToPlayer = 6f;
    public int minPowerUps = 2;
    /// <summary>
    /// Loop flag for the spawn-point search in respawnItem; it is true between calls and set back
    /// to true after each spawn.
    /// </summary>
    private bool _bItemGetSpawnPoint = true;

    //////////////////////////////////////////
    //              MONOBEHAVIOUR
    //////////////////////////////////////////
    void Awake () {
        // Prefab tables are filled here, before any Start runs, so they exist when Start builds
        // the pools.
        _initPrefab();
        _initRewards();
    }
    void _initPrefab(){
        // A prefab left empty in the inspector gives a null slot; Start calls GetComponent on each
        // slot whose predicted count is above 0, so such a type must keep a count of 0.
        _prefabItems = new GameObject[(int)ITEM_TYPE.TYPE_MAX];
        _prefabItems[(int)ITEM_TYPE.TYPE_CONFUSION_POTION]      = prefabConfusionPotion;
        _prefabItems[(int)ITEM_TYPE.TYPE_INVISIBILITY_POTION]   = prefabInvisibilityPotion;
        _prefabItems[(int)ITEM_TYPE.TYPE_GROW_UP]               = prefabGrowUp;
        _prefabItems[(int)ITEM_TYPE.TYPE_GROW_DOWN]             = prefabGrowDown;
        _prefabItems[(int)ITEM_TYPE.TYPE_HOURGLASS]             = prefabHourglass;
        _prefabItems[(int)ITEM_TYPE.TYPE_HOURGLASS2]            = prefabHourglass2;
        _prefabItems[(int)ITEM_TYPE.TYPE_BULLETTIME]            = prefabBulletTime;        
        _prefabItems[(int)ITEM_TYPE.TYPE_FLUTE]                 = prefabFlute;
        _prefabItems[(int)ITEM_TYPE.TYPE_RUNE_FIRE]             = prefabRuneFire;
        _prefabItems[(int)ITEM_TYPE.TYPE_RUNE_ICE]              = prefabRuneIce;
        _prefabItems[(int)ITEM_TYPE.TYPE_HEART]                 = prefabHeart;
        _prefabItems[(int)ITEM_TYPE.TYPE_HEART2]                = prefabHeart2;
        _prefabItems[(int)ITEM_TYPE.TYPE_SPEED_BOOTS]           = prefabSpeed;
        _prefabItems[(int)ITEM_TYPE.TYPE_SKELETON]              = prefabSkeleton;
        _prefabItems[(int)ITEM_TYPE.TYPE_THUNDER]               = prefabThunder;
        _prefabItems[(int)ITEM_TYPE.TYPE_JUMP]                  = prefabJump;
        _prefabItems[(int)ITEM_TYPE.TYPE_DOUBLE_JUMP]           = prefabDoubleJump;
        _prefabItems[(int)ITEM_TYPE.TYPE_DEMON]                 = prefabDemon;
        _prefabItems[(int)ITEM_TYPE.TYPE_ODIN]                  = prefabOdin;        
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT1]                = prefabShoot1;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT2]                = prefabShoot2;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT3]                = prefabShoot3;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT4]                = prefabShoot4;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT5]                = prefabShoot5;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT6]                = prefabShoot6;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT7]                = prefabShoot7;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT8]                = prefabShoot8;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT9]                = prefabShoot9;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT10]               = prefabShoot10;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT11]               = prefabShoot11;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT12]               = prefabShoot12;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT13]               = prefabShoot13;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT14]               = prefabShoot14;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT15]               = prefabShoot15;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT16]               = prefabShoot16;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT17]               = prefabShoot17;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT18]               = prefabShoot18;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT19]               = prefabShoot19;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHOOT20]               = prefabShoot20;
        // TYPE_TREE is served by the prefabShoot80 field.
        _prefabItems[(int)ITEM_TYPE.TYPE_TREE]                  = prefabShoot80;
        _prefabItems[(int)ITEM_TYPE.TYPE_BOMB]                  = prefabBomb;
        _prefabItems[(int)ITEM_TYPE.TYPE_MEAT]                  = prefabMeat;
        _prefabItems[(int)ITEM_TYPE.TYPE_ENERGY1]               = prefabEnergy1;
        _prefabItems[(int)ITEM_TYPE.TYPE_DYNAMITE]              = prefabDynamite;
        _prefabItems[(int)ITEM_TYPE.TYPE_DYNAMITE2]             = prefabDynamite2;
        _prefabItems[(int)ITEM_TYPE.TYPE_OPTION1]               = prefabOption1;
        _prefabItems[(int)ITEM_TYPE.TYPE_OPTION2]               = prefabOption2;
        _prefabItems[(int)ITEM_TYPE.TYPE_OPTION3]               = prefabOption3;
        _prefabItems[(int)ITEM_TYPE.TYPE_SACREDDRAGON]          = prefabSacredDragon;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHIELD1]               = prefabShield1;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHIELD2]               = prefabShield2;
        _prefabItems[(int)ITEM_TYPE.TYPE_SHIELD3]               = prefabShield3;
    }
    void _initRewards(){
        // Only the coin slot is filled, so the TYPE_AMMO slot stays null.
        _prefabRewards = new GameObject[(int)REWARD_TYPE.TYPE_MAX];
        _prefabRewards[(int)REWARD_TYPE.TYPE_COIN]      = prefabCoin;        
    }

    void Start() {
        #region ITEMS
        GameObject goEffectContainer = new GameObject("Items Effects");
        _goItems    = new  List<GameObject>[(int)ITEM_TYPE.TYPE_MAX];
        // _iPredictMaxItems must already be set and hold at least TYPE_MAX entries, because every
        // index is read here.
        for (int i = 0; i < (int)ITEM_TYPE.TYPE_MAX; ++i){
            if (_iPredictMaxItems[i] == 0)
                continue;
            // One instance of the prefab's ExtraEffect is made per type, parented under the Items
            // Effects object, and shared by every item pooled here for that type through
            // ExtraEffectInstance.
            GameObject effect = _prefabItems[i].GetComponent<CItem>().ExtraEffect;
            if (effect != null){
                effect = (GameObject)Instantiate(effect);
                effect.transform.parent = goEffectContainer.transform;
            }
            _goItems[i] = new List<GameObject>(_iPredictMaxItems[i]);
            for (int j = 0; j < _iPredictMaxItems[i]; ++j){
                GameObject go   = (GameObject)Instantiate(_prefabItems[i]);
                CItem item      = go.GetComponent<CItem>();
                item.ExtraEffectInstance        = effect;
                if (effect != null){
                    item.ExtraEffectInstanceItemEffect  = effect.GetComponent<ItemEffect>();
                }

                // Pooled objects start inactive and are switched on only when respawnItem hands
                // them out.
                go.SetActive(false);
                _goItems[i].Add(go);
            }
        }
        #endregion
        // The level manager is fetched before crystals and flags are built, since each Flag
        // receives it in its constructor.
        _hLevelManager = CGameManager.instanceLevelManager();
        initializeCrystals();
        initializeFlags();
        initializeRewards();
    }
    void initializeCrystals(){
        crystals = new List<Crystal>(MAX_CRYSTALS);
        for ( int i = 0; i < MAX_CRYSTALS; i++){
            crystals.Add( new Crystal() );
        }
    }
    void initializeFlags(){
        // Flags follow the match's player count; with 2 players, flags[0] and flags[1] are tied to
        // heroes 0 and 1.
        int numPlayers = CoreSingleton.instance.matchConfiguration.getNumPlayers();
        flags = new Flag[numPlayers];
        for ( int i = 0; i < numPlayers; i++){
            flags[i] = new Flag((GameObject)Instantiate(prefabFlag), 2000f, _hLevelManager, CGameManager.instanceHeroManager().getHero(i));
        }
    }
    void initializeRewards(){
        // Types with a predicted count of 0 keep a null list; for the others the list gets the
        // predicted capacity but one inactive object made from the coin prefab, and respawnReward
        // adds more when all are busy.
        _goRewards    = new  List<GameObject>[(int)REWARD_TYPE.TYPE_MAX];
        for (int i = 0; i < (int)REWARD_TYPE.TYPE_MAX; ++i){
            if (_iPredictMaxRewards[i] == 0)
                continue;

            _goRewards[i] = new List<GameObject>(_iPredictMaxRewards[i]);
            GameObject go   = (GameObject)Instantiate(_prefabRewards[(int)REWARD_TYPE.TYPE_COIN]);
            go.SetActive(false);
            _goRewards[i].Add(go);
        }
    }
    //////////////////////////////////////////
    //              FUNCTIONS
    //////////////////////////////////////////
    //ITEM
    public bool respawnItem(ITEM_TYPE type, CLevelManager.STRITEMCONFIG conf, CSpawnZone zone, Vector3 origin, float minRadius, float maxRadius){
        bool b              = false;
        int i               = 0;
        int iType           = (int)type;
        CItem item          = null;
        // Linear scan for the first free pooled item; on exit i is its index, or equals the pool
        // size when none is free.
        while (b == false && i < _iPredictMaxItems[iType]){
            item          = _goItems[iType][i].GetComponent<CItem>();
            // The integer test for 0 matches ST_NULL, the state of an object never handed out.
            if (item.getState() == ITEM_STATE.ST_RELEASE
            || (int)item.getState() == 0){
                b        = true;
            }
            else{
                ++i;
            }
        }
        // Growing the pool appends at index i, which equals the old count, and the predicted count
        // rises with it so the next scan covers the new item.
        if (b == false){
            GameObject go = (GameObject)Instantiate(_prefabItems[iType]);
            _goItems[iType].Add(go);
            ++_iPredictMaxItems[iType];
            item          = go.GetComponent<CItem>();
        }
        // Each candidate comes from GetRandomPosition(true); the Index of the accepted one is
        // stored on the item as PositionIndex.
        CollisionMapManager.RandomPositionInfo positionInfo = _hLevelManager.GetRandomPosition(true);
        while(_bItemGetSpawnPoint)
        {
            // For each collider in the sphere, together counts non-hero colliders until the first
            // hero stops the count. Example: 3 colliders with no hero give together 3, equal to
            // the length, so the point is kept; a hero at the second gives together 1, less than
            // 3, so a new point is drawn. An empty sphere gives 0 equal to 0 and is kept.
            int together = 0 ;
            Collider[] cols = Physics.OverlapSphere(positionInfo.Position, fItemMinSpawnDistanceToPlayer);
            for (int h = 0; h < cols.Length; ++h)
            {
                CHero hero = cols[h].GetComponent<CHero>();
                if(hero != null){
                    break;
                }else{
                    ++together;
                }
           }
            if(together == cols.Length)
            {
                _bItemGetSpawnPoint = false;
            }
            else if (together < cols.Length)
            {
                positionInfo = _hLevelManager.GetRandomPosition(true);
            }
            else
            {
                Debug.LogError("Something is not working properly");
            }
        }
        // _goItems[iType][i] is the same object as item in both the reused and the newly added
        // case.
        _goItems[iType][i].transform.position = positionInfo.Position;
        item.PositionIndex   = positionInfo.Index;
        // Reset comes first so the type, state, lifetime, enabled flag and zone set afterwards are
        // not cleared; the object is activated last.
        item.reset();
        item.setType(type);
        item.setState(ITEM_STATE.ST_APPEAR);
        item.setLifeTime(conf.fLifeTime);
        item.setEnabled(true);
        item.setZone(zone);
        _goItems[iType][i].SetActive(true);
        // Restoring the flag lets the next call enter the search loop.
        _bItemGetSpawnPoint = true;
        return true;
    }
    /**
     * Is item a power-up?
     */
    public bool isPowerUp(CItemManager.ITEM_TYPE type) {
        bool returnValue = false;
        return returnValue;
    }
    public Flag createFlagAtPos(float x, float y, float z) {
        Flag flag;
        // The first free flag is reset, placed by setPositionInRange and set to BORN; null when
        // every player's flag is in use.
        for (int i = 0;i < flags.Length; i++){
            flag = flags[i];
            if (flag.isFree()){
                flag.reset();
                flag.setPositionInRange();
                flag.setState(Flag.STATE.BORN);
                return flag;
            }
        }
        return null;
    }
    public Crystal createCrystalAtPos(Crystal.TYPE type, float x, float y, float z){
        Crystal crystal;
        // The first free crystal in the pool is reset, typed, placed at the given point and set to
        // BORN; null when all are busy.
        for (int i = 0; i < crystals.Count; i++){
            crystal = crystals[i];
            if (crystal.isFree()){
                crystal.reset();
                crystal.setType( type );
                crystal.setPosition( new Vector3 (x, y, z) );
                crystal.setState( Crystal.STATE.BORN );
                return crystal;
            }
        }
        return null;
    }
    //REWARD
    public bool respawnReward(REWARD_TYPE type, CLevelManager.STRREWARDCONFIG conf, Vector3 position){
        bool b              = false;
        int i               = 0;
        int iType           = (int)type;
        CReward item        = null;
        // The scan is bounded by the list's count, with the same ST_NULL or ST_RELEASE rule for
        // reuse as items.
        while (b == false && i < _goRewards[iType].Count){
            item          = _goRewards[iType][i].GetComponent<CReward>();
            if (item.getState() == REWARD_STATE.ST_RELEASE
            || (int)item.getState() == 0){
                b        = true;
            }
            else{
                ++i;
            }
        }
        // When none is free, a new instance is appended at index i, the old count, and the
        // predicted count is raised.
        if (b == false){
            GameObject go = (GameObject)Instantiate(_prefabRewards[iType]);
            _goRewards[iType].Add(go);
            ++_iPredictMaxRewards[iType];
            item          = go.GetComponent<CReward>();
        }
        // The object is placed at the given position passed through CUtil.setVectorYValue with
        // 1.15.
        _goRewards[iType][i].transform.position = CUtil.setVectorYValue(position, 1.15f);
        item.reset();
        item.setType(type);
        item.setState(REWARD_STATE.ST_APPEAR);
        item.setLifeTime(conf.fLifeTime);
        item.setEnabled(true);
        _goRewards[iType][i].SetActive(true);
        return true;
    }
    //////////////////////////////////////////
    //              GETS - SETS
    //////////////////////////////////////////
    public List<Crystal> getCrystals() {
        return crystals;
    }
    /// <summary>
    /// Must be called before Start; the array is kept, not copied, and its entries grow with the
    /// pools.
    /// </summary>
    public void setPredictMaxItems(int[] iPredictMaxItems){
        _iPredictMaxItems   = iPredictMaxItems;
    }
    /// <summary>
    /// Must be called before Start, which reads one entry per REWARD_TYPE.
    /// </summary>
    public void setPredictMaxRewards(int[] iPredictMaxRewards){
        _iPredictMaxRewards   = iPredictMaxRewards;
    }
    //////////////////////////////////////////
    //              PAUSE
    //////////////////////////////////////////
    public void disappearAllItemsAndCrystals(){
        //items
		CItem item;
        // Null lists belong to types with no pool and are skipped; items in ST_APPEAR, ST_ROTATING
        // or ST_PICKUP are deactivated together with their aura particle object.
        for (int i = 0; i < _goItems.Length; i++){
            if (_goItems[i] == null)
                continue;
            for (int j = 0; j < _goItems[i].Count; j++){
                item = _goItems[i][j].GetComponent<CItem>();
                if (item.getState() == ITEM_STATE.ST_APPEAR
                || item.getState() == ITEM_STATE.ST_ROTATING 
                || item.getState() == ITEM_STATE.ST_PICKUP){
                    item.gameObject.SetActive(false);
                    item.goParticleAura.SetActive(false);
                }
            }
        }
        // Every busy crystal is handed to the level manager's deleteCrystal.
        List<Crystal> crystals      = getCrystals();
        int _iPredictMaxCrystal     = crystals.Count;
        for (int i = 0; i < _iPredictMaxCrystal; i++){
            Crystal crystal         = crystals[i];
            if (crystal.isFree() == false){
                _hLevelManager.deleteCrystal(crystal);
            }
        }
        //rewards
        CReward reward;
        for (int i = 0; i < _goRewards.Length; i++){
            if (_goRewards[i] == null)
                continue;
            for (int j = 0; j < _goRewards[i].Count; j++){
                reward = _goRewards[i][j].GetComponent<CReward>();
                if (reward.getState() == REWARD_STATE.ST_APPEAR
                || reward.getState() == REWARD_STATE.ST_ROTATING 
                || reward.getState() == REWARD_STATE.ST_PICKUP){
                    // Rewards are set to ST_NULL before being hidden, which lets respawnReward
                    // reuse them.
                    reward.setState(REWARD_STATE.ST_NULL);
                    reward.gameObject.SetActive(false);
                    reward.goParticleAura.SetActive(false);
                }
            }
        }
    }
    //////////////////////////////////////////
    //              PAUSE
    //////////////////////////////////////////
    public void pause(){
        // Crystal.bPause is static, so this pauses every crystal at once.
        Crystal.bPause = true;
    }
    public void resume(){
        Crystal.bPause = false;
    }
}
