using UnityEngine;

//====================================================================
/// <summary>
///  Event when an enemy is receiving damage
/// </summary>

public class CEventEnemyReceiveDamage : CEventVAMPIRE
{
	public GameObject goEnemy;
	public GameObject goHero;
	public bool	bCriticalDamage;
	public int iDamage;

	public CEventEnemyReceiveDamage() : base()
	{
		// Set after the base constructor, so handlers recognise this event by type.
		type = CEventManager.EVENT_TYPE.TYPE_ENEMY_RECEIVE_DAMAGE;
	}
}
