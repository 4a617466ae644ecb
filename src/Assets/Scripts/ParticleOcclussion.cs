using UnityEngine;

public class ParticleOcclussion : MonoBehaviour
{
    public ParticleSystem[] ParticleSystems;    // Particle systems to hide on trigger
    /// <summary>
    /// This can be shorter than ParticleSystems; systems without an entry only stop emitting.
    /// </summary>
    public bool[] StopImmediately;              // Stop all particles immediately (even if one is in the air) 

    private void OnTriggerEnter(Collider other)
    {
        // Other refers to the player
        if (other.CompareTag("hero"))
        {
            // Stop particle
            for (int i = 0; i < ParticleSystems.Length; ++i)
            {
                if (ParticleSystems[i] != null)
                {
                    // Stop halts new emission but lets live particles finish. Clear below removes
                    // them at once.
                    ParticleSystems[i].Stop();

                    if(i < StopImmediately.Length && StopImmediately[i])
                    {
                        ParticleSystems[i].Clear();
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Other refers to the player
        if (other.CompareTag("hero"))
        {
            // Play particle
            foreach (ParticleSystem part in ParticleSystems)
            {
                if (part != null)
                {
                    // Every non-null system restarts on exit, whatever its state before entry.
                    part.Play();
                }
            }
        }
    }
}
