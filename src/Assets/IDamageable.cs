using UnityEngine;

// Anything bullets, blasts and attacks can hurt: heroes, enemies and decorations.
// Returns true when the damage destroyed it.
public interface IDamageable
{
	bool CauseDamage( int Damage, MonoBehaviour Source );
}
