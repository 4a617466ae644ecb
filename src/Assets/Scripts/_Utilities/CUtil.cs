/*
 * Helpers that act on every ParticleSystem under a GameObject, inactive children included, plus a
 * vector helper that replaces one coordinate.
 */
using UnityEngine;

public class CUtil
{
	// Places the effect, shows it and plays all its particle systems
	public static void playParticles(GameObject goParticles, Vector3 vPosition)
	{
		goParticles.transform.position = vPosition;
		goParticles.SetActive(true);

		// Passing true includes systems on inactive children, so a freshly activated effect plays
		// all its parts.
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
	}

	// Stops emitting; with bClear the particles already emitted disappear at once
	public static void stopParticles(GameObject goParticles, bool bClear)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Stop();
			if (bClear)
			{
				particles[i].Clear();
			}
		}
	}

	public static void pauseParticles(GameObject goParticles)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			// Only playing systems are paused, so resumeParticles later restarts just these and
			// leaves stopped ones stopped.
			if (particles[i].isPlaying)
			{
				particles[i].Pause();
			}
		}
	}

	// Only the systems that were paused go on
	public static void resumeParticles(GameObject goParticles)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			if (particles[i].isPaused)
			{
				particles[i].Play();
			}
		}
	}

	public static void setColorParticles(GameObject goParticles, Color color)
	{
		ParticleSystem[] particles = goParticles.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			// startColor applies to particles emitted from now on; particles already alive keep
			// their color.
			particles[i].startColor = color;
		}
	}

	/// <summary>
	/// Returns a new vector; the argument is a struct copy, so the caller's vector is unchanged.
	/// </summary>
	public static Vector3 setVectorYValue(Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}
}
