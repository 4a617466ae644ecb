/*
 * Drives an enemy that patrols a circular zone. The constructor reads the attack radius, a speed
 * range and the acceleration from XML into the NavMeshAgent. The per-state update methods then
 * move the enemy from spawn to walk, and from walk to chase while its target stands inside the
 * zone. In chase it wanders when the hero is dead, spins and attacks when close with its cooldown
 * elapsed, and otherwise paths to the hero or to an offset point around another target. The zone
 * is read once, when the spawn animation ends, and initUpdate counts the cooldown down every
 * frame.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

public class CBehaviorZoneTwister : CBehavior
{
	private CEnemyZoneTwister _hEnemy = null;
	private float _fAttackRadius;
	private Vector3 navWaypointPos;

	//where it heads for, around a turret / generator, by the enemy's iNavWaypoint (1 to 4)
	private static readonly Vector3[] NAV_WAYPOINT_OFFSETS = { new Vector3(-10f, 0, 10f), new Vector3(10f, 0, 10f), new Vector3(-10f, 0, -10f), new Vector3(10f, 0, -10f) };

	//variables de zona
	private Vector3 _ZoneCenter;
	private float _fZoneRadius;

	//---------------------------------------------------------------------
	public CBehaviorZoneTwister (XmlNode behavior, CEnemyZoneTwister hEnemy) : base(hEnemy)
	{
		try {
			_hEnemy = hEnemy;

			NavigationAgent = _hEnemy.GetComponent<NavMeshAgent> ();

			// Each field is required: a missing node makes the parse throw, which lands in the
			// catch below, and the catch logs the expected XML layout.
			Func<string, float> value = name => float.Parse(behavior.SelectSingleNode(name).InnerText, CultureInfo.InvariantCulture);

			_fAttackRadius = value("attackRadius");
			// Speed is picked once per enemy, for example anywhere from 3 to 5 for min 3 and max
			// 5, and playWalk scales the walk clip against it.
			_fMoveSpeed = UnityEngine.Random.Range(value("minMoveSpeed"), value("maxMoveSpeed"));
			float fMaxMoveAceleration = value("maxMoveAceleration");

			NavigationAgent.speed = _fMoveSpeed;
			NavigationAgent.acceleration = fMaxMoveAceleration;
		}
		catch(Exception e) {
			String sEnemyError = "ENEMY BEHAVIOR ZONE TWISTER ERROR\nFAIL ENEMY: "+_hEnemy.getType()+"\n\nTry something like that:\n"+
				"<behavior type=\"1\"> <!-- comportamiento de enemigo -->\n"+
					"<attackRadius>8</attackRadius> <!-- distancia a la que empieza a girar y disparar -->\n"+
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
		// updateChase may attack once this counter reaches zero or less.
		_hEnemy.fNextAttackTime -= Time.deltaTime;
	}

	//---------------------------------------------------------------------
	public override void updateBornToKill()
	{
		if (!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
		{
			// Walk and chase compare positions against the zone values captured at this moment.
			_ZoneCenter = _hEnemy.GetZoneCenter();
			_fZoneRadius = _hEnemy.GetZoneRadius();
			_hEnemy.fNextAttackTime = _hEnemy.GetRandomBetweenAttackTime();

			_hEnemy.playAnimation("Walk", 0, 1);
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	//---------------------------------------------------------------------
	public override void updateWalk(GameObject goTarget)
	{
		ResumeNavigation();

		if (goTarget)
		{
			playWalk();

			// The test uses the target's distance from the zone center, not from the enemy.
			if (Vector3.Distance(goTarget.transform.position, _ZoneCenter) <= _fZoneRadius)
			{
				_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
			}
			else
			{
				wander();
			}
		}
		else if (_hEnemy.AnimationComponent["Idle"] && !_hEnemy.AnimationComponent.IsPlaying("Idle"))
		{
			_hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
			_hEnemy.playAnimation("Idle", 0, 1);
		}
	}

	//---------------------------------------------------------------------
	public override void updateChase(GameObject goTarget)
	{
		if (!goTarget || Vector3.Distance(goTarget.transform.position, _ZoneCenter) > _fZoneRadius)
		{
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
			return;
		}

		CheckNewTarget(goTarget);

		//hero dead: walk around the zone
		if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
		{
			// The exclamation plays only on frames where wander picked a new point.
			if (wander())
			{
				_hEnemy.exclamation();
			}
			return;
		}

		//near enough: spin and shoot
		if (_hEnemy.TargetDistance <= _fAttackRadius && _hEnemy.fNextAttackTime <= 0.0f)
		{
			_hEnemy.gameObject.transform.LookAt(CurrentTargetTransform.position);
			_hEnemy.specialAttack(goTarget, _fAttackRadius);
			// The cooldown becomes attack time plus between-attack time, for example 1 + 2 gives a
			// 3-second countdown.
			_hEnemy.fNextAttackTime = _hEnemy.fAttackTime + _hEnemy.fBetweenAttackTime;
			return;
		}

		ResumeNavigation();
		playWalk();

		//target is Hero
		if (_hEnemy.bHeroIsTarget())
		{
			SetDestination(CurrentTargetTransform.position);
		}
		//target is turret / generator
		else
		{
			int iWaypoint = _hEnemy.iNavWaypoint();
			// Values 1 to 4 select an offset, for example 2 puts the goal 10 units along +x and +z
			// from the target; any other value reuses the previous navWaypointPos.
			if (iWaypoint >= 1 && iWaypoint <= NAV_WAYPOINT_OFFSETS.Length)
			{
				navWaypointPos = CurrentTargetTransform.position + NAV_WAYPOINT_OFFSETS[iWaypoint - 1];
			}
			SetDestination(navWaypointPos);
		}
	}

	// a new random point of the zone every 1.8-2.4 s or when the last one is reached; true when it changed
	private bool wander()
	{
		timeRandomPos -= Time.deltaTime;

		// pathComplete lets a reached point trigger a new one before the timer runs out.
		if (timeRandomPos <= 0 || pathComplete())
		{
			SetDestination(randomPos(true, _ZoneCenter, _fZoneRadius), true);
			timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
			return true;
		}
		return false;
	}

	private void playWalk()
	{
		if (!_hEnemy.AnimationComponent.IsPlaying("Walk"))
		{
			_hEnemy.AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
			// The clip plays at the agent's speed relative to the chosen speed, so at 1 while the
			// agent runs at _fMoveSpeed.
			_hEnemy.AnimationComponent["Walk"].speed = NavigationAgent.speed / _fMoveSpeed;
			_hEnemy.playAnimation("Walk", 0, 1);
		}
	}

	//---------------------------------------------------------------------
	// The spin (ST_ATTACK1) is updated by CEnemyZoneTwister itself; the other attack states are not used
	public override void updateAttack1(GameObject goTarget)
	{
	}

	public override void updateAttack2(GameObject goTarget)
	{
	}

	public override void updateAttack3(GameObject goTarget)
	{
	}
}
