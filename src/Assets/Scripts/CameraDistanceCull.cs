using UnityEngine;

public class CameraDistanceCull : MonoBehaviour 
{
    public float SmallObjectsCullDistance = 40f;    // Camera cull distance for small objects

	private void Start ()
    {
        // Saving all layer cull distances
        float[] cullDistances = new float[32];

        // Culling small objects past a certain distance
        int smallObjLayer = 31; // Small objects layer

        // Stores value in distance array
        cullDistances[smallObjLayer] = SmallObjectsCullDistance;

        // Applying distances to camera
        GetComponent<Camera>().layerCullDistances = cullDistances;
	}
}
