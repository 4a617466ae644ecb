// Stands in for UnityEngine.NavMeshAgent, NavMesh and NavMeshHit: an open floor with no obstacles. An agent with a path
// walks straight (on the XZ plane) towards its destination at its speed; without one it moves by the velocity it is given.
using System;

namespace UnityEngine
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0, hit = true };
            return true;
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = float.PositiveInfinity, hit = false };
            return false;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float stoppingDistance;

        public Vector3 velocity;
        bool isStopped;
        Vector3 target;
        bool path;

        public bool hasPath => path;
        public Vector3 destination { get => path ? target : transform.position; set => SetDestination(value); }

        public float remainingDistance => path ? Flat(target - transform.position).magnitude : 0f;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 point)
        {
            target = point;
            path = true;
            return true;
        }

        public void Stop() { isStopped = true; velocity = Vector3.zero; }

        // Disabled, or its object made inactive: the agent leaves the NavMesh and comes back not stopped (a pooled enemy walks again).
        internal void LeaveMesh() { isStopped = false; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(transform.position, targetPosition), hit = false };
            return false;
        }

        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            if (isStopped || dt <= 0) return;
            if (path)
            {
                Vector3 to = Flat(target - transform.position);
                float dist = to.magnitude;
                if (dist <= Math.Max(stoppingDistance, 0.01f))
                    velocity = Vector3.zero;
                else
                {
                    float step = Math.Min(speed * dt, dist - stoppingDistance);
                    velocity = to / dist * speed;
                    transform.position += to / dist * step;
                }
            }
            else if (velocity != Vector3.zero)
                transform.position += velocity * dt;

            Vector3 dir = Flat(velocity);
            if (dir.sqrMagnitude > 1e-6f)
            {
                Quaternion look = Quaternion.LookRotation(dir);
                float angle = Quaternion.Angle(transform.rotation, look), turn = 120f * dt;   // Unity's default angular speed, degrees a second
                transform.rotation = angle <= turn ? look : Quaternion.Slerp(transform.rotation, look, turn / angle);
            }
        }
    }
}
