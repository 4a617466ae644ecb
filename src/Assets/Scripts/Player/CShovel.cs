/*
 * Trigger on a big enemy's shovel that damages any hero it touches, unless the enemy is frozen. It
 * rolls a critical hit from the enemy's config and calls the hero's CauseDamage. It then fills the
 * enemy's reused hero-damage event and queues it on the enemy's event manager.
 */
using UnityEngine;

public class CShovel : MonoBehaviour
{
    private CEnemyGenericBig _hEnemy;

    void Awake()
    {
        // The enemy component must sit two levels up, on the shovel's grandparent.
        _hEnemy = transform.parent.parent.GetComponent<CEnemyGenericBig>();
    }

    void OnTriggerEnter(Collider c)
    {
        if (_hEnemy.IsFrozen)
        {
            return;
        }

        CHero _hHero = c.GetComponent<CHero>();
        if (_hHero != null)
        {
            int iDamageToHandle = _hEnemy.strEnemyConfig.iDamage;

            if (Random.Range(0.0f, 1.0f) < _hEnemy.strEnemyConfig.fCriticalChance)
            {
                // A critical adds iDamage times a random factor, truncated to int: iDamage 10 with
                // factor 0.5 gives 10 + 5 = 15.
                iDamageToHandle += (int)(_hEnemy.strEnemyConfig.iDamage * Random.Range(_hEnemy.strEnemyConfig.fCriticalDamageMin, _hEnemy.strEnemyConfig.fCriticalDamageMax));
                _hEnemy.hEventHeroReceiveDamage.bCriticalDamage = true;
            }
            else
            {
                _hEnemy.hEventHeroReceiveDamage.bCriticalDamage = false;
            }

            _hHero.CauseDamage(iDamageToHandle, _hEnemy);

            _hEnemy.hEventHeroReceiveDamage.fTime = Time.time;
            _hEnemy.hEventHeroReceiveDamage.goOwner = _hEnemy.gameObject;
            _hEnemy.hEventHeroReceiveDamage.goHero = c.gameObject;
            _hEnemy.hEventHeroReceiveDamage.iDamage = iDamageToHandle;

            _hEnemy.eventManager.newEvent(_hEnemy.hEventHeroReceiveDamage, true, 0f);
        }
    }
}
