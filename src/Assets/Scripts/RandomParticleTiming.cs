using UnityEngine;

public class RandomParticleTiming : MonoBehaviour 
{
    private ParticleSystem ps;

    public float MinVariation = 0.9f;         // Minimum variation a particle's emission
    public float MaxVariation = 1.1f;         // Maximum variation of a particle's emission

	private void Start () 
    {
        // Stores particle system component
        ps = GetComponent<ParticleSystem>();

        // Stores random emission variation
        float randomVariation = Random.Range(MinVariation, MaxVariation);

        // Stores emission module
        ParticleSystem.EmissionModule emitMod = ps.emission;

        // Changes emission rate
        emitMod.rate = new ParticleSystem.MinMaxCurve(emitMod.rate.constantMax * randomVariation);

        // Changes start lifetime
        ps.startLifetime = (1 / emitMod.rate.constantMax);
    }
	

}
