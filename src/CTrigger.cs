/*
 * Runs a continuous area weapon (freezer, flamethrower or lightning wave) that sticks to its owner
 * hero's weapon transform. setOwner must be called before the trigger updates while active,
 * because Update dereferences HeroOwner. reset() loads a duration from the weapon manager entry
 * picked by type and activates the trigger. While active, Update counts that time down, aims, and
 * enables the collider, particles and sound only while the owner's controller is shooting, then
 * deactivates when time runs out. Enemies entering the collider receive a status effect chosen by
 * type.
 */
using UnityEngine;

public class CTrigger : MonoBehaviour
{

    public static bool bPause;

    public enum TRIGGER_STATE{
        ST_ACTIVE,
        ST_DESACTIVE
    }

    public enum TRIGGER_TYPE { 
        TYPE_FREEZER,
        TYPE_FLAMETHROWER,
        TYPE_LIGHTNINGWAVE,
        TYPE_MAX 
    };
	/// <summary>
	/// Chooses WeaponIndex in Awake, the sound in PlaySound and StopSound, and the status effect in
	/// OnTriggerEnter.
	/// </summary>
	public TRIGGER_TYPE type;

	/// <summary>
	/// Guards PlaySound and StopSound so that shooting on consecutive frames requests the sound
	/// only once.
	/// </summary>
	bool _bIsPlayingSound;

	public float timeBetweenDamage;
	public ParticleSystem TriggerParticles;
	public Collider TriggerCollider;

	public CParticleCollisionDetection partDetection;

	private Vector3[] _vPos;
	/// <summary>
	/// Remaining active time: it is filled by reset or setTime and decremented in Update, and going
	/// below zero deactivates the trigger.
	/// </summary>
	private float _fCurrentTime;

	private TRIGGER_STATE _state;
    private GameObject _goOwner;
    private CHero HeroOwner;

    /// <summary>
    /// Starts at timeBetweenDamage in Awake and counts down alongside _fCurrentTime while the timer
    /// is not paused.
    /// </summary>
    private float _nextDamage;

	private bool _bPause;
	private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
	private CInputManager _hInput;
	private CProfile _hProfile;
	private CWeaponManager _hWeaponManager;
	private CSoundManager _hSoundManager;
	/// <summary>
	/// While true, this freezes both countdowns and also blocks the shooting branch in Update, so
	/// the collider, particles and sound are turned off.
	/// </summary>
	private bool _pauseTimer = false;
	/// <summary>
	/// Index into the weapon manager's goWeapons array; it stays 0 for TYPE_MAX because the switch
	/// in Awake has no case for it.
	/// </summary>
	private int WeaponIndex = 0;

	public TRIGGER_STATE state()
	{
		return _state;
	}

    /// <summary>
    /// Sets _state directly instead of through setState, so the particle object is hidden
    /// explicitly below.
    /// </summary>
    void Awake()
    {
		_hSoundManager = CGameManager.instanceSoundManager();
		_hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
		_hEventEnemyReceiveDamage.bCriticalDamage = false;
		_hInput = CGameManager.instanceInputManager();
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_state = TRIGGER_STATE.ST_DESACTIVE;
		_nextDamage = timeBetweenDamage;

		// For example, TYPE_FLAMETHROWER sets index 12, so reset reads fDuration from the CWeapon
		// on goWeapons[12].
		switch (type) {
		case TRIGGER_TYPE.TYPE_FREEZER:
			WeaponIndex = 5;
			break;
		case TRIGGER_TYPE.TYPE_FLAMETHROWER:
			WeaponIndex = 12;
			break;
		case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
			WeaponIndex = 13;
			break;
		}
		_hWeaponManager = CGameManager.instanceWeaponManager();
		TriggerParticles.gameObject.SetActive(false);
		_pauseTimer = false;
    }

	/// <summary>
	/// Fetches the weapon manager lazily in case it was not yet available in Awake; if it is still
	/// null, the state and timer stay unchanged.
	/// </summary>
	public void reset() {
		if (_hWeaponManager == null)
		{
			_hWeaponManager = CGameManager.instanceWeaponManager();
		}
		if (_hWeaponManager != null)
		{
			_fCurrentTime = _hWeaponManager.goWeapons[this.WeaponIndex].GetComponent<CWeapon>().fDuration;
			// Refills the time even when the trigger is already active; setState only touches the
			// particles on an actual state change.
			setState(TRIGGER_STATE.ST_ACTIVE);
			_bPause = false;
		}
		else
		{
			Debug.Log("NO WEAPONMANAGER");
		}
	}

    /// <summary>
    /// Shares the hero with partDetection when one is assigned.
    /// </summary>
    public void setOwner(GameObject goOwner) {
        _goOwner = goOwner;
        HeroOwner = goOwner.GetComponent<CHero>();
        if (partDetection != null) {
            partDetection.HeroOwner = HeroOwner;
        }
    }

    /// <summary>
    /// Throws NullReferenceException if setOwner has not been called.
    /// </summary>
    public int GetTriggerOwnerID()
    {
        return HeroOwner.identifier;
    }

	// Update is called once per frame
	void Update () {
		// pause() halts everything here, including the countdown and following the owner.
		if (_bPause) return;
        if (_state == TRIGGER_STATE.ST_ACTIVE)
        {
			if (!_pauseTimer)
			{
				_fCurrentTime -= Globals.UnscaledDeltaTime;
				_nextDamage -= Globals.UnscaledDeltaTime;
			}
            // The rest of this frame's block still runs; from the next frame the inactive else
            // branch keeps the trigger stopped.
            if (_fCurrentTime < 0)
            {
				StopSound();
                setState(TRIGGER_STATE.ST_DESACTIVE);
                
            }

            // Re-anchors the trigger to the hero's weapon transform on every active frame.
            transform.position = HeroOwner.TransformWeapon.position;

            PlayerController _hPlayerController = _hInput.getPlayerController(HeroOwner.identifier);
            if (_hPlayerController.isShooting() && !_pauseTimer)
            {
              
                
                if (HeroOwner != null)                
                {
                    // Auto-aim applies only when autoshoot is on, a target exists, and the target
                    // lies within the autoshoot radius measured from the owner; otherwise the
                    // trigger uses the controller's shoot direction.
                    if (HeroOwner.getAutoshoot() && HeroOwner.getTarget() != null && Vector3.Distance(HeroOwner.getTarget().transform.position, _goOwner.transform.position) <= HeroOwner.getAutoshootRadius())
                    { 
                            
                        Vector3 direction = Vector3.zero;
                        direction = HeroOwner.getTarget().transform.position - this.gameObject.transform.position;
                        direction.Normalize();                                     
                        
                        // Atan2(z, x) measures from +X counterclockwise; negating it and adding 90
                        // gives yaw from +Z. For example, direction (0,0,1) gives 90, then
                        // -90+90=0, facing +Z, and direction (1,0,0) gives 0, then 90, facing +X.
                        _goOwner.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg * -1 + 90, 0);
                        this.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg * -1 + 90, 0);
                    }
                    else
                    {
                        _goOwner.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hPlayerController.getShootDirection().z, _hPlayerController.getShootDirection().x) * Mathf.Rad2Deg * -1 + 90, 0);
                        this.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hPlayerController.getShootDirection().z, _hPlayerController.getShootDirection().x) * Mathf.Rad2Deg * -1 + 90, 0);
                    }
                    
                }
                else
                {
                    _goOwner.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hPlayerController.getShootDirection().z, _hPlayerController.getShootDirection().x) * Mathf.Rad2Deg * -1 + 90, 0);
                    this.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hPlayerController.getShootDirection().z, _hPlayerController.getShootDirection().x) * Mathf.Rad2Deg * -1 + 90, 0);
                }

				// Play is called only if the particles are stopped, so they are not restarted
				// every frame, and PlaySound is guarded by its flag.
				TriggerCollider.enabled = true;                
				if (!TriggerParticles.isPlaying)
				{
					TriggerParticles.Play();
				}
				PlaySound();
            }
            else
            {
                // When not shooting, the countdown still runs unless the timer is paused.
                TriggerCollider.enabled = false;
				if (TriggerParticles.isPlaying)
					TriggerParticles.Stop();
				StopSound();
            }

            
        } 
        else
        {
			// Runs every inactive frame; both calls are no-ops once the sound flag is false and
			// the state is already inactive.
			StopSound();
            setState(TRIGGER_STATE.ST_DESACTIVE);
        }
    }

	public void setPauseTimer(bool paused){
		_pauseTimer = paused;
	}


    /// <summary>
    /// Components are checked in the order CEnemy, CEnemyGhostTreeNew, CEnemyGhost, and only the
    /// first one found gets an effect. CEnemy and CEnemyGhostTreeNew react only to the lightning
    /// wave, while CEnemyGhost reacts to all three types, each with the same 15.0f argument.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (_state == TRIGGER_STATE.ST_ACTIVE)
        {
            CEnemy enemy = c.GetComponent<CEnemy>();
            CEnemyGhostTreeNew pChicGhost = c.GetComponent<CEnemyGhostTreeNew>();
            CEnemyGhost pGhost = c.GetComponent<CEnemyGhost>();
            if (enemy != null)
            {
                if (type == TRIGGER_TYPE.TYPE_LIGHTNINGWAVE)
                {
                    enemy.addStatusEffect(HeroOwner.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE, 15.0f);
                }
            }
            else if (pChicGhost != null)
            {
                switch (type)
                {
                    case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
                        pChicGhost.addStatusEffect(HeroOwner.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE, 15.0f);
                        break;
                }

                
            }
            else if (pGhost != null)
            {
                Debug.Log("ghost detected");
                switch (type)
                {
                    case TRIGGER_TYPE.TYPE_FREEZER:
                        pGhost.addStatusEffect(HeroOwner.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, 15.0f);
                        break;
                    case TRIGGER_TYPE.TYPE_FLAMETHROWER:
                        pGhost.addStatusEffect(HeroOwner.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, 15.0f);
                        break;
					case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
                        pGhost.addStatusEffect(HeroOwner.identifier, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE, 15.0f);
                        break;
                }
            }
        }
	}

	/// <summary>
	/// Acts only on a real transition; deactivating stops and hides the particles and stops the
	/// sound.
	/// </summary>
	public void setState(TRIGGER_STATE state)
	{
        if (_state != state)
        {
            _state = state;
            switch (state)
            {

                case TRIGGER_STATE.ST_ACTIVE:
                    TriggerParticles.gameObject.SetActive(true);
                    break;
                case TRIGGER_STATE.ST_DESACTIVE:
				   stopTriggerParticles();
                    TriggerParticles.gameObject.SetActive(false);
					StopSound();
                    break;
            }
        }
	}

	public void pause()
	{
		_bPause = true;
	}

	public void resume()
	{
		_bPause = false;
	}
    /// <summary>
    /// Update overwrites the collider state on every active frame, so this lasts only until the
    /// next update.
    /// </summary>
    public void setActiveTrigger (bool bActive){
        TriggerCollider.enabled = bActive;
    }

	/// <summary>
	/// Returns the same value as state().
	/// </summary>
	public TRIGGER_STATE getState()
	{
		return _state;
	}

	public float getCurrentTime()
	{
		return _fCurrentTime;
	}

	/// <summary>
	/// Overrides the remaining time; any negative value deactivates the trigger on the next active
	/// update.
	/// </summary>
	public void setTime(float time)
	{
		_fCurrentTime = time;
	}
    public void stopTriggerParticles() {
        TriggerParticles.Stop();
    }

	/// <summary>
	/// Setting this from outside changes whether the next PlaySound or StopSound call does
	/// anything.
	/// </summary>
	public void setIsPlayingSound(bool b)
	{
		_bIsPlayingSound = b;
	}

	/// <summary>
	/// Requests the type's sound at the trigger position with the profile's sound volume; for
	/// TYPE_MAX no sound is played, but the flag is still set.
	/// </summary>
	private void PlaySound()
	{
		if (_hSoundManager == null)
		{
			return;
		}
		if (!_bIsPlayingSound)
		{
			switch(type)
			{
				case TRIGGER_TYPE.TYPE_FREEZER:
				_hSoundManager.playSound(CSoundManager.SOUND.SND_WEAPON_FREEZER, transform.position, _hProfile.getSoundVol(), true);
				break;
				case TRIGGER_TYPE.TYPE_FLAMETHROWER:
				_hSoundManager.playSound(CSoundManager.SOUND.SND_WEAPON_FLAME, transform.position, _hProfile.getSoundVol(), true);
				break;
				case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
				_hSoundManager.playSound(CSoundManager.SOUND.SND_WEAPON_LIGHTNINGWAVE, transform.position, _hProfile.getSoundVol(), true);
				break;
			}

			setIsPlayingSound(true);
		}
	}

	/// <summary>
	/// Stops the sound that matches the type only if the flag says one was requested, then clears
	/// the flag.
	/// </summary>
	private void StopSound()
	{
		if (_hSoundManager == null)
		{
			return;
		}

		if (_bIsPlayingSound)
		{
			switch(type)
			{
				case TRIGGER_TYPE.TYPE_FREEZER:
				_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_FREEZER);
				break;
				case TRIGGER_TYPE.TYPE_FLAMETHROWER:
				_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_FLAME);
				break;
				case TRIGGER_TYPE.TYPE_LIGHTNINGWAVE:
				_hSoundManager.stopSound(CSoundManager.SOUND.SND_WEAPON_LIGHTNINGWAVE);
				break;
			}
			setIsPlayingSound(false);
		}
	}
}
