/*
 * Holds a hero weapon's tuning values, turns them into a configured bullet template, and fires
 * bullets in pattern-specific directions by posting create-bullet events to the shared event
 * manager. start must run first. It fetches the bullet components, applies the profile's duration
 * doublers, computes damage with getBulletDmg, configures the bullet or bullets, and builds the
 * event objects that setOwner and every pattern method write into. Each frame, update counts down
 * the shot cooldown, the sound cooldown and the remaining weapon time. shoot checks the cooldown,
 * dispatches on the bullet type to one pattern method, plays the clip at most once per
 * fBetweenSoundTime and restarts the cooldown.
 */
using UnityEngine;

public class CWeapon : MonoBehaviour
{
	//Audio
	public AudioClip acWeapon;

    //configuration
    public int iDamage;
    /// <summary>
    /// Added once per level in getBulletDmg, so damage is iDamage + damagePlusLevel × level. The
    /// level comes from the hero or from the weapon, depending on the bullet type.
    /// </summary>
    public int damagePlusLevel;
    /// <summary>
    /// When true, update and shoot never touch the owner's flash object, so such a weapon needs no
    /// flash.
    /// </summary>
    public bool weaponOption;
    /// <summary>
    /// Computed once by getBulletDmg inside start and handed to every configured bullet through
    /// setConfig. Nothing in this class recomputes it afterwards.
    /// </summary>
    public int realDmg;
    /// <summary>
    /// Returned unchanged by getPriceBase.
    /// </summary>
    public int priceBase;
    /// <summary>
    /// Passed into the bullets' config only; this class does not use it for its own timing.
    /// </summary>
    public float fBetweenDamageTime;
    /// <summary>
    /// Cooldown that shoot writes into _fNextAttackTime after every accepted shot. update also
    /// compares against 60% of it to switch the flash off.
    /// </summary>
    public float fBetweenShootTime;
    /// <summary>
    /// Minimum gap between two plays of acWeapon. Shots fired inside the gap are silent but still
    /// spawn bullets.
    /// </summary>
    public float fBetweenSoundTime;
    public float fCriticalDamageMin;
    public float fCriticalDamageMax;
    public float fCriticalChance;
    public float fRage;
    /// <summary>
    /// Weapon lifetime in seconds. start may double it once, depending on the profile flags and the
    /// bullet type, and both start and reset copy it into _fCurrentTime.
    /// </summary>
    public float fDuration;
    public float fBulletDuration;
    public float fBulletSpeed;
    /// <summary>
    /// These pass-through flags go unchanged into the setConfig calls of both bullets.
    /// </summary>
    public bool bThroughHeroes;
    public bool bThroughEnemies;
    public bool bThroughBigDecorations;
    /// <summary>
    /// Overwritten by the argument of start, so the inspector value is replaced before the bullets
    /// are configured.
    /// </summary>
    public bool bHurtHeroes;

    //runtime current data
    float _fCurrentTime;
    /// <summary>
    /// Seconds until the next shot is allowed. update lowers it every frame and may drive it
    /// negative, and shoot refuses while it is above zero unless bOmitTime is set.
    /// </summary>
    float _fNextAttackTime;
    /// <summary>
    /// Counts down like _fNextAttackTime; the clip only plays once it is below zero.
    /// </summary>
    float _fNextSoundTime;
    /// <summary>
    /// Forwarded with fStatusEffectDuration into each bullet's config in start.
    /// </summary>
    public CStatusEfectManager.STATUS_EFFECT statusEffect;
    public float fStatusEffectDuration;
    /// <summary>
    /// Set only by setOwner; getBulletDmg and shoot20 read the owner through the bullet or this
    /// field.
    /// </summary>
    GameObject _goOwner;
    /// <summary>
    /// Main bullet prefab. Its CBullet type drives duration doubling, the damage formula, the
    /// update behaviour and the shoot dispatch.
    /// </summary>
    public GameObject goBullet;
    /// <summary>
    /// Optional second bullet. When present, start makes it the default bullet that the create
    /// event spawns, and shoot16 and shoot18 fire it alongside the main one.
    /// </summary>
    public GameObject goBullet_B;
    CBullet _hBullet;
    CBullet _hBullet_B;

    //used to save temporal data
    CEventCreateBullet _hEventCreateBullet;
    /// <summary>
    /// Reused for every shot. It always carries the main bullet and the latest position and
    /// direction passed to shoot.
    /// </summary>
    CEventShoot _hEventShoot;
    CEventManager _eventManager;
    CProfile _hProfile;

    /// <summary>
    /// Taken from the owner's CHero in setOwner. update and shoot dereference it unless
    /// weaponOption is true, so setOwner has to run before them for flashing weapons.
    /// </summary>
    GameObject _goFlash;

    /// <summary>
    /// Blocks shoot completely, even when the cooldown is bypassed with bOmitTime.
    /// </summary>
    bool _bNoShoot = false;

    /// <summary>
    /// Must run before setOwner, because setOwner uses _hBullet and _hEventCreateBullet, which are
    /// assigned here.
    /// </summary>
    public void start(bool bHurtHeroes)
    {
        //set values
        this.bHurtHeroes = bHurtHeroes;

        //get handles
        _eventManager = CGameManager.instanceEventManager();
        // goBullet must carry a CBullet component; the type checks below read it immediately.
        _hBullet = goBullet.GetComponent<CBullet>();
        if (goBullet_B!=null)
        {
            _hBullet_B = goBullet_B.GetComponent<CBullet>();
        }

        //init vars
        _fNextAttackTime = 0.0f;

        // The profile is found by object name each time start runs, and getBulletDmg depends on it
        // being assigned here first.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>() as CProfile;
        // Weapon-time doubling applies to every type outside the nine item-like types listed. For
        // example, a TYPE_SHOOT3 weapon with fDuration 10 lasts 20 seconds.
        if (_hProfile.getWeaponTimex2() == true)
        {
            if (_hBullet.type != CBullet.BULLET_TYPE.TYPE_BOMB
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_DYNAMITE
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_DYNAMITE2
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_ENERGY1
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_MEAT
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_OPTION1
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_OPTION2
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_OPTION3
               &&
               _hBullet.type != CBullet.BULLET_TYPE.TYPE_OPTION3B
               )
            {
                fDuration = fDuration * 2;
            }
        }
        // Item-time doubling applies to exactly the nine types excluded above. Because the two
        // lists match, at most one of the two flags can double a given weapon.
        if (_hProfile.getItemTimex2() == true)
        {
            if (_hBullet.type == CBullet.BULLET_TYPE.TYPE_BOMB
               ||
             _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_ENERGY1
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION1
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION2
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION3
               ||
               _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION3B
               )
            {
                fDuration = fDuration * 2;
            }
        }

        // The remaining time starts at the possibly doubled duration.
        _fCurrentTime = fDuration;
        // Runs after _hProfile is assigned, because every branch of getBulletDmg that reads the
        // profile needs it.
        realDmg = this.getBulletDmg();

        //prepare PoolManager for bullets
        _hEventCreateBullet = new CEventCreateBullet();

        //set bullets config
        _hBullet.setConfig(realDmg, fCriticalDamageMin, fCriticalDamageMax, fCriticalChance, fRage, fBulletDuration,
                           fBulletSpeed, bThroughHeroes, bThroughEnemies, bThroughBigDecorations, statusEffect,fStatusEffectDuration,
                           fBetweenDamageTime, bHurtHeroes, null,this);
        // The second bullet gets the same config as the main one, including the same damage.
        if (_hBullet_B != null)
        {
            _hBullet_B.setConfig(realDmg, fCriticalDamageMin, fCriticalDamageMax, fCriticalChance, fRage, fBulletDuration,
                           fBulletSpeed, bThroughHeroes, bThroughEnemies, bThroughBigDecorations, statusEffect, fStatusEffectDuration,
                           fBetweenDamageTime, bHurtHeroes, null,this);
            // With a second bullet present, plain create events spawn it rather than the main
            // bullet; only shoot16 and shoot18 switch between the two.
            _hEventCreateBullet.hBullet = _hBullet_B;
        }
        else
        {
            _hEventCreateBullet.hBullet = _hBullet;
        }

        _hEventCreateBullet.bCauseDamage = true;
        // Holds whatever _goOwner is at this point; setOwner later overwrites it with the real
        // owner.
        _hEventCreateBullet.heroOwner = _goOwner;

        //used to triger an event for Shooting
        _hEventShoot = new CEventShoot();
        // The shoot event always carries the main bullet, even when the second bullet is the one
        // being spawned.
        _hEventShoot.hBullet = _hBullet;
    }

	//Damage Design
	public int getBulletDmg()
	{
        MatchConfiguration _cMatchConfiguration = CoreSingleton.instance.matchConfiguration;

        // Bomb, meat, energy and both dynamite types ignore iDamage and damagePlusLevel; only the
        // profile doubler applies to them.
        if (_hBullet.type == CBullet.BULLET_TYPE.TYPE_BOMB ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_MEAT ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_ENERGY1 ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE ||
            _hBullet.type == CBullet.BULLET_TYPE.TYPE_DYNAMITE2)
        {
            if (_hProfile.getDmgx2() == true)
            {
                return _hBullet._iDamage * 2;
            }
            else
            {
                return _hBullet._iDamage;
            }
        }
        else
        {
            // Every remaining type needs the bullet to already have an owner; otherwise execution
            // falls through to the final return of 0.
            if (_hBullet._goOwner != null)
            {
                // SHOOT0 and the option types scale with the hero's level. The hero type is looked
                // up through the match configuration using the owning hero's identifier.
                if (_hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT0 ||
                   _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION1 ||
                    _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION2 ||
                    _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION3 ||
                    _hBullet.type == CBullet.BULLET_TYPE.TYPE_OPTION3B)
                {
                    if (_hProfile.getDmgx2() == true)
                    {
                        // For example, with iDamage 10, damagePlusLevel 2 and hero level 3, the
                        // damage is 10 + 2×3 = 16, or 32 with the doubler on.
                        return (iDamage + damagePlusLevel * _hProfile.getLevelHero(
                        (int)_cMatchConfiguration.getPlayerConfiguration(_hBullet._CHeroOwner.identifier).getType(), false)) * 2;
                    }
                    else
                    {
                        return iDamage + damagePlusLevel * _hProfile.getLevelHero(
                        (int)_cMatchConfiguration.getPlayerConfiguration(_hBullet._CHeroOwner.identifier).getType(), false);
                    }
                    
                }
                else
                {
                    // Every other shooting type scales with the profile's weapon level for the
                    // owning hero's type instead of the hero level.
                    if (_hProfile.getDmgx2() == true)
                    {
                        return (iDamage + damagePlusLevel * _hProfile.getWeaponLevel((int)_hBullet._CHeroOwner.getType()))*2;
                    }
                    else
                    {
                        return iDamage + damagePlusLevel * _hProfile.getWeaponLevel((int)_hBullet._CHeroOwner.getType());
                    }
                    
                }
            }
        }

        // Reached only when the bullet has no owner and the type is not item-like.
        return 0;
	}
    public int getPriceBase()
    {
        return (priceBase);
    }

    /// <summary>
    /// Also hands the owner to the main bullet and to the create event. It requires a CHero on
    /// goOwner, because the flash is read from that component.
    /// </summary>
    public void setOwner(GameObject goOwner)
    {
        _goOwner = goOwner;

        _goFlash = _goOwner.GetComponent<CHero>().goFlash as GameObject;

        _hBullet.setOwner(goOwner);
        _hEventCreateBullet.heroOwner = goOwner;
    }
    /// <summary>
    /// Restores full duration and clears both cooldowns, so the next shoot call is accepted at once
    /// and plays its sound.
    /// </summary>
    public void reset()
    {
        _fCurrentTime = fDuration;
        _fNextAttackTime = 0.0f;
        _fNextSoundTime = 0.0f;
    }

    /// <summary>
    /// Advances the timers by the unscaled frame time and returns the remaining weapon time. SHOOT0
    /// weapons always report 1 and never count down.
    /// </summary>
    public float update()
    {
        _fNextAttackTime -= Globals.UnscaledDeltaTime;
        _fNextSoundTime -= Globals.UnscaledDeltaTime;

        if (!weaponOption)
        {
            // Turns the flash off once 40% of the cooldown has passed. For example, with
            // fBetweenShootTime 0.5 a shot sets the timer to 0.5, and the flash goes off when it
            // drops below 0.3, about 0.2 seconds later.
            if (_fNextAttackTime < (fBetweenShootTime * 0.6f))
            {//turn off flash
                _goFlash.SetActive(false);
            }
        }

        // Returning before the countdown keeps a SHOOT0 weapon's _fCurrentTime fixed, so it never
        // reaches the particle-stop branch below.
        if (_hBullet.type == CBullet.BULLET_TYPE.TYPE_SHOOT0)
        {
            return 1;
        }

        _fCurrentTime -= Globals.UnscaledDeltaTime;

        // Once time has run out, this stops the weapon object's particles on every later update
        // call, not just the first one.
        if (_fCurrentTime <= 0.0f)
        {
            CUtil.stopParticles(this.gameObject, false);
        }

        return _fCurrentTime;
    }
    public float getWeaponTimeHud()
    {
        return (fDuration);
    }

    /// <summary>
    /// Returns false without side effects when the shot is refused. Otherwise it spawns the pattern
    /// for the bullet type, fires the shoot event and restarts the cooldown. bOmitTime skips only
    /// the cooldown check, not _bNoShoot.
    /// </summary>
    public bool shoot(Vector3 vPosition, Vector3 vDir, bool bOmitTime = false)
    {
        if ((!bOmitTime && _fNextAttackTime > 0.0f) || _bNoShoot == true)
        {
            return (false);
        }

        //turn on flash
        if (!weaponOption)
        {
            _goFlash.SetActive(true);
        }

        // The shoot event receives the caller's position and direction before any pattern method
        // changes the create event.
        _hEventShoot.vPosOwner = vPosition;
        _hEventShoot.vDirOwner = vDir;

        // Types without a case still light the flash, fire the shoot event, play sound and restart
        // the cooldown, but spawn no bullets.
        switch (_hBullet.type)
        {
            case CBullet.BULLET_TYPE.TYPE_SHOOT0:
                this.shoot0(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT1:
                this.shoot1(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT2:
                this.shoot2(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT3:
                this.shoot3(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT4:
                this.shoot4(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT5:
                this.shoot5(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT6:
                this.shoot6(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT7:
                this.shoot7(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT8:
                this.shoot8(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT9:
                this.shoot9(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT10:
                this.shoot10(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT11:
                this.shoot11(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT12:
                this.shoot12(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT13:
                this.shoot13(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT14:
                this.shoot14(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT15:
                this.shoot15(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT16:
                this.shoot16(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT17:
                this.shoot17(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT18:
                this.shoot18(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT19:
                this.shoot19(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_SHOOT20:
                this.shoot20(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_TREE:
                this.shootTree(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_BOMB:
                this.shootBomb(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_MEAT:
                this.shootMeat(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_ENERGY1:
                this.shootEnergy1(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_DYNAMITE:
                // Both dynamite types share one method and differ only in how many evenly spaced
                // sticks they throw: 2 or 4.
                this.shootDynamite(vPosition, vDir, 2);
                break;
            case CBullet.BULLET_TYPE.TYPE_DYNAMITE2:
                this.shootDynamite(vPosition, vDir, 4);
                break;
            case CBullet.BULLET_TYPE.TYPE_OPTION1:
                this.shootOption1(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_OPTION2:
                this.shootOption2(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_OPTION3:
                this.shootOption3(vPosition, vDir);
                break;
            case CBullet.BULLET_TYPE.TYPE_OPTION3B:
                this.shootOption3B(vPosition, vDir);
                break;
        }

        // The sound uses the profile's current volume at play time, and the sound cooldown
        // restarts only when the clip actually plays.
        if (_fNextSoundTime < 0.0f)
        {//play
            ShootAudioSource.volume = _hProfile.getSoundVol();
            ShootAudioSource.clip = this.acWeapon;
            ShootAudioSource.Play();

            _fNextSoundTime = fBetweenSoundTime;
        }
        // Sent after the bullets are requested, so it goes out even for types that spawn nothing.
        _eventManager.newEvent(_hEventShoot, true);

        // Restarting the cooldown last means a bOmitTime shot still blocks normal shots for a full
        // fBetweenShootTime.
        _fNextAttackTime = fBetweenShootTime;

        return (true);
    }

    /// <summary>
    /// Never assigned in this class. shoot dereferences it whenever the sound cooldown has expired,
    /// so another component must set it before the first shot.
    /// </summary>
    [System.NonSerialized]
    public AudioSource ShootAudioSource;

    //Shoot lógico
    void shoot0(Vector3 vPosition, Vector3 vDir)
    {
        // Single bullet along the given direction from the given position.
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;

        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Three-way spread: the given direction plus two unit directions rotated ±0.4 rad in the XZ
    /// plane. For example, with vDir (1,0,0) the heading is 0, so the side bullets fly toward about
    /// (0.921, 0, ±0.389). shoot2, shoot9 and shoot10 build the same pattern.
    /// </summary>
    void shoot1(Vector3 vPosition, Vector3 vDir)
    {
        //1st
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot2(Vector3 vPosition, Vector3 vDir)
    {
        //1st
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Six bullets: the three-way spread plus both perpendiculars and straight back, all flat in
    /// the XZ plane.
    /// </summary>
    void shoot3(Vector3 vPosition, Vector3 vDir)
    {
        //1st
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //left perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI / 2.0f), 0, Mathf.Sin(angle + Mathf.PI / 2.0f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - Mathf.PI / 2.0f), 0, Mathf.Sin(angle - Mathf.PI / 2.0f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI), 0, Mathf.Sin(angle + Mathf.PI));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Eight bullets evenly spaced every 45°, starting at the aim heading. The first is rebuilt
    /// from the heading, so it is unit length with y zero.
    /// </summary>
    void shoot4(Vector3 vPosition, Vector3 vDir)
    {
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vPosOwner = vPosition;

        //1st
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
        _eventManager.newEvent(_hEventCreateBullet);

        //1st half left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.25f), 0, Mathf.Sin(angle + Mathf.PI * 0.25f));
        _eventManager.newEvent(_hEventCreateBullet);

        //left perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f));
        _eventManager.newEvent(_hEventCreateBullet);

        //2nd half left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.75f), 0, Mathf.Sin(angle + Mathf.PI * 0.75f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI), 0, Mathf.Sin(angle + Mathf.PI));
        _eventManager.newEvent(_hEventCreateBullet);

        //1st half right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 1.25f), 0, Mathf.Sin(angle + Mathf.PI * 1.25f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 1.50f), 0, Mathf.Sin(angle + Mathf.PI * 1.50f));
        _eventManager.newEvent(_hEventCreateBullet);

        //2nd half right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 1.75f), 0, Mathf.Sin(angle + Mathf.PI * 1.75f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Single bullet; shoot6, shoot12, shoot13 and the option1, meat and energy methods fire the
    /// same way.
    /// </summary>
    void shoot5(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot6(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot7(Vector3 vPosition, Vector3 vDir)
    {
        // Two opposite bullets whose heading turns with the remaining weapon time at 6 rad per
        // second. As _fCurrentTime shrinks between shots, the pair sweeps around the owner.
        float angle = Mathf.Atan2(vDir.z, vDir.x) + _fCurrentTime * 6.0f;
        _hEventCreateBullet.vPosOwner = vPosition;

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
        _eventManager.newEvent(_hEventCreateBullet);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI), 0, Mathf.Sin(angle + Mathf.PI));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot8(Vector3 vPosition, Vector3 vDir)
    {//temporal Radio of detection

        float fDetectRadio = 30.0f;

        // Every collider within 30 units counts, including non-enemies; those are skipped by the
        // null check below.
        Collider[] hit = Physics.OverlapSphere(vPosition, fDetectRadio);

        for (int i = 0; i < hit.Length; i++)
        {
            CEnemy _hEnemy = hit[i].GetComponent<CEnemy>() as CEnemy;
            if (_hEnemy != null)
            {
                if (_hEnemy.isAlive())
                {
                    // Each living enemy overwrites the previous one, so the last one in the
                    // overlap result becomes the target. If none is found, goTarget keeps its
                    // earlier value.
                    _hBullet.goTarget = hit[i].gameObject;
                }
            }
        }

        // After targeting, the same three-way ±0.4 rad spread as shoot1 is fired.
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot9(Vector3 vPosition, Vector3 vDir)
    {
        //1st
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot10(Vector3 vPosition, Vector3 vDir)
    {
        //1st
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Nine bullets: the forward three-way spread, the same spread mirrored backward by negating
    /// each direction, and both perpendiculars.
    /// </summary>
    void shoot11(Vector3 vPosition, Vector3 vDir)
    {
        //1st
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //left
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet);

        //back left
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos(angle - 0.4f), 0, -Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back right
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos(angle + 0.4f), 0, -Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //left perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI / 2.0f), 0, Mathf.Sin(angle + Mathf.PI / 2.0f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - Mathf.PI / 2.0f), 0, Mathf.Sin(angle - Mathf.PI / 2.0f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot12(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot13(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Combines the nearest-sphere targeting of shoot8 with the nine-bullet pattern of shoot11.
    /// </summary>
    void shoot14(Vector3 vPosition, Vector3 vDir)
    {//temporal Radio of detection

        float fDetectRadio = 30.0f;

        Collider[] hit = Physics.OverlapSphere(vPosition, fDetectRadio);

        for (int i = 0; i < hit.Length; i++)
        {
            CEnemy _hEnemy = hit[i].GetComponent<CEnemy>() as CEnemy;
            if (_hEnemy != null)
            {
                if (_hEnemy.isAlive())
                {
                    _hBullet.goTarget = hit[i].gameObject;
                }
            }
        }

        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet);

        //back left
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos(angle - 0.4f), 0, -Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back right
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos(angle + 0.4f), 0, -Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        //left perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI / 2.0f), 0, Mathf.Sin(angle + Mathf.PI / 2.0f));
        _eventManager.newEvent(_hEventCreateBullet);

        //right perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - Mathf.PI / 2.0f), 0, Mathf.Sin(angle - Mathf.PI / 2.0f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shoot15(Vector3 vPosition, Vector3 vDir)
    {
        // Eight bullets at 45° steps, rotated by the remaining weapon time at 1.5 rad per second,
        // so the star turns slowly as the weapon runs down.
        float angle = Mathf.Atan2(vDir.z, vDir.x) + _fCurrentTime * 1.5f;
        _hEventCreateBullet.vPosOwner = vPosition;

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
        _eventManager.newEvent(_hEventCreateBullet);

        //perpendiculars 45
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 0.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 0.5f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 1.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 1.5f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI), 0, Mathf.Sin(angle + Mathf.PI));
        _eventManager.newEvent(_hEventCreateBullet);

        //perpendiculars 45
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 2.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 2.5f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 3.0f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 3.0f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 3.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 3.5f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Fires the main bullet and then, if present, the second bullet from the same spot. This
    /// leaves the create event pointing at the second bullet when it exists, or at the main one
    /// otherwise, which matches what start set.
    /// </summary>
    void shoot16(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vPosOwner = vPosition;
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.hBullet = _hBullet;
        _eventManager.newEvent(_hEventCreateBullet);

        if (_hBullet_B != null)
        {
            // The second bullet takes the main bullet's owner just before spawning, because
            // setOwner only updates the main one.
            _hBullet_B.setOwner(_hBullet._goOwner);
            _hEventCreateBullet.hBullet = _hBullet_B;
            _eventManager.newEvent(_hEventCreateBullet);
        }
    }
    /// <summary>
    /// Six bullets: the forward ±0.4 rad spread and its mirror pointing backward, without the
    /// perpendiculars of shoot11.
    /// </summary>
    void shoot17(Vector3 vPosition, Vector3 vDir)
    {
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vPosOwner = vPosition;

        _hEventCreateBullet.vDirOwner = vDir;
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle - 0.4f), 0, Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + 0.4f), 0, Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);

        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos(angle - 0.4f), 0, -Mathf.Sin(angle - 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(-Mathf.Cos(angle + 0.4f), 0, -Mathf.Sin(angle + 0.4f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Forward and backward shots, each fired with both bullets when the second exists, so two or
    /// four spawn requests in total.
    /// </summary>
    void shoot18(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vPosOwner = vPosition;
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.hBullet = _hBullet;
        _eventManager.newEvent(_hEventCreateBullet);
        if (_hBullet_B != null)
        {
            _hBullet_B.setOwner(_hBullet._goOwner);
            _hEventCreateBullet.hBullet = _hBullet_B;
            _eventManager.newEvent(_hEventCreateBullet);
        }

        _hEventCreateBullet.vDirOwner = -vDir;
        _hEventCreateBullet.hBullet = _hBullet;
        _eventManager.newEvent(_hEventCreateBullet);
        if (_hBullet_B != null)
        {
            _hEventCreateBullet.hBullet = _hBullet_B;
            _eventManager.newEvent(_hEventCreateBullet);
        }
    }
    /// <summary>
    /// Six bullets at 0°, 45°, 90°, 180°, 270° and 315° from the heading. The 135° and 225° slots
    /// used by shoot15 are left out.
    /// </summary>
    void shoot19(Vector3 vPosition, Vector3 vDir)
    {
        float angle = Mathf.Atan2(vDir.z, vDir.x);
        _hEventCreateBullet.vPosOwner = vPosition;

        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
        _eventManager.newEvent(_hEventCreateBullet);

        //perpendiculars 45
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 0.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 0.5f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f));
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI), 0, Mathf.Sin(angle + Mathf.PI));
        _eventManager.newEvent(_hEventCreateBullet);

        //perpendiculars 45
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 3.0f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 3.0f));
        _eventManager.newEvent(_hEventCreateBullet);
        _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(angle + Mathf.PI * 0.5f * 3.5f), 0, Mathf.Sin(angle + Mathf.PI * 0.5f * 3.5f));
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Three bullets in the same direction: one from vPosition, then one from each of the owner
    /// hero's left and right shotgun points. Without a CHero, all three start from vPosition.
    /// </summary>
    void shoot20(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vPosOwner = vPosition;
        _hEventCreateBullet.vDirOwner = vDir;
        _eventManager.newEvent(_hEventCreateBullet);
        if (_goOwner.GetComponent<CHero>() != null)
        {
            _hEventCreateBullet.vPosOwner = _goOwner.GetComponent<CHero>().shotgunLeft.transform.position;
        }
        _eventManager.newEvent(_hEventCreateBullet);
        if (_goOwner.GetComponent<CHero>() != null)
        {
            _hEventCreateBullet.vPosOwner = _goOwner.GetComponent<CHero>().shotgunRight.transform.position;
        }
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Single bullet along the given direction from the given position.
    /// </summary>
    void shootTree(Vector3 vPosition, Vector3 vDir)
    {
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Spawns one bullet along vDir from vPosition, the same as shootTree.
    /// </summary>
    void shootCard(Vector3 vPosition, Vector3 vDir)
    {
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootBone(Vector3 vPosition, Vector3 vDir)
    {
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootPlant(Vector3 vPosition, Vector3 vDir)
    {
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootFireball(Vector3 vPosition, Vector3 vDir)
    {
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootFireballBig(Vector3 vPosition, Vector3 vDir)
    {
        vPosition = new Vector3(vPosition.x, vPosition.y, vPosition.z);

        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;

        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// The bomb is launched opposite to the given direction.
    /// </summary>
    void shootBomb(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = -vDir;
        _hEventCreateBullet.vPosOwner = vPosition;

        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootMeat(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;

        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootEnergy1(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;

        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Spreads DynamiteCount sticks evenly around a full circle, starting from a heading computed
    /// with vDir.x shifted by 1.5.
    /// </summary>
    void shootDynamite(Vector3 vPosition, Vector3 vDir, int DynamiteCount)
    {
        // For example, vDir (0,0,1) gives atan2(1, 1.5) ≈ 0.588 rad as the starting heading.
        float angle = Mathf.Atan2(vDir.z, vDir.x + 1.5f);
        _hEventCreateBullet.vPosOwner = vPosition;

        for (int i = 0; i < DynamiteCount; i++)
        {
            // Each stick sits i/DynamiteCount of a turn past the start. With 4 sticks the offsets
            // are 0, 90°, 180° and 270°; with 2 they are 0 and 180°.
            float fDynaAngle = angle + Mathf.PI * 2 * (1.0f / DynamiteCount * (i + 0));
            _hEventCreateBullet.vDirOwner = new Vector3(Mathf.Cos(fDynaAngle), 0, Mathf.Sin(fDynaAngle));
            _eventManager.newEvent(_hEventCreateBullet);
        }
    }
    void shootOption1(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    /// <summary>
    /// Forward and backward bullets.
    /// </summary>
    void shootOption2(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootOption3(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet);

        //left perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(-vDir.z, vDir.y, vDir.x);
        _eventManager.newEvent(_hEventCreateBullet);
    }
    void shootOption3B(Vector3 vPosition, Vector3 vDir)
    {
        _hEventCreateBullet.vDirOwner = vDir;
        _hEventCreateBullet.vPosOwner = vPosition;
        _eventManager.newEvent(_hEventCreateBullet);

        //back
        _hEventCreateBullet.vDirOwner = -vDir;
        _eventManager.newEvent(_hEventCreateBullet);

        //left perpendicular
        _hEventCreateBullet.vDirOwner = new Vector3(vDir.z, vDir.y, -vDir.x);
        _eventManager.newEvent(_hEventCreateBullet);
    }

    //Utils
    public GameObject getBullet()
    {
        return (goBullet);
    }
    /// <summary>
    /// Type of the main bullet only, as an int, even when a second bullet exists.
    /// </summary>
    public int getBulletType()
    {
        return ((int)_hBullet.type);
    }
    /// <summary>
    /// True only once the cooldown is strictly below zero; it ignores _bNoShoot.
    /// </summary>
    public bool canShoot()
    {
        return (_fNextAttackTime < 0.0f);
    }
    public float getShootTime()
    {
        return (fBetweenShootTime);
    }
    /// <summary>
    /// Passing true blocks every shot until false is passed again.
    /// </summary>
    public void setNoShoot(bool shoot)
    {
        _bNoShoot = shoot;
    }
    public bool getNoShoot()
    {
        return (_bNoShoot);
    }
    /// <summary>
    /// Overrides the remaining time directly. It also shifts the rotating patterns of shoot7 and
    /// shoot15, which read _fCurrentTime.
    /// </summary>
    public void setCurrentTime(float time)
    {
        _fCurrentTime = time;
    }
}
