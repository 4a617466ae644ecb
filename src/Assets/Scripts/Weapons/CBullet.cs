/*
 * Drives one pooled projectile from firing to removal. spawn copies the owner, type and tuning
 * from a template bullet, places and turns the object, and activates it. Update then moves it each
 * frame by unscaled time, following a per-type pattern, until it passes its range from the origin
 * or its duration runs out. Trigger contacts go to _testCollision, which applies weapon damage and
 * critical rolls, sends damage and status events, and decides whether the bullet stops. Stopping
 * goes through setState, which may send a blast event and always ends by deactivating the object
 * for reuse. A shared static flag pauses and resumes every bullet together.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CBullet : MonoBehaviour
{
	public enum BULLET_TYPE
	{
		TYPE_SHOOT0		= 0,
		TYPE_SHOOT1		= 1,
		TYPE_SHOOT2		= 2,
		TYPE_SHOOT3		= 3,
		TYPE_SHOOT4		= 4,
		TYPE_SHOOT5		= 5,
		TYPE_SHOOT6		= 6,
		TYPE_SHOOT7		= 7,
		TYPE_SHOOT8		= 8,
		TYPE_SHOOT9		= 9,
		TYPE_SHOOT10	= 10,
		TYPE_SHOOT11	= 11,
		TYPE_SHOOT12	= 12,
		TYPE_SHOOT13	= 13,
		TYPE_SHOOT14	= 14,
		TYPE_SHOOT15	= 15,
		TYPE_SHOOT16	= 16,
		TYPE_SHOOT17	= 17,
		TYPE_SHOOT18	= 18,
		TYPE_SHOOT19	= 19,
		TYPE_SHOOT20	= 20,
		TYPE_BOMB		= 21,
		TYPE_MEAT		= 22,
		TYPE_ENERGY1	= 23,
		TYPE_DYNAMITE	= 24,
		TYPE_DYNAMITE2	= 25,
		TYPE_OPTION1	= 26,
		TYPE_TREE		= 27,
		TYPE_CARD		= 28,
		TYPE_BONE		= 29,
		TYPE_PLANT		= 30,
		TYPE_FIREBALL	= 31,
		TYPE_FIREBALL_BIG = 32,
		TYPE_BIGBONE	= 33,
		TYPE_MUTANT_SPIDER = 34,
		TYPE_ROCK		= 35,
		TYPE_SHOOT16B	= 36,
		TYPE_SHOOT18B	= 37,
		TYPE_OPTION2	= 38,
		TYPE_OPTION3	= 39,
		TYPE_OPTION3B	= 40,
		/// <summary>
		/// Equals the count of the entries above it, which run from 0 to 40.
		/// </summary>
		TYPE_MAX		= 41
	}

	/// <summary>
	/// ST_EXPLODE is only passed through: setState moves straight on to ST_NULL, so getState never
	/// reports it once setState returns.
	/// </summary>
	public enum BULLET_STATE
	{
		ST_NULL,
		ST_MOVE,
		ST_EXPLODE
	}

	public bool debugger				= false;
	/// <summary>
	/// Shared by every bullet; each instance compares it with its own _bPause in Update, so a
	/// change is handled once per bullet.
	/// </summary>
	public static bool bPause;
	public BULLET_TYPE type				= BULLET_TYPE.TYPE_SHOOT0;
	private BULLET_STATE _state			= BULLET_STATE.ST_NULL;
	/// <summary>
	/// Used both as the furthest distance the bullet may travel from _vOrigen and as the blast
	/// radius for bomb and dynamite types.
	/// </summary>
	public float _fRage;
	/// <summary>
	/// Remaining lifetime, counted down in Update; below zero the bullet explodes.
	/// </summary>
	public float _fDuration;
	/// <summary>
	/// Time since spawn or since the last hit, used as the phase of the wobble and spin patterns.
	/// </summary>
	public float _fCurrentTime;
	public int _iDamage;
	public float _fCriticalDamageMin;
	public float _fCriticalDamageMax;
	public float _fCriticalChance;
	public bool _bCauseDamage;
	public bool _bThroughHeroes;
	public bool _bThroughEnemies;
	public bool _bThroughBigDecorations;
	public Vector3 _vOrigen;
	public Vector3 _vDir;
	public float _fSpeed;
	public float _fStatusEffectDuration;
	public CStatusEfectManager.STATUS_EFFECT _statusEffect;
	public float _fBetweenDamageTime;
	/// <summary>
	/// Set by _testCollision on any hit it handles, even one with no damage; Update reads it next
	/// frame to reset _fCurrentTime.
	/// </summary>
	public bool _bCausedDamage;
	public bool _bHurtHeroes;
	public AudioClip ExplosionAC;

	private bool _bPause;
	[System.NonSerialized]public GameObject goTarget;
	private CEventHeroReceiveDamage _hEventHeroReceiveDamage;
	private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
	private CEventDecorationReceiveDamage _hEventDecorationReceiveDamage;
	private CEventStatusEffect _hEventStatusEffect;
	private CEventBlast _hEventBlast;
	private CEventManager _eventManager;
	private CSoundManager _soundManager;
	private CProfile _hProfile;
	/// <summary>
	/// Filled by setConfig, then replaced by _weapon.getBulletDmg() on each hit, so blast events
	/// carry the latest value read.
	/// </summary>
	[System.NonSerialized]public int Damage;
	[System.NonSerialized]public CWeapon _weapon;
	[System.NonSerialized]public GameObject _goOwner;
	[System.NonSerialized]public CHero _CHeroOwner;

	void Awake()
	{
		// Services are looked up once here and reused for every spawn of this pooled object.
		_soundManager = CGameManager.instanceSoundManager();
		_hProfile = CProfile.Instance;
		_eventManager = CGameManager.instanceEventManager();

		// eventos
		_hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		_hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
		_hEventDecorationReceiveDamage = new CEventDecorationReceiveDamage();
		_hEventStatusEffect = new CEventStatusEffect();
		_hEventBlast		= new CEventBlast();

		// Status effects sent by this bullet always name this bullet's object as their originator.
		_hEventStatusEffect.goOriginator = gameObject;
	}
//---------------------------------------------------------------------------------------------------------------------
	public void spawn(CBullet hBullet, bool bCauseDamage, Vector3 vOrigen, Vector3 vDir)
	{
		// Setting ST_MOVE activates the object before the fields below are filled in.
		setState(CBullet.BULLET_STATE.ST_MOVE);

		_bCauseDamage	= bCauseDamage;
		type			= hBullet.type;
		transform.position	= vOrigen;
		// Turns the bullet so its local x axis points along vDir; for vDir (0,0,1), a is π/2 and
		// the yaw is -90 degrees.
		float a = Mathf.Atan2(vDir.z, vDir.x);
		transform.rotation	= Quaternion.Euler(0, a * -57.29578f, 0);
		transform.Rotate(new Vector3(0, a, 0), Space.World);


		_vOrigen		= vOrigen;
		_vDir			= vDir;
		_fCurrentTime	= 0;
		// The owner comes from the template, so the template must carry a non-null _goOwner.
		setOwner(hBullet._goOwner);

		_hEventHeroReceiveDamage.goOwner = _goOwner;
		_hEventEnemyReceiveDamage.goHero = _goOwner;
		_hEventDecorationReceiveDamage.goHero = _goOwner;
		// Decoration events always report no critical, since decoration hits never roll one.
		_hEventDecorationReceiveDamage.bCriticalDamage = false;

		_bPause			= false;

		gameObject.SetActive(true);

		// Runs after activation, so a template with a short duration still starts counting from
		// its own value on the next Update.
		setConfig(hBullet);

		CUtil.playParticles(gameObject, gameObject.transform.position);
	}

	// 	- goOwner: Characther that fire the bullet
	public void setOwner(GameObject goOwner)
	{
		_goOwner = goOwner;
		// Stays null when the owner has no CHero, which turns off the kill counting in
		// _testCollision.
		_CHeroOwner = goOwner.GetComponent<CHero>();
	}

//---------------------------------------------------------------------------------------------------------------------
	void Update()
	{
		// Reacts only to a change of the shared flag, so particles are paused or resumed once per
		// switch.
		if (bPause != _bPause)
		{ 
			if (bPause) _pause();
			else		_resume();
		}

		if (_bPause)
		{
			return;
		}
	
		_fDuration 		-= Globals.UnscaledDeltaTime;
		_fCurrentTime	+= Globals.UnscaledDeltaTime;

		if (_bCausedDamage)
		{
			// A hit restarts the phase, so wobble and spin start over after each contact.
			_fCurrentTime = 0;
			_bCausedDamage = false;
		}

		// Both checks run every frame; for example with _fRage 10 and _fDuration 3, the bullet
		// goes at 10 units from its origin or after 3 seconds, whichever comes first.
		if (Vector3.Distance(transform.position, _vOrigen) > _fRage || _fDuration < 0)
		{
			// This deactivates the object, but the movement switch below still runs for the
			// current frame.
			setState(BULLET_STATE.ST_EXPLODE);
		}

		switch (type)
		{
			// These types are not moved by this method.
			case BULLET_TYPE.TYPE_SHOOT16:
				break;
			
			// Wobbles on x and z by cos and sin of 7 times the phase, scaled by _fSpeed, while
			// always moving forward at 7 units per second; at phase 0, x gets the full wobble and
			// z gets none.
			case BULLET_TYPE.TYPE_SHOOT1:
				Vector3 posS1 = new Vector3();
				posS1.x = transform.position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime * 7);
				posS1.y = transform.position.y;
				posS1.z = transform.position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7);
				posS1.x += _vDir.x * 7 * Globals.UnscaledDeltaTime;
				posS1.z += _vDir.z * 7 * Globals.UnscaledDeltaTime;
				transform.position = posS1;
				break;
			
			case BULLET_TYPE.TYPE_SHOOT7:
				transform.position = new Vector3(transform.position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime,
												transform.position.y,
												transform.position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime);
				break;
				
			case BULLET_TYPE.TYPE_SHOOT8:
			case BULLET_TYPE.TYPE_SHOOT14:
				break;
			
			// Same pattern as TYPE_SHOOT1 but the wobble ignores _fSpeed and the steady forward
			// speed is 20 units per second.
			case BULLET_TYPE.TYPE_SHOOT15:
				Vector3 posS15 = new Vector3();
				posS15.x = transform.position.x + _vDir.x * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime * 7);
				posS15.y = transform.position.y;
				posS15.z = transform.position.z + _vDir.z * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7);
				posS15.x += _vDir.x * 20 * Globals.UnscaledDeltaTime;
				posS15.z += _vDir.z * 20 * Globals.UnscaledDeltaTime;
				transform.position = posS15;
				break;
			
			case BULLET_TYPE.TYPE_TREE:
				break;
			
			case BULLET_TYPE.TYPE_MEAT:
				break;
			
			case BULLET_TYPE.TYPE_BOMB:
				break;
			
			case BULLET_TYPE.TYPE_ENERGY1:
				break;
			
			case BULLET_TYPE.TYPE_DYNAMITE:
				break;

			case BULLET_TYPE.TYPE_DYNAMITE2:
				break;

			case BULLET_TYPE.TYPE_OPTION1:
				break;
			
			case BULLET_TYPE.TYPE_BIGBONE:
				transform.position = new Vector3(transform.position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime,
												transform.position.y,
												transform.position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime);
				// Spins at 2 radians per second, about 114.6 degrees, and snaps back to zero yaw
				// when a hit resets the phase.
				transform.rotation = Quaternion.Euler(0, _fCurrentTime * 2 * Mathf.Rad2Deg, 0);
				break;
			
			default:
				// Straight line on the xz plane at _fSpeed units per second along vDir; height
				// never changes.
				transform.position = new Vector3(transform.position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime,
												transform.position.y,
												transform.position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime);
				break;
		}
	}

//---------------------------------------------------------------------------------------------------------------------
	void	OnTriggerEnter(Collider collider1)
	{
		// bomb
		if ((_state != BULLET_STATE.ST_MOVE) ||
			type == BULLET_TYPE.TYPE_MEAT ||
			type == BULLET_TYPE.TYPE_DYNAMITE ||
			type == BULLET_TYPE.TYPE_DYNAMITE2 ||
			type == BULLET_TYPE.TYPE_BOMB ||
			type == BULLET_TYPE.TYPE_OPTION1) return;

		_testCollision(collider1);
	}

//---------------------------------------------------------------------------------------------------------------------
	void _testCollision(Collider collider1)
	{
		// Colliders without an IDamageable match none of the branches below and are ignored; the
		// first matching branch wins.
		IDamageable enemy = collider1.GetComponent<IDamageable>();
		
		// enemies
		if (enemy is CEnemy)
		{
			_hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;
		
			// if cause damage
			if (_bCauseDamage)
			{			
				// cause damage
				Damage = _weapon.getBulletDmg();
                int finalDamage = Damage;

                // log
                if (debugger) Debug.Log("damage " + finalDamage);

				// critic damage
				if (UnityEngine.Random.Range(0f, 1f) < _fCriticalChance)
                {
					// The bonus is Damage times a random factor, cut to an int; with Damage 20 and
					// a factor of 0.5 the result is 20 + 10 = 30.
					finalDamage = finalDamage + (int)((float)Damage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
					_hEventEnemyReceiveDamage.bCriticalDamage = true;
				}
				else _hEventEnemyReceiveDamage.bCriticalDamage = false;

				CEnemy enemyOwner = (CEnemy)enemy;
				// A true result counts as a kill; only then is the kill recorded, and only when
				// the owner is a hero.
				if (enemy.CauseDamage(finalDamage, _CHeroOwner))
				{
                    // log
                    if (debugger) Debug.Log("damage " + finalDamage);

                    // extra data
                    if (_CHeroOwner)
					{
						CGameManager.instanceHeroManager().addEnemyKilled(_CHeroOwner.identifier, 1, enemyOwner.transform, enemyOwner.iMaxLife, enemyOwner.getType());
					}
				}
				else if (_statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_NONE)
				{
					_hEventStatusEffect.statusEffect	= _statusEffect;
					_hEventStatusEffect.fDuration		= _fStatusEffectDuration;
					_hEventStatusEffect.goTarget		= enemyOwner.gameObject;
					_eventManager.newEvent(_hEventStatusEffect);
				}

				// event
				_hEventEnemyReceiveDamage.iDamage = finalDamage;
				// damage
				_eventManager.newEvent(_hEventEnemyReceiveDamage);
			}
			
			if (!_bThroughEnemies)
			{
				setState(BULLET_STATE.ST_EXPLODE);
			}

			// Set even when _bCauseDamage is false, so a harmless pass still resets the phase.
			_bCausedDamage = true;
		}
		
		// decoration
		else if (enemy is CDecoration)
		{
			CDecoration decoration = (CDecoration)enemy;
		
			if (!decoration.IsDestroyed())
			{
				// if cause damage
				if (_bCauseDamage)
				{
					// Decoration hits do no critical roll and send no damage event.
					Damage = _weapon.getBulletDmg();
					enemy.CauseDamage(Damage, _CHeroOwner);
				}
				
				// A bullet with _bThroughBigDecorations set goes on only through decorations whose
				// bBigDecoration is false; any other bullet stops here, except TYPE_SHOOT13, which
				// never stops on an intact decoration.
				if (!_bThroughBigDecorations || decoration.bBigDecoration)
				{
					if (type != BULLET_TYPE.TYPE_SHOOT13)
						setState(BULLET_STATE.ST_EXPLODE);
				}
			}
			else if (!decoration.bIgnoreCollisionDestroyed)
			{
				if (!_bThroughBigDecorations || decoration.bBigDecoration)
				{
					setState(BULLET_STATE.ST_EXPLODE);
				}
			}

			_bCausedDamage = true;
		}
		
		// ghost tree
		else if (enemy is CEnemyGhostTreeNew)
		{
			CEnemyGhostTreeNew ghostTree = (CEnemyGhostTreeNew)enemy;
			
			// No critical roll here; the event reuses whatever bCriticalDamage the last enemy hit
			// left.
			if (!ghostTree.isDead() && _bCauseDamage)
			{
				Damage = _weapon.getBulletDmg();
				enemy.CauseDamage(Damage, _CHeroOwner);
				
				_hEventEnemyReceiveDamage.goEnemy	= collider1.gameObject;
				_hEventEnemyReceiveDamage.iDamage	= Damage;
				
				// damage
				_eventManager.newEvent(_hEventEnemyReceiveDamage);
			}
			
			if (!_bThroughEnemies)
			{
				setState(BULLET_STATE.ST_EXPLODE);
			}
			
			_bCausedDamage = true;
		}

		// heroes
		else if (enemy is CHero)
		{
			// Without _bHurtHeroes the bullet passes through heroes without stopping or resetting
			// its phase.
			if (!_bHurtHeroes) return;

			_hEventHeroReceiveDamage.goHero = collider1.gameObject;
			
			// if cause damage
			if (_bCauseDamage)
			{
				Damage = _weapon.getBulletDmg();
                int finalDamage = Damage;

				// critic damage
				if (UnityEngine.Random.Range(0f, 1f) < _fCriticalChance)
                {
					finalDamage = finalDamage + (int)((float)Damage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
					_hEventHeroReceiveDamage.bCriticalDamage = true;
				}
				else _hEventHeroReceiveDamage.bCriticalDamage = false;

				CHero hero = (CHero)enemy;
				if (enemy.CauseDamage(finalDamage, _CHeroOwner))
				{
                    // log
                    if (debugger) Debug.Log("damage " + finalDamage);

                    // extra data
                    if (_CHeroOwner)
					{
						// Called on the hero that was hit, and only when the shooter is a hero.
						hero.addHeroKilled(1);
					}
				}
				else if (_statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_NONE)
				{
					_hEventStatusEffect.statusEffect	= _statusEffect;
					_hEventStatusEffect.fDuration		= _fStatusEffectDuration;
					_hEventStatusEffect.goTarget		= hero.gameObject;
					_eventManager.newEvent(_hEventStatusEffect);
				}
				
				// event
				_hEventHeroReceiveDamage.iDamage = finalDamage;
				
				// damage
				_eventManager.newEvent(_hEventHeroReceiveDamage);
			}
			
			if (!_bThroughHeroes)
			{
				setState(BULLET_STATE.ST_EXPLODE);
			}

			_bCausedDamage = true;
		}
		// sarkon
		else if (enemy is CEnemySarkon)
		{
			// Like the enemy branch but with no kill counting and no status effect.
			_hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;

			if (_bCauseDamage)
			{
				Damage = _weapon.getBulletDmg();
				int finalDamage = Damage;

				// critic damage
				if (UnityEngine.Random.Range(0f, 1f) < _fCriticalChance)
				{
					finalDamage = finalDamage + (int)((float)Damage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
					_hEventEnemyReceiveDamage.bCriticalDamage = true;
				}
				else _hEventEnemyReceiveDamage.bCriticalDamage = false;

				enemy.CauseDamage(finalDamage, _CHeroOwner);

				// event
				_hEventEnemyReceiveDamage.iDamage = finalDamage;

				// damage
				_eventManager.newEvent(_hEventEnemyReceiveDamage);
			}

			if (!_bThroughEnemies)
			{
				setState(BULLET_STATE.ST_EXPLODE);
			}

			_bCausedDamage = true;

		}
	}
	
//---------------------------------------------------------------------------------------------------------------------
	private void setState(BULLET_STATE state)
	{
		// The state is stored before the switch, so the call made for ST_NULL below overwrites
		// ST_EXPLODE.
		_state = state;
		
		switch(state)
		{
			// EXPLOSION ---------------------------------------------------------------------------------------
			case BULLET_STATE.ST_EXPLODE:
				// Bomb and dynamite types send a blast event at ground height, with radius _fRage
				// and a 0.1-second life, and play the explosion sound.
				if (type == BULLET_TYPE.TYPE_BOMB || type == BULLET_TYPE.TYPE_DYNAMITE || type == BULLET_TYPE.TYPE_DYNAMITE2)
				{
				// set event
				_hEventBlast.blastType				= CBlast.BLAST_TYPE.TYPE_BOMB_EXPLOSION;
				_hEventBlast.goOwner				= _goOwner;
				_hEventBlast.vPos					= new Vector3(transform.position.x, 0, transform.position.z);
				_hEventBlast.vDir					= Vector3.zero;
				_hEventBlast.iDamage				= Damage;
				_hEventBlast.fDamageRadius			= _fRage;
				_hEventBlast.fDuration				= 0.1f;
				_hEventBlast.fCriticalDamageMin		= _fCriticalDamageMin;
				_hEventBlast.fCriticalDamageMax		= _fCriticalDamageMax;
				_hEventBlast.fCriticalChance		= _fCriticalChance;
				// The blast carries damage figures but is sent with bCauseDamage false.
				_hEventBlast.bCauseDamage			= false;

				// create event
				_eventManager.newEvent(_hEventBlast);
					
					// sound
					_soundManager.PlayClipAt(ExplosionAC, transform.position, _hProfile.getSoundVol(), false, true);

				}
				else if (type == BULLET_TYPE.TYPE_SHOOT6 || type == BULLET_TYPE.TYPE_SHOOT9)
				{
					// set event (no damage)
					_hEventBlast.blastType = CBlast.BLAST_TYPE.TYPE_BOMB_EXPLOSION;
					_hEventBlast.goOwner = _goOwner;
					_hEventBlast.vPos = new Vector3(transform.position.x, 0, transform.position.z);
					_hEventBlast.vDir = Vector3.zero;
					_hEventBlast.iDamage = 0;
					_hEventBlast.fDamageRadius = 0;
					_hEventBlast.fDuration = 2;
					_hEventBlast.fCriticalDamageMin = 0;
					_hEventBlast.fCriticalDamageMax = 0;
					_hEventBlast.fCriticalChance = 0;
					_hEventBlast.bCauseDamage = false;

					// create event
					_eventManager.newEvent(_hEventBlast);
				}

				// Every explosion ends by deactivating the bullet so it can be reused.
				setState(BULLET_STATE.ST_NULL);
				break;
			
			// NULL ---------------------------------------------------------------------------------------
			case BULLET_STATE.ST_NULL:
				// Checked so an already inactive object is left as it is.
				if (gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}
				break;
			
			// MOVE ---------------------------------------------------------------------------------------
			case BULLET_STATE.ST_MOVE:
				gameObject.SetActive(true);
				break;
		}
	}
	
//---------------------------------------------------------------------------------------------------------------------
	public BULLET_STATE getState() { return _state; }

//---------------------------------------------------------------------------------------------------------------------
	public void setConfig(CBullet hBullet)
	{
		_fDuration				= hBullet._fDuration;
		_fSpeed					= hBullet._fSpeed;
		_fRage					= hBullet._fRage;
		_bThroughHeroes			= hBullet._bThroughHeroes;
		_bThroughEnemies		= hBullet._bThroughEnemies;
		_bThroughBigDecorations = hBullet._bThroughBigDecorations;
		Damage					= hBullet.Damage;
		_fCriticalDamageMin		= hBullet._fCriticalDamageMin;
		_fCriticalDamageMax		= hBullet._fCriticalDamageMax;
		_fCriticalChance		= hBullet._fCriticalChance;
		_fStatusEffectDuration	= hBullet._fStatusEffectDuration;
		_statusEffect			= hBullet._statusEffect;
		_fBetweenDamageTime		= hBullet._fBetweenDamageTime;
		_bHurtHeroes			= hBullet._bHurtHeroes;
		goTarget				= hBullet.goTarget;										   
		_weapon					= hBullet._weapon;
	}

//---------------------------------------------------------------------------------------------------------------------
	public void setConfig(int iDamage, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance,
						  float fRage, float fBulletDuration, float fBulletSpeed, bool bThroughHeroes, bool bThroughEnemies, bool bThroughBigDecorations,
						  CStatusEfectManager.STATUS_EFFECT statusEffect, float fStatusEffectDuration, float fBetweenDamageTime, bool bHurtHeroes,
						  GameObject goTarget, CWeapon weapon)
	{
		_fDuration				= fBulletDuration;
		_fSpeed					= fBulletSpeed;
		_fRage					= fRage;
		_bThroughHeroes			= bThroughHeroes;
		_bThroughEnemies		= bThroughEnemies;
		_bThroughBigDecorations = bThroughBigDecorations;
		Damage					= iDamage;
		_fCriticalDamageMin		= fCriticalDamageMin;
		_fCriticalDamageMax		= fCriticalDamageMax;
		_fCriticalChance		= fCriticalChance;
		_fStatusEffectDuration	= fStatusEffectDuration;
		_statusEffect			= statusEffect;
		_fBetweenDamageTime		= fBetweenDamageTime;
		_bHurtHeroes			= bHurtHeroes;
		_weapon					= weapon;
	}

//---------------------------------------------------------------------------------------------------------------------
	public float getRage()		{ return _fRage;		}

//---------------------------------------------------------------------------------------------------------------------
	public float getDuration()	{ return _fDuration;	}

//---------------------------------------------------------------------------------------------------------------------
	private void _pause()
	{
		// Particles freeze together with movement, since Update returns early while _bPause is
		// set.
		CUtil.pauseParticles(gameObject);
		_bPause = true;
	}

//---------------------------------------------------------------------------------------------------------------------
	private void _resume()
	{
		CUtil.resumeParticles(gameObject);
		_bPause = false;
	}
}
