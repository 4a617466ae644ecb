/*
 * Drives a projectile that spins its first child mesh and deactivates itself once fDuration
 * seconds of unpaused time pass. On a trigger hit against a hero or decoration it deals damage and
 * stops its particles. It follows the shared static pause flag by saving and zeroing its rigidbody
 * velocity, then restoring it on resume.
 */
using UnityEngine;

public class CBulletBone : MonoBehaviour {

	//atributes
	public int iDamageShootAttack;
	public float fDuration;
	private float fLapsedTime;
	private Transform tMesh;


	public static bool bPause; //indica si el gameObject se debe pausar

	private bool _bPause;

	private Vector3 vDirPause;

	// Use this for initialization
	void Start () 
	{
		_bPause = false;

		fLapsedTime = 0f;
		tMesh = transform.GetChild(0)	;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// The static flag is compared with this bullet's own copy, so _pause and _resume run only
		// on a change, not every frame.
		if(bPause != _bPause) 
		{
			if (bPause)
				_pause();
			else
				_resume();
		}

		if(_bPause)
		{
			return;
		}
		fLapsedTime+=Time.deltaTime;


		tMesh.Rotate(0, transform.rotation.y + Time.deltaTime * 1000, 0);

		if(fLapsedTime >= fDuration)
		{
			deactivateAll();
		}




	}

	void OnTriggerEnter(Collider c)
	{
		IDamageable d = c.GetComponent<IDamageable>();

		if (d is CHero || d is CDecoration){
			d.CauseDamage(iDamageShootAttack, this);
			CUtil.stopParticles(gameObject,false);
			// Resetting the elapsed time on a hit restarts the full fDuration countdown before
			// deactivateAll runs.
			fLapsedTime = 0;

		}
	}

	void _pause()
	{
		CUtil.pauseParticles(gameObject);
		vDirPause = GetComponent<Rigidbody>().velocity;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		_bPause = true;
	}

	void _resume()
	{
		CUtil.resumeParticles(gameObject);
		GetComponent<Rigidbody>().velocity = vDirPause;
		_bPause = false;
	}

	public void deactivateAll()
	{
		gameObject.SetActive(false);
		fLapsedTime = 0;
	}
}
