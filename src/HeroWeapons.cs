/*
 * Holds a hero's weapon, shield and trigger GameObject arrays.
 */
using UnityEngine;

class HeroWeapons {

    public GameObject[] goWeapons;
	public GameObject[] goShields;
	public GameObject[] goTriggers;
}
