/*
 * Data object carrying a blast's owner, geometry, damage and critical-hit settings. Its
 * constructor tags it as TYPE_BLAST.
 */
using UnityEngine;

//====================================================================
/// <summary>
///  Event to start a blast
/// </summary>

public class CEventBlast : CEventVAMPIRE
{
	public GameObject				goOwner;
	public CBlast.BLAST_TYPE		blastType;
	public Vector3 					vPos;
	public Vector3					vDir;
	public int						iDamage;
	public float 					fDamageRadius;
	public float					fDuration;
	public bool						bCauseDamage;	
	public float					fCriticalDamageMin;
	public float					fCriticalDamageMax;
	public float					fCriticalChance;		
	
	public CEventBlast() : base()
	{
		type = CEventManager.EVENT_TYPE.TYPE_BLAST;
	}
}
