/*
 * Builds a jittered grid of candidate ground points over a rectangular area, keeping only points
 * that lie on the navigation mesh at least MinEdgeDistance from its edge. Initialize must run
 * before GetRandomPosition, which hands out one of those points. GetRandomPosition can also mark
 * the point as taken in a parallel used-flag array, until ClearPosition frees it by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionMapManager : MonoBehaviour
{
    public bool EnableDebug;

    public Vector3 PlayableArea = new Vector3(10, 2, 10);
    public Vector3 PlayableAreaCenter = Vector3.zero;
    public float SearchDistance = 0.2f;
    public float PointDistance = 4f;
    public float MinEdgeDistance = 1f;

    private bool IsInitialized = false;

    private List<Vector3> CollisionMapPositions;
    /// <summary>
    /// Parallel to CollisionMapPositions; sized once in Initialize and indexed by
    /// RandomPositionInfo.Index.
    /// </summary>
    private bool[] UsedPositions;

    public void Initialize()
    {
        // Initialize grid
        float StartX = (PlayableArea.x * -0.5f) + PlayableAreaCenter.x;
        // For example, PlayableArea.x 10 centred on 0 gives -5 to 5; with PointDistance 4, x takes
        // -5, -1 and 3, and the same on z makes nine candidates.
        float EndX = StartX + PlayableArea.x;

        float StartZ = (PlayableArea.z * -0.5f) + PlayableAreaCenter.z;
        float EndZ = StartZ + PlayableArea.z;

        // Each candidate is shifted by up to a quarter of the spacing on both axes, ±1 for a
        // spacing of 4, so points vary between runs while staying near their cell.
        float Margin = PointDistance * 0.25f;

        CollisionMapPositions = new List<Vector3>();

        // This lower bound keeps the grid loops from stepping by zero or by tiny amounts.
        if (PointDistance < 0.5f)
            PointDistance = 0.5f;

        // Generate grid positions
        for (float z = StartZ; z < EndZ; z += PointDistance)
        {
            for (float x = StartX; x < EndX; x += PointDistance)
            {
                // Generate random position
                float px = x + Random.Range(-Margin, Margin);
                float pz = z + Random.Range(-Margin, Margin);

                // At this point we have a random 2D position for the actual tile position
                // Cast a ray facing down to find a suitable position
                Vector3 Result;
                // Candidates are sampled at height 0 against the nav mesh; rejected cells simply
                // leave a gap in the map.
                if (CheckIfPointIsValid(new Vector3(px, 0f, pz), out Result))
                {
                    // Save it
                    CollisionMapPositions.Add(Result);
                }
            }
        }

        // Running Initialize again rebuilds the map and clears every used flag.
        UsedPositions = new bool[CollisionMapPositions.Count];

        IsInitialized = true;
    }

    public struct RandomPositionInfo
    {
        public int Index;
        public Vector3 Position;

        public RandomPositionInfo(int index, Vector3 position)
        {
            Index = index;
            Position = position;
        }
    }

    public RandomPositionInfo GetRandomPosition(bool ForceFreePosition)
    {
        if (IsInitialized)
        {
            int index = 0;

            // An empty map yields index 0 at the origin, the same result as the uninitialized
            // case.
            if (CollisionMapPositions.Count == 0)
                return new RandomPositionInfo(0, Vector3.zero);

            if (ForceFreePosition)
            {
                // Search for a random position (limits iterations to 16)
                for (int c = 0; c < 16; c++)
                {
                    index = Random.Range(0, CollisionMapPositions.Count);

                    if (!UsedPositions[index])
                    {
                        UsedPositions[index] = true;
                        break;
                    }
                }
            }
            else
                index = Random.Range(0, CollisionMapPositions.Count);

            return new RandomPositionInfo(index, CollisionMapPositions[index]);  
        }
        else
        {
            Debug.LogWarning("CollisionMapManager is not initialized.");
            return new RandomPositionInfo(0, Vector3.zero);
        }
    }

    public void ClearPosition(int Index)
    {
        // Frees a slot so ForceFreePosition draws can return it again; Index must come from a
        // GetRandomPosition result.
        UsedPositions[Index] = false;
    }

    private bool CheckIfPointIsValid(Vector3 Point, out Vector3 Result)
    {
        Result = Vector3.zero;

        // First check if point is on the nav mesh
        NavMeshHit hit;
        // Area mask 1 limits the sample to nav mesh area 0, and SearchDistance bounds how far the
        // point may snap.
        if (!NavMesh.SamplePosition(Point, out hit, SearchDistance, 1))
            return false;

        Vector3 SamplePosition = hit.position;

        // Now check if this position is away from the edge
        NavMesh.FindClosestEdge(SamplePosition, out hit, 1);

        // hit now describes the nearest nav mesh edge, and its distance is how far the snapped
        // point lies from it.
        if (hit.distance < MinEdgeDistance)
            return false;

        // All OK, remove height from sample and move along
        SamplePosition.y = 0f;
        // Stored points keep only the x and z of the snapped position, with height flattened to 0.
        Result = SamplePosition;

        return true;
    }
}
