/*
 * Applies statusEffect for fEffectDuration seconds, credited to HeroOwner's identifier, to each
 * non-hero character whose collider enters this trigger, but only while an owner is set and the
 * particle system, if present, is playing.
 */
using UnityEngine;

public class CParticleCollisionDetection : MonoBehaviour
{
	public CStatusEfectManager.STATUS_EFFECT statusEffect;
	public float fEffectDuration = 15.0f;

	[System.NonSerialized]
	public CHero HeroOwner;

	private ParticleSystem _particles;

	void Awake()
	{
		_particles = GetComponent<ParticleSystem>();
	}

	void OnTriggerEnter(Collider c)
	{
		if (HeroOwner == null || (_particles != null && !_particles.isPlaying))
		{
			return;
		}

		CCharacter character = c.GetComponent<CCharacter>();
		if (character != null && !(character is CHero))
		{
			character.addStatusEffect(HeroOwner.identifier, statusEffect, fEffectDuration);
		}
	}
}
