/*
 * Runs a timed helper for a hero. In TYPE_OPTION1 it spawns two copies of goSupport that flank the
 * owner each frame and fire this object's CWeapon from both copies. setOwner and reset must run
 * before the helper is useful: reset refills the timer and shows the copies, setOwner links the
 * weapon. The static bPause is mirrored into the per-instance flag at the start of Update, and
 * while paused the timer and firing stop.
 */
using UnityEngine;
using Rewired;

public class CSupport : CCharacter
{
    public enum SUPPORT_STATE
    {
        ST_ACTIVE = 0,
        ST_DESACTIVE
    }
    public enum SUPPORT_TYPE
    {
        TYPE_OPTION1 = 0,
        TYPE_MAX
    }
    private const int NUM_OPTION1 = 2;
    private const int NUM_TORCH = 2;
    /// <summary>
    /// Shared by all instances; each instance picks up a change on its next Update.
    /// </summary>
    public static bool bPause = false;
    private GameObject _goOwner;
    public GameObject goSupport;
    private GameObject[] _goSupport;
    public SUPPORT_TYPE type;
    public float fDuration;
    private float _fCurrentTime;
    private bool _bPause = false;
    private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect;
    CInputManager _inputManager;


    void Awake()
    {
        _inputManager = CGameManager.instanceInputManager();
        // One slot per status effect, indexed by casting the STATUS_EFFECT value to int.
        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
        // Reads type as set on the object before Awake. Only TYPE_OPTION1 creates the copies that
        // setState later loops over.
        switch (type)
        {
            case SUPPORT_TYPE.TYPE_OPTION1:
                {
                    _goSupport = new GameObject[NUM_OPTION1];
                    for (int i = 0; i < _goSupport.Length; i++)
                    {
                        _goSupport[i] = Instantiate(goSupport);
                        _goSupport[i].SetActive(false);
                        gameObject.GetComponent<CWeapon>().start(false);
                    }
                    break;
                }
        }
    }

    void Update()
    {
        if (bPause != _bPause)
        {
            if (bPause)
            {
                _pause();
            }
            else
            {
                _resume();
            }
        }

        if (_bPause) return;

        // Counts down from fDuration. Once it drops below zero the helper and its copies are
        // hidden on every frame until reset refills it.
        _fCurrentTime -= Time.deltaTime;
        if (_fCurrentTime < 0)
        {
            setState(SUPPORT_STATE.ST_DESACTIVE);
        }

        switch (type)
        {
            case SUPPORT_TYPE.TYPE_OPTION1:
                {
                    if (_goOwner != null)
                    {
                        Vector3 vDir = _goOwner.transform.forward;
                        // This is the owner's heading in the XZ plane, in radians. Facing +X gives
                        // 0.
                        float angle = Mathf.Atan2(vDir.z, vDir.x);

                        CWeapon weapon = gameObject.GetComponent<CWeapon>();
                        weapon.update();

                        // Each copy sits 2 units from the owner at height 1, turned 1.9 radians to
                        // either side of the heading. Facing +X, this copy lands near (x-0.65,
                        // z-1.89) and the other near (x-0.65, z+1.89).
                        _goSupport[0].transform.position = new Vector3(_goOwner.transform.position.x + Mathf.Cos(angle - 1.9f) * 2, 1, _goOwner.transform.position.z + Mathf.Sin(angle - 1.9f) * 2);
                        _goSupport[0].transform.forward = vDir;
                        _goSupport[1].transform.position = new Vector3(_goOwner.transform.position.x + Mathf.Cos(angle + 1.9f) * 2, 1, _goOwner.transform.position.z + Mathf.Sin(angle + 1.9f) * 2);
                        _goSupport[1].transform.forward = vDir;
                               
                        vDir = _goOwner.GetComponent<CHero>().getController().getShootDirection();
                        // Shots fire only while the controller reports a non-zero shoot direction.
                        // The bullets use the owner's facing, not that direction.
                        if (weapon.canShoot() && Vector3.Distance(vDir, new Vector3(0f, 0f, 0f)) > 0f)
                        {
                            weapon.shoot(_goSupport[0].transform.position, _goSupport[0].transform.forward, true);
                            weapon.shoot(_goSupport[1].transform.position, _goSupport[1].transform.forward, true);
                        }
                    
                    }
                    break;
                }
        }
    }

    public void setOwner(GameObject goOwner)
    {
        _goOwner = goOwner;
        switch (type)
        {
            case SUPPORT_TYPE.TYPE_OPTION1:
                {
                    gameObject.GetComponent<CWeapon>().setOwner(_goOwner);
                    break;
                }
        }
    }

    public void reset()
    {
        // The timer is refilled before the copies are shown. If the static bPause is still true,
        // the next Update pauses the helper again.
        _fCurrentTime = fDuration;
        setState(SUPPORT_STATE.ST_ACTIVE);
        _bPause = false;
    }

    public void setState(SUPPORT_STATE state)
    {
        switch (state)
        {
            case SUPPORT_STATE.ST_ACTIVE:
                {
                    gameObject.SetActive(true);
                    for (int i = 0; i < _goSupport.Length; i++)
                    {
                        _goSupport[i].SetActive(true);
                    }
                    break;
                }
            case SUPPORT_STATE.ST_DESACTIVE:
                {
                    gameObject.SetActive(false);
                    for (int i = 0; i < _goSupport.Length; i++)
                    {
                        _goSupport[i].SetActive(false);
                    }
                    break;
                }
        }
    }
    public override void addStatusEffect(int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
    {
        // Overwrites any running time for that effect. HeroIndex is ignored.
        _statusEffect[(int)statusEffect].fCurrentTime = fTime;
    }
    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        // Zero or more counts as active.
        return (_statusEffect[(int)statusEffect].fCurrentTime < 0 ? false : true);
    }
    public override bool CauseDamage(int Damage, MonoBehaviour Source)
    {
        // The helper takes no damage and always reports false.
        return false;
    }
    private void _pause()
    {
        _bPause = true;
    }
    private void _resume()
    {
        _bPause = false;

    }
}
