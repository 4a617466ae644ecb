/*
 * Acts as a static locator for the game's manager components, all of which sit on one GameObject
 * found at the root scene path /Managers. Each instance accessor caches its component in a static
 * field on its first call and looks up the container only while that container reference is still
 * null. The level manager is handled differently: if the container has no CLevelManager, a prefab
 * is instantiated from vgoLevelManager according to the mode in CoreSingleton's match
 * configuration, and that mode is also written to the static gameMode that setMode and getMode
 * share.
 */
using UnityEngine;

public class CGameManager : MonoBehaviour {

	/// <summary>
	/// The numeric values index vgoLevelManager in addLevelManager, so the prefab array must follow
	/// this order; MODE_MAX equals the number of modes before it (7).
	/// </summary>
	public enum MODES{
		MODE_ARCADE = 0,
        MODE_SURVIVAL_SP,
        MODE_DEATHMATCH,
        MODE_CRYSTAL_ATTACK,
        MODE_VERSUS,
        MODE_FLAG_CAPTURE,
        MODE_KILL_ENEMIES,
		MODE_MAX
	};
	
	/// <summary>
	/// Level manager prefabs indexed by (int)MODES; addLevelManager reads only element 0 (arcade)
	/// and element 1 (survival).
	/// </summary>
	public GameObject[] vgoLevelManager;

	
	// Current mode
	public static MODES gameMode = MODES.MODE_ARCADE;

	// Patron singleton: Cada uno de los siguientes objetos son únicos y solo se puede acceder a ellos accediendo a sus métodos "instance..."
	static CSoundManager	_hSoundManager	= null;
	/// <summary>
	/// _SoundManager and _hSoundManager are separate caches filled by the same GetComponent lookup,
	/// so both sound accessors return the same component.
	/// </summary>
	static CSoundManager	_SoundManager	= null;
	static CEventManager	_hEventManager	= null;
	static CLevelManager	_hLevelManager	= null;
	static CInputManager	_hInputManager  = null;
	static CWeaponManager	_hWeaponManager  = null;
	static CItemManager	_hItemManager	= null;
	static CHeroManager		_hHeroManager  = null;
	static CEnemyManager	_hEnemyManager = null;
	static CQuestManager	_hQuestManager = null;
    static CPowerUpManager _hPowerUpManager = null;

	// Contenedor de los Managers, utilizado para los singleton
	static GameObject _goManagers = null;

	/// <summary>
	/// A leading slash in the path matches only a root-level object named Managers. If none is
	/// found, _goManagers stays null and the accessors' GetComponent calls throw
	/// NullReferenceException.
	/// </summary>
	static void _instanceManagers()
	{
		if(_goManagers == null){
			_goManagers = GameObject.Find("/Managers");
		}
	}
    /// <summary>
    /// Does not call _instanceManagers itself, so _goManagers must already be set;
    /// instanceLevelManager does that before calling it.
    /// </summary>
    public static void addLevelManager()
    {
        if(_hLevelManager == null)
        {
            GameObject[] vgo_managers = _goManagers.GetComponent<CGameManager>().vgoLevelManager;
            // Any mode other than arcade falls to the survival case and overwrites gameMode; for
            // example, a versus match instantiates vgo_managers[1] and sets gameMode to
            // MODE_SURVIVAL_SP.
            switch (CoreSingleton.instance.matchConfiguration.getMode())
            {
                case CGameManager.MODES.MODE_ARCADE:
                    CGameManager.gameMode = MODES.MODE_ARCADE;
                    // MODE_ARCADE is 0, so element 0 is instantiated and its CHistoryLevelManager
                    // component is cached.
                    _hLevelManager = ((GameObject)GameObject.Instantiate(vgo_managers[(int)CGameManager.gameMode])).GetComponent<CHistoryLevelManager>();
                    break;
                case MODES.MODE_SURVIVAL_SP:
                default:
                    CGameManager.gameMode = MODES.MODE_SURVIVAL_SP;
                    _hLevelManager = ((GameObject)GameObject.Instantiate(vgo_managers[(int)CGameManager.gameMode])).GetComponent<CSurvivalSPLevelManager>();
                    break;
            }
            
        }

    }

	public static CSoundManager instanceSoundManager()
	{
        if (_hSoundManager == null)
        {
            _instanceManagers();
            _hSoundManager = _goManagers.GetComponent<CSoundManager>();
        }
        return _hSoundManager;
	}
    public static CSoundManager instance_SoundManager()
    {
        if (_SoundManager == null)
        {
            _instanceManagers();
            _SoundManager = _goManagers.GetComponent<CSoundManager>();
        }
        return _SoundManager;
    }

    public static CEventManager instanceEventManager()
	{
		if(_hEventManager == null){
			_instanceManagers();
			_hEventManager = _goManagers.GetComponent<CEventManager>();
		}
		return _hEventManager;
	}
	
	public static CLevelManager instanceLevelManager()
	{
        // A CLevelManager on the container is tried first; addLevelManager then checks the field
        // for null again, so it instantiates a prefab only when that lookup found nothing.
        if(_hLevelManager == null)
        {
            _instanceManagers();
            _hLevelManager = _goManagers.GetComponent<CLevelManager>();
            addLevelManager();
        }
		return _hLevelManager;
	}

    public static CInputManager instanceInputManager()
    {
        if(_hInputManager == null)
        {
            _instanceManagers();
            _hInputManager = _goManagers.GetComponent<CInputManager>();
        }
        return _hInputManager;

    }
	
	public static CWeaponManager instanceWeaponManager()
	{
        if (_hWeaponManager == null)
        {
            _instanceManagers();
            _hWeaponManager = _goManagers.GetComponent<CWeaponManager>();
        }

		return _hWeaponManager;
	}

	public static CItemManager instanceItemManager()
	{
        if (_hItemManager == null)
        {
            _instanceManagers();
            _hItemManager = _goManagers.GetComponent<CItemManager>();
        }

		return _hItemManager;
	}

	public static CHeroManager instanceHeroManager()
	{
        if (_hHeroManager == null)
        {
            _instanceManagers();
            _hHeroManager = _goManagers.GetComponent<CHeroManager>();
        }
		return _hHeroManager;
	}

	public static CEnemyManager instanceEnemyManager()
	{
        if (_hEnemyManager == null)
        {
            _instanceManagers();
            _hEnemyManager = _goManagers.GetComponent<CEnemyManager>();
        }
		return _hEnemyManager;
	}
	
	public static CQuestManager instanceQuestManager()
	{
        if (_hQuestManager == null)
        {
            _instanceManagers();
            _hQuestManager = _goManagers.GetComponent<CQuestManager>();
        }
		return _hQuestManager;
	}
	
	public static CPowerUpManager instancePowerUpManager()
	{
        if (_hPowerUpManager == null)
        {
            _instanceManagers();
            _hPowerUpManager = _goManagers.GetComponent<CPowerUpManager>();
        }
		return _hPowerUpManager;
	}
	
	/// <summary>
	/// gameMode is static, so every CGameManager shares this one value, and addLevelManager can
	/// overwrite it.
	/// </summary>
	public void setMode(MODES m)
	{
		gameMode = m;
	}

	public MODES getMode()
	{
		return gameMode;
	}
}
