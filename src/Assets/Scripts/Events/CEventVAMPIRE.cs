/*
 * Base for all events: subclass constructors set type, which identifies each event.
 */
using UnityEngine;

//====================================================================
/// <summary>
///  Base event
/// </summary>
public class CEventVAMPIRE
{
	public CEventManager.EVENT_TYPE type;

	public float fTime;
	
	public CEventVAMPIRE()
	{
		
	}
}
