/*
 * Enemy projectile that switches its object off after fDuration seconds, or on touching a CHero,
 * which it damages, or anything under a CDecoration; a hit plays ImpactAC at the profile's sound
 * volume when both are set. Enabling and disabling reset its clock and Damage, so the object can
 * be reused. From Awake to OnDestroy it follows the level manager's state events, stopping its
 * Rigidbody on pause and restoring the velocity on resume.
 */
using UnityEngine;

public class CEnemyBullet : MonoBehaviour
{
    public int Damage;
    public float fDuration = 5.0f;
    public AudioClip ImpactAC;

    [System.NonSerialized]
    public CProfile Profile;

    private int _iBaseDamage;
    private float _fLapsedTime;
    private Vector3 _vDirPause;
    private CLevelManager _hLevelManager;

    void Awake()
    {
        // OnDisable restores this inspector value, so a Damage changed during one flight does not
        // carry into the next.
        _iBaseDamage = Damage;
        _hLevelManager = CGameManager.instanceLevelManager();
        _hLevelManager.LevelStateChanged += LevelStateChanged;
    }

    void OnDestroy()
    {
        _hLevelManager.LevelStateChanged -= LevelStateChanged;
    }

    void OnEnable()
    {
        _fLapsedTime = 0.0f;
    }

    void OnDisable()
    {
        Damage = _iBaseDamage;
    }

    void Update()
    {
        _fLapsedTime += Time.deltaTime;

        if (_fLapsedTime >= fDuration)
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider c)
    {
        CHero hero = c.GetComponent<CHero>();

        if (hero != null)
        {
            hero.CauseDamage(Damage, this);
            collide();
        }
        else if (c.GetComponentInParent<CDecoration>() != null)
        {
            collide();
        }
    }

    void collide()
    {
        if (ImpactAC != null && Profile != null)
        {
            AudioSource.PlayClipAtPoint(ImpactAC, transform.position, Profile.getSoundVol());
        }

        gameObject.SetActive(false);
    }

    private void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                _vDirPause = GetComponent<Rigidbody>().velocity;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Disabling the component also stops Update, so the lifetime clock does not run
                // during pause.
                enabled = false;
                break;
            case CLevelManager.STATES.STATE_RESUME:
                GetComponent<Rigidbody>().velocity = _vDirPause;
                enabled = true;
                break;
        }
    }
}
