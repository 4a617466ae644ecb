/*
 * Flame area owned by a CEnemyGhoros: setUpAttack starts its clock and particles, Update destroys
 * it after the duration, and a hero in the trigger goes to the owner's flamesCollider, which
 * decides the hit. Pausing freezes clock and particles.
 */
using UnityEngine;

public class CGhoros_Flames : MonoBehaviour
{
    private CEnemyGhoros _hOwner;
    private float _fDuration;
    private float _fBetweenDamageTime;
    private float _fLapsedTime;
    private float[] _fNextDamageTime = new float[4];        // per hero identifier
    private bool _bPause;

    // fDuration: seconds the flames burn; fBetweenDamageTime: seconds between two burns of the same hero
    public void setUpAttack(CEnemyGhoros hOwner, float fDuration, float fBetweenDamageTime)
    {
        _hOwner = hOwner;
        _fDuration = fDuration;
        _fBetweenDamageTime = fBetweenDamageTime;
        _fLapsedTime = 0.0f;
        _bPause = false;

        CUtil.playParticles(gameObject, transform.position);
    }

    void Update()
    {
        // Before setUpAttack gives an owner, the flames neither age nor burn.
        if (_bPause || _hOwner == null)
        {
            return;
        }

        _fLapsedTime += Time.deltaTime;

        if (_fLapsedTime >= _fDuration)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerStay(Collider c)
    {
        if (_bPause || _hOwner == null || _fLapsedTime >= _fDuration)
        {
            return;
        }

        CHero hero = c.GetComponent<CHero>();
        if (hero != null && _fLapsedTime >= _fNextDamageTime[hero.identifier] && _hOwner.flamesCollider(c.gameObject))
        {
            // Only a hit that flamesCollider reports schedules the next one, on the flames' own
            // pausable clock: with a 0.5 s gap, a hero burned at 1.2 s waits until 1.7 s.
            _fNextDamageTime[hero.identifier] = _fLapsedTime + _fBetweenDamageTime;
        }
    }

    public void PauseFlames()
    {
        _bPause = true;
        CUtil.pauseParticles(gameObject);
    }

    public void ResumeFlames()
    {
        _bPause = false;
        CUtil.resumeParticles(gameObject);
    }
}
