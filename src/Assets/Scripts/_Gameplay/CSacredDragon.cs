/*
 * Drives a summoned dragon that hunts enemies for its owner hero. Start picks a target and plays
 * the spawn clip, and a coroutine switches to a looping walk and the follow state when that clip
 * ends; until then Update does nothing. After that, each frame in which the owner's sacred-dragon
 * status effect has more than one second left, preUpdates picks follow, chase or hit from the
 * target's presence and distance, and updateStates moves the dragon for that state. Otherwise the
 * dragon flies upward.
 */
using System.Collections;
using UnityEngine;

public class CSacredDragon : MonoBehaviour {

	private Animation _anim;
    public int sacredDamage;
    [SerializeField]CEnemy _target;
	[SerializeField]SACRED_STATE state;
	public CHero goOwner;
	public float rotationSpeed = 10f;
    public float moveSpeed = 10.0f;
    /// <summary>
    /// True until the hit state has set up its charge; preUpdates sets it back to true whenever the
    /// dragon follows or chases, so each new hit runs the setup once.
    /// </summary>
    bool _first = true;
    //Charge stuff
    public float distanceJump;
    public float startChargeDistance;
    public float chargeTime;

    Vector3 _targetPos;
    Vector3 _iniPosition;
    float _startTime;
    float currentCooldown;

	enum SACRED_STATE
	{
		STATE_FOLLOW,
		STATE_CHASE,
		STATE_HIT,
		STATE_DIE,
		NONE
	}

	void Awake()
	{
		_anim = GetComponent<Animation>();
	}
	
	void Start() 
	{
		getTarget();
		state = SACRED_STATE.NONE;
		_anim.Play("Spawn");
		StartCoroutine(finishSpawn(_anim.GetClip("Spawn").length));
	}

	IEnumerator finishSpawn(float wtime)
	{
		yield return new WaitForSeconds(wtime);
		_anim["Walk"].wrapMode = WrapMode.Loop;
		_anim.Play("Walk");
		state = SACRED_STATE.STATE_FOLLOW;
	}

	void getTarget()
	{
		// Takes the first living enemy in the order OverlapSphere returns within 100 units, which
		// need not be the nearest; leaves _target null if there is none.
		Collider[] elementsInSphere = Physics.OverlapSphere(transform.position, 100f);
		_target = null;
		for (int i = 0; i < elementsInSphere.Length; i++)
		{
			CEnemy temp = elementsInSphere[i].GetComponent<CEnemy>();
			if (temp != null && temp.isAlive())
			{
				_target = temp;
				break;
			}
		}
	}

	void updateStates()
	{
		switch (state)
		{
		case SACRED_STATE.STATE_CHASE:
				//rotation
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(_target.transform.position - transform.position), rotationSpeed * Time.deltaTime);
				//move to target
				transform.position += transform.forward * moveSpeed * Time.deltaTime;
				break;
		case SACRED_STATE.STATE_HIT:
				if(_first){
					_first = false;
					Debug.Log("first2");
					// On the first hit frame it records the start point, a point distanceJump
					// units past it in the target's direction, and the start time, then deals
					// damage once; a true return from CauseDamage credits a kill to the owner.
					_iniPosition = transform.position;
					Vector3 dist = _target.transform.position - transform.position;
					float magnitude = dist.magnitude;
					Vector3 normalSpeed = dist/magnitude;
					 _targetPos = transform.position + normalSpeed * distanceJump;

					_startTime = Time.time;
					if (_target.CauseDamage(sacredDamage, this)) 
					{									
						CGameManager.instanceHeroManager().addEnemyKilled(goOwner.identifier, 1, _target.transform, _target.iMaxLife, CEnemyManager.ENEMY_TYPE.TYPE_MAX);                                        
					}
				}

				if (_target != null)
				{
					float distCover = (Time.time - _startTime);
					// Fraction of the charge done; with chargeTime 0.5 and 0.25 s elapsed it is
					// 0.5, so the dragon sits halfway. Vector3.Lerp clamps it, so after chargeTime
					// the dragon stays at _targetPos.
					float fracJourney = distCover / chargeTime;
					GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(_iniPosition, _targetPos, fracJourney));
					if (fracJourney >= 1.0f)
					{
							StartCoroutine(returnCharge(0));										
					}
				}
				break;
		case SACRED_STATE.STATE_FOLLOW:
				// With no target to face, the dragon only drifts forward at half speed along its
				// facing.
				transform.position += transform.forward * (moveSpeed/2) * Time.deltaTime;
				break;
		}
	}

	IEnumerator returnCharge(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}

	void preUpdates()
	{
		// Drops a dead target so that the null branch below searches for a new one in the same
		// frame.
		if(_target != null)
			if (!_target.isAlive()) 
				_target = null;

			if (_target == null) {
				getTarget ();
				_first = true;
				// Clips restart only when the state changes, so a looping animation is not reset
				// every frame.
				if(state != SACRED_STATE.STATE_FOLLOW){
					_anim["Walk"].wrapMode = WrapMode.Loop;
					_anim.Play("Walk");
				}
				state = SACRED_STATE.STATE_FOLLOW;
			}else{

				float dist = Vector3.Distance(transform.position, _target.transform.position);

				if (dist > startChargeDistance){
					_first = true;
					if(state != SACRED_STATE.STATE_CHASE){
						_anim["Walk"].wrapMode = WrapMode.Loop;
						_anim.Play("Walk");
					}
					state = SACRED_STATE.STATE_CHASE;
				}else{
					if(state != SACRED_STATE.STATE_HIT){
						_anim["Attack1"].wrapMode = WrapMode.Loop;
						_anim.Play("Attack1");
					}
					state = SACRED_STATE.STATE_HIT;
				}
			}
	}

	void updateDeath(){
		// The first call only switches to STATE_DIE; later calls raise the dragon at twice
		// moveSpeed.
		if(state != SACRED_STATE.STATE_DIE)	state = SACRED_STATE.STATE_DIE;
		else transform.position += transform.up * 2 * moveSpeed * Time.deltaTime;
	}

	void Update() 
	{
		// NONE lasts until finishSpawn ends; the status time read here acts as the dragon's
		// remaining life.
		if(state != SACRED_STATE.NONE){
			currentCooldown = goOwner.GetStatusEffectCurrentTime (CStatusEfectManager.STATUS_EFFECT.STATUS_SACREDDRAGON);
			if(currentCooldown > 1){
				preUpdates ();
				updateStates ();
			}else{
				updateDeath();
			}
		}
	}
}
