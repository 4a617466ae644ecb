/*
 * Drives four kinds of enemy through a shared state cycle of spawn, walk, chase and attack, each
 * class overriding the per-state update hooks of CBehavior. Each constructor reads movement and
 * attack tuning from XML, rolls a per-enemy move speed, and applies speed and acceleration to the
 * NavMeshAgent. initUpdate counts the enemy's attack cooldowns down by frame time, and the chase
 * hooks fire an attack when a cooldown is at or below zero and the target is in range. Every
 * transition goes through _hEnemy.setState. Attack hooks hand control back to walk once their
 * animation stops playing, and walk hands off to chase whenever a target exists.
 */
using System;
using System.Xml;
using System.Globalization;
using UnityEngine;
using Rewired;

/// <summary>
/// Behavior for the large enemy with three attacks: a close attack inside attack1Radius and two
/// longer-range attacks, each with its own cooldown window, damage and range, all read at
/// construction and copied onto the enemy.
/// </summary>
public class CBehaviorBig : CBehavior
{
    /// <summary>
    /// Typed reference to the enemy; the second and third cooldowns, makeAttack2/makeAttack3 and
    /// the copied tuning fields are reached through this type rather than the base class.
    /// </summary>
    CEnemyGenericBig _hEnemy;
    float _fMaxMoveAceleration;
    float _fAttack1Radius;
    float _fAttack2Radius;
    float _fAttack3Radius;
    float _fTimeMinBetweenAttack2;
    float _fTimeMaxBetweenAttack2;
    float _fTimeMinBetweenAttack3;
    float _fTimeMaxBetweenAttack3;
    float _fDamageAttack2;
    float _fDamageAttack3;
    float _fRangeAttack2;
    /// <summary>
    /// Kept as a field, so when iNavWaypoint returns a value outside 1–4 the previous waypoint, or
    /// the zero vector before any assignment, is used again.
    /// </summary>
    Vector3 navWaypointPos;

    /// <summary>
    /// Speed and acceleration come from the passed behavior node, while radii, time windows, damage
    /// and range come from the enemy's own strEnemyConfig.behaviorNode. A missing element makes
    /// SelectSingleNode return null, so reading InnerText throws and control jumps to the catch,
    /// skipping every later step.
    /// </summary>
    public CBehaviorBig(XmlNode behavior, CEnemyGenericBig hEnemyB) : base(hEnemyB)
    {
        try
        {
            _hEnemy = hEnemyB;
            //---Asignamos LOS COMPONENTES--
            NavigationAgent = _hEnemy.GetComponent<NavMeshAgent>();
            //---Asignamos atributos desde XML---
            float iMinSpeed = float.Parse(behavior.SelectSingleNode("minMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            float iMaxSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            // Float Random.Range includes both bounds, so min 3 and max 5 give a speed anywhere
            // from 3 to 5, fixed for this enemy's lifetime; equal bounds give exactly that value.
            _fMoveSpeed = UnityEngine.Random.Range(iMinSpeed, iMaxSpeed);
            _fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
            _fAttack1Radius = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("attack1Radius").InnerText, CultureInfo.InvariantCulture);
            _fAttack2Radius = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("attack2Radius").InnerText, CultureInfo.InvariantCulture);
            _fAttack3Radius = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("attack3Radius").InnerText, CultureInfo.InvariantCulture);

            _fTimeMinBetweenAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMinBetweenAttack2").InnerText, CultureInfo.InvariantCulture);
            _fTimeMaxBetweenAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMaxBetweenAttack2").InnerText, CultureInfo.InvariantCulture);
            _fTimeMinBetweenAttack3 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMinBetweenAttack3").InnerText, CultureInfo.InvariantCulture);
            _fTimeMaxBetweenAttack3 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMaxBetweenAttack3").InnerText, CultureInfo.InvariantCulture);
            _fDamageAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("damageAttack2").InnerText, CultureInfo.InvariantCulture);
            _fDamageAttack3 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("damageAttack3").InnerText, CultureInfo.InvariantCulture);

            _fRangeAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("rangeDamageAttack2").InnerText, CultureInfo.InvariantCulture);

            // Mirrors the parsed values onto the enemy. The behavior keeps its own copies for the
            // distance tests in updateChase, so changing one set afterwards does not change the
            // other.
            _hEnemy._fAttack1Radius = _fAttack1Radius;
            _hEnemy._fAttack2Radius = _fAttack2Radius;
            _hEnemy._fAttack3Radius = _fAttack3Radius;
            _hEnemy._fTimeMinBetweenAttack2 = _fTimeMinBetweenAttack2;
            _hEnemy._fTimeMaxBetweenAttack2 = _fTimeMaxBetweenAttack2;
            _hEnemy._fTimeMinBetweenAttack3 = _fTimeMinBetweenAttack3;
            _hEnemy._fTimeMaxBetweenAttack3 = _fTimeMaxBetweenAttack3;
            _hEnemy.fDamageAttack2 = _fDamageAttack2;
            _hEnemy.fDamageAttack3 = _fDamageAttack3;
            _hEnemy.fRangeAttack2 = _fRangeAttack2;

            //---Configuramos LOS ELEMENTOS---
            NavigationAgent.speed = _fMoveSpeed;
            NavigationAgent.acceleration = _fMaxMoveAceleration;
        }
        catch (Exception e)
        {
            // Lines in this message are separated by "___", which the Replace below turns into
            // newlines before logging.
            string strErrorMsg = "ENEMY BEHAVIOR BIG ERROR___FAIL ENEMY: " + _hEnemy.getType() + "______try something like that:___<behavior type=\"1\"> <!-- comportamiento de enemigo -->___<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->___<minMoveSpeed>3</minMoveSpeed> <!-- velocidad mínima alcanzable por el enemigo -->\n<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad máxima alcanzable por el enemigo -->___<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->___</behavior>___";
            Debug.LogError(strErrorMsg.Replace("___", "\n"));
            Debug.LogError(e.ToString());
        }
    }


    /// <summary>
    /// Subtracts frame time from all three cooldowns with no clamp, so they keep going negative
    /// while idle; the chase tests compare them against zero. Example: a cooldown of 1.5 with 0.5 s
    /// frames reaches 0 after the third frame and is ready.
    /// </summary>
    public override void initUpdate()
    {
        _hEnemy.fNextAttackTime -= Time.deltaTime;
        _hEnemy.fNextAttackTime2 -= Time.deltaTime;
        _hEnemy.fNextAttackTime3 -= Time.deltaTime;
    }

    /// <summary>
    /// Waits for the Spawn clip to end, then moves to walk; unlike the other behaviors here it does
    /// not start the Walk clip itself.
    /// </summary>
    public override void updateBornToKill()
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    /// <summary>
    /// With a target, the enemy switches to chase. Without one it loops Idle at the agent's current
    /// speed divided by the rolled speed, which is 1 while the agent still runs at the rolled
    /// value.
    /// </summary>
    public override void updateWalk(GameObject goTarget)
    {
        if (goTarget)
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
        }
        else
        {
            if (_hEnemy.AnimationComponent["Idle"])
            {
                _hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
                _hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed / (_fMoveSpeed);
                _hEnemy.playAnimation("Idle", 0.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Decision order each frame: flee while the hero has the death effect, else close attack
    /// inside attack1Radius, else try a ranged attack and keep moving toward the hero or a waypoint
    /// around the target. Losing the target drops back to walk.
    /// </summary>
    public override void updateChase(GameObject goTarget)
    {
        if (goTarget)
        {
            CheckNewTarget(goTarget);

            // While the hero has the death status effect the enemy does not attack. Every 2
            // seconds it shows the exclamation and heads to a random offset from its current
            // position.
            if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
            {
                timeRandomPos -= Time.deltaTime;
                if (timeRandomPos < 0)
                {
                    _hEnemy.exclamation();
                    Vector3 fleeOffset = randomPos(false, new Vector3(), 0);
                    MovePos = _hEnemy.EnemyTransform.position + fleeOffset;
                    SetDestination(MovePos, true);
                    timeRandomPos = 2;
                }
            }
            else if (_hEnemy.TargetDistance <= _fAttack1Radius)
            {
                //INTENTA HACER ATAQUE
                if (_hEnemy.fNextAttackTime <= 0)
                {
                    // Inside attack1Radius only the close attack is tried and no destination is
                    // set this frame, so the agent keeps its previous path.
                    _hEnemy.makeAttack1(goTarget, _fAttack1Radius);
                }
            }
            else
            {
                //INTENTA HACER ATAQUE
                if ((_hEnemy.fNextAttackTime2 <= 0) && (_hEnemy.TargetDistance <= _fAttack2Radius) && (_hEnemy.TargetDistance > _fAttack1Radius))
                {
                    // Attack2 is tried before attack3. Example: radii 3, 10 and 20 at distance 8
                    // fire attack2 if its cooldown is done, otherwise attack3 if that one is
                    // ready; at distance 15 only attack3 qualifies.
                    _hEnemy.makeAttack2(goTarget);
                }
                else if ((_hEnemy.fNextAttackTime3 <= 0) && (_hEnemy.TargetDistance <= _fAttack3Radius) && (_hEnemy.TargetDistance > _fAttack1Radius))
                {
                    _hEnemy.makeAttack3(goTarget);
                }

                // Movement runs in the same frame as an attack attempt, so the destination is
                // refreshed even right after firing.
                if (_hEnemy.bHeroIsTarget())
                {
                    SetDestination(CurrentTargetTransform.position);
                }
                else
                {
                    // A non-hero target is approached through one of four points 10 units off it
                    // diagonally. Example: target at (0,0,0) with case 2 gives (10,0,10).
                    switch (_hEnemy.iNavWaypoint())
                    {
                        case 1:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, 10.0f);
                            break;
                        case 2:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, 10.0f);
                            break;
                        case 3:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, -10.0f);
                            break;
                        case 4:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, -10.0f);
                            break;
                    }
                    SetDestination(navWaypointPos);
                }
            }

        }
        else
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    /// <summary>
    /// After the close-attack clip ends, the enemy returns to walk, restarts the agent and heads
    /// for the target's current position; goTarget must be non-null here.
    /// </summary>
    public override void updateAttack1(GameObject goTarget)
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Attack1"))
        {

            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
            ResumeNavigation();
            SetDestination(goTarget.transform.position, true);
        }

    }

    /// <summary>
    /// Same hand-back as attack1, keyed to the Attack2 clip.
    /// </summary>
    public override void updateAttack2(GameObject goTarget)
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Attack2"))
        {

            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
            ResumeNavigation();
            SetDestination(goTarget.transform.position, true);
        }

    }

    /// <summary>
    /// Same hand-back as attack1, keyed to the Attack3 clip.
    /// </summary>
    public override void updateAttack3(GameObject goTarget)
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Attack3"))
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
            ResumeNavigation();
            SetDestination(goTarget.transform.position, true);
        }
    }

}

//BEHAVIOR BIG DARK BAT
public class CBehaviorBigBat : CBehavior
{
    /// <summary>
    /// Behavior for the bat. When it has a clear line to the hero it keeps a band of distance: it
    /// approaches from outside, holds and faces the hero inside the band, and backs off when closer
    /// than attackRadius.
    /// </summary>
    CEnemyGenericBigBat _hEnemy;
    float _fAttackRadius;
    float _fMaxMoveAceleration;
    Vector3 navWaypointPos;

    /// <summary>
    /// All tuning comes from the passed behavior node. Any missing element or parse failure lands
    /// in the catch, which logs a sample behavior block and the exception and leaves the remaining
    /// fields at their defaults.
    /// </summary>
    public CBehaviorBigBat(XmlNode behavior,CEnemyGenericBigBat hEnemy)
        : base(hEnemy)
    {
        try
        {
            //---Asignamos  ENEMY GENERIC---
            _hEnemy = hEnemy;
            //---Asignamos LOS COMPONENTES--
            NavigationAgent = _hEnemy.GetComponent<NavMeshAgent>();
            //---Asignamos atributos desde XML---
            _fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
            float iMinSpeed = float.Parse(behavior.SelectSingleNode("minMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            float iMaxSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMoveSpeed = UnityEngine.Random.Range(iMinSpeed, iMaxSpeed);
            _fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
            //---Configuramos LOS ELEMENTOS---
            NavigationAgent.speed = _fMoveSpeed;
            NavigationAgent.acceleration = _fMaxMoveAceleration;
        }
        catch (Exception e)
        {
            string strErrorMsg = "ENEMY BEHAVIOR IA1 ERROR\nFAIL ENEMY: " + _hEnemy.getType() + "\n\nTry something like that:\n<behavior type=\"1\"> <!-- comportamiento de enemigo -->\n<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->\n<minMoveSpeed>3</minMoveSpeed> <!-- velocidad mínima alcanzable por el enemigo -->\n<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad máxima alcanzable por el enemigo -->\n<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->\n</behavior>\n";
            Debug.LogError(strErrorMsg);
            Debug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Only the single attack cooldown is counted down; it goes negative without a clamp.
    /// </summary>
    public override void initUpdate()
    {
        _hEnemy.fNextAttackTime -= Time.deltaTime;
    }

    /// <summary>
    /// Starts the Walk clip as the Spawn clip ends, then enters walk.
    /// </summary>
    public override void updateBornToKill()
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
        {
            _hEnemy.playAnimation("Walk", 0.0f, 1.0f);
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    /// <summary>
    /// Same walk and idle handling as the other behaviors, plus a log line on every frame without a
    /// target.
    /// </summary>
    public override void updateWalk(GameObject goTarget)
    {
        if (goTarget)
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
        }
        else
        {
            //No hay heroe por ahora
            Debug.Log("no hay target");
            if (_hEnemy.AnimationComponent["Idle"])
            {
                _hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
                _hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed / (_fMoveSpeed);
                _hEnemy.playAnimation("Idle", 0.0f, 1.0f);
            }
        }

    }

    /// <summary>
    /// Width of the holding band beyond attackRadius. Example: attackRadius 5 gives a band from 5
    /// to 7.
    /// </summary>
    private const float minimumWidthBounce = 2;
    /// <summary>
    /// Flees at random while the hero has the death effect, re-rolling every 1.8–2.4 s. Otherwise
    /// it kites a visible hero and circles other targets through diagonal waypoints. Losing the
    /// target returns to walk.
    /// </summary>
    public override void updateChase(GameObject goTarget)
    {
        if (goTarget)
        {
            CheckNewTarget(goTarget);

            if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
            {
                timeRandomPos -= Time.deltaTime;
                if (timeRandomPos < 0)
                {
                    _hEnemy.exclamation();
                    Vector3 fleeOffset = randomPos(false, new Vector3(), 0);
                    MovePos = _hEnemy.EnemyTransform.position + fleeOffset;
                    SetDestination(MovePos, true);
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }
            }

            else
            {
                if (_hEnemy.bHeroIsTarget())
                {
                    // Mask containing only the layer named BigDecoration, so the line-of-sight
                    // test ignores every other collider.
                    int oWallmask = (1 << LayerMask.NameToLayer("BigDecoration"));
                    RaycastHit outhitInfo;

                    // Linecast returns true when something on that layer lies between bat and
                    // target, so this branch means a clear line.
                    if (!Physics.Linecast(_hEnemy.gameObject.transform.position, CurrentTargetTransform.position, out outhitInfo, oWallmask))
                    {
                        // Example with attackRadius 5: at distance 8 the bat paths straight to the
                        // hero.
                        if (_hEnemy.TargetDistance > _fAttackRadius + minimumWidthBounce)
                        {
                            SetDestination(CurrentTargetTransform.position);
                        }

                        else if ((_hEnemy.TargetDistance <= (_fAttackRadius + minimumWidthBounce)) && _hEnemy.TargetDistance >= (_fAttackRadius))
                        {
                            // Inside the band (5 to 7 in the example) the destination is set to
                            // the bat's own position, which halts it, and it turns to face the
                            // hero.
                            SetDestination(_hEnemy.gameObject.transform.position);
                            _hEnemy.gameObject.transform.LookAt(CurrentTargetTransform.position);
                        }

                        else if (_hEnemy.TargetDistance < (_fAttackRadius))
                        {
                            // Closer than attackRadius, the bat heads for a point 5 units further
                            // from the hero while still facing it.
                            SetRunAwayTarget(getAvoidingDestination(5.0f));
                            _hEnemy.gameObject.transform.LookAt(CurrentTargetTransform.position);
                        }
                       

                    }

                    else
                    {
                        // When decoration blocks the line, the bat paths to the hero directly and
                        // skips the band logic.
                        SetDestination(CurrentTargetTransform.position);
                    }  
                }
                else
                {
                    // Same four diagonal 10-unit offsets around a non-hero target as in the other
                    // behaviors.
                    switch (_hEnemy.iNavWaypoint())
                    {
                        case 1:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, 10.0f);
                            break;
                        case 2:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, 10.0f);
                            break;
                        case 3:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, -10.0f);
                            break;
                        case 4:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, -10.0f);
                            break;
                    }
                    SetDestination(navWaypointPos);
                }

            }
        }
        else
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }

    }

    /// <summary>
    /// Builds a point by going distance units from the bat directly away from the target. Example:
    /// bat at (0,0,0) and target at (3,0,0) give direction (-1,0,0) and point (-5,0,0) for distance
    /// 5. If bat and target coincide, the normalized direction is zero and the point is the bat's
    /// own position.
    /// </summary>
    Vector3 getAvoidingDestination(float distance)
    {
        Vector3 dir = (_hEnemy.gameObject.transform.position - CurrentTargetTransform.position).normalized;
        Vector3 fleeDestination = _hEnemy.gameObject.transform.position + dir * distance;
        NavMeshHit hit;
        // Looks for the nearest NavMesh point within 5 units on area mask 1. If none is found, the
        // target's own position is returned instead.
        bool fleeDestinationIsFound = NavMesh.SamplePosition(fleeDestination, out hit, 5.0f, 1);
		return fleeDestinationIsFound ? hit.position : CurrentTargetTransform.position;
    }

    /// <summary>
    /// Leaves the attack state only when neither Attack1 nor Attack2 is playing, so either clip
    /// keeps the bat here.
    /// </summary>
    public override void updateAttack1(GameObject goTarget)
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Attack1") && !_hEnemy.AnimationComponent.IsPlaying("Attack2"))
        {

            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }

    }

    /// <summary>
    /// No action in this state for this behavior.
    /// </summary>
    public override void updateAttack2(GameObject goTarget)
    {
    }

    /// <summary>
    /// No action in this state for this behavior.
    /// </summary>
    public override void updateAttack3(GameObject goTarget)
    {
    }

}

/// <summary>
/// Basic melee behavior: chase the hero or a waypoint, attack inside attackRadius, and optionally
/// swap the attack for a special one with a configured chance.
/// </summary>
public class CBehaviorIA1 : CBehavior
{
    CEnemyGeneric _hEnemy;
    float _fAttackRadius;
    float _fMaxMoveAceleration;
    bool _bHasSpecialAttack;
    float _fSpecialAttackChance;
    Vector3 navWaypointPos;

    public CBehaviorIA1(XmlNode behavior,CEnemyGeneric hEnemy)
        : base(hEnemy)
    {
        try
        {
            //---Asignamos  ENEMY GENERIC---
            _hEnemy = hEnemy;
            //---Asignamos LOS COMPONENTES--
            NavigationAgent = _hEnemy.GetComponent<NavMeshAgent>();
            //---Asignamos atributos desde XML---
            if (behavior.SelectSingleNode("specialAttackChance") != null)
            {
                // specialAttackChance is optional. When the element is absent, the flag stays
                // false and the chance stays 0, so only the plain attack is used.
                _bHasSpecialAttack = true;
                _fSpecialAttackChance = float.Parse(behavior.SelectSingleNode("specialAttackChance").InnerText, CultureInfo.InvariantCulture);
            }
            // The remaining elements are required; a missing one throws into the catch.
            _fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
            float iMinSpeed = float.Parse(behavior.SelectSingleNode("minMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            float iMaxSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMoveSpeed = UnityEngine.Random.Range(iMinSpeed, iMaxSpeed);
            _fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
            //---Configuramos LOS ELEMENTOS---
            NavigationAgent.speed = _fMoveSpeed;
            NavigationAgent.acceleration = _fMaxMoveAceleration;
        }
        catch (Exception e)
        {
            string strErrorMsg = "ENEMY BEHAVIOR IA1 ERROR\nFAIL ENEMY: " + _hEnemy.getType() + "\n\nTry something like that:\n<behavior type=\"1\"> <!-- comportamiento de enemigo -->\n<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->\n<minMoveSpeed>3</minMoveSpeed> <!-- velocidad mínima alcanzable por el enemigo -->\n<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad máxima alcanzable por el enemigo -->\n<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->\n</behavior>\n";
            Debug.LogError(strErrorMsg);
            Debug.LogError(e.ToString());
        }
    }

    public override void initUpdate()
    {
        _hEnemy.fNextAttackTime -= Time.deltaTime;
    }

    public override void updateBornToKill()
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
        {
            _hEnemy.playAnimation("Walk", 0.0f, 1.0f);
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    public override void updateWalk(GameObject goTarget)
    {
        if (goTarget)
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
        }
        else
        {
            //No hay heroe por ahora
            Debug.Log("no hay target");
            if (_hEnemy.AnimationComponent["Idle"])
            {
                _hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
                _hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed / (_fMoveSpeed);
                _hEnemy.playAnimation("Idle", 0.0f, 1.0f);
            }
        }

    }


    public override void updateChase(GameObject goTarget)
    {
        if (goTarget)
        {
            CheckNewTarget(goTarget);

            if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
            {
                timeRandomPos -= Time.deltaTime;
                if (timeRandomPos < 0)
                {
                    _hEnemy.exclamation();
                    Vector3 fleeOffset = randomPos(false, new Vector3(), 0);
                    MovePos = _hEnemy.EnemyTransform.position + fleeOffset;
                    SetDestination(MovePos, true);
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }
            }
            else
            {
                // This uses a strict less-than on the cooldown, unlike the Big behavior's <= 0, so
                // a cooldown of exactly 0 waits one more frame.
                if ((_hEnemy.fNextAttackTime < 0) && (_hEnemy.TargetDistance <= _fAttackRadius))
                {
                    // Example: a chance of 0.25 makes about one attack in four the special one. A
                    // chance of 1 or more always picks it, and 0 never does.
                    if (_bHasSpecialAttack && UnityEngine.Random.Range(0.0f, 1.0f) < _fSpecialAttackChance)
                    {
                        _hEnemy.specialAttack(goTarget, _fAttackRadius);
                    }
                    else {_hEnemy.makeAttack(goTarget, _fAttackRadius);}
                }

                // Navigation is refreshed in the same frame as any attack.
                if (_hEnemy.bHeroIsTarget())
                {
                    SetDestination(CurrentTargetTransform.position);
                }
                else
                {
                    switch (_hEnemy.iNavWaypoint())
                    {
                        case 1:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, 10.0f);
                            break;
                        case 2:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, 10.0f);
                            break;
                        case 3:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, -10.0f);
                            break;
                        case 4:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, -10.0f);
                            break;
                    }
                    SetDestination(navWaypointPos);
                }
            }
        }
        else
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }

    }

    /// <summary>
    /// As with the bat, either attack clip keeps the enemy in this state.
    /// </summary>
    public override void updateAttack1(GameObject goTarget)
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Attack1") && !_hEnemy.AnimationComponent.IsPlaying("Attack2"))
        {

            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }

    }

    public override void updateAttack2(GameObject goTarget)
    {
    }

    public override void updateAttack3(GameObject goTarget)
    {
    }

}

/// <summary>
/// Enemy that rolls at the hero. It charges only when the target is in range and roughly ahead, and
/// when a stall leaves it stuck it wanders at random for 2 seconds before chasing again.
/// </summary>
public class CBehaviorFatRollingZombie : CBehavior
{
    CEnemyFatRollingZombie _hEnemy;
    float _fAttackRadius;
    float _fMaxMoveAceleration;
    /// <summary>
    /// RollingSpeed is the agent speed used during a charge. RollingTimer and RollingPhase drive
    /// the staged roll in updateAttack1 and are reset to 0 just before each charge.
    /// </summary>
    float RollingSpeed;
    float RollingTimer;
    int RollingPhase;

    /// <summary>
    /// Set when the agent stalls; while it is true, walk wanders instead of chasing until
    /// _fWalkingTime runs out.
    /// </summary>
    bool _bTrapped;
    float _fWalkingTime;
    Vector3 navWaypointPos;

    public CBehaviorFatRollingZombie(XmlNode behavior, CEnemyFatRollingZombie hEnemy)
        : base(hEnemy)
    {
        try
        {
            //---Asignamos  ENEMY GENERIC---
            _hEnemy = hEnemy;
            //---Asignamos LOS COMPONENTES--
            NavigationAgent = _hEnemy.GetComponent<NavMeshAgent>();
            //---Asignamos atributos desde XML---
            _fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
            float iMinSpeed = float.Parse(behavior.SelectSingleNode("minMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            float iMaxSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMoveSpeed = UnityEngine.Random.Range(iMinSpeed, iMaxSpeed);
            _fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
            // rollingSpeed is required like the movement values; the error text below shows it in
            // the sample block.
            RollingSpeed = float.Parse(behavior.SelectSingleNode("rollingSpeed").InnerText, CultureInfo.InvariantCulture);
            //---Configuramos LOS ELEMENTOS---
            NavigationAgent.speed = _fMoveSpeed;
            NavigationAgent.acceleration = _fMaxMoveAceleration;
        }
        catch (Exception e)
        {
            string strErrorMsg = "ENEMY BEHAVIOR IA1 ERROR\nFAIL ENEMY: " + _hEnemy.getType() + "\n\nTry something like that:\n<behavior type=\"1\"> <!-- comportamiento de enemigo -->\n<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->\n<minMoveSpeed>3</minMoveSpeed> <!-- velocidad mínima alcanzable por el enemigo -->\n<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad máxima alcanzable por el enemigo -->\n<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->\n<rollingSpeed>20</rollingSpeed> <!-- Velocidad del ataque --></behavior>\n";
            Debug.LogError(strErrorMsg);
            Debug.LogError(e.ToString());
        }
    }

    public override void initUpdate()
    {
        _hEnemy.fNextAttackTime -= Time.deltaTime;
    }

    public override void updateBornToKill()
    {
        if (!_hEnemy.AnimationComponent.IsPlaying("Spawn"))
        {
            _hEnemy.playAnimation("Walk", 0.0f, 1.0f);
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    /// <summary>
    /// Untrapped with a target, the enemy goes straight to chase. Trapped, it wanders with new
    /// random goals and counts down the 2-second trap timer.
    /// </summary>
    public override void updateWalk(GameObject goTarget)
    {
        if (goTarget)
        {
            if (!_bTrapped)
            {
                _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
            }
            else
            {
                timeRandomPos -= Time.deltaTime;
                _fWalkingTime -= Time.deltaTime;

                // A new random destination is picked when the re-roll timer expires or the agent
                // has reached its current goal. Chase sets the timer to 0 on entering the trap, so
                // the first pick is immediate.
                if (timeRandomPos <= 0 || NavigationAgent.remainingDistance <= NavigationAgent.stoppingDistance)
                {
                    Vector3 randomdestination = randomPos(false, new Vector3(), 0);
                    MovePos = _hEnemy.EnemyTransform.position + randomdestination;
                    SetDestination(MovePos, true);
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }

                // When the trap timer runs out the flag clears, and the next walk update with a
                // target switches back to chase.
                if (_fWalkingTime <= 0)
                {
                    _bTrapped = false;
                }
            }

        }
        else
        {
            //No hay heroe por ahora
            Debug.Log("no hay target");
            if (_hEnemy.AnimationComponent["Idle"])
            {
                _hEnemy.AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
                _hEnemy.AnimationComponent["Idle"].speed = NavigationAgent.speed / (_fMoveSpeed);
                _hEnemy.playAnimation("Idle", 0.0f, 1.0f);
            }
        }

    }


    /// <summary>
    /// Handles a stall, then the charge check, then normal movement. A charge returns early so the
    /// movement code cannot overwrite the roll destination.
    /// </summary>
    public override void updateChase(GameObject goTarget)
    {
        // Unity's Vector3 equality is approximate, so a nearly stopped agent also counts as zero
        // velocity and freezes the Walk clip.
        if (NavigationAgent.velocity == Vector3.zero) {_hEnemy.AnimationComponent["Walk"].speed = 0.0f;}
        if (goTarget)
        {
            CheckNewTarget(goTarget);

            if (HeroComponent != null && HeroComponent.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
            {
                timeRandomPos -= Time.deltaTime;
                if (timeRandomPos < 0)
                {
                    _hEnemy.exclamation();
                    Vector3 fleeOffset = randomPos(false, new Vector3(), 0);
                    MovePos = _hEnemy.EnemyTransform.position + fleeOffset;
                    SetDestination(MovePos, true);
                    timeRandomPos = UnityEngine.Random.Range(1.8f, 2.4f);
                }
            }
            else
            {
                // A stalled agent becomes trapped for 2 seconds with an immediate re-roll. The
                // state switches to walk, but there is no return, so the rest of this update still
                // runs this frame.
                if (NavigationAgent.velocity == Vector3.zero)
                {
                    timeRandomPos = 0.0f;
                    _bTrapped = true;
                    _fWalkingTime = 2.0f;
                    _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
                }

                // A charge needs the cooldown below zero and the target within attackRadius.
                if (_hEnemy.fNextAttackTime < 0 && _hEnemy.TargetDistance <= _fAttackRadius)
                {
                    Vector3 relativeDistanceDirection = (CurrentTargetTransform.position - _hEnemy.EnemyTransform.position).normalized;
                    // A dot product above 0.75 means the target lies within about 41 degrees of
                    // the enemy's forward direction; otherwise it keeps chasing.
                    if (Vector3.Dot(relativeDistanceDirection, _hEnemy.transform.forward) > 0.75f)
                    {
                        // A point past the target by the current distance, which mirrors the enemy
                        // through the target. Example: enemy at (0,0,0) and target at (4,0,0) give
                        // (8,0,0).
                        Vector3 optimal = (CurrentTargetTransform.position) + _hEnemy.TargetDistance * relativeDistanceDirection;

                        NavMeshHit hit;
                        // The agent raycast along the NavMesh returns true when a NavMesh edge
                        // stops the line before the point, and hit then holds where it stopped.
                        bool nav_result = NavigationAgent.Raycast(optimal, out hit);

                        // Blocked before even reaching the target's distance: no charge, a
                        // 2-second wait, and a stuck agent is switched to trapped wandering.
                        if (nav_result && hit.distance < _hEnemy.TargetDistance)
                        {
                            _hEnemy.fNextAttackTime = 2.0f;

                            if (NavigationAgent.velocity == Vector3.zero)
                            {
                                _bTrapped = true;
                                _fWalkingTime = 2.0f;
                                _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
                            }
                        }
                        else 
                        {
                            // Charge case: 3-second cooldown, agent stopped, roll phases reset,
                            // destination at the edge hit or the mirrored point, then the attack
                            // starts. Example: target at 4 with an edge at 6 passes because 6 is
                            // not less than 4, and the roll ends at the edge.
                            _hEnemy.fNextAttackTime = 3.0f;
                            StopNavigation();
                            RollingTimer = 0;
                            RollingPhase = 0;
                            SetDestination(nav_result ? hit.position : optimal, true);
                            _hEnemy.makeAttack(goTarget, _fAttackRadius);
                            return;
                        }                        
                    }
                }

                if (_hEnemy.bHeroIsTarget())
                {
                    SetDestination(CurrentTargetTransform.position);
                }
                else
                {
                    switch (_hEnemy.iNavWaypoint())
                    {
                        case 1:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, 10.0f);
                            break;
                        case 2:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, 10.0f);
                            break;
                        case 3:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(-10.0f, 0, -10.0f);
                            break;
                        case 4:
                            navWaypointPos = CurrentTargetTransform.position + new Vector3(10.0f, 0, -10.0f);
                            break;
                    }
                    SetDestination(navWaypointPos);
                }

            }
        }
        else
        {
            _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }

    }

    /// <summary>
    /// Three stages driven by RollingPhase: wait, launch, then wait for the spin clip to end.
    /// </summary>
    public override void updateAttack1(GameObject goTarget)
    {
        RollingTimer += Time.deltaTime;
        switch (RollingPhase)
        {
            case 0:
                // The agent stays stopped for the first 0.35 s of the attack, about 21 frames at
                // 60 fps.
                if (RollingTimer > 0.35)
                {
                    RollingPhase++;
                }
                break;
            case 1:
                // Launch for exactly one frame: the agent resumes at RollingSpeed toward the
                // destination set when the charge began.
                NavigationAgent.speed = RollingSpeed;
                ResumeNavigation();
                RollingPhase++;
                break;
            case 2:
                // Once Jump3Spins stops, normal speed is restored through ResetMovementSpeed. If
                // the enemy ended stuck it becomes trapped for 2 seconds, and it returns to walk
                // either way.
                if (!_hEnemy.AnimationComponent.IsPlaying("Jump3Spins"))
                {
                    ResetMovementSpeed();

                    if (NavigationAgent.velocity == Vector3.zero)
                    {
                        _bTrapped = true;
                        _fWalkingTime = 2.0f;
                    }

                    _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
                }
                break;
        }
    }

    public override void updateAttack2(GameObject goTarget)
    {
    }

    public override void updateAttack3(GameObject goTarget)
    {
    }

}
