/*
 * Keeps a zone-bound enemy inside a circular area that it reads from the enemy once the spawn clip
 * ends. It wanders inside that area until a target enters the zone or comes within the enemy's
 * shooting radius. In chase, a hero inside the zone is followed. If the line to the hero is clear,
 * the enemy stops at the attack radius and faces the hero, and it switches to the first attack
 * state inside the immolation radius. If large decoration blocks the way, it keeps walking toward
 * the hero. A target outside the zone but within shooting radius is approached only while the
 * enemy itself is inside the zone; otherwise the enemy holds position facing it.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

public class CBehaviorZone : CBehavior
{
	private CEnemyGenericZone _hEnemy = null;
    /// <summary>
    /// Distance at which the enemy stops advancing on the hero and holds position facing it.
    /// </summary>
    private float _fAttackRadius;
    /// <summary>
    /// Distance under which the hero triggers ST_ATTACK1. It is only checked inside the attack
    /// radius, so it only matters when it is smaller than that radius.
    /// </summary>
    private float _fImmolationRadius;
    private float _fMaxMoveAceleration;
    private Vector3 navWaypointPos;

    //variables de zona
    private Vector3 _ZoneCenter;
    /// <summary>
    /// The zone center and radius stay zero until updateBornToKill reads them after the spawn clip,
    /// so walk and chase rely on that call happening first.
    /// </summary>
    private float _fZoneRadius;

    //---------------------------------------------------------------------
    public CBehaviorZone (XmlNode behavior, CEnemyGenericZone hEnemy) : base(hEnemy)
	{
		try {
            _hEnemy = hEnemy;

            NavigationAgent = _hEnemy.GetComponent<NavMeshAgent> ();

			_fAttackRadius = float.Parse (behavior.SelectSingleNode ("attackRadius").InnerText, CultureInfo.InvariantCulture);
            // This node is read right after attackRadius. If it is missing, the speed and
            // acceleration below are not set either.
            _fImmolationRadius = float.Parse(behavior.SelectSingleNode("ImmolationRadius").InnerText, CultureInfo.InvariantCulture);

            float fMinMoveSpeed = float.Parse (behavior.SelectSingleNode ("minMoveSpeed").InnerText, CultureInfo.InvariantCulture);
			float fMaxMoveSpeed = float.Parse (behavior.SelectSingleNode ("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
			_fMoveSpeed = UnityEngine.Random.Range (fMinMoveSpeed, fMaxMoveSpeed);

			_fMaxMoveAceleration = float.Parse (behavior.SelectSingleNode ("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
			NavigationAgent.speed = _fMoveSpeed;
			NavigationAgent.acceleration = _fMaxMoveAceleration;

		} 
		
		catch(Exception e) {
			String sEnemyError = "ENEMY BEHAVIOR ZONE ERROR\nFAIL ENEMY: "+_hEnemy.getType()+"\n\nTry something like that:\n"+
				"<behavior type=\"1\"> <!-- comportamiento de enemigo -->\n"+
					"<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->\n"+
					"<minMoveSpeed>3</minMoveSpeed> <!-- velocidad mínima alcanzable por el enemigo -->\n"+
					"<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad máxima alcanzable por el enemigo -->\n"+
					"<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->\n"+
					"</behavior>\n";
			
			Debug.LogError(sEnemyError);
			Debug.LogError(e.ToString());
		}
	}

    //---------------------------------------------------------------------
    public override void initUpdate()
	{
        // Lowers the shared cooldown every frame in every state.
        _hEnemy.fNextAttackTime -= Time.deltaTime;
    }

    //---------------------------------------------------------------------
    public override void updateBornToKill()
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
        {
            // The zone is captured only once, when the spawn clip ends. Later changes to the
            // enemy's zone are not picked up here.
            _ZoneCenter = _hEnemy.GetZoneCenter();
            _fZoneRadius = _hEnemy.GetZoneRadius();

            _hEnemy.playAnimation("Walk", 0, 1);
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    //---------------------------------------------------------------------
    public override void updateWalk(GameObject goTarget)
	{
        //repauso navmesh (si estaba deteniendose)
        ResumeNavigation();

        #region Normal enemy
		if (goTarget) 
		{
            if (!_hEnemy.AnimationComponent.IsPlaying("Walk"))
            {
                _hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                _hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed / _fMoveSpeed;
                _hEnemy.playAnimation("Walk", 0, 1);
            }

            // Chase starts either when the target stands inside the zone, for example 4 units from
            // a center with radius 6, or when the target is within shooting radius even from
            // outside the zone.
            if (Vector3.Distance(goTarget.transform.position, _ZoneCenter)<=_fZoneRadius || _hEnemy.TargetDistance <= _hEnemy.fZoneShootingRadius()) // dragon
            {
                _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
            }
            else
            {
                timeRandomPos -= Time.deltaTime;
                
                // A new point is chosen when the timer runs out or the current path is complete,
                // whichever happens first.
                if (timeRandomPos <= 0 || pathComplete())
                {
                    // Passes the zone center and radius to randomPos, so wandering points are
                    // chosen relative to the zone rather than to the enemy.
                    Vector3 v3RndPos = randomPos(true, _ZoneCenter, _fZoneRadius);

                    SetDestination(v3RndPos, true);
                    // Roughly every 2 s the enemy picks a new zone point, which also keeps it
                    // moving if a path stalls.
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }
            }
        }
		else
		{

            Debug.Log("no hay target");
            // Checking IsPlaying first avoids restarting the looping Idle clip on every frame.
            if (_hEnemy.AnimationComponent["Idle"] && !_hEnemy.AnimationComponent.IsPlaying("Idle"))
			{
				_hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop; 
				_hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed/_fMoveSpeed; 
				_hEnemy.playAnimation("Idle",0,1);
			}
		}
		#endregion


	}

	//---------------------------------------------------------------------
	public override void updateChase(GameObject goTarget)
	{
		// This branch needs a live target that is inside the zone. A target that has left the zone
		// falls through to the shooting-radius test.
		if (goTarget && Vector3.Distance(goTarget.transform.position, _ZoneCenter) <= _fZoneRadius)
		{
			#region Normal enemy
			CheckNewTarget(goTarget);

            // Same as walk's wandering, but the enemy also calls exclamation each time it picks a
            // new point inside the zone.
            if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
            {
                timeRandomPos -= Time.deltaTime;
                if (timeRandomPos < 0 || pathComplete())
                {

                    _hEnemy.exclamation();

                    Vector3 v3RndPos = randomPos(true, _ZoneCenter, _fZoneRadius);

                    SetDestination(v3RndPos, true);
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }
            }
            else
            {
                //target is Hero
                if (_hEnemy.bHeroIsTarget())
                {

                    // Bit mask containing only the BigDecoration layer. The test below needs a
                    // clear line between points half a unit above each body, and no such object
                    // inside a 3-unit sphere 2 units ahead of the enemy.
                    int decoraciones = 1 << LayerMask.NameToLayer("BigDecoration");

                    //si no hay objeto grande entre él y el heroe, ni delante de él
                    if (!Physics.Linecast(_hEnemy.transform.position + _hEnemy.transform.up * 0.5f, goTarget.transform.position + goTarget.transform.up * 0.5f, decoraciones)
						&& !Physics.CheckSphere(_hEnemy.transform.position + _hEnemy.transform.forward * 2, 3f, decoraciones)) 
                    {
                        //si la distancia hacia él es mayor al radio de ataque, sigue al enemigo
                        if (_hEnemy.TargetDistance > _fAttackRadius)
                        {
                            //seguir al enemigo
                            ResumeNavigation();
							// Re-targets every frame while the enemy is outside the attack radius,
							// so it tracks a moving hero.
							SetDestination(CurrentTargetTransform.position);
                            if (!_hEnemy.AnimationComponent.IsPlaying("Walk"))
                            {
                                _hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                                _hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed / _fMoveSpeed;
                                _hEnemy.playAnimation("Walk", 0, 1);
                            }
                        }
						else if (_hEnemy.TargetDistance <= _fAttackRadius)
                        {
                            // Example with attack radius 8 and immolation radius 3: at a distance
                            // of 5 the enemy stops and idles facing the hero, and at 2 it enters
                            // ST_ATTACK1.
                            if(_hEnemy.TargetDistance < _fImmolationRadius)
                                _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
							else
							{
								// The enemy holds position: its destination becomes its own spot,
								// it turns to face the target and navigation is stopped.
								SetDestination(_hEnemy.gameObject.transform.position);
								_hEnemy.gameObject.transform.LookAt(CurrentTargetTransform.position);
								
								StopNavigation();

								
								// Idle is played only if that clip exists and is not already
								// running.
								if (_hEnemy.AnimationComponent.GetClip("Idle") != null && !_hEnemy.AnimationComponent.IsPlaying("Idle"))
								{
									_hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
									_hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed / _fMoveSpeed;
									_hEnemy.playAnimation("Idle", 0, 1);
								}
							}
                        }
                    }
                    //si hay un objeto de por medio que le impida llegar
                    else
                    {
                        // A blocked line of sight or space ahead is ignored for distance purposes,
                        // and the enemy keeps walking toward the hero.
                        ResumeNavigation();

                        if (!_hEnemy.AnimationComponent.IsPlaying("Walk"))
                        {
                            _hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                            _hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed / _fMoveSpeed;
                            _hEnemy.playAnimation("Walk", 0, 1);
                        }
                        SetDestination(CurrentTargetTransform.position);
                    }
                }
                //target is turret / generator
                else
                {
                    if (!_hEnemy.AnimationComponent.IsPlaying("Walk"))
                    {
                        _hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                        _hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed / _fMoveSpeed;
                        _hEnemy.playAnimation("Walk", 0, 1);
                    }
                    ResumeNavigation();

                    // The four cases place the waypoint 10 units off the target along a diagonal.
                    // Any other index leaves the previous waypoint in use.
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
                        default: break;
                    }
                    SetDestination(navWaypointPos);
                }
                #endregion
            }

            } 
		else if (_hEnemy.TargetDistance <= _hEnemy.fZoneShootingRadius()) //dragon
		{
			// The target is outside the zone but within shooting radius.
			CheckNewTarget(goTarget);
			
			// The enemy approaches only while it is strictly inside its own zone, so it never
			// walks out after the target.
			if (Vector3.Distance(_hEnemy.transform.position, _ZoneCenter)<_fZoneRadius)
			{
				
				if (_hEnemy.TargetDistance > _fAttackRadius)
				{
					//seguir al enemigo
					ResumeNavigation();
					SetDestination (CurrentTargetTransform.position);
					if (!_hEnemy.AnimationComponent.IsPlaying("Walk"))
					{
						_hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
						_hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed/_fMoveSpeed;
						_hEnemy.playAnimation("Walk",0,1);
					}

				}
				
				
				
				// This is a separate if rather than an else, yet it covers exactly the distances
				// the first test leaves out, so one of the two runs each frame.
				if (_hEnemy.TargetDistance <= _fAttackRadius)
				{
					SetDestination (_hEnemy.gameObject.transform.position);
					_hEnemy.gameObject.transform.LookAt(CurrentTargetTransform.position);
					
					StopNavigation();
					if (_hEnemy.AnimationComponent.GetClip("Idle") != null)
					{
						_hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
						_hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed/_fMoveSpeed;
						_hEnemy.playAnimation("Idle",0,1);
					}
				}
				
			}
			else
			{
				// Outside its zone the enemy does not move; it stays where it is and faces the
				// target.
				SetDestination (_hEnemy.gameObject.transform.position);
				_hEnemy.gameObject.transform.LookAt(CurrentTargetTransform.position);
				StopNavigation();
				
				if (_hEnemy.AnimationComponent.GetClip("Idle") != null)
				{
					_hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
					_hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed/_fMoveSpeed;
					_hEnemy.playAnimation("Idle",0,1);
				}
			}
			
		}
		else
		{
			// The target has left both the zone and shooting range, so the enemy goes back to
			// wandering the zone.
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	/// <summary>
	/// Returns a NavMesh point the given distance directly away from the target. For example, with
	/// the enemy at (0,0,0), the target at (3,0,4) and a distance of 10, the direction is
	/// (-0.6,0,-0.8) and the point is (-6,0,-8).
	/// </summary>
	private Vector3 getAvoidingDestination(float distance)
	{
		Vector3 _v3Direction = (this._hEnemy.gameObject.transform.position - CurrentTargetTransform.position).normalized;
		Vector3 _v3TargetPosition = this._hEnemy.gameObject.transform.position + (_v3Direction * distance);
		
		NavMeshHit hit;
		bool _foundValid = NavMesh.SamplePosition(_v3TargetPosition, out hit, 5.0F, 1);
		// If no NavMesh position lies within 5 units of that point, the target's own position is
		// returned instead.
		return _foundValid == true ? hit.position : CurrentTargetTransform.position;
	}

	//---------------------------------------------------------------------
	public override void updateAttack1(GameObject goTarget)
	{
	}
	
	//---------------------------------------------------------------------
	public override void updateAttack2(GameObject goTarget)
	{
	}
	
	//---------------------------------------------------------------------
	public override void updateAttack3(GameObject goTarget)
	{
	}
}
