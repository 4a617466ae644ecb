using UnityEngine;

public class ParticleDestruction : MonoBehaviour 
{
    public float DestructionExtraDelay;             // Time before object actually gets destroyed after duration value

    public bool  DestroyParentGameObject = true;    // Determines if the parent game object gets destroyed instead of this

    ParticleSystem ps;

    private void Start()
    {
        ps = GetComponent<ParticleSystem>();

        // Object looping status
        if(ps.loop == false)
        {
            // Destroying object after duration
            float destroyTimer = ps.duration + DestructionExtraDelay;

            if (DestroyParentGameObject)
            {
                // This default requires the object to have a parent.
                Destroy(transform.parent.gameObject, destroyTimer);
            }
            else
            {
                Destroy(this.gameObject, destroyTimer);
            }
        }
    }
}
