using System.Xml;
using UnityEngine;

public class CAttackFactory
{
	public static CAttack createAttack(CEnemyGeneric hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttack(hEnemy);
	}

	public static CAttack createAttack(CEnemyGenericBig hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttackBig(hEnemy);
	}

	public static CAttack createAttack(CEnemyGenericSpider hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttackSpider(hEnemy);
	}

	public static CAttack createAttack(CEnemyGenericMiniDragon hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttackMiniDragon(hEnemy);
	}

	public static CAttack createAttack(CEnemyGenericBigBat hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttackBigBat(hEnemy);
	}

	public static CAttack createAttack(CEnemyFatRollingZombie hEnemy, XmlNode behavior)
	{
		return new CAttackFatRollingZombie(hEnemy);
	}

	public static CAttack createAttack(CEnemyGenericZone hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttackZone(hEnemy);
	}

	public static CAttack createAttack(CEnemyZoneTwister hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior)
	{
		return new CAttackZoneTwister(hEnemy);
	}

	// One hit of an enemy on the living heroes within fRadius of it, with the critical chance of its configuration
	public static void hitHeroes(CEnemy hEnemy, CLevelManager.STRENEMYCONFIG strConf, int iDamage, float fRadius)
	{
		if (Random.Range(0.0f, 1.0f) < strConf.fCriticalChance)
		{
			iDamage += (int)(iDamage * Random.Range(strConf.fCriticalDamageMin, strConf.fCriticalDamageMax));
		}

		hEnemy.heroManager.addDamageAllHeroesInArea(hEnemy.EnemyTransform.position, fRadius, iDamage, hEnemy.gameObject, hEnemy, Vector3.zero);
	}

	// hitHeroes with the configured damage once the enemy's next attack time has run out; the next one comes fWait later
	public static void hitHeroesWhenReady(CEnemy hEnemy, CLevelManager.STRENEMYCONFIG strConf, ref float fNextAttackTime, float fRadius, float fWait)
	{
		if (fNextAttackTime <= 0.0f)
		{
			hitHeroes(hEnemy, strConf, strConf.iDamage, fRadius);
			fNextAttackTime = fWait;
		}
	}
}
