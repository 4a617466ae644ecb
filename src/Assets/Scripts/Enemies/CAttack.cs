/*
 * Gives enemies a shared melee hit routine: each constructor stores one enemy reference, and
 * makeAttack puts that enemy into an attack state and damages every hero within the radius.
 * makeAttack works only through _hEnemy, so it needs the CEnemyGeneric constructor; subclasses can
 * override the virtual methods for other enemy kinds. The cooldown in fNextAttackTime is shared
 * with the enemy: makeAttack only checks it and restarts it, so at most one damage pass happens
 * per cooldown.
 */
using UnityEngine;

public class CAttack
{

	protected CEnemyGeneric _hEnemy;
	protected CEnemyGenericBig _hEnemyB;
	protected CEnemyGenericSpider _hEnemyC;
	protected CEnemyGenericMiniDragon _hEnemyD;
	protected CEnemyGenericBigBat _hEnemyE;
    protected CEnemyFatRollingZombie _hEnemyF;
    protected CEnemyGenericZone _hEnemyG;
    protected CEnemyZoneTwister _hEnemyH;

    private bool HasSecondAttack;

	public CAttack( CEnemyGeneric hEnemy ) {
		_hEnemy = hEnemy;
        // True when the animation component holds a state named "Attack2". Only this constructor
        // sets the flag, so it stays false for every other enemy kind.
        HasSecondAttack = (bool)_hEnemy.AnimationComponent["Attack2"];
	}

	public CAttack( CEnemyGenericBig hEnemyB ) {
		_hEnemyB = hEnemyB;
	}
	
	public CAttack( CEnemyGenericSpider hEnemyC ) {
		_hEnemyC = hEnemyC;
	}
	
	public CAttack( CEnemyGenericMiniDragon hEnemyD ) {
		_hEnemyD = hEnemyD;
	}
	
	public CAttack( CEnemyGenericBigBat hEnemyE ) {
		_hEnemyE = hEnemyE;
	}

    public CAttack(CEnemyFatRollingZombie hEnemyF)
    {
        _hEnemyF = hEnemyF;
    }

    public CAttack(CEnemyGenericZone hEnemyG)
    {
        _hEnemyG = hEnemyG;
    }

    public CAttack(CEnemyZoneTwister hEnemyH)
    {
        _hEnemyH = hEnemyH;
    }

    public virtual void makeAttack( GameObject target, float attackRadius )
    {
        if (HasSecondAttack)
        {
            // Random.Range with ints excludes the maximum, so this yields 5 or 6 with equal
            // chance.
            int randomState = 5 + Random.Range(0, 2);
            _hEnemy.setState((CEnemyManager.ENEMY_STATE)randomState);
        }
        else
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
        }

        // The cooldown restarts after the pass even when no hero was in range, so a miss still
        // costs a full fBetweenAttackTime.
        if (_hEnemy.fNextAttackTime <= 0.0f)
        {
            CHeroManager hHeroManager = CGameManager.instanceHeroManager();
            for ( int i = 0; i < hHeroManager.getNumPlayers(); ++i )
            {
                CHero hHero = hHeroManager.getHero(i);

                // A destroyed or missing hero tests false here and is skipped. distanceToHeroes is
                // read by player index, so it must follow the hero manager's order.
                if (hHero && _hEnemy.distanceToHeroes[i] < attackRadius)
                {
                    int iDamage = _hEnemy.strEnemyConfig.iDamage;

                    if (_hEnemy.bGiant)
                    {
                        iDamage *= 2;
                    }

                    if (Random.Range(0.0f, 1.0f) < _hEnemy.strEnemyConfig.fCriticalChance)
                    {
                        // The critical bonus scales the base config damage, not the doubled giant
                        // value. Example: iDamage 10, giant gives 20, and a roll of 0.5 adds 5 for
                        // 25.
                        iDamage += (int)(_hEnemy.strEnemyConfig.iDamage * Random.Range(_hEnemy.strEnemyConfig.fCriticalDamageMin, _hEnemy.strEnemyConfig.fCriticalDamageMax)	);
                        _hEnemy.hEventHeroReceiveDamage.bCriticalDamage = true;
                    }
                    else
                    {
                        _hEnemy.hEventHeroReceiveDamage.bCriticalDamage = false;
                    }

                    hHero.CauseDamage(iDamage, _hEnemy);

                    _hEnemy.hEventHeroReceiveDamage.fTime = Time.time;
                    _hEnemy.hEventHeroReceiveDamage.goOwner = _hEnemy.gameObject;
                    _hEnemy.hEventHeroReceiveDamage.goHero = hHero.gameObject;
                    _hEnemy.hEventHeroReceiveDamage.iDamage = iDamage;

                    // One event object is reused for every hit, so each field is refilled before
                    // it is sent.
                    _hEnemy.eventManager.newEvent(_hEnemy.hEventHeroReceiveDamage, true, 0.0f);
                }
            }

            _hEnemy.fNextAttackTime = _hEnemy.strEnemyConfig.fBetweenAttackTime;
        }
    }

    public virtual void makeAttack2(GameObject target)
    {
	}

	public virtual void makeAttack3( GameObject target )
	{
	}
	
	/// <summary>
	/// The special attack is the normal attack unless a subclass overrides it.
	/// </summary>
	public virtual void makeSpecialAttack( GameObject target, float attackRadius)
	{
        makeAttack(target, attackRadius);
	}
}
