/*
 * Lets a component take an amount of damage from a source behaviour and return a bool.
 */
using UnityEngine;

public interface IDamageable
{
	bool CauseDamage( int Damage, MonoBehaviour Source );
}
