/*
 * Bullet-creation event carrying the bullet, a damage flag, and the owning hero's object, position
 * and direction.
 */
using UnityEngine;

public class CEventCreateBullet : CEventVAMPIRE {

	public CBullet hBullet;
    public bool bCauseDamage;
    public Vector3 vDirOwner;
    public Vector3 vPosOwner;
    public GameObject heroOwner;

	public CEventCreateBullet()
	{
        type = CEventManager.EVENT_TYPE.TYPE_CREATE_BULLET;
	}
}
