using UnityEngine;

public class PlantAnimationRandomizer : MonoBehaviour {

    // Plants to animate
    public GameObject[] Plants;

    // Index of the tree (between 0 and plants length - 1) to stop
    public int StoppedTreeIndex;

	void Start ()
    {
        // Stop tree by setting wind speed to 0
        Plants[StoppedTreeIndex].GetComponent<Renderer>().material.SetFloat("_Speed", 0f);
	}

}
