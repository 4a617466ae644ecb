/*
 * An event of type TYPE_SHOOT carrying a bullet and its owner's position and direction.
 */
using UnityEngine;

public class CEventShoot : CEventVAMPIRE {

	public CBullet hBullet;
	public Vector3 vPosOwner;
	public Vector3 vDirOwner;

	public CEventShoot()
	{
		type = CEventManager.EVENT_TYPE.TYPE_SHOOT;
	}
}
