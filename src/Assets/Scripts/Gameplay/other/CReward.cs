/*
 * Drives a collectible reward through the same timed lifecycle as an item: a one-second fade-in,
 * rotation for the set lifetime with blinking in the last two seconds, then release. Here release
 * only deactivates the object and its aura. Any collider tagged "hero" that enters while the
 * reward is enabled and live triggers a type-specific sound and a reused CEventPickupReward posted
 * through the event manager. The reward then enters ST_PICKUP and releases on the next frame.
 * Pause and resume events from the level manager freeze its timers, and Update stays idle until
 * setState(ST_APPEAR) follows reset, setType, setLifeTime and setEnabled.
 */
using UnityEngine;

public class CReward : MonoBehaviour {

    /// <summary>
    /// Awake replaces this with a hidden instance of the assigned prefab; reset places that
    /// instance 1.15 units below the reward and shows it.
    /// </summary>
    public GameObject goParticleAura;    // Particle
    /// <summary>
    /// Index 1 is used while appearing and index 0 while rotating, so at least two entries are
    /// needed.
    /// </summary>
    public Material[] mItemMats;

    /// <summary>
    /// Array copy made in Awake that holds the same material references; setState swaps materials
    /// from this copy.
    /// </summary>
    Material[] _mMaterials;
    CItemManager.REWARD_TYPE _type;
    CItemManager.REWARD_STATE _state;
    float _fStateTime;
    /// <summary>
    /// Seconds accumulated in every active, unpaused state and never zeroed; it drives the coin and
    /// ammo spin.
    /// </summary>
    float _fAuraRotation;
    float _fAlpha;
    /// <summary>
    /// Seconds of ST_ROTATING before release; blinking begins two seconds before this value.
    /// </summary>
    float _fLifeTime;
    Vector3 _vScale;
    /// <summary>
    /// Only y is written, and only for coins and ammo; x stays zero.
    /// </summary>
    Vector3 _vRot;
    bool _bEnabled;
    bool _bPause;

    CEventPickupReward _hEventPickup;
    CSoundManager _hSoundManager;
    CEventManager _hEventManager;
    CLevelManager _hLevelManager;
    CProfile _hProfile;

    Renderer _rChild;

    /// <summary>
    /// Needs an object named Profile in the scene and a first child with a Renderer, or the lookups
    /// here throw. The level-state subscription made here is removed in OnDestroy.
    /// </summary>
    void Awake() {
        _type = CItemManager.REWARD_TYPE.TYPE_MAX;
        _state = CItemManager.REWARD_STATE.ST_NULL;
        _hSoundManager = CGameManager.instanceSoundManager();
        _hEventManager = CGameManager.instanceEventManager();
        _hLevelManager = CGameManager.instanceLevelManager();
        _hLevelManager.LevelStateChanged += LevelStateChanged;
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _hEventPickup = new CEventPickupReward();

        _rChild = transform.GetChild(0).GetComponent<Renderer>();

        goParticleAura = Instantiate( goParticleAura );
        goParticleAura.SetActive( false );

        _mMaterials = new Material[ mItemMats.Length ];
        for ( int i = 0; i < _mMaterials.Length; i++ )
            _mMaterials[ i ] = mItemMats[ i ];
    }

    /// <summary>
    /// Runs once after Awake; reset never touches _vScale or _fAuraRotation.
    /// </summary>
    void Start() {
        _fStateTime = 0;
        _vScale.x = _vScale.y = _vScale.z = 0;
        _fAlpha = 0;
    }

    void OnDestroy() {
        _hLevelManager.LevelStateChanged -= LevelStateChanged;
    }

    /// <summary>
    /// Only pause and resume change the flag; other level states are ignored.
    /// </summary>
    void LevelStateChanged( CLevelManager.STATES State ) {
        switch ( State ) {
            case CLevelManager.STATES.STATE_PAUSE:
                _bPause = true;
                break;
            case CLevelManager.STATES.STATE_RESUME:
                _bPause = false;
                break;
        }
    }

    /// <summary>
    /// Returns the reward to ST_NULL with no type, where Update and pickup do nothing, and shows
    /// the aura below it.
    /// </summary>
    public void reset() {
        _type = CItemManager.REWARD_TYPE.TYPE_MAX;
        _state = CItemManager.REWARD_STATE.ST_NULL;
        _fStateTime= 0;
        _fAlpha = 0;
        _bPause = false;

        //Aura
        if ( goParticleAura ) {
            goParticleAura.transform.position = new Vector3( transform.position.x, transform.position.y - 1.15f, transform.position.z );
        }
        goParticleAura.SetActive( true );
    }

    /// <summary>
    /// Detection relies on the "hero" tag rather than a component lookup, and each pickup is posted
    /// as replicable.
    /// </summary>
    void OnTriggerEnter( Collider collider ) {
        if ( _isPickable() && collider.gameObject.CompareTag("hero")) {
            _pickUp( collider.gameObject, true );
        }
    }

    void Update() {
        if ( _state == CItemManager.REWARD_STATE.ST_NULL || _bPause )
            return;

        // Both timers advance only while the reward is active and unpaused.
        _fStateTime += Time.deltaTime;
        _fAuraRotation += Time.deltaTime;

        if ( _state == CItemManager.REWARD_STATE.ST_ROTATING ) {
            switch ( _type ) {
                case CItemManager.REWARD_TYPE.TYPE_COIN:
                case CItemManager.REWARD_TYPE.TYPE_AMMO:
                    break;
            }
        }

        switch ( _state ) {
            case CItemManager.REWARD_STATE.ST_APPEAR:
                _rChild.enabled = true;
                _updateRotation();
                AppearAlpha();
                // After one second of fading in, the reward starts rotating, and the state timer
                // restarts so the lifetime counts from here.
                if ( _fStateTime >= 1f )
                    setState( CItemManager.REWARD_STATE.ST_ROTATING );
                break;
            case CItemManager.REWARD_STATE.ST_ROTATING:
                _updateRotation();

                // The mesh toggles every quarter second through the last two seconds of the
                // lifetime, hidden first. With _fLifeTime 6 it is hidden in (4, 4.25], shown in
                // (4.25, 4.5], and so on until it is shown in (5.75, 6]. The windows are disjoint,
                // so at most one branch acts per frame.
                if ( _fStateTime > _fLifeTime - 2.0f && _fStateTime <= _fLifeTime - 1.75f ) {
                    if ( _rChild.enabled == true )
                        _rChild.enabled = false;
                }
                else if ( _fStateTime > _fLifeTime - 1.75f && _fStateTime <= _fLifeTime - 1.5f ) {
                    if ( _rChild.enabled == false )
                        _rChild.enabled = true;
                }
                if ( _fStateTime > _fLifeTime - 1.5f && _fStateTime <= _fLifeTime - 1.25f ) {
                    if ( _rChild.enabled == true )
                        _rChild.enabled = false;
                }
                else if ( _fStateTime > _fLifeTime - 1.25f && _fStateTime <= _fLifeTime - 1.0f ) {
                    if ( _rChild.enabled == false )
                        _rChild.enabled = true;
                }
                if ( _fStateTime > _fLifeTime - 1.0f && _fStateTime <= _fLifeTime - 0.75f ) {
                    if ( _rChild.enabled == true )
                        _rChild.enabled = false;
                }
                else if ( _fStateTime > _fLifeTime - 0.75f && _fStateTime <= _fLifeTime - 0.5f ) {
                    if ( _rChild.enabled == false )
                        _rChild.enabled = true;
                }
                else if ( _fStateTime > _fLifeTime - 0.5f && _fStateTime <= _fLifeTime - 0.25f ) {
                    if ( _rChild.enabled == true )
                        _rChild.enabled = false;
                }
                else if ( _fStateTime > _fLifeTime - 0.25f && _fStateTime <= _fLifeTime ) {
                    if ( _rChild.enabled == false )
                        _rChild.enabled = true;
                }

                // Past the lifetime the reward moves to ST_RELEASE, which takes effect on the next
                // frame.
                if ( _fStateTime > _fLifeTime ) {
                    setState( CItemManager.REWARD_STATE.ST_RELEASE );
                }


                
                break;
            case CItemManager.REWARD_STATE.ST_DISAPPEAR:
                _updateRotation();
                // Alpha falls by one per second here, and Update has no transition out of this
                // state.
                _fAlpha = 1.0f - _fStateTime;
                break;
            case CItemManager.REWARD_STATE.ST_PICKUP:
                // The reward leaves ST_PICKUP on its first updated frame, so release comes one
                // frame after pickup.
                _fAlpha = 1.0f - _fStateTime;
                _vScale.x = _vScale.y = _vScale.z = 1.0f + ( _fStateTime * 2 );
                setState( CItemManager.REWARD_STATE.ST_RELEASE );
                break;
            case CItemManager.REWARD_STATE.ST_RELEASE:
                // Unlike an item, release here notifies no slot or zone. The deactivated object
                // receives no more Update calls.
                gameObject.SetActive( false );
                goParticleAura.SetActive( false );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// For coins and ammo the yaw comes from the accumulated time: 2 radians per second converted
    /// to degrees, about 114.6 at one second. Other types keep their last _vRot.y.
    /// </summary>
    void _updateRotation() {
        switch ( _type ) {
            case CItemManager.REWARD_TYPE.TYPE_COIN:
            case CItemManager.REWARD_TYPE.TYPE_AMMO:
                _vRot.y = _fAuraRotation * 2 * Mathf.Rad2Deg;
                break;
            default:
                break;
        }
        transform.rotation = Quaternion.Euler( _vRot.x, transform.rotation.y, transform.rotation.z );
        transform.Rotate( 0, _vRot.y, 0 );
    }

    /// <summary>
    /// Rejects disabled rewards and rewards that are idle, already picked up or being released, so
    /// each lifecycle yields one pickup at most.
    /// </summary>
    bool _isPickable() {
        if ( !_bEnabled || _state == CItemManager.REWARD_STATE.ST_NULL || _state == CItemManager.REWARD_STATE.ST_RELEASE || _state == CItemManager.REWARD_STATE.ST_PICKUP )
            return false;

        return true;
    }

    /// <summary>
    /// Only coins and ammo play a sound; other types are collected silently. The event is posted
    /// with only the replicable flag, without a duration.
    /// </summary>
    void _pickUp( GameObject hero, bool bReplicable ) {
        switch ( _type ) {
            case CItemManager.REWARD_TYPE.TYPE_COIN:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_REWARD_COIN, transform.position, _hProfile.getSoundVol() );
                break;
            case CItemManager.REWARD_TYPE.TYPE_AMMO:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_REWARD_AMMO, transform.position, _hProfile.getSoundVol() );
                break;
        }
       
        // One event object from Awake is reused and overwritten on each pickup.
        _hEventPickup.goReward = gameObject;
        _hEventPickup.goHero = hero;
        _hEventPickup.fTime = Time.time;

        _hEventManager.newEvent( _hEventPickup, bReplicable ); 
        setState( CItemManager.REWARD_STATE.ST_PICKUP );
    }

    /// <summary>
    /// Always restarts the state timer. Appearing switches to _mMaterials[1] at zero opacity, and
    /// rotating switches to _mMaterials[0] fully opaque; both use white at intensity 0.5.
    /// </summary>
    public void setState( CItemManager.REWARD_STATE state ) {
        _state = state;
        _fStateTime = 0;

        switch ( state ) {
            case CItemManager.REWARD_STATE.ST_APPEAR:
                _fAlpha = 0.0f;
                _rChild.material = _mMaterials[ 1 ];
                _rChild.material.SetFloat( "_Opacity", _fAlpha );
                _rChild.material.color = Color.white;
                _rChild.material.SetFloat( "_Intensity", 0.5f );
                break;
            case CItemManager.REWARD_STATE.ST_ROTATING:
                _rChild.material = _mMaterials[ 0 ];
                _rChild.material.SetFloat( "_Opacity", 1.0f );
                _rChild.material.color = Color.white;
                _rChild.material.SetFloat( "_Intensity", 0.5f );
                break;
            case CItemManager.REWARD_STATE.ST_DISAPPEAR:
                break;
            case CItemManager.REWARD_STATE.ST_PICKUP:
                break;
            case CItemManager.REWARD_STATE.ST_RELEASE:
                break;
            default:
                break;
        }
    }

    public CItemManager.REWARD_STATE getState() {
        return _state;
    }

    public CItemManager.REWARD_TYPE getType() {
        return _type;
    }

    public void setType( CItemManager.REWARD_TYPE type ) {
        _type = type;
    }

    public void setLifeTime( float lifeTime ) {
        _fLifeTime = lifeTime;
    }

    public void setEnabled( bool bEnabled ) {
        _bEnabled = bEnabled;
    }

    /// <summary>
    /// Adds the frame time to alpha and writes it to _Opacity until it passes 1, which happens at
    /// about the end of the one-second appear phase.
    /// </summary>
    void AppearAlpha() {
        _fAlpha += Time.deltaTime;
        if ( _fAlpha <= 1.0f )
            _rChild.material.SetFloat( "_Opacity", _fAlpha );
    }

}
