/*
 * Provides the shared navigation and positioning layer for enemy behaviors: subclasses implement
 * one update method per enemy state and call the protected helpers to steer a NavMeshAgent.
 * Chasing goes through CheckNewTarget, which records the target and forces a fresh destination,
 * then through SetDestination each frame. SetDestination re-sends the agent destination only after
 * an interval that grows with target distance and shrinks with move speed, and only when the
 * target has moved more than 0.2 meters. Respawn clears the per-target state when the behavior is
 * reused for a new enemy. The remaining public methods are geometry helpers that return points on
 * the y = 0 plane.
 */
using UnityEngine;
using System;


/// <summary>
/// NavigationAgent and _fMoveSpeed are protected fields that a subclass must assign before any
/// navigation method runs, since those methods dereference the agent directly.
/// </summary>
public abstract class CBehavior
{
    #region Variables
    /// <summary>
    /// Bounds of the path re-query interval; SetDestination maps TargetDistance, clamped to 5..60
    /// meters, linearly onto 0.5..3 seconds before dividing by speed.
    /// </summary>
    protected const float UpdateNavigationMinInterval = 0.5f;	//in seconds
    protected const float UpdateNavigationMaxInterval = 3.0f;
    protected const float UpdateNavigationMinDistance = 5.0f;	//in meters
    protected const float UpdateNavigationMaxDistance = 60.0f;
    /// <summary>
    /// A target that has moved this far or less since the last accepted position does not trigger a
    /// new destination.
    /// </summary>
    private const float ChangedPositionThreshold = 0.2f;	//in meters

    protected NavMeshAgent NavigationAgent;	//Needed for NavMesh navigation
    /// <summary>
    /// Owning enemy; SetDestination reads its TargetDistance to size the re-query interval.
    /// </summary>
    private CEnemy _hEnemy;

    protected bool _bNavigationArrive;
    protected bool _bWaitOnIdle;
    protected bool _bNavigationCantReach;
    protected bool _bDebug;
    protected float timeRandomPos;
    //Archive MovePos
    protected Vector3 MovePos;
    protected float _fMoveSpeed;

    /// <summary>
    /// Advances only when SetDestination is called, so calling it less often than once per frame
    /// stretches the real interval.
    /// </summary>
    protected float UpdateNavigationPathTimer;	//Current interval timer
    protected float UpdateNavigationPathInterval;	//Length of the interval

    /// <summary>
    /// Last target seen by CheckNewTarget and the last target position that produced a destination;
    /// together they decide whether SetDestination sends a new path.
    /// </summary>
    private GameObject OldTarget;
    private Vector3 OldTargetPosition;
    protected Transform CurrentTargetTransform;
    protected CHero HeroComponent;
    #endregion

    public abstract void initUpdate();
    public abstract void updateBornToKill();
    public abstract void updateWalk(GameObject goTarget);
    public abstract void updateAttack1(GameObject goTarget);
    public abstract void updateAttack2(GameObject goTarget);
    public abstract void updateAttack3(GameObject goTarget);
    public abstract void updateChase(GameObject goTarget);

    public CBehavior(CEnemy hEnemy)
    {
        _hEnemy = hEnemy;
    }

    /// <summary>
    /// With zoneEnemy false, center and radius are ignored and the point lies in a disc around the
    /// world origin whose radius is an integer from 10 to 39; insideUnitCircle can fall anywhere in
    /// the unit disc, so the point can be anywhere from 0 up to that radius away. With zoneEnemy
    /// true it lies within radius of center's x/z. Both branches return y = 0.
    /// </summary>
    protected Vector3 randomPos(bool zoneEnemy = false, Vector3 center = default(Vector3), float radius = 0)
    {
        Vector3 newPos;

        if (!zoneEnemy)
        {
            Vector2 circlePosition = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(10, 40);
            newPos = new Vector3(circlePosition.x, 0, circlePosition.y);
        }
        else
        {
            Vector2 circlePosition = UnityEngine.Random.insideUnitCircle * radius + new Vector2(center.x, center.z);
            newPos = new Vector3(circlePosition.x, 0f, circlePosition.y);
        }

        return newPos;
    }

    //Navigation Event Methods
    //--------
    public virtual void navigationArrive()
    {
        // Only sets a flag for subclass update code; nothing in this class clears it.
        _bNavigationArrive = true;
    }

    public virtual void navigationFailed()
    {
        _bWaitOnIdle = true;
    }

    public virtual void navigationCantReach()
    {
    }

    //--------
    public bool pathComplete()
    {
        // Complete only when the destination is within stopping distance and the agent either has
        // no path or has fully stopped; an agent still decelerating inside that distance reports
        // false.
        if (Vector3.Distance(NavigationAgent.destination, NavigationAgent.transform.position) <= NavigationAgent.stoppingDistance)
            if (!NavigationAgent.hasPath || NavigationAgent.velocity.sqrMagnitude == 0f)
            {
                return true;
            }
        return false;
    }

    //------------
    public virtual void updateIdle(GameObject goTarget)
    {

    }

    //------------
    public virtual void StopNavigation()
    {
        // Stop and Resume are skipped while the agent is disabled, as the enemy does while frozen
        // and after exploding.
        if (NavigationAgent.enabled)
            NavigationAgent.Stop();
    }

    public virtual void ResumeNavigation()
    {
        if (NavigationAgent.enabled)
            NavigationAgent.Resume();
    }

    public virtual void EnableNavAgent()
    {
        NavigationAgent.enabled = true;
    }
    public virtual void DisableNavigationAgent()
    {
        NavigationAgent.enabled = false;
    }

    //------------
    public virtual float GetNavigationSpeed()
    {
        return NavigationAgent.speed;
    }

    public virtual void SetNavigationSpeed(float speed)
    {
        NavigationAgent.speed = speed;
    }

    //------------
    public virtual void Respawn()
    {
        // Clearing OldTarget makes the next CheckNewTarget treat any target as new, and a zero
        // interval lets the first SetDestination after reuse send a path at once if the position
        // check passes.
        OldTarget = null;
        UpdateNavigationPathInterval = 0.0f;
    }

    //------------
    protected virtual void SetDestination(Vector3 TargetPosition)
    {
        SetDestination(TargetPosition, false);
    }

    protected virtual void SetDestination(Vector3 TargetPosition, bool BeginImmediately)
    {
        // The timer keeps advancing when no destination is sent, so a target that stays within 0.2
        // meters longer than the interval gets a new path as soon as it moves.
        UpdateNavigationPathTimer += Time.deltaTime;

        if (BeginImmediately)
        {
            // Removes the time gate for this call only; the 0.2-meter position check still
            // applies.
            UpdateNavigationPathInterval = 0.0f;
        }
        // The position check runs only after the timer test passes, so OldTargetPosition changes
        // only when a destination is actually sent.
        if ((UpdateNavigationPathTimer >= UpdateNavigationPathInterval) && CheckIfTargetChangedPosition(TargetPosition, ChangedPositionThreshold))
        {
            NavigationAgent.SetDestination(TargetPosition);

            //Calculate the path update interval, it goes between maximum and minimum values
            //As the distances goes towards maximum distance, the value tends towards maximum interval value
            float distance = Mathf.Clamp(_hEnemy.TargetDistance, UpdateNavigationMinDistance, UpdateNavigationMaxDistance);
            // Example: TargetDistance 32.5 gives t = 0.5 here and 1.75 s after the Lerp; with
            // _fMoveSpeed 4 the factor 1 / (4 * 0.25) is 1, so the interval stays 1.75 s, while
            // speed 2 doubles it to 3.5 s.
            distance = Mathf.InverseLerp(UpdateNavigationMinDistance, UpdateNavigationMaxDistance, distance);
            distance = Mathf.Lerp(UpdateNavigationMinInterval, UpdateNavigationMaxInterval, distance);

            //The lower the speed is, the higher will be the interval
            distance *= (1 / (_fMoveSpeed * 0.25f));

            UpdateNavigationPathInterval = distance;
            // Restarting the timer only here measures the interval from the last destination sent,
            // not from the last call.
            UpdateNavigationPathTimer = 0;
        }
    }

    public virtual void SetRunAwayTarget(Vector3 runAwayTarget)
    {
        // Bypasses the interval and position checks and leaves OldTargetPosition unchanged.
        NavigationAgent.SetDestination(runAwayTarget);
    }

    private bool CheckIfTargetChangedPosition(Vector3 TargetPosition, float Threshold)
    {
        // Compared against the last accepted position, not last frame's, so slow drift accumulates
        // until it crosses the threshold.
        float positionChange = Vector3.Distance(TargetPosition, OldTargetPosition);

        if (positionChange > Threshold)
        {
            OldTargetPosition = TargetPosition;

            return true;
        }
        return false;
    }

    protected void CheckNewTarget(GameObject Target)
    {

        if (Target != OldTarget)
        {

            HeroComponent = Target.GetComponent<CHero>();
            CurrentTargetTransform = Target.transform;
            OldTarget = Target;
            // A far-away sentinel makes the next position check exceed the threshold, so the first
            // SetDestination toward a new target is not suppressed by the distance test.
            OldTargetPosition = new Vector3(100000f, 100000f, 100000f);
        }
    }

    public void ResetMovementSpeed()
    {
        NavigationAgent.speed = _fMoveSpeed;
    }

    /// <summary>
    /// Scales a vector down to maxVelocity keeping its direction; shorter vectors come back
    /// unchanged. Example: (3, 0, 4) has length 5, so with maxVelocity 2 it becomes (1.2, 0, 1.6).
    /// </summary>
    public static Vector3 truncateVelocity(Vector3 velocity, float maxVelocity)
    {
        float fVelocity = velocity.magnitude;
        Vector3 vVelocityTruncated = velocity;

        if (fVelocity > maxVelocity)
        {
            vVelocityTruncated.Normalize();
            vVelocityTruncated *= maxVelocity;
        }

        return vVelocityTruncated;
    }

    /// <summary>
    /// Intersects a circle around the enemy, with radius equal to its distance to the player, and a
    /// circle of radius fDeviation around the player, giving points as far from the enemy as the
    /// player is but fDeviation beside the player; iSelectedPoint picks one. With fewer than two
    /// intersections the previous point is kept and a message is logged.
    /// </summary>
    public Vector3 newPointToDirectAttack(Vector3 vPreviousPointToReach, Vector3 vEnemyPosition, Vector3 vPlayerPosition, float fDeviation, int iSelectedPoint, bool bDebug)
    {
        Vector3 vNewpPointToReach = vPreviousPointToReach;

        float fDistanceFromEnemyToPlayer = Vector3.Distance(vEnemyPosition, vPlayerPosition);
        float fRadiuOfCenteredPoint = fDeviation;

        // Example: enemy at the origin, player at (10, 0, 0), fDeviation 6 gives (8.2, 0, -5.72)
        // and (8.2, 0, 5.72), each 10 from the enemy and 6 from the player.
        Vector3[] newPositions = findCircleCircleIntersections(vEnemyPosition, fDistanceFromEnemyToPlayer, vPlayerPosition, fRadiuOfCenteredPoint);
        if (newPositions != null && newPositions.Length > 0)
        {
            //Escogemos uno de las dos opciones posibles

            if (newPositions.Length > 1)
            {

                vNewpPointToReach = newPositions[iSelectedPoint];
            }
            else
            {
                UnityEngine.Debug.Log("ERROR en la definicion de circunferencias y/o radios");
            }
        }
        else
        {
            UnityEngine.Debug.Log("ERROR en la definicion de circunferencias y/o radios");
        }

        if (bDebug)
        {
            UnityEngine.Debug.DrawLine(vNewpPointToReach, vEnemyPosition, Color.red, 1);
            UnityEngine.Debug.DrawLine(vNewpPointToReach, vPlayerPosition, Color.green, 1);
        }

        return vNewpPointToReach;

    }


    //http://gamedev.stackexchange.com/questions/75756/sphere-sphere-intersection-and-circle-circle-intersection

    public Vector3[] findCircleCircleIntersections(
            Vector3 vCenterA, float fRadiusA,
            Vector3 vCenterB, float fRadiusB)
    {
        // Works in the x/z plane: z serves as the 2D y coordinate and outputs have y = 0. Returns
        // null when the circles are apart, nested or identical, one point when exactly tangent
        // externally, two otherwise.
        float cx0 = vCenterA.x;
        float cy0 = vCenterA.z;
        float r0 = fRadiusA;
        float cx1 = vCenterB.x;
        float cy1 = vCenterB.z;
        float r1 = fRadiusB;

        Vector3[] intersections;
        Vector3 vIntersec1, vIntersec2;

        // Find the distance between the centers.
        float dx = cx0 - cx1;
        float dy = cy0 - cy1;
        double dist = Mathf.Sqrt(dx * dx + dy * dy);

        // See how many solutions there are.
        if (dist > r0 + r1)
        {
            // No solutions, the circles are too far apart.
            vIntersec1 = new Vector3(float.NaN, 0, float.NaN);
            vIntersec2 = new Vector3(float.NaN, 0, float.NaN);
            return null;
        }
        else if (dist < Mathf.Abs(r0 - r1))
        {
            // No solutions, one circle contains the other.
            vIntersec1 = new Vector3(float.NaN, 0, float.NaN);
            vIntersec2 = new Vector3(float.NaN, 0, float.NaN);
            return null;
        }
        else if ((dist == 0) && (r0 == r1))
        {
            // No solutions, the circles are the same.
            vIntersec1 = new Vector3(float.NaN, 0, float.NaN);
            vIntersec2 = new Vector3(float.NaN, 0, float.NaN);
            return null;
        }

        // Find a and h.
        double a = (r0 * r0 - r1 * r1 + dist * dist) / (2 * dist);
        // a is the distance from center A along the center line to the chord through both
        // intersections, h half that chord; with radii 10 and 6 and centers 10 apart, a = (100 -
        // 36 + 100) / 20 = 8.2 and h = sqrt(100 - 67.24) ≈ 5.72.
        double h = Mathf.Sqrt((float)(r0 * r0 - a * a));

        // Find P2.
        double cx2 = cx0 + a * (cx1 - cx0) / dist;
        double cy2 = cy0 + a * (cy1 - cy0) / dist;

        // Get the points P3.
        vIntersec1 = new Vector3((float)(cx2 + h * (cy1 - cy0) / dist), 0, (float)(cy2 - h * (cx1 - cx0) / dist));
        // The two points sit h to either side of the chord midpoint, perpendicular to the center
        // line.
        vIntersec2 = new Vector3((float)(cx2 - h * (cy1 - cy0) / dist), 0, (float)(cy2 + h * (cx1 - cx0) / dist));

        if (dist == r0 + r1)
        {
            intersections = new Vector3[1];
            intersections[0] = vIntersec1;
            return intersections;
        }
        else
        {
            intersections = new Vector3[2];
            intersections[0] = vIntersec1;
            intersections[1] = vIntersec2;

        }
        return intersections;
    }
    //http://gamedev.stackexchange.com/questions/113574/calculate-a-random-point-inside-a-circle

    public Vector3 newPointInsideCircle(Vector3 vCircleCenter, float fRadius, bool bDebug)
    {
        Vector3 vNewpPositionToReach;
        // y is set to 0 in world space after adding the offset, so the result sits at height 0
        // within fRadius of the center horizontally, whatever the center's own height.
        Vector3 newPoint = vCircleCenter + (UnityEngine.Random.insideUnitSphere * fRadius);
        newPoint.y = 0;
        vNewpPositionToReach = newPoint;

        return vNewpPositionToReach;
    }


    public Vector3 newPointInsideSquare(Vector3 vSquareCenter, float fBase, float fHeight, bool bDebug)
    {
        Vector3 vNewPositionToReach;
        // Offsets are uniform within half of fBase along x and half of fHeight along z, giving a
        // point in an axis-aligned fBase by fHeight rectangle around the center.
        Vector3 newPoint = new Vector3(UnityEngine.Random.Range(-fBase / 2.0f, fBase/2.0f), 0, UnityEngine.Random.Range(-fHeight / 2.0f, fHeight / 2.0f));
        newPoint = vSquareCenter + newPoint;
        newPoint.y = 0;
        vNewPositionToReach = newPoint;

        if (bDebug)
        {
            UnityEngine.Debug.DrawLine(vNewPositionToReach, vSquareCenter, Color.black, 100);
        }

        return vNewPositionToReach;

    }
}
