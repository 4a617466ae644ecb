/*
 * Builds the behavior object for an enemy from an XML behavior node. The compile-time type of the
 * enemy argument picks the overload, not its runtime type, and each overload pairs one enemy class
 * with one behavior class, passing the node and then the enemy to its constructor.
 */
using System.Xml;
using UnityEngine;

public class CBehaviorFactory
{
	public enum RESPAWN_TYPE
	{
		INZONE,
		AROUND_PLAYER,
		CHANGE_ZONE,
		/// <summary>
		/// MAX comes last with value 3, the count of the entries before it.
		/// </summary>
		MAX
	};


	public static CBehavior createBehavior(CEnemyGeneric hEnemy, XmlNode behavior)
	{
        // The generic enemy gets CBehaviorIA1, the only pairing whose names differ.
        return new CBehaviorIA1(behavior, hEnemy);
	}

	public static CBehavior createBehavior(CEnemyFatRollingZombie hEnemy, XmlNode behavior)
	{
        return new CBehaviorFatRollingZombie(behavior, hEnemy);
    }

	public static CBehavior createBehavior(CEnemyGenericBig hEnemy, XmlNode behavior)
	{
        return new CBehaviorBig(behavior, hEnemy);
    }

    public static CBehavior createBehavior(CEnemyGenericSpider hEnemy, XmlNode behavior)
    {
        return new CBehaviorSpider(behavior, hEnemy);
    }

    public static CBehavior createBehavior(CEnemyGenericMiniDragon hEnemy, XmlNode behavior)
    {
        return new CBehaviorMiniDragon(behavior, hEnemy);
    }

    public static CBehavior createBehavior(CEnemyGenericBigBat hEnemy, XmlNode behavior)
    {
        return new CBehaviorBigBat(behavior, hEnemy);
    }
    
 public static CBehavior createBehavior(CEnemyGenericZone hEnemy, XmlNode behavior)
    {
        return new CBehaviorZone(behavior, hEnemy);
    }
    public static CBehavior createBehavior(CEnemyZoneTwister hEnemy, XmlNode behavior)
    {
        return new CBehaviorZoneTwister(behavior, hEnemy);
    }
   
}
