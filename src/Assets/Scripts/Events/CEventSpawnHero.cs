/*
 * Carries the position, colour and type for spawning a hero, tagged as TYPE_SPAWN_HERO.
 */
using UnityEngine;

//====================================================================
/// <summary>
///  Event to spawn the hero
/// </summary>

public class CEventSpawnHero : CEventVAMPIRE
{
	public Vector3 					vPosHero;
	public CHeroManager.HERO_COLORS	heroColor;
	public CHeroManager.HERO_TYPES	heroType;
	
	public CEventSpawnHero() : base()
	{
		type = CEventManager.EVENT_TYPE.TYPE_SPAWN_HERO;
	}
}
