/*
 * Models one projectile as a plain object with an explicit state instead of a scene component, and
 * marks it reusable once it returns to ST_NULL (isFree). spawn sets the state, binds the owning
 * hero and copies a CBullet template through setConfig; update then moves a logical position each
 * frame with a pattern chosen by type, and frees the bullet past its range or duration. The
 * collideWith methods are entry points for outside collision checks: they roll critical damage,
 * call the target's CauseDamage, post damage events and stop the bullet unless its pass-through
 * flags allow otherwise. All bullets share the static pause flag, which each one copies into its
 * own flag on its next update.
 */
using UnityEngine;

public class Bullet
{
    public enum BULLET_STATE { ST_NULL, ST_MOVE, ST_EXPLODE }; //Estado de las balas
    public enum BULLET_TYPE { TYPE_SHOOT0, TYPE_SHOOT1, TYPE_SHOOT2, TYPE_SHOOT3, TYPE_SHOOT4,TYPE_SHOOT5, TYPE_SHOOT6, TYPE_SHOOT7, TYPE_SHOOT8,TYPE_SHOOT9, TYPE_SHOOT10, TYPE_SHOOT11, TYPE_SHOOT12,TYPE_SHOOT13, TYPE_SHOOT14, TYPE_SHOOT15 ,TYPE_SHOOT16,                                    TYPE_SHOOT17, TYPE_SHOOT18, TYPE_SHOOT19, TYPE_SHOOT20, TYPE_BOMB, TYPE_MEAT, TYPE_ENERGY1, TYPE_DYNAMITE, TYPE_DYNAMITE2, TYPE_OPTION1, TYPE_TREE, TYPE_CARD, TYPE_BONE, TYPE_PLANT, TYPE_FIREBALL, TYPE_FIREBALL_BIG, TYPE_BIGBONE,TYPE_MUTANT_SPIDER, TYPE_ROCK, TYPE_SHOOT16B, TYPE_SHOOT18B, TYPE_OPTION2, TYPE_OPTION3, TYPE_OPTION3B, TYPE_MAX }
    
    /// <summary>
    /// Upper bound on live bullets; nothing in this class reads it.
    /// </summary>
    public const int MAX_BULLETS = 256;
    public bool debugger;
    /// <summary>
    /// Shared by every bullet; a change takes effect on each bullet only when that bullet's next
    /// update compares it with its own _bPause.
    /// </summary>
    public static bool bPause = false;
    public CHeroManager.HERO_COLORS bulletColor;
    public Bullet.BULLET_TYPE type;

    private Bullet.BULLET_STATE _state = Bullet.BULLET_STATE.ST_NULL;

    private GameObject _goOwner = null;
    private CHero _CHeroOwner = null;
    /// <summary>
    /// Largest distance from _vOrigen the bullet may reach before update frees it; a bomb also uses
    /// it as the blast radius.
    /// </summary>
    private float _fRage;
    /// <summary>
    /// Remaining lifetime in seconds, counted down in update; once it drops below zero the bullet
    /// is freed.
    /// </summary>
    private float _fDuration;
    /// <summary>
    /// Phase clock for the wobbling paths and the repeat-damage gate in OnTriggerStay; a hit zeroes
    /// it on the next update, so the sine/cosine paths restart their cycle after each hit.
    /// </summary>
    private float _fCurrentTime;
    private int _iDamage;
    private float _fCriticalDamageMin;
    private float _fCriticalDamageMax;
    private float _fCriticalChance;

    /// <summary>
    /// When false, collisions still stop the bullet and count as hits but deal no damage and post
    /// no events.
    /// </summary>
    private bool _bCauseDamage;
    private bool _bThroughHeroes;
    private bool _bThroughEnemies;
    private bool _bThroughBigDecorations;
    private Vector3 _vOrigen;
    private Vector3 _vDir;
    private float _fSpeed;

    private CStatusEfectManager.STATUS_EFFECT _statusEffect;
    private float _fBetweenDamageTime;
    /// <summary>
    /// Set by every collision handler that reaches its end; update consumes it once, zeroing
    /// _fCurrentTime and clearing the flag.
    /// </summary>
    private bool _bCausedDamage = false;
    private bool _bHurtHeroes;

	[System.NonSerialized]
	public GameObject goTarget = null;
    public CWeapon _weapon;

    /// <summary>
    /// These event objects are created once per bullet and reused: each hit overwrites their fields
    /// before handing the same instance to the event manager.
    /// </summary>
    private CEventHeroReceiveDamage _hEventHeroReceiveDamage;
    private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
    private CEventDecorationReceiveDamage _hEventDecorationReceiveDamage;
    /// <summary>
    /// Angular frequency in radians per second for the TYPE_SHOOT16/18 sway; 14 rad/s is about 2.2
    /// full swings per second.
    /// </summary>
    private float _sinusAngle = 14f;
    /// <summary>
    /// Only TYPE_SHOOT7 advances this, by elapsed seconds, so it grows without bound; getRotation
    /// exposes it for display.
    /// </summary>
    private float _fRotation;
    private bool _bPause = false;

    private CEventBlast _hEventBlast;
    private CEventManager _eventManager;

    /// <summary>
    /// Logical bullet position, advanced only by update; collision checks read this rather than any
    /// transform.
    /// </summary>
    private Vector3 position;
    /// <summary>
    /// Homing timing for TYPE_SHOOT8/14: startTime anchors the Lerp fraction, journeyLength is the
    /// spawn-time distance to the target, and first/firstTime hold the 0.5 s wobble phase before
    /// homing starts.
    /// </summary>
    private float startTime;
    private float journeyLength;
    private bool first;
    private float firstTime;

	public Bullet(){
        // Each bullet builds its own event objects once here, so spawn can reuse them every time
        // the bullet is recycled.
        _eventManager = CGameManager.instanceEventManager();
        _hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        _hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
        _hEventDecorationReceiveDamage = new CEventDecorationReceiveDamage();
        _hEventBlast = new CEventBlast();
	}
    /// <summary>
    /// Prepares a free bullet for flight. goOwner must carry a CHero component, because getColor
    /// and setOwner read it directly. setConfig runs before the journeyLength step on purpose: it
    /// copies goTarget from the template, so with the order reversed a homing bullet would measure
    /// against the previous shot's target.
    /// </summary>
    public void spawn(CBullet hBullet, bool bCauseDamage, Vector3 vOrigen, Vector3 vDir, GameObject goOwner)
    {
        setState(Bullet.BULLET_STATE.ST_MOVE);

        this._bCauseDamage = bCauseDamage;
        this.bulletColor = goOwner.GetComponent<CHero>().getColor();

        this.type = (Bullet.BULLET_TYPE)hBullet.type;
        // position and _vOrigen start equal; the range check in update measures the straight
        // distance between them.
        position = vOrigen;
        _vOrigen = vOrigen;
        _vDir = vDir;
        _fRotation = 0f;
        _fCurrentTime = 0f;

        setOwner(goOwner);
        _hEventHeroReceiveDamage.goOwner = _goOwner;
        _hEventEnemyReceiveDamage.goHero = _goOwner;
        _hEventDecorationReceiveDamage.goHero = _goOwner;
        _hEventDecorationReceiveDamage.bCriticalDamage = false;
        _bPause = false;
        setConfig(hBullet);
		// Homing starts in the wobble phase for 0.5 s; startTime is set again when that phase
		// ends, so this value only matters if the phase is skipped.
		startTime = Time.time;
		firstTime = 0.5f;
		first = true;

        // Without a target journeyLength is 0, and the homing branch in update is never taken
        // because it also needs goTarget.
        if(goTarget != null){
            journeyLength = Vector3.Distance(_vOrigen , goTarget.transform.position);
        }else{
            journeyLength = 0f;
        }
    }
    public bool canHurtHeroes() {
        return _bHurtHeroes;
    }
    public GameObject getOwner() {
        return _goOwner;
    }
    public CHero getCHeroOwner() {
        return _CHeroOwner;
    }
    public void setOwner(GameObject goOwner) {
        _goOwner = goOwner;
        _CHeroOwner = goOwner.GetComponent <CHero>();
    }
    public Vector3 getPosition() {
        return position;
    }
    public Vector3 getDirection() {
        return _vDir;
    }
	/// <summary>
	/// Advances one frame. The order matters: the bullet returns early if it is free, then syncs
	/// with the global pause and returns early if paused, so no timer runs while paused. After that
	/// it updates timers, checks range and lifetime, and finally moves. An expired bullet becomes
	/// ST_NULL inside setState but still moves once this frame.
	/// </summary>
	public void update()
    {
       if (isFree()) {
            return;
        }
        if (Bullet.bPause != _bPause) {
            if (Bullet.bPause) {
                _pause();
            } else {
                _resume();
            }
        }
        if (_bPause) {
            return;
        }
        // Both clocks tick by the same step. Example: with 0.02 s per frame and _fDuration 1.0,
        // the bullet expires on the 51st frame, when the value goes negative.
        _fDuration -= Globals.UnscaledDeltaTime;
        _fCurrentTime += Globals.UnscaledDeltaTime;
        if (_bCausedDamage) {
            _fCurrentTime = 0f;
            _bCausedDamage = false;
        }
        // Either limit ends the bullet. Example: _fRage 30 and origin (0,0,0) free it once
        // position passes 30 units away in a straight line, even though the curved paths travel
        // farther along their length.
        if (Vector3.Distance(position, _vOrigen) > _fRage || _fDuration < 0f) {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }

        if (type == Bullet.BULLET_TYPE.TYPE_SHOOT7) {
            _fRotation += Globals.UnscaledDeltaTime;
        }

        // Every pattern moves only in the XZ plane and keeps y as it was.
        switch (type) {
            // Forward drift of 7 units/s along _vDir, plus a wobble whose size is scaled by
            // _fSpeed, with x on cosine and z on sine of the phase clock. Example: at
            // _fCurrentTime 0, cos is 1 and sin is 0, so only x gets the extra _vDir.x*_fSpeed*dt
            // push.
            case Bullet.BULLET_TYPE.TYPE_SHOOT1:
            case Bullet.BULLET_TYPE.TYPE_SHOOT19: 
                Vector3 new_position;
                new_position.x = position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime * 7.0f);
                new_position.y = position.y;
                new_position.z = position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7.0f);
                new_position.x += _vDir.x * 7.0f * Globals.UnscaledDeltaTime;
                new_position.z += _vDir.z * 7.0f * Globals.UnscaledDeltaTime;
                position = new_position;
                break;
            // Same shape as TYPE_SHOOT1 but the wobble is not scaled by _fSpeed and the forward
            // drift is 20 units/s, so the path is much straighter.
            case Bullet.BULLET_TYPE.TYPE_SHOOT7:
                new_position.x = position.x + _vDir.x * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime * 7.0f);
                new_position.y = position.y;
                new_position.z = position.z + _vDir.z * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7.0f);
                new_position.x += _vDir.x * 20.0f * Globals.UnscaledDeltaTime;
                new_position.z += _vDir.z * 20.0f * Globals.UnscaledDeltaTime;
                position = new_position;
                break;
            // Two phases: for the first 0.5 s it wobbles like TYPE_SHOOT1, then it homes on
            // goTarget. When the first phase ends, startTime is reset so the homing fraction
            // starts from zero.
            case Bullet.BULLET_TYPE.TYPE_SHOOT8:
            case Bullet.BULLET_TYPE.TYPE_SHOOT14:            
              if(first)
		{
		    new_position.x = position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime *7.0f);
                    new_position.y = position.y;
                    new_position.z = position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7.0f);
                    new_position.x += _vDir.x * 7.0f * Globals.UnscaledDeltaTime;
                    new_position.z += _vDir.z * 7.0f * Globals.UnscaledDeltaTime;	
		    firstTime -= Globals.UnscaledDeltaTime;
                    if (firstTime < 0f)
		    {
			startTime = Time.time;
		    	first = false;
		    }
		}
		else
		{ 
                   // goTarget must carry CEnemy. A target that is exploding, releasing or fading
                   // out is dropped, and the bullet goes back to the wobble path for the rest of
                   // its life.
                   if(goTarget != null){
                        CEnemyManager.ENEMY_STATE targetState = goTarget.GetComponent<CEnemy>().getState();
                        if(targetState == CEnemyManager.ENEMY_STATE.ST_EXPLODE ||
                           targetState == CEnemyManager.ENEMY_STATE.ST_RELEASE ||
                           targetState == CEnemyManager.ENEMY_STATE.ST_FADEOUT){
                            goTarget = null;
                        }
                    }
                    if (goTarget != null)
                    {
                        // Lerp starts from the current position each frame, and the fraction grows
                        // with time, so the bullet closes a larger share of the remaining gap
                        // every frame. Example: _fSpeed 20, 1 s after startTime and journeyLength
                        // 10 give 2/10 = 0.2, so it moves 20% of the way. Once the fraction
                        // reaches 1, Lerp clamps it and the bullet lands on the target.
                        float distCovered = (Time.time - startTime) * _fSpeed * 0.1f;
                        float fracJourney = distCovered / journeyLength;
                        new_position = Vector3.Lerp(position, goTarget.transform.position, fracJourney);
                    }
                    else
                    {
                        new_position.x = position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime * 7.0f);
                        new_position.y = position.y;
                        new_position.z = position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7.0f);
                        new_position.x += _vDir.x * 7.0f * Globals.UnscaledDeltaTime;
                        new_position.z += _vDir.z * 7.0f * Globals.UnscaledDeltaTime;
                    }
		}
                position = new_position;
            break;
            case Bullet.BULLET_TYPE.TYPE_SHOOT15:
                new_position.x = position.x + _vDir.x * Globals.UnscaledDeltaTime * Mathf.Cos(_fCurrentTime * 7.0f);
                new_position.y = position.y;
                new_position.z = position.z + _vDir.z * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * 7.0f);
                new_position.x += _vDir.x * 20.0f * Globals.UnscaledDeltaTime;
                new_position.z += _vDir.z * 20.0f * Globals.UnscaledDeltaTime;
                position = new_position;
                break;
            // Forward at 15 units/s, plus a sine sway placed mostly across the direction of
            // travel. Each axis sways by 1 minus the absolute value of the other direction
            // component, and the quadrant tests pick the signs. Example: _vDir (1,0,0) gives an x
            // sway of (1-1)=0 and a z sway of -(1-0)=-1, so the bullet sways only sideways along
            // z.
            case Bullet.BULLET_TYPE.TYPE_SHOOT16:
            case Bullet.BULLET_TYPE.TYPE_SHOOT18:
                if (_vDir.x >= 0.0f && _vDir.z >= 0.0f)
                {
                    new_position.x = position.x + (1.0f - _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z - (1.0f - _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else if (_vDir.x >= 0.0f && _vDir.z < 0.0f)
                {
                    new_position.x = position.x + (1.0f - _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z + (1.0f + _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else if (_vDir.x < 0.0f && _vDir.z >= 0.0f)
                {
                    new_position.x = position.x - (1.0f + _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z - (1.0f - _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else if (_vDir.x < 0.0f && _vDir.z < 0.0f){
                    new_position.x = position.x - (1.0f + _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z + (1.0f + _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }else{
					new_position.x = 0.0f;
                    new_position.z = 0.0f;
				}
                new_position.y = position.y;                
                new_position.x += _vDir.x * 15.0f * Globals.UnscaledDeltaTime;
                new_position.z += _vDir.z * 15.0f * Globals.UnscaledDeltaTime;
                position = new_position;
                break;
            // Mirror of TYPE_SHOOT16/18 with every sway sign flipped, so a B bullet fired beside a
            // plain one sways the opposite way and the pair weaves against each other.
            case Bullet.BULLET_TYPE.TYPE_SHOOT16B:
            case Bullet.BULLET_TYPE.TYPE_SHOOT18B:
                if (_vDir.x >= 0.0f && _vDir.z >= 0.0f)
                {
                    new_position.x = position.x - (1.0f - _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z + (1.0f - _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else if (_vDir.x >= 0.0f && _vDir.z < 0.0f)
                {
                    new_position.x = position.x - (1.0f - _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z - (1.0f + _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else if (_vDir.x < 0.0f && _vDir.z >= 0.0f)
                {
                    new_position.x = position.x + (1.0f + _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z + (1.0f - _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else if (_vDir.x < 0.0f && _vDir.z < 0.0f)
                {
                    new_position.x = position.x + (1.0f + _vDir.x) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                    new_position.z = position.z - (1.0f + _vDir.z) * _fSpeed * Globals.UnscaledDeltaTime * Mathf.Sin(_fCurrentTime * _sinusAngle);
                }
                else
                {
                    new_position.x = 0.0f;
                    new_position.z = 0.0f;
                }
                new_position.y = position.y;
                new_position.x += _vDir.x * 15.0f * Globals.UnscaledDeltaTime;
                new_position.z += _vDir.z * 15.0f * Globals.UnscaledDeltaTime;
                position = new_position;
                break;
            // These types stay where they spawned; only _fDuration can end them, since the range
            // check never fires for a bullet that does not move.
            case Bullet.BULLET_TYPE.TYPE_TREE:
                break;
            case Bullet.BULLET_TYPE.TYPE_MEAT:
                break;
            case Bullet.BULLET_TYPE.TYPE_BOMB:
                break;
            case Bullet.BULLET_TYPE.TYPE_ENERGY1:
                break;
            case Bullet.BULLET_TYPE.TYPE_DYNAMITE:            
                break;
            case Bullet.BULLET_TYPE.TYPE_DYNAMITE2:                
                break;
            // Straight line at _fSpeed units/s along _vDir's XZ components. The result is the same
            // as the default case, which covers every type not listed above.
            case Bullet.BULLET_TYPE.TYPE_BIGBONE:
                position = new Vector3(position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime, position.y, position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime);
                break;
            default:
                position = new Vector3(position.x + _vDir.x * _fSpeed * Globals.UnscaledDeltaTime, position.y, position.z + _vDir.z * _fSpeed * Globals.UnscaledDeltaTime);
                break;
        }
    }
    /// <summary>
    /// Squared-distance test that avoids a square root: 6.25 is 2.5 squared, so a hit means less
    /// than 2.5 units apart. Example: an offset of (2,0,1.5) gives 4+2.25 = 6.25, which is not less
    /// than 6.25, so exactly 2.5 units does not count.
    /// </summary>
    public bool checkCollision(Vector3 pos2) {
        return ((position - pos2).sqrMagnitude < 6.25f );

    }
    /// <summary>
    /// Only TYPE_SHOOT6 and TYPE_SHOOT9 deal damage while overlapping, and only once _fCurrentTime
    /// is above _fBetweenDamageTime. A hit that sets _bCausedDamage makes the next update zero the
    /// clock. Example: with _fBetweenDamageTime 0.3 the bullet hits at most about once every 0.3 s.
    /// </summary>
    void OnTriggerStay(Collider collider1)
    {
        if (type == Bullet.BULLET_TYPE.TYPE_SHOOT6 || type == Bullet.BULLET_TYPE.TYPE_SHOOT9)
        {
            if (_fCurrentTime> _fBetweenDamageTime)
            {
                _testCollision(collider1);
            }
        }
    }
    /// <summary>
    /// Single-hit entry point for moving bullets. The lingering types go through OnTriggerStay
    /// instead, and the stationary types are skipped.
    /// </summary>
    void OnTriggerEnter(Collider collider1)
    {
        if (_state != Bullet.BULLET_STATE.ST_MOVE || type == Bullet.BULLET_TYPE.TYPE_MEAT ||
            type == Bullet.BULLET_TYPE.TYPE_SHOOT6 || type == Bullet.BULLET_TYPE.TYPE_SHOOT9|| 
            type == Bullet.BULLET_TYPE.TYPE_ENERGY1 || type == Bullet.BULLET_TYPE.TYPE_DYNAMITE || type == Bullet.BULLET_TYPE.TYPE_DYNAMITE2 ||
            type == Bullet.BULLET_TYPE.TYPE_BOMB)
        {
            return;
        }
        _testCollision(collider1);
    } 
    /// <summary>
    /// All components are fetched first and then checked in priority order. A collider with CEnemy,
    /// CDecoration or CEnemyGhostTreeNew takes the earlier branches, which do nothing here, even if
    /// it also carries CHero. Only a hero hit by a bullet with _bHurtHeroes set takes damage on
    /// this path.
    /// </summary>
    private void _testCollision(Collider collider1)
    {
        CEnemy script = collider1.GetComponent <CEnemy>();
        CDecoration script2 = collider1.GetComponent<CDecoration>();
        CHero script3 = collider1.GetComponent<CHero>();
        CEnemyGhostTreeNew script4 = collider1.GetComponent<CEnemyGhostTreeNew>();
        CEnemySarkon script5 = collider1.GetComponent<CEnemySarkon>();
        if (script != null)
        {
            
        }
        else if (script2 != null)
        {
            
        }else if(script4 != null){
        }
        else
        {
            if (_bHurtHeroes && script3 != null)
            {
                // Damage is read again from the weapon on every hit, replacing the template's
                // Damage value, so changes to the weapon apply to bullets already in flight.
                _iDamage = _weapon.getBulletDmg();
                _hEventHeroReceiveDamage.goHero = collider1.gameObject;

                if (_bCauseDamage)
                {
                    int iDamage = _iDamage;
                    // Critical roll: Random.Range(0,1) below _fCriticalChance adds base damage
                    // times a random factor, with the fraction cut off by the int cast. Example:
                    // base 10 and factor 0.73 give 10 + 7 = 17.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < _fCriticalChance)
                    {
                        iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                        _hEventHeroReceiveDamage.bCriticalDamage = true;

                    }
                    else
                    {
                        _hEventHeroReceiveDamage.bCriticalDamage = false;
                    }

                    // CauseDamage returns true on a kill; the kill count is added to the struck
                    // hero's component only when the bullet has an owning hero.
                    if (script3.CauseDamage(iDamage, _CHeroOwner))
                    {
                        if (_CHeroOwner)
                        {
                            script3.addHeroKilled(1);
                        }
                    }
                    else
                    {
                        if (_statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_NONE)
                        {
                            
                        }
                    }
                    if (debugger)
                    {
                        Debug.Log("damage " + iDamage);
                    }

                    _hEventHeroReceiveDamage.iDamage = iDamage;
                    _eventManager.newEvent(_hEventHeroReceiveDamage, true, 0f);

                }
                // A bullet that can pass through heroes keeps flying and can hit more heroes
                // through later trigger calls.
                if (!_bThroughHeroes)
                {
                    setState(Bullet.BULLET_STATE.ST_EXPLODE);
                }
                _bCausedDamage = true;
            }
            else if (script5 != null)
            {
            }
        }
    }
    /// <summary>
    /// Direct hero hit with weapon damage only: no critical roll, no event and no state change, so
    /// the caller decides whether the bullet stops.
    /// </summary>
    public void collideWithHero(CHero hero)
    {

        hero.CauseDamage(_weapon.getBulletDmg(), _CHeroOwner);
    }
    /// <summary>
    /// Passes the weapon damage to the flag as a negative amount, with no critical roll and no
    /// event.
    /// </summary>
    public void collideWithFlag(Flag flag)
    {
        flag.onDamage(-_weapon.getBulletDmg());
    }
    /// <summary>
    /// The object must carry CEnemy, because script is used without a check. This follows the same
    /// pattern as the hero path: critical roll, CauseDamage, kill credit through the hero manager
    /// when there is an owner, then a damage event. The bullet stops unless _bThroughEnemies is
    /// set, and the hit counts even when _bCauseDamage is false.
    /// </summary>
    public void collideWithEnemy(GameObject enemy)
    {
        CEnemy script = enemy.GetComponent<CEnemy>();
        _hEventEnemyReceiveDamage.goEnemy = enemy;

        if (_bCauseDamage)
        {
            _iDamage = _weapon.getBulletDmg();
			int iDamage = _iDamage;
            if (UnityEngine.Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;

            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }
			if(script.CauseDamage(iDamage, _CHeroOwner))
			{
				
                if (debugger)
                {
                    Debug.Log("damage " + iDamage);
                }
				if (_CHeroOwner)
				{
                    // Kill credit uses the owner's identifier and also passes the enemy's
                    // transform, maximum life and type to the hero manager.
                    CGameManager.instanceHeroManager().addEnemyKilled(_CHeroOwner.identifier, 1, enemy.transform
                        , script.iMaxLife, script.getType());
				}


            }
            else
            {
                if (_statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_NONE)
                {
                }
            }
            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
        }
        if (!_bThroughEnemies)
        {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }
        _bCausedDamage = true;
    }
    /// <summary>
    /// Same as collideWithEnemy, except that a kill also removes the enemy through the enemy
    /// manager's deleteEnemyDecoration, after the kill credit is recorded.
    /// </summary>
    public void collideWithEnemySpawnDecoration(GameObject enemy)
    {
        CEnemy script = enemy.GetComponent<CEnemy>();
        _hEventEnemyReceiveDamage.goEnemy = enemy;

        if (_bCauseDamage)
        {
            _iDamage = _weapon.getBulletDmg();
            int iDamage = _iDamage;
            if (UnityEngine.Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;

            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }
            if (script.CauseDamage(iDamage, _CHeroOwner))
            {

                if (debugger)
                {
                    Debug.Log("damage " + iDamage);
                }
                if (_CHeroOwner)
                {
                    CGameManager.instanceHeroManager().addEnemyKilled(_CHeroOwner.identifier, 1, enemy.transform
                        , script.iMaxLife, script.getType());
                    
                }
                CGameManager.instanceEnemyManager().deleteEnemyDecoration(enemy);

            }
            else
            {
                if (_statusEffect != CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_NONE)
                {
                }
            }
            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
        }
        if (!_bThroughEnemies)
        {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }
        _bCausedDamage = true;
    }
    /// <summary>
    /// Decorations take weapon damage without a critical roll. _bThroughBigDecorations only lets
    /// the bullet pass small decorations: a big one stops it either way. TYPE_SHOOT13 is never
    /// stopped by a decoration that is still standing.
    /// </summary>
    public void collideWithDecoration(CDecoration hDecoration)
    {
        if (!hDecoration.IsDestroyed())
        {
            if (_bCauseDamage)
            {
                _iDamage = _weapon.getBulletDmg();
                hDecoration.CauseDamage(_iDamage, _CHeroOwner);
                _hEventDecorationReceiveDamage.goDecoration = hDecoration.gameObject;
                _hEventDecorationReceiveDamage.iDamage = _iDamage;
                _eventManager.newEvent(_hEventDecorationReceiveDamage, true, 0f);
            }
            if (!_bThroughBigDecorations || hDecoration.bBigDecoration)
            {
                if(type != Bullet.BULLET_TYPE.TYPE_SHOOT13) setState(Bullet.BULLET_STATE.ST_EXPLODE);
            }

        }
        else
        {
            // A destroyed decoration can still block bullets unless it is flagged to ignore
            // collisions once destroyed; TYPE_SHOOT13 is not exempt here.
            if (!hDecoration.bIgnoreCollisionDestroyed)
            {
                if (!_bThroughBigDecorations || hDecoration.bBigDecoration)
                {
                    setState(Bullet.BULLET_STATE.ST_EXPLODE);
                }
            }
        }
        _bCausedDamage = true;
    }
    /// <summary>
    /// A dead ghost tree takes no damage but still stops the bullet unless _bThroughEnemies is set.
    /// Live trees take weapon damage with no critical roll and get an enemy damage event.
    /// </summary>
    public void collideWithGhostTree(CEnemyGhostTreeNew hEnemyTree)
    {
        if (!hEnemyTree.isDead())
        {
            if (_bCauseDamage)
            {
                _iDamage = _weapon.getBulletDmg();
                hEnemyTree.CauseDamage(_iDamage, _CHeroOwner);
                _hEventEnemyReceiveDamage.goEnemy = hEnemyTree.gameObject;
                _hEventEnemyReceiveDamage.iDamage = _iDamage;
                _eventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
            }
        }
        if (!_bThroughEnemies)
        {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }
        _bCausedDamage = true;
    }
    /// <summary>
    /// Boss-style target with the same critical roll and event as the other enemies, but no kill
    /// credit or clean-up on this path.
    /// </summary>
    public void collideWithSarkon(CEnemySarkon hSarkonEnemy)
    {
        _hEventEnemyReceiveDamage.goEnemy = hSarkonEnemy.gameObject;

        if (_bCauseDamage)
        {
            _iDamage = _weapon.getBulletDmg();
            int iDamage = _iDamage;
            if (UnityEngine.Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;

            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }
            if (hSarkonEnemy.CauseDamage(iDamage, _CHeroOwner))
			{

            }
            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
        }
        if (!_bThroughEnemies)
        {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }
        _bCausedDamage = true;
    }
    public void collideWithOrnak(CEnemyOrnak hEnemyOrnak)
    {
        _hEventEnemyReceiveDamage.goEnemy = hEnemyOrnak.gameObject;

        if (_bCauseDamage)
        {
            _iDamage = _weapon.getBulletDmg();
            int iDamage = _iDamage;
            if (UnityEngine.Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;

            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }
            if (hEnemyOrnak.CauseDamage(iDamage, _CHeroOwner))
            {
                
            }
            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
        }
        if (!_bThroughEnemies)
        {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }
        _bCausedDamage = true;
    }
    /// <summary>
    /// Frees the bullet straight to ST_NULL, with no damage and no event, and without passing
    /// through ST_EXPLODE, so even a bomb creates no blast here.
    /// </summary>
    public void collideWithOrnakFront(CEnemyOrnak hEnemyOrnak)
    {
        setState(Bullet.BULLET_STATE.ST_NULL);
    }
    public void collideWithGhoros(CEnemyGhoros hEnemyGhoros)
    {
        _hEventEnemyReceiveDamage.goEnemy = hEnemyGhoros.gameObject;

        if (_bCauseDamage)
        {
            _iDamage = _weapon.getBulletDmg();
            int iDamage = _iDamage;
            if (UnityEngine.Random.Range(0.0f, 1.0f) < _fCriticalChance)
            {
                iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;

            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }
            if (hEnemyGhoros.CauseDamage(iDamage, _CHeroOwner))
            {

            }
            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
        }
        if (!_bThroughEnemies)
        {
            setState(Bullet.BULLET_STATE.ST_EXPLODE);
        }
        _bCausedDamage = true;
    }
    /// <summary>
    /// ST_EXPLODE never lasts: after its side effects it calls itself with ST_NULL, so by the time
    /// setState returns the bullet is already free and getState never reports ST_EXPLODE.
    /// </summary>
    public void setState(Bullet.BULLET_STATE state) {
		
        _state = state;
        switch (state)
        {
            case Bullet.BULLET_STATE.ST_EXPLODE:
                
                // Only bombs post a blast when they end. It uses _iDamage (the template value,
                // unless a hit replaced it with the weapon's), _fRage as its radius, a fixed 0.5 s
                // duration, the bullet's critical settings, and always deals damage whatever
                // _bCauseDamage says.
                if(type == Bullet.BULLET_TYPE.TYPE_BOMB)
                {
                    _hEventBlast.blastType = CBlast.BLAST_TYPE.TYPE_BOMB_EXPLOSION;
                    _hEventBlast.goOwner = _goOwner;
                    _hEventBlast.vPos = position;
                    _hEventBlast.vDir = Vector3.zero;
                    _hEventBlast.iDamage = _iDamage;
                    _hEventBlast.fDamageRadius = _fRage;
                    _hEventBlast.fDuration = 0.5f;
                    _hEventBlast.fCriticalDamageMin = _fCriticalDamageMin;
                    _hEventBlast.fCriticalDamageMax = _fCriticalDamageMax;
                    _hEventBlast.fCriticalChance = _fCriticalChance;
                    _hEventBlast.bCauseDamage = true;
                    _eventManager.newEvent(_hEventBlast, true, 0f);
                }     
                

                setState(Bullet.BULLET_STATE.ST_NULL);
                break;
            case Bullet.BULLET_STATE.ST_NULL:
                

                break;
            case Bullet.BULLET_STATE.ST_MOVE:
                
                break;
        }
    }
    public bool isFree() {
        return (_state == Bullet.BULLET_STATE.ST_NULL);
    }
    public Bullet.BULLET_STATE getState() {
        return _state;
    }
    /// <summary>
    /// Copies every tuning value from the template, including goTarget and the debugger flag. spawn
    /// relies on goTarget being set here before it computes journeyLength.
    /// </summary>
    public void setConfig(CBullet hBullet)
    {
        debugger = hBullet.debugger;
        _fDuration = hBullet._fDuration;
        _fSpeed = hBullet._fSpeed;
        _fRage = hBullet._fRage;
        _bThroughHeroes = hBullet._bThroughHeroes;
        _bThroughEnemies = hBullet._bThroughEnemies;
        _bThroughBigDecorations = hBullet._bThroughBigDecorations;
        _iDamage = hBullet.Damage;
        _fCriticalDamageMin = hBullet._fCriticalDamageMin;
        _fCriticalDamageMax = hBullet._fCriticalDamageMax;
        _fCriticalChance = hBullet._fCriticalChance;
        _statusEffect = hBullet._statusEffect;
        _fBetweenDamageTime = hBullet._fBetweenDamageTime;
        _bHurtHeroes = hBullet._bHurtHeroes;
        goTarget = hBullet.goTarget;
        _weapon = hBullet._weapon;
    }
    /// <summary>
    /// Explicit-value overload of the template copy; it sets no debugger flag and no goTarget, so
    /// those keep whatever the last spawn gave them.
    /// </summary>
    public void setConfig(int iDamage, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, float fRage, float fBulletDuration, float fBulletSpeed, bool bThroughHeroes, bool bThroughEnemies, bool bThroughBigDecorations, CStatusEfectManager.STATUS_EFFECT statusEffect, float fStatusEffectDuration, float fBetweenDamageTime, bool bHurtHeroes, GameObject goTarget, CWeapon weapon)
    {
        _fDuration = fBulletDuration;
        _fSpeed = fBulletSpeed;
        _fRage = fRage;
        _bThroughHeroes = bThroughHeroes;
        _bThroughEnemies = bThroughEnemies;
        _bThroughBigDecorations = bThroughBigDecorations;
        _iDamage = iDamage;
        _fCriticalDamageMin = fCriticalDamageMin;
        _fCriticalDamageMax = fCriticalDamageMax;
        _fCriticalChance = fCriticalChance;
        _statusEffect = statusEffect;
        _fBetweenDamageTime = fBetweenDamageTime;
        _bHurtHeroes = bHurtHeroes;
        _weapon = weapon;
    }
    public float getRage() {
        return _fRage;
    }
    public float getDuration() {
        return _fDuration;
    }
    /// <summary>
    /// Pause and resume only flip the per-bullet flag. They are called from update when it finds
    /// this flag different from the static bPause.
    /// </summary>
    void _pause()
    {
        this._bPause = true;
    }
    void _resume()
    {
        this._bPause = false;
    }
    public float getRotation() {
        return _fRotation;
    }
}
