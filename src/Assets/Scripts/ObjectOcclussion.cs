using UnityEngine;

public class ObjectOcclussion : MonoBehaviour
{
    public GameObject[] Objects;                // Objects to hide on trigger

    /// <summary>
    /// Only the "hero" tag triggers this. Null entries in Objects are skipped.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Other refers to the player
        if(other.CompareTag("hero"))
        {
            // Hide object
            foreach (GameObject obj in Objects)
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Other refers to the player
        if (other.CompareTag("hero"))
        {
            // Show object
            foreach (GameObject obj in Objects)
            {
                if (obj != null)
                {
                    // Every listed object is activated on exit, including any that were inactive
                    // before entry.
                    obj.SetActive(true);
                }
            }
        }
    }
}
