/*
 * Drives a projectile that, on trigger contact, deals 15% of a hero's max life and vanishes, or
 * simply vanishes on a decoration. It also vanishes after fDuration seconds, each time returning
 * to its starting point for reuse. It subscribes to level state changes in Awake and unsubscribes
 * in OnDestroy. On pause it saves and zeroes the rigidbody velocity and disables its own Update,
 * restoring both on resume.
 */
using UnityEngine;

public class CBulletTree : MonoBehaviour
{
	public int iDamageShootAttack = 0; // Damage from a shoot attack
	public float fDuration;
	private Vector3 vDirPause = Vector3.zero;
	private Vector3 vInitPosition = Vector3.zero;
	private float fLapsedTime = 0.0f;

	private CLevelManager LevelManager = null;
	
	private void Awake()
	{
		LevelManager = CGameManager.instanceLevelManager();
		LevelManager.LevelStateChanged += LevelStateChanged;
	}
	
	// Initialices the bullet
	void Start()
	{
		fLapsedTime = 0.0f;
		// Start runs once per component, so the one-unit lift applies only the first time. Later
		// reuse returns to this raised point.
		vInitPosition = new Vector3(this.transform.position.x, this.transform.position.y+1.0f, this.transform.position.z);
		this.transform.position = vInitPosition;
	}

	private void OnDestroy()
	{
		LevelManager.LevelStateChanged -= LevelStateChanged;
	}

	// Handle manually the bullet
	void Update()
	{
		fLapsedTime += Time.deltaTime;
		
		if (fLapsedTime >= this.fDuration)
		{
			this.gameObject.SetActive(false);
			transform.position = vInitPosition;
			fLapsedTime = 0.0f;
		}
	}
	
	// Manages the collider. This collider is a trigger.
	void OnTriggerEnter(Collider c)
	{
		IDamageable hDamageable = c.GetComponent<IDamageable>();
		
		if (hDamageable is CHero)
		{
			// The damage is truncated. Example: max life 150 gives 22.5, dealt as 22.
			int iDamage = (int)((hDamageable as CHero).getMaxLife() * 0.15f);
			
			hDamageable.CauseDamage(iDamage, this);

			Collide();
		}
		else if (hDamageable is CDecoration)
		{
			Collide();
		}
	}
	
	private void Collide()
	{
		this.gameObject.SetActive(false);
		transform.position = vInitPosition;
		fLapsedTime = 0.0f;
	}
	
	private void LevelStateChanged(CLevelManager.STATES State)
	{
		switch(State)
		{
			case CLevelManager.STATES.STATE_PAUSE:
			{
				vDirPause = this.GetComponent<Rigidbody>().velocity;
				this.GetComponent<Rigidbody>().velocity = Vector3.zero;
				// Disabling the component stops Update, so the lifetime clock is frozen during the
				// pause.
				this.enabled = false;
				break;
			}
			case CLevelManager.STATES.STATE_RESUME:
			{
				// Restores the velocity saved by the last pause, which is zero if there was none.
				this.GetComponent<Rigidbody>().velocity = vDirPause;
				this.enabled = true;
				break;
			}
			default:
			{
				break;
			}
		}
	}
}
