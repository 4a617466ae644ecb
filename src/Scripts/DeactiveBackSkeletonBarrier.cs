/*
 * Calls EraseSkeleton on each collider tagged "SkeletonBarrier" that enters this trigger.
 */
using UnityEngine;

public class DeactiveBackSkeletonBarrier : MonoBehaviour {

    CEnemySkeletonBarrier skeletonScript;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "SkeletonBarrier")
        {
            skeletonScript = col.GetComponent<CEnemySkeletonBarrier>();
            skeletonScript.EraseSkeleton();
          
        }
    }
}
