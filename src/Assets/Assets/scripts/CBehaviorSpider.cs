/*
 * Runs a spider enemy through per-frame states: after the spawn clip it walks, chases and attacks,
 * steering a NavMeshAgent whose speed and acceleration come from an XML behavior node. The enemy's
 * attack cooldown is shared across states. initUpdate lowers it every frame, walk sets it to 0.5 s
 * before switching to chase, and chase attacks only once it is below zero. Each attack starts a
 * 1.5–4 s period in which walk drifts between random nearby NavMesh points before chasing again.
 * While the hero has the death status effect active, chase stops attacking and roams to random
 * points instead.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

public class CBehaviorSpider : CBehavior
{
	private CEnemyGenericSpider _hEnemy = null;

	private float _fAttackRadius;
	private float _fMaxMoveAceleration;

	private int _iAnimationPlaying = 0;
    /// <summary>
    /// Remaining post-attack wander time. Chase sets it to 1.5–4 s and updateWalk counts it down;
    /// at zero or below, walk hands over to chase.
    /// </summary>
    private float _timeToWalkAfterAttak;
    /// <summary>
    /// True when the target is inside the charge cone: 10° in chase and 20° in updateAttack2. It is
    /// recomputed before each use.
    /// </summary>
    private bool canCharge;
    /// <summary>
    /// Last waypoint position. A waypoint index outside 1–4 keeps the previous value, which is then
    /// used again.
    /// </summary>
    private Vector3 navWaypointPos;

    //---------------------------------------------------------------------
    public CBehaviorSpider (XmlNode behavior, CEnemyGenericSpider hEnemyC) : base (hEnemyC)
	{
		try {
			_hEnemy = hEnemyC;

			NavigationAgent = _hEnemy.GetComponent<NavMeshAgent> ();

			// A missing node makes SelectSingleNode return null, so InnerText throws and the catch
			// logs a sample block. Fields after the failed read keep their defaults.
			_fAttackRadius = float.Parse (behavior.SelectSingleNode ("attackRadius").InnerText, CultureInfo.InvariantCulture);

			float fMinMoveSpeed = float.Parse (behavior.SelectSingleNode ("minMoveSpeed").InnerText, CultureInfo.InvariantCulture);
			float fMaxMoveSpeed = float.Parse (behavior.SelectSingleNode ("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
			// Each spider rolls its own speed, with both bounds included. For example, min 2 and
			// max 4 can give any value from 2 to 4.
			_fMoveSpeed = UnityEngine.Random.Range (fMinMoveSpeed, fMaxMoveSpeed);

			_fMaxMoveAceleration = float.Parse (behavior.SelectSingleNode ("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
			NavigationAgent.speed = _fMoveSpeed;
			NavigationAgent.acceleration = _fMaxMoveAceleration;

		} catch(Exception e) {
			// Triple underscores are replaced with newlines when the message is logged below.
			String sEnemyError = "ENEMY BEHAVIOR IA1 ERROR___FAIL ENEMY: "+_hEnemy.getType()+"______try something like that:___"+
				"<behavior type=\"1\"> <!-- comportamiento de enemigo -->___"+
				"<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->___"+
				"<minMoveSpeed>3</minMoveSpeed> <!-- velocidad mínima alcanzable por el enemigo -->"+
				"\n<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad máxima alcanzable por el enemigo -->___"+
				"<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->___"+
				"</behavior>___";
			Debug.LogError(sEnemyError.Replace("___","\n"));
			Debug.LogError(e.ToString());
		}
	}

	//---------------------------------------------------------------------
	public override void initUpdate()
	{
       // Decrements the cooldown every frame in every state, so time spent walking or attacking
       // also counts toward the next attack.
       _hEnemy.fNextAttackTime -= Time.deltaTime; 
    }

	//---------------------------------------------------------------------
	public override void updateBornToKill()
	{
		if(!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
		{
			_hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
			// Ratio of current agent speed to the rolled base speed. It is 1 while the
			// constructor's speed is unchanged; 6 against a base of 3 doubles the clip rate.
			_hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed/_fMoveSpeed; 
			_hEnemy.playAnimation("Walk",0,1);
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	//---------------------------------------------------------------------
	public override void updateWalk(GameObject goTarget)
	{
		#region Normal enemy
		if (goTarget)
        {
           
			//se acaba de hacer un ataque estando cerca de la torreta, o yendose, balanceate
			if(_timeToWalkAfterAttak > 0)
			{
				// This timer only runs down here, so the spider keeps wandering until walk has
				// been active long enough.
				_timeToWalkAfterAttak -= Time.deltaTime;
				//busca un punto al azar a pocos metros, y avanza hacia ella
				if(timeRandomPos >0)
				{
					timeRandomPos -= Time.deltaTime;
				}
				else
				{
					Vector3 v3RndPos = randomPos();
					MovePos = _hEnemy.EnemyTransform.position + v3RndPos;
					NavMeshHit hit;
					// Projects the random point onto the NavMesh within 5 units, so the agent is
					// given a reachable spot.
					NavMesh.SamplePosition(MovePos, out hit, 5.0F, 1);

					SetDestination(hit.position,true);
					// The next point comes after 2–4 s, or sooner once pathComplete clears the
					// timer on arrival.
					timeRandomPos = UnityEngine.Random.Range(2f ,4f);


				}
				if(pathComplete())
				{
					timeRandomPos=0;
				}
			}
			else
			{
				// This half-second cooldown means a fresh chase always pursues briefly before it
				// can attack.
				_hEnemy.fNextAttackTime = 0.5f;
				_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
			}
		}
		else if( _hEnemy.AnimationComponent["Idle"] )
        {
			_hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop; 
			_hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed/_fMoveSpeed; 
			_hEnemy.playAnimation("Idle", 0,1);
		}
		#endregion
	}

	//---------------------------------------------------------------------
	public override void updateChase(GameObject goTarget)
	{
		if (goTarget) 
		{
			CheckNewTarget(goTarget);

            // When the hero component reports the death status effect, the spider does not attack.
            // Every 1.8–2.4 s it calls exclamation and heads for a new random offset from its own
            // position.
            if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
            {
                timeRandomPos -= Time.deltaTime;
                if (timeRandomPos < 0)
                {
                    _hEnemy.exclamation();

                    Vector3 v3RndPos = randomPos();
                    MovePos = _hEnemy.EnemyTransform.position + v3RndPos;

                    // Unlike in walk, this point is passed straight on without being snapped to
                    // the NavMesh.
                    SetDestination(MovePos, true);
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }
            }
            else
            {

                float desiredAngle = 10;

                // Charging requires both that the target is within 10° of the facing direction and
                // that the enemy's canCharge check passes.
                if (Vector3.Angle(_hEnemy.gameObject.transform.forward, goTarget.transform.position - _hEnemy.gameObject.transform.position) < desiredAngle && _hEnemy.canCharge())
                {
                    canCharge = true;
                }
                else
                {
                    canCharge = false;
                }

                if (_hEnemy.fNextAttackTime < 0.0f)
                {
                    // Checked in order: in attack radius and in the cone means charge; otherwise a
                    // target within 3 units but outside the cone gets the stay attack; if neither
                    // applies, the spider keeps approaching.
                    if (_hEnemy.TargetDistance <= _fAttackRadius && canCharge)
                    {
                        UpdateNavigationPathInterval = 0f;
                        _hEnemy.makeAttack(goTarget);
                        _timeToWalkAfterAttak = UnityEngine.Random.Range(1.5f, 4f);
                    }
                    else if (_hEnemy.TargetDistance <= 3 && !canCharge)
                    {
                        UpdateNavigationPathInterval = 0f;
                        _hEnemy.makeStayAttack(goTarget);
                        _timeToWalkAfterAttak = UnityEngine.Random.Range(1.5f, 4f);
                    }

                    else if (_hEnemy.bHeroIsTarget())
                    {
                        // Hero targets are followed directly. Other targets are approached through
                        // a diagonal waypoint.
                        SetDestination(CurrentTargetTransform.position);
                    }
                    else
                    {
                        //set navigatewaypoint
                        switch (_hEnemy.iNavWaypoint())
                        {
                            // Offsets are 10 units along a diagonal. For example, index 3 with a
                            // target at (5,0,5) aims for (-5,0,-5).
                            case 1:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(-10f, 0, 10f);
                                break;
                            case 2:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(10f, 0, 10f);
                                break;
                            case 3:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(-10f, 0, -10f);
                                break;
                            case 4:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(10f, 0, -10f);
                                break;
                        }

                        SetDestination(navWaypointPos);
                    }

                }
                else
                {
                    // While the cooldown is still positive the spider only approaches, using the
                    // same hero-or-waypoint choice.
                    if (_hEnemy.bHeroIsTarget())
                    {
                        SetDestination(CurrentTargetTransform.position);
                    }
                    else
                    {
                        //set navigatewaypoint
                        switch (_hEnemy.iNavWaypoint())
                        {
                            case 1:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(-10f, 0, 10f);
                                break;
                            case 2:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(10f, 0, 10f);
                                break;
                            case 3:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(-10f, 0, -10f);
                                break;
                            case 4:
                                navWaypointPos = CurrentTargetTransform.position + new Vector3(10f, 0, -10f);
                                break;
                        }
                        SetDestination(navWaypointPos);
                    }
                }
            }
        }
        else
		{
			// With no target the wander timer is zeroed, so walk picks a point immediately.
			timeRandomPos = 0;
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	//---------------------------------------------------------------------
	public override void updateAttack1(GameObject goTarget)
	{
        // Stays in the charge state until the Attack1 clip stops playing, then goes back to walk.
        if (!_hEnemy.AnimationComponent.IsPlaying("Attack1"))
		{
			timeRandomPos = 0;
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	//---------------------------------------------------------------------
	public override void updateAttack2(GameObject goTarget)
	{
        float desiredAngle = 20;

        // The exit cone is 20°, twice the 10° cone chase uses. A null target fails this test and
        // ends the state.
        if (goTarget && Vector3.Angle(_hEnemy.gameObject.transform.forward, goTarget.transform.position - _hEnemy.gameObject.transform.position) < desiredAngle)
        {
            canCharge = true;
        }
        else
        {
            canCharge = false;
        }

        // The 3.5-unit exit is wider than chase's 3-unit stay-attack limit. This keeps the state
        // from flickering when the target moves around that distance.
        if (!canCharge || _hEnemy.TargetDistance > 3.5f)
        {

            Debug.Log("saliendo");
            // Navigation is resumed first so the agent can move again once it is back in walk.
            ResumeNavigation();
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }
	
	//---------------------------------------------------------------------
	public override void updateAttack3(GameObject goTarget)
	{
    }

    public override void Respawn()
    {
        base.Respawn();
        // Clearing the timer sends a respawned spider that has a target straight to chase on its
        // first walk update.
        _timeToWalkAfterAttak = 0;
    }
}
