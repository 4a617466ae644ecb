using UnityEngine;

//ATTACK BIG: the three attacks CBehaviorBig chooses by distance
public class CAttackBig : CAttack
{
	public CAttackBig(CEnemyGenericBig hEnemy) : base(hEnemy) {}

	// mace swing on the heroes within the radius
	public override void makeAttack(GameObject target, float attackRadius)
	{
		_hEnemyB.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
		CAttackFactory.hitHeroes(_hEnemyB, _hEnemyB.strEnemyConfig, _hEnemyB.strEnemyConfig.iDamage, attackRadius);
		_hEnemyB.fNextAttackTime = _hEnemyB.fBetweenAttackTime;
	}

	// slam: the enemy hurts the heroes in front of it when the slam lands
	public override void makeAttack2(GameObject target)
	{
		_hEnemyB.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK2);
		_hEnemyB.fNextAttackTime2 = Random.Range(_hEnemyB._fTimeMinBetweenAttack2, _hEnemyB._fTimeMaxBetweenAttack2);
	}

	// wide swing with its own radius and damage
	public override void makeAttack3(GameObject target)
	{
		_hEnemyB.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK3);
		CAttackFactory.hitHeroes(_hEnemyB, _hEnemyB.strEnemyConfig, (int)_hEnemyB.fDamageAttack3, _hEnemyB._fAttack3Radius);
		_hEnemyB.fNextAttackTime3 = Random.Range(_hEnemyB._fTimeMinBetweenAttack3, _hEnemyB._fTimeMaxBetweenAttack3);
	}
}

//ATTACK SPIDER: the spider runs its charge and stay attacks and calls this for the hit
public class CAttackSpider : CAttack
{
	public CAttackSpider(CEnemyGenericSpider hEnemy) : base(hEnemy) {}

	public override void makeAttack(GameObject target, float attackRadius)
	{
		CAttackFactory.hitHeroesWhenReady(_hEnemyC, _hEnemyC.strEnemyConfig, ref _hEnemyC.fNextAttackTime, attackRadius, _hEnemyC.strEnemyConfig.fBetweenAttackTime);
	}
}

//ATTACK MINIDRAGON: as the spider
public class CAttackMiniDragon : CAttack
{
	public CAttackMiniDragon(CEnemyGenericMiniDragon hEnemy) : base(hEnemy) {}

	public override void makeAttack(GameObject target, float attackRadius)
	{
		CAttackFactory.hitHeroesWhenReady(_hEnemyD, _hEnemyD.strEnemyConfig, ref _hEnemyD.fNextAttackTime, attackRadius, _hEnemyD.strEnemyConfig.fBetweenAttackTime);
	}
}

//ATTACK BIG BAT: bite as the generic enemies do (Attack1 clip, hit on the heroes within the radius)
public class CAttackBigBat : CAttack
{
	public CAttackBigBat(CEnemyGenericBigBat hEnemy) : base(hEnemy) {}

	public override void makeAttack(GameObject target, float attackRadius)
	{
		_hEnemyE.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);

		CAttackFactory.hitHeroesWhenReady(_hEnemyE, _hEnemyE.strEnemyConfig, ref _hEnemyE.fNextAttackTime, attackRadius, _hEnemyE.fBetweenAttackTime);
	}
}

//ATTACK FAT ROLLING ZOMBIE: the roll (ST_ATTACK1); the zombie hurts the heroes it runs into
public class CAttackFatRollingZombie : CAttack
{
	public CAttackFatRollingZombie(CEnemyFatRollingZombie hEnemy) : base(hEnemy) {}

	public override void makeAttack(GameObject target, float attackRadius)
	{
		_hEnemyF.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
	}
}

//ATTACK ZONE: radial hit without animation; the special attack is the immolation (ST_ATTACK1)
public class CAttackZone : CAttack
{
	public CAttackZone(CEnemyGenericZone hEnemy) : base(hEnemy) {}

	public override void makeAttack(GameObject target, float attackRadius)
	{
		CAttackFactory.hitHeroesWhenReady(_hEnemyG, _hEnemyG.strEnemyConfig, ref _hEnemyG.fNextAttackTime, attackRadius, _hEnemyG.fBetweenAttackTime);
	}

	public override void makeSpecialAttack(GameObject target, float attackRadius)
	{
		_hEnemyG.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
	}
}

//ATTACK ZONE TWISTER: radial hit without animation; the special attack is the spin that shoots all around (ST_ATTACK1)
public class CAttackZoneTwister : CAttack
{
	public CAttackZoneTwister(CEnemyZoneTwister hEnemy) : base(hEnemy) {}

	public override void makeAttack(GameObject target, float attackRadius)
	{
		CAttackFactory.hitHeroesWhenReady(_hEnemyH, _hEnemyH.strEnemyConfig, ref _hEnemyH.fNextAttackTime, attackRadius, _hEnemyH.strEnemyConfig.fBetweenAttackTime);
	}

	public override void makeSpecialAttack(GameObject target, float attackRadius)
	{
		_hEnemyH.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
	}
}
