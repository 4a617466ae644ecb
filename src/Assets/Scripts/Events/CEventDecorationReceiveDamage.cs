using UnityEngine;

//====================================================================
/// <summary>
///  Event when a decoration is receiving damage
/// </summary>

public class CEventDecorationReceiveDamage : CEventVAMPIRE
{
	public GameObject goDecoration;
	public GameObject goHero;
	public bool	bCriticalDamage;
	public int iDamage;

	public CEventDecorationReceiveDamage() : base()
	{
		// Set after the base constructor, so handlers can tell this event apart by type.
		type = CEventManager.EVENT_TYPE.TYPE_DECORATION_RECEIVE_DAMAGE;
	}
}
