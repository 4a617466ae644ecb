using UnityEngine;

//====================================================================
/// <summary>
///  Event when a hero is receiving damage
/// </summary>

public class CEventHeroReceiveDamage : CEventVAMPIRE
{
	public GameObject goOwner;
	public GameObject goHero;
	public bool	bCriticalDamage;
	public int iDamage;

	public CEventHeroReceiveDamage() : base()
	{
		// Set after the base constructor, so handlers recognise this event by type.
		type = CEventManager.EVENT_TYPE.TYPE_HERO_RECEIVE_DAMAGE;
	}
}
