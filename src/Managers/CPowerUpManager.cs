/*
 * Holds the power-up setup for a level: state enums for slots and for the manager, a serializable
 * PowerUp record, and Inspector references to option objects, their left and right weapons, and
 * effect prefabs. It also declares events for manager state changes and slot state changes. Awake
 * adds one AudioSource to this object. It then starts each assigned option weapon with false and
 * gives every one of them that same source.
 */
using UnityEngine;

public class CPowerUpManager : MonoBehaviour {
	/// <summary>
	/// State of one power-up slot, stored in PowerUp.state and PowerUp.preState.
	/// </summary>
	public enum STATE_SLOT
    {
        STATE_ACTIVE,
        STATE_COOLDOWN,
		STATE_DISABLED,
		STATE_EMPTY,
		STATE_NULL,
    }
    public enum STATE_MANAGER
    {
        STATE_RUNNING,
        STATE_WAIT,
		STATE_PAUSE,
	}
    public enum POWERUP_WORLD
    {
        POWERUP_WORLD01,
        POWERUP_WORLD02,
        POWERUP_WORLD03
    }
    /// <summary>
    /// Marked serializable so that configPowerUps can be edited in the Inspector. Only its public
    /// fields are saved; _currentCooldown, _preState and _quantity are private and not serialized,
    /// so they are reached only through the properties.
    /// </summary>
    [System.Serializable]
    public class PowerUp
    {
        public CItemManager.ITEM_TYPE type;
        private float _currentCooldown;
        public int cooldown;
        public STATE_SLOT state;
        private STATE_SLOT _preState;
        public int priceCoins;
        public POWERUP_WORLD world;
        private int _quantity;

        public float currentCooldown
        {
            get { return _currentCooldown; }
            set { _currentCooldown = value; }
        }
        public STATE_SLOT preState
        {
            get { return _preState; }
            set { _preState = value; }
        }
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
    }

	public GameObject sacredDragon;

	public GameObject option1;
	public CWeapon weaponOption1_Left;
	public CWeapon weaponOption1_Right;
	public GameObject option2;
	public CWeapon weaponOption2_Left;
	public CWeapon weaponOption2_Right;
	public GameObject option3;
	public CWeapon weaponOption3_Left;
	public CWeapon weaponOption3_Right;

	public SlotsPowerUps powerUpInterface;
    private CHud _goHud;

    /// <summary>
    /// Handlers receive the new manager state.
    /// </summary>
    public delegate void StateChangedEventHandler(STATE_MANAGER State);
    public event StateChangedEventHandler OnStateChanged;
    /// <summary>
    /// Handlers receive the slot index and that slot's new state.
    /// </summary>
    public delegate void ActivePowerUpStateChangedEventHandler(int Slot, STATE_SLOT State);
    public event ActivePowerUpStateChangedEventHandler OnActivePowerUpStateChanged;

    private STATE_MANAGER state;
    private CEventManager _hEventManager;
    private CEventPickupItem _hEventPickup;
    public GameObject fxKiller;
	private GameObject _effectKiller;
	public GameObject fxFlameStorm;
	private GameObject _effectFlameStorm;
	public GameObject fxIceStorm;
	private GameObject _effectIceStorm;
	public GameObject fxFlute;
	private GameObject _effectFlute;

	private CSoundManager _hSoundManager;
	public float effectSize = 1f ;
	public Vector3 posEffect = new Vector3 (0f, 0f, 0f);

	public int nEmpty;
	public GameObject testObject;

    private GameObject hero;
	private CProfile _hProfile;

    private PowerUp[] inventoryPowerUps;
    private PowerUp[] activePowerUps;
    [SerializeField]
    public PowerUp[] configPowerUps;
    /// <summary>
    /// Kept out of Unity serialization, so allPowerUps is not saved with the scene and is not shown
    /// in the Inspector.
    /// </summary>
    [System.NonSerialized]
    public PowerUp[] allPowerUps;

    public float timeBetweenSign;
    private float _timeBetweenSign;
    private string LoadedLevelName;

    private void Awake() {
		// All six option weapons share this one AudioSource, so their shot sounds come from this
		// object.
		AudioSource devSource = gameObject.AddComponent (typeof(AudioSource)) as AudioSource;
		// Each weapon slot may be left empty in the Inspector; only assigned weapons are started
		// and given the source.
		if (weaponOption1_Left != null) {
			weaponOption1_Left.start(false);
			weaponOption1_Left.ShootAudioSource = devSource;
		}
		if (weaponOption1_Right != null) {
			weaponOption1_Right.start(false);
			weaponOption1_Right.ShootAudioSource = devSource;
		}
		
		if (weaponOption2_Left != null) {
			weaponOption2_Left.start(false);
			weaponOption2_Left.ShootAudioSource = devSource;
		}
		if (weaponOption2_Right != null) {
			weaponOption2_Right.start(false);
			weaponOption2_Right.ShootAudioSource = devSource;
		}
		
		if (weaponOption3_Left != null) {
			weaponOption3_Left.start(false);
			weaponOption3_Left.ShootAudioSource = devSource;
		}
		if (weaponOption3_Right != null) {
			weaponOption3_Right.start(false);
			weaponOption3_Right.ShootAudioSource = devSource;
		}
	}
}
