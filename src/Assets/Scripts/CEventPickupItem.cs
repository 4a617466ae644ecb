/*
 * Pickup-item event carrying item and hero objects; its type is set in the constructor.
 */
using UnityEngine;

public class CEventPickupItem : CEventVAMPIRE {
	public GameObject goItem;
	public GameObject goHero;
	// Use this for initialization
	public CEventPickupItem(){
		type = CEventManager.EVENT_TYPE.TYPE_PICKUP_ITEM;
	}
}
