/*
 * On Awake, builds a private set of weapon, shield and trigger objects for each of four hero slots
 * by instantiating the prefab arrays assigned in the inspector. Every weapon copy gets one shared
 * AudioSource and a flag, read from the current match configuration, that says whether heroes can
 * hurt each other. The per-hero getters take a player index (0–3) and an item index into those
 * copies, while getWeapon reads the inspector array directly. pause and resume flip static pause
 * flags on the bullet, blast and shield classes, so one call reaches every instance of those
 * classes that checks them.
 */
using UnityEngine;

public class CWeaponManager : MonoBehaviour {

	public GameObject[] goWeapons = null;
	public GameObject[] goShields = null;
    public GameObject[] goBlasts = null;
	public GameObject[] goTriggers = null;
	public int maxLevel = 0;

	/// <summary>
	/// It has a weapon list per hero.
	/// </summary>
	private HeroWeapons[] heroWeapons;

	AudioSource ShootAudioSource;

	void Awake()
	{
		ShootAudioSource = gameObject.AddComponent<AudioSource>();
		
        //Instantiate triggers
        for (int i = 0; i < goTriggers.Length; i++)
        {
            GameObject oTrigger = (GameObject)Instantiate(goTriggers[i]);
            // Trigger prefabs are first replaced in goTriggers by live instances; the per-hero
            // loop below then clones those instances, not the original prefabs.
            goTriggers[i] = oTrigger;
        }

        // The hero count is fixed at four whatever the match's player count, so indexes 0–3 work
        // in the per-hero getters even in a one-player match.
        heroWeapons = new HeroWeapons[4];
        for (int i = 0; i < 4; i++)
        {
            heroWeapons[i] = new HeroWeapons();
            heroWeapons[i].goWeapons = new GameObject[goWeapons.Length];
            for (int j = 0; j < goWeapons.Length; j++)
            {
                heroWeapons[i].goWeapons[j] = (GameObject)Instantiate(goWeapons[j]);
                CWeapon oWeapon = heroWeapons[i].goWeapons[j].GetComponent<CWeapon>();
                // Each weapon copy is told once, at creation, whether it may hit other heroes.
                // Reading CoreSingleton.instance here also creates the default one-player match if
                // none exists yet.
                oWeapon.start(CoreSingleton.instance.matchConfiguration.canHurtAnotherHeroes());
                // All weapon copies of all four heroes share the single AudioSource added above,
                // which is the one pause stops.
                oWeapon.ShootAudioSource = ShootAudioSource;
            }

            heroWeapons[i].goShields = new GameObject[goShields.Length];
            for (int j = 0; j < goShields.Length; j++)
            {
                heroWeapons[i].goShields[j] = (GameObject)Instantiate(goShields[j]);
            }

            heroWeapons[i].goTriggers = new GameObject[goTriggers.Length];
            for (int j = 0; j < goTriggers.Length; j++)
            {
                heroWeapons[i].goTriggers[j] = (GameObject)Instantiate(goTriggers[j]);
            }
        }
	}
	
	public CWeapon getWeapon(int i)
	{
		// Returns the component from the inspector array, not one of a hero's instantiated copies.
		return goWeapons [i].GetComponent<CWeapon>();
	}

	public int getAmountOfWeaponsOfHero(int playerIndex)
	{
        return this.heroWeapons[playerIndex]
            .goWeapons
				.Length;
	}

	public CWeapon getHeroWeapon(int playerIndex, int weaponIndex)
	{
		return this.heroWeapons[playerIndex]
            .goWeapons[weaponIndex]
			.GetComponent<CWeapon>();
	}

    public int getAmountOfShieldsOfHero(int playerIndex)
    {
        return this.heroWeapons[playerIndex]
            .goShields
                .Length;
    }

    public CShield getHeroShield(int playerIndex, int shieldIndex)
    {
        return this.heroWeapons[playerIndex]
            .goShields[shieldIndex]
            .GetComponent<CShield>();
    }

    public int getAmountOfTriggersOfHero(int playerIndex)
    {
        return this.heroWeapons[playerIndex]
            .goTriggers
                .Length;
    }
	
	/// <summary>
	/// shieldIndex here selects an entry in the hero's goTriggers array.
	/// </summary>
	public CTrigger getHeroTrigger(int playerIndex, int shieldIndex)
	{
		return this.heroWeapons[playerIndex]
            .goTriggers[shieldIndex]
			.GetComponent<CTrigger>();
	}
    
    public void pause()
	{
        // Only the shared shooting sound is stopped; resume does not restart it.
        if (ShootAudioSource.isPlaying)
        {
            ShootAudioSource.Stop();
        }
		// These are static fields, so setting them once pauses every instance of each class that
		// checks its flag.
		Bullet.bPause=true;
        CBullet.bPause = true;
        CBlast.bPause = true;
        CBulletBone.bPause = true;
        CShield.bPause = true;
	}
	
	public void resume()
	{
		Bullet.bPause=false;
        CBullet.bPause = false;
        CBlast.bPause = false;
        CBulletBone.bPause = false;
        CShield.bPause = false;
	}
}
