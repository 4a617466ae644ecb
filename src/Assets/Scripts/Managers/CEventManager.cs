/*
 * Turns gameplay events into their effects on heroes, enemies, the level, the player profile and
 * the HUD. Awake caches the level, enemy and hero managers from CGameManager and looks up the
 * scene's Profile and Hud objects, so newEvent depends on Awake having run first. newEvent
 * switches on the event's type tag and downcasts the event to the matching class. For an item
 * pickup it switches again on the item type to apply a status effect, weapon, shield, heal, time
 * change or area effect, then counts the pickup on the hero. Reward, crystal, bullet, blast and
 * status events are passed on to the profile, hero, level manager or target character, and the
 * three damage event types do nothing here.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Rewired;

public class CEventManager : MonoBehaviour {

    /// <summary>
    /// Manager references are resolved once in Awake through CGameManager and reused on every
    /// event.
    /// </summary>
    private CLevelManager _levelManager;

    private CEnemyManager _hEnemyManager;

    private CHeroManager _hHeroManager;

    /// <summary>
    /// Found by the object name "Profile"; newEvent reads its item-time-doubling flag on each item
    /// pickup.
    /// </summary>
    private CProfile goProfile;
    /// <summary>
    /// Found by the object name "Hud"; most pickup branches check it for null before showing a
    /// pickup message.
    /// </summary>
    private CHud _goHud;

    /// <summary>
    /// Raised with the item type on each item pickup, before the item switch, so subscribers hear
    /// of every item type, including types with no case below.
    /// </summary>
    public event Action<CItemManager.ITEM_TYPE> ItemPickedUp;

	/// <summary>
	/// GameObject.Find returns null when no active object has that name, and GetComponent on that
	/// null result throws, so the scene must contain active "Profile" and "Hud" objects when this
	/// component wakes.
	/// </summary>
	private void Awake(){
		_levelManager = CGameManager.instanceLevelManager ();
        _hEnemyManager = CGameManager.instanceEnemyManager();
        _hHeroManager = CGameManager.instanceHeroManager();
        goProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _goHud = GameObject.Find("Hud").GetComponent<CHud>();


    }

	/// <summary>
	/// The event's type tag picks the class it is cast to, so a tag that does not match the event's
	/// real class throws InvalidCastException. effectDuration defaults to 0, so timed pickup
	/// effects that use it last 0 seconds unless the caller passes a duration.
	/// </summary>
	public void newEvent(CEventVAMPIRE hEvent,bool bReplicable = true, float effectDuration = 0.0f){

		switch (hEvent.type) {
		case CEventManager.EVENT_TYPE.TYPE_PICKUP_ITEM:
			CEventPickupItem capturingEvent = (CEventPickupItem)(hEvent);
			CItem goItem = capturingEvent.goItem.GetComponent<CItem>();
			CHero hero = capturingEvent.goHero.GetComponent<CHero>();


            // The doubling only reaches branches that read effectDuration (grow, shrink, bullet
            // time, speed, options, dragon, runes, flute). For example, 8 becomes 16. Fixed
            // durations such as the 5 s drunk effect are not affected.
            if (goProfile.getItemTimex2())
            {
                effectDuration = effectDuration * 2;
            }

            if (ItemPickedUp != null)  

            {
                ItemPickedUp(goItem.getType());
            }

            switch(goItem.getType()){

                

			// The drunk effect uses a fixed 5 s, independent of effectDuration.
			case CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION:
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DRUNK, 5.0f);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

			// Both branches pass a fixed 30 s, so neither effectDuration nor the profile flag
			// changes this effect's length. The HUD message stays for 15 s instead of the usual 2
			// s.
			case CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION:
                    hero.setHeroRender(true);
                    if (goProfile.getItemTimex2())
                    {
                        hero.addStatusEffect(hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH, 30.0f);
                    }
                    else
                    {
                        hero.addStatusEffect(hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH, 30.0f);
                    }
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 15.0f, false);
				}
				hero.addItemPicked (1);
				break;

                // Grow, shrink, bullet time and speed follow the same pattern: make the hero
                // visible, add the status effect for effectDuration (already doubled if the
                // profile flag is set), show the pickup message and count one item.
                case CItemManager.ITEM_TYPE.TYPE_GROW_UP:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

                case CItemManager.ITEM_TYPE.TYPE_GROW_DOWN:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

                case CItemManager.ITEM_TYPE.TYPE_BULLETTIME:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BULLETTIME, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

                // A fifth of max life, truncated toward zero: a max life of 103 heals 20.
                case CItemManager.ITEM_TYPE.TYPE_HEART:
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addLife ((int)(hero.getMaxLife () / 5));
				hero.addItemPicked (1);
				break;
			
			case CItemManager.ITEM_TYPE.TYPE_HEART2:
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				// Passes the whole max life to addLife; any cap on the result is left to addLife.
				hero.addLife (hero.getMaxLife ());
				hero.addItemPicked (1);
				break;

                case CItemManager.ITEM_TYPE.TYPE_SPEED_BOOTS:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SPEED, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

			case CItemManager.ITEM_TYPE.TYPE_SKELETON:
				// The negative factor makes addLife take life away. With a max life of 100, -12.5
				// truncates toward zero to -12.
				hero.addLife ((int)(hero.getMaxLife () * -0.125f));
                if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

			// Each numbered weapon sets the primary bullet type and records the pickup, both on
			// the hero and in Achievements under its number (1 to 20). Weapons 5, 12 and 13 attach
			// a freezer, flamethrower or lightning-wave trigger; the rest clear any trigger.
			// Numbered weapons show no pickup message, and only 1, 9 and 12 refresh the ammo
			// label.
			case CItemManager.ITEM_TYPE.TYPE_SHOOT1:
				hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT1);
				hero.deactivateTrigger ();
				hero.addWeaponPicked (1);
				Achievements.AddWeaponsUsed (1);
				_goHud.refreshAmmoLabel (false, null);
				break;

			case CItemManager.ITEM_TYPE.TYPE_SHOOT2:
				hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT2);
				hero.deactivateTrigger ();
				hero.addWeaponPicked (1);
				Achievements.AddWeaponsUsed (2);
				break;

			case CItemManager.ITEM_TYPE.TYPE_SHOOT3:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT3);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (3);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT4:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT4);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (4);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT5:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT5);
					hero.setTrigger (CTrigger.TRIGGER_TYPE.TYPE_FREEZER);
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (5);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT6:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT6);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (6);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT7:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT7);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (7);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT8:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT8);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (8);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT9:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT9);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (9);
					_goHud.refreshAmmoLabel (false, null);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT10:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT10);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (10);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT11:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT11);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (11);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT12:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT12);
					hero.setTrigger (CTrigger.TRIGGER_TYPE.TYPE_FLAMETHROWER);
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (12);
					_goHud.refreshAmmoLabel (false, null);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT13:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT13);
					hero.setTrigger (CTrigger.TRIGGER_TYPE.TYPE_LIGHTNINGWAVE);
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (13);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT14:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT14);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (14);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT15:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT15);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (15);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT16:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT16);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (16);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT17:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT17);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (17);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT18:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT18);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (18);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT19:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT19);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (19);
					break;
			case CItemManager.ITEM_TYPE.TYPE_SHOOT20:
					hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_SHOOT20);
					hero.deactivateTrigger ();
					hero.addWeaponPicked (1);
					Achievements.AddWeaponsUsed (20);
					break;
			// Sets the primary weapon but leaves the hero's current trigger unchanged and reports
			// nothing to Achievements.
			case CItemManager.ITEM_TYPE.TYPE_TREE:
				hero.setPrimaryWeapon (CBullet.BULLET_TYPE.TYPE_TREE);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addWeaponPicked (1);
				break;
			// Bomb, meat, energy and both dynamite pickups replace the secondary weapon, not the
			// primary one, and count as weapon pickups.
			case CItemManager.ITEM_TYPE.TYPE_BOMB:
				hero.setSecundaryWeapon (CBullet.BULLET_TYPE.TYPE_BOMB);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addWeaponPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_MEAT:
				hero.setSecundaryWeapon (CBullet.BULLET_TYPE.TYPE_MEAT);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addWeaponPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
				hero.setSecundaryWeapon (CBullet.BULLET_TYPE.TYPE_ENERGY1);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addWeaponPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
				hero.setSecundaryWeapon (CBullet.BULLET_TYPE.TYPE_DYNAMITE);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addWeaponPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
				hero.setSecundaryWeapon (CBullet.BULLET_TYPE.TYPE_DYNAMITE2);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addWeaponPicked (1);
				break;

		// Option 1 and demon pickups share this branch and both apply STATUS_OPTION1.
		case CItemManager.ITEM_TYPE.TYPE_OPTION1:
		case CItemManager.ITEM_TYPE.TYPE_DEMON:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION1, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_OPTION2:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION2, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_OPTION3:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION3, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON:
				hero.setHeroRender (true);
				hero.addStatusEffect (hero.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_SACREDDRAGON, effectDuration);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;

			// Shields replace the hero's current shield and are counted separately from items and
			// weapons.
			case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
				hero.setShield (CShield.SHIELD_TYPE.TYPE_SHIELD1);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addShieldPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_SHIELD2:
				hero.setShield (CShield.SHIELD_TYPE.TYPE_SHIELD2);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addShieldPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_SHIELD3:
				hero.setShield (CShield.SHIELD_TYPE.TYPE_SHIELD3);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addShieldPicked (1);
				break;

                // Runes affect every enemy for effectDuration truncated to an int (2.7 becomes 2)
                // and pass a factor to CauseDamageToAllEnemyHeroes: 1.0 for fire and 0.4 for ice.
                case CItemManager.ITEM_TYPE.TYPE_RUNE_FIRE:
				_hEnemyManager.effectAllEnemies (capturingEvent.goHero, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, (int)effectDuration);
				_hHeroManager.CauseDamageToAllEnemyHeroes (hero, 1.0f);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_RUNE_ICE:
				_hEnemyManager.effectAllEnemies (capturingEvent.goHero, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, (int)effectDuration);
				_hHeroManager.CauseDamageToAllEnemyHeroes (hero, 0.4f);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			// Adds 20 seconds to the match clock.
			case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
				_levelManager.addMatchTime (20.0f);
				_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			// The item's isBad flag decides the sign: a bad hourglass removes 20 seconds and a
			// good one adds 20. The HUD is told which, so it can show the two differently.
			case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
				hero.addItemPicked (1);
				if (goItem.isBad ()) {
					Debug.Log ("item is bad");
					_levelManager.addMatchTime (-20.0f);
					if (_goHud != null) {
						_goHud.showPickUpItem (goItem.getType (), false, 2.0f, goItem.isBad());
					}
				} else {
					_levelManager.addMatchTime (20.0f);
					if (_goHud != null) {
						_goHud.showPickUpItem (goItem.getType (), false, 2.0f, goItem.isBad());
					}
				}
				hero.addItemPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_THUNDER:
				// StartCoroutine runs waitForThunder up to its first yield right away, so enemy
				// respawning is already off when killAllEnemies runs on the next line.
				StartCoroutine (waitForThunder ());
				_hEnemyManager.killAllEnemies (capturingEvent.goHero);
				_hHeroManager.CauseDamageToAllEnemyHeroes (hero, 0.0f);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			case CItemManager.ITEM_TYPE.TYPE_FLUTE:
				// effectDuration is truncated to an int and passed to the manager along with the
				// hero that picked up the flute; the enemy heroes are hit with a factor of 1.4.
				_hEnemyManager.killAllEnemiesAndDropCrystals (capturingEvent.goHero, (int)effectDuration);
				_hHeroManager.CauseDamageToAllEnemyHeroes (hero, 1.4f);
				if (_goHud != null) {
					_goHud.showPickUpItem (goItem.getType (), false, 2.0f, false);
				}
				hero.addItemPicked (1);
				break;
			}
			// Ends the item-pickup case. Item types with no case above still raise ItemPickedUp
			// but apply no effect.
			break;

		case CEventManager.EVENT_TYPE.TYPE_PICKUP_REWARD:
			CEventPickupReward capturingEvent2 = (CEventPickupReward)(hEvent);
			CReward goReward = capturingEvent2.goReward.GetComponent<CReward>();
			// Entry 0 of the reward configuration is read for coins and entry 1 for ammo, so the
			// array needs at least two entries.
			CLevelManager.STRREWARDCONFIG[] rewardConf = _levelManager.getRewardConf ();
            int iAmout = 0;
			switch (goReward.getType())
			{
			case CItemManager.REWARD_TYPE.TYPE_COIN:
				if (_goHud != null) {
					_goHud.showPickUpreward (goReward.getType (), false, 2.0f);
				}

				// The integer Random.Range excludes its upper bound, so adding 1 makes the
				// configured maximum reachable. With a minimum of 5 and a maximum of 10, the
				// result is 5 to 10 inclusive.
				iAmout = UnityEngine.Random.Range (rewardConf[0].fMinValue, ( rewardConf[0].fMaxValue + 1));
				// Coins go through CProfile's static addCoins, not through the goProfile instance,
				// and the label then refreshes at the hero's position.
				CProfile.addCoins (iAmout);
				_goHud.refreshCoinsLabel (true, capturingEvent2.goHero.transform);
				break;
			case CItemManager.REWARD_TYPE.TYPE_AMMO:
				if (_goHud != null) {
					_goHud.showPickUpreward (goReward.getType (), false, 2.0f);
				}
				iAmout = UnityEngine.Random.Range (rewardConf[1].fMinValue, ( rewardConf[1].fMaxValue + 1));
				_goHud.refreshAmmoLabel (true, capturingEvent2.goHero.transform);
				break;
			}
			break;

            // Each crystal adds exactly one to the hero's count, then shows the crystal HUD at the
            // hero's transform.
            case CEventManager.EVENT_TYPE.TYPE_PICKUP_CRYSTAL:
                CEventPickupCrystal capturingEvent3 = (CEventPickupCrystal)hEvent;
                CHero goHero = capturingEvent3.goHero.GetComponent<CHero>();
                goHero.addCrystalPicked(1, true);
                goHero.ShowCrystalPickedHUD(goHero.transform);
                break;

            // Damage events are accepted here without any effect.
            case CEventManager.EVENT_TYPE.TYPE_HERO_RECEIVE_DAMAGE:
            case CEventManager.EVENT_TYPE.TYPE_ENEMY_RECEIVE_DAMAGE:
            case CEventManager.EVENT_TYPE.TYPE_DECORATION_RECEIVE_DAMAGE:
                break;

            case CEventManager.EVENT_TYPE.TYPE_CREATE_BULLET:
                CEventCreateBullet bulletEvent = (CEventCreateBullet)hEvent;
                // The owner is set on the bullet before the level manager receives it, so
                // addBullet already sees the bullet's owner.
                bulletEvent.hBullet.setOwner(bulletEvent.heroOwner);
                _levelManager.addBullet(bulletEvent.hBullet, bulletEvent.bCauseDamage, bulletEvent.vDirOwner, bulletEvent.vPosOwner, bulletEvent.heroOwner);
                break;

            case CEventManager.EVENT_TYPE.TYPE_BLAST:
                CEventBlast blastEvent = (CEventBlast)hEvent;
                // Every blast field is forwarded unchanged; this manager adds no logic of its own.
                _levelManager.addBlast(blastEvent.blastType, blastEvent.goOwner, blastEvent.vPos, blastEvent.vDir, blastEvent.iDamage, blastEvent.fDamageRadius, blastEvent.fDuration, blastEvent.fCriticalDamageMin, blastEvent.fCriticalDamageMax, blastEvent.fCriticalChance, blastEvent.bCauseDamage);
                break;

            case CEventManager.EVENT_TYPE.TYPE_STATUS_EFFECT:
                CEventStatusEffect statusEvent = (CEventStatusEffect)hEvent;
                // Unity objects convert to false when missing, so a target without a CCharacter
                // component is ignored. The effect is added with source identifier 0.
                CCharacter target = statusEvent.goTarget.GetComponent<CCharacter>();
                if (target)
                {
                    target.addStatusEffect(0, statusEvent.statusEffect, statusEvent.fDuration);
                }
                break;

		}
	}


    /// <summary>
    /// Blocks enemy respawning for 3 seconds of scaled game time. Respawning is turned back on only
    /// if the level is still in STATE_GAME, so if the state has changed by then, respawning stays
    /// off.
    /// </summary>
    public IEnumerator waitForThunder() 
   {
       _levelManager._setCanRespawnEnemies(false);
       yield return new WaitForSeconds(3f);
        if (_levelManager.getState() == CLevelManager.STATES.STATE_GAME)
        {
            _levelManager._setCanRespawnEnemies(true);
        }
        yield return new WaitForSeconds(0.0f);
   }

    /// <summary>
    /// Type tag read by newEvent. TYPE_SHOOT, TYPE_SPAWN_HERO and TYPE_MAX have no case there, so
    /// events carrying them are ignored.
    /// </summary>
    public enum EVENT_TYPE
    {
        TYPE_PICKUP_ITEM,
        TYPE_PICKUP_REWARD,
        TYPE_PICKUP_CRYSTAL,
        TYPE_HERO_RECEIVE_DAMAGE,
        TYPE_ENEMY_RECEIVE_DAMAGE,
        TYPE_DECORATION_RECEIVE_DAMAGE,
        TYPE_SHOOT,
        TYPE_CREATE_BULLET,
        TYPE_SPAWN_HERO,
        TYPE_STATUS_EFFECT,
        TYPE_BLAST,
        TYPE_MAX
    };
}
