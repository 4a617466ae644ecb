/*
 * Abstract Unity component base for characters: damage intake, timed status effects applied with a
 * hero index, and integer health.
 */
using UnityEngine;

public abstract class CCharacter : MonoBehaviour, IDamageable {
    public abstract bool CauseDamage( int Damage, MonoBehaviour Source );
    public abstract void addStatusEffect( int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime );
    public abstract bool isStatusEffectActivate( CStatusEfectManager.STATUS_EFFECT statusEffect );

    public int Health { get;set;}
}
