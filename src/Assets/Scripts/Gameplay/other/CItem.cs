/*
 * Drives a pickup item through a timed lifecycle run by setState and Update. It fades in for one
 * second (ST_APPEAR), spins for the set lifetime with a blinking warning in its last two seconds
 * (ST_ROTATING), then releases, hiding the object and handing its slot back to the level manager
 * and spawn zone. A hero entering the trigger while the item is enabled and live gets a
 * type-specific sound and a reused CEventPickupItem posted through the event manager; the item
 * then enters ST_PICKUP and releases on the next frame. Level pause and resume events freeze every
 * timer through one shared flag. setType must precede setState(ST_APPEAR), and setZone must
 * precede release.
 */
using UnityEngine;
using System;

public class CItem : MonoBehaviour {

    /// <summary>
    /// Seconds between good and bad flips of a TYPE_HOURGLASS2 item while it rotates; also the
    /// starting value of the _fChangeBadTime countdown.
    /// </summary>
    public float _fBadTime = 5.0f;
    public bool powerUp;
    /// <summary>
    /// After Awake this holds a scene instance of the assigned prefab, not the prefab itself; reset
    /// moves and shows that instance.
    /// </summary>
    public GameObject goParticleAura;    // Particle
    public bool IsParticleSystem;

    /// <summary>
    /// Sent with the pickup event to the event manager as its duration argument.
    /// </summary>
    public float effectDuration;
    /// <summary>
    /// Index 1 is applied while appearing and index 0 while rotating, so non-particle items other
    /// than TYPE_SHIELD1 need at least two entries.
    /// </summary>
    public Material[] mItemMats;
    public GameObject ExtraEffect;
    /// <summary>
    /// When true the extra pickup effect plays at the world origin instead of at the item's
    /// position.
    /// </summary>
    public bool ExtraEffectAtZeroPosition;
    /// <summary>
    /// Chooses between a small yaw oscillation around 180 degrees and a continuous spin in
    /// _updateRotation.
    /// </summary>
    public bool RotationOscillation;

    /// <summary>
    /// Not assigned in this class; when it is set, its ItemEffect companion below is played on
    /// pickup.
    /// </summary>
    [NonSerialized] public GameObject ExtraEffectInstance;
    [NonSerialized] public ItemEffect ExtraEffectInstanceItemEffect;

    /// <summary>
    /// TYPE_MAX and ST_NULL are the values after Awake and reset; in ST_NULL both Update and pickup
    /// do nothing.
    /// </summary>
    CItemManager.ITEM_TYPE _type;
    CItemManager.ITEM_STATE _state;
    /// <summary>
    /// Seconds spent in the current state; setState zeroes it and Update advances it only while not
    /// paused.
    /// </summary>
    float _fStateTime;
    /// <summary>
    /// Countdown to the next hourglass flip; it is refilled from _fBadTime after each flip, but
    /// reset leaves it as it is.
    /// </summary>
    float _fChangeBadTime;
    float _fAlpha;
    bool _bBadMode;
    /// <summary>
    /// Slot index returned to the level manager through ClearPosition when the item is released.
    /// </summary>
    public int PositionIndex { get; set; }

    /// <summary>
    /// Seconds the item stays in ST_ROTATING, counted from entering that state, so the one-second
    /// appear phase comes on top of it.
    /// </summary>
    float _fLifeTime;
    /// <summary>
    /// Accumulated rotation time in seconds; it is never zeroed, so a reused item resumes from its
    /// previous spin angle.
    /// </summary>
    float ItemRotation;
    Vector3 _vScale;
    float _fRotateAura;
    /// <summary>
    /// Checked first by _isPickable; a disabled item ignores heroes in every state.
    /// </summary>
    bool _bEnabled;
    bool _bPause;

    CSpawnZone _hZone;
    CEventPickupItem _hEventPickup;
    GameObject _auraKiller;
    CSoundManager _hSoundManager;
    CLevelManager _hLevelManager;
    CEventManager _hEventManager;
    CProfile _hProfile;

    /// <summary>
    /// Renderer of the first child; blinking, fading and hourglass tinting all act on it.
    /// </summary>
    Renderer _rChild;

    /// <summary>
    /// Needs an object named Profile in the scene and at least one child with a Renderer, or the
    /// lookups below throw. The LevelStateChanged subscription made here is removed in OnDestroy.
    /// </summary>
    void Awake() {
        _fChangeBadTime = _fBadTime;
        _type = CItemManager.ITEM_TYPE.TYPE_MAX;
        _state = CItemManager.ITEM_STATE.ST_NULL;
        _fStateTime = 0;
        _fAlpha = 0;
        _bBadMode = false;
        _vScale.x = _vScale.y = _vScale.z = 0;
        _hSoundManager = CGameManager.instanceSoundManager();
        _hLevelManager = CGameManager.instanceLevelManager();
        _hEventManager = CGameManager.instanceEventManager();
        _hLevelManager.LevelStateChanged += LevelStateChanged;
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _hEventPickup = new CEventPickupItem();
        // Replaces the prefab reference with this item's own hidden instance, so each item owns a
        // separate aura.
        goParticleAura = Instantiate(goParticleAura);
        goParticleAura.SetActive(false);

        // Forces every particle system in the aura to loop, so it keeps playing for as long as the
        // aura stays active.
        ParticleSystem[] ps = goParticleAura.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
            ps[i].loop = true;

        _rChild = transform.GetChild(0).GetComponent<Renderer>();
    }

    void Start() {
        _fAlpha = 0;
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
    }

    void OnDestroy()
    {
        _hLevelManager.LevelStateChanged -= LevelStateChanged;
    }

    /// <summary>
    /// Only pause and resume are handled; any other level state leaves the pause flag unchanged.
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
    /// Puts the item back into idle ST_NULL with no type, where it stays inert until setState moves
    /// it on, and shows the aura 0.2 units above the item. Rotation time and the hourglass
    /// countdown carry over from the previous use.
    /// </summary>
    public void reset() {
        _type = CItemManager.ITEM_TYPE.TYPE_MAX;
        _state = CItemManager.ITEM_STATE.ST_NULL;
        _fStateTime = 0;
        _fAlpha = 0;
        _bBadMode = false;
        _bPause = false;

        //Aura
        if (goParticleAura) {
            goParticleAura.transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
        }
        goParticleAura.SetActive(true);
    }

    /// <summary>
    /// Only colliders carrying a CHero component count; the pickup is posted as replicable, and the
    /// hero's HUD is then told the item type.
    /// </summary>
    void OnTriggerEnter( Collider collider ) {
        CHero hero = collider.GetComponent<CHero>();
        if (_isPickable() && hero != null) {
            _pickUp(collider.gameObject, true);
            hero.setPowerUpIconHud(_type);
        }
    }

    void Update() {
        if ( _state == CItemManager.ITEM_STATE.ST_NULL || _bPause )
            return;

        // Both timers advance in every active state, so the hourglass countdown also runs during
        // the appear phase.
        _fStateTime += Time.deltaTime;
        _fChangeBadTime -= Time.deltaTime;

        // Only TYPE_HOURGLASS2 reacts here: each time the countdown reaches zero, bad mode
        // toggles, the mesh is tinted dark grey or back to white, and the countdown restarts. With
        // the default 5 s the item flips roughly every 5 s of unpaused play.
        if ( _state == CItemManager.ITEM_STATE.ST_ROTATING ) {
            switch ( _type ) {
                case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
                    if ( _fChangeBadTime <= 0 ) {
                        _bBadMode = !_bBadMode;
                        if ( _bBadMode )
                            _rChild.material.SetColor("_Color", new Color32(64, 64, 64, 255));
                        else
                            _rChild.material.SetColor("_Color", Color.white);
                        _fChangeBadTime = _fBadTime;
                    }
                    break;
            }
        }

        switch ( _state ) {
            case CItemManager.ITEM_STATE.ST_APPEAR:
                _rChild.enabled = true;
                _updateRotation();
                AppearAlpha();

                // After one second of fading in, the item starts rotating, and setState restarts
                // _fStateTime so the lifetime check counts from here.
                if ( _fStateTime >= 1f )
                    setState( CItemManager.ITEM_STATE.ST_ROTATING );
                break;
            case CItemManager.ITEM_STATE.ST_ROTATING:
                _updateRotation();

                // During the last two seconds the mesh alternates every quarter second, hidden
                // first and visible in the final quarter. With _fLifeTime 10 it is hidden in (8,
                // 8.25], shown in (8.25, 8.5], hidden in (8.5, 8.75], and so on until it is shown
                // in (9.75, 10]. The windows don't overlap, so at most one branch changes the
                // renderer per frame.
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

                // Once past its lifetime the item moves to ST_RELEASE, which Update handles on the
                // next frame.
                if ( _fStateTime > _fLifeTime ) {
                    setState( CItemManager.ITEM_STATE.ST_RELEASE );
                }
                break;
            case CItemManager.ITEM_STATE.ST_DISAPPEAR:
                _updateRotation();
                // Alpha drops by one per second of state time here, and Update has no transition
                // out of this state.
                _fAlpha = 1.0f - _fStateTime;
                break;
            case CItemManager.ITEM_STATE.ST_PICKUP:
                // The item leaves ST_PICKUP on its first updated frame, so release follows one
                // frame after the pickup.
                _fAlpha = 1.0f - _fStateTime;
                _vScale.x = _vScale.y = _vScale.z = 1.0f + (_fStateTime * 2);
                setState( CItemManager.ITEM_STATE.ST_RELEASE );
                break;
            case CItemManager.ITEM_STATE.ST_RELEASE:
                // Deactivating the object stops further Update calls, so this branch runs once per
                // lifecycle; it also frees the level slot and tells the zone set by setZone that
                // this type is gone.
                gameObject.SetActive( false );
                goParticleAura.SetActive( false );

                _hLevelManager.ClearPosition( PositionIndex );
                _hZone.releaseItem( _type );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With oscillation on, yaw is 180 + 15·sin(2.8·t), swinging between 165 and 195 degrees.
    /// Otherwise yaw grows by 2 radians per second converted to degrees, about 114.6 degrees after
    /// one second.
    /// </summary>
    void _updateRotation() {
        ItemRotation += Time.deltaTime;

        float y;
        if (RotationOscillation)
            y = 180 + Mathf.Sin(ItemRotation * 2.8f) * 15f;
        else
            y = ItemRotation * 2 * Mathf.Rad2Deg * 1;

        transform.rotation = Quaternion.Euler(0, y, 0);
    }

    void _updateRotationAura() {
        if ( _fRotateAura >= -360 ) {
            goParticleAura.transform.rotation = Quaternion.Euler( goParticleAura.transform.rotation.x, goParticleAura.transform.rotation.y, goParticleAura.transform.rotation.z );
            goParticleAura.transform.Rotate( 0, _fRotateAura, 0 );

            _fRotateAura -= 2f;
        }
        else
            _fRotateAura = 0;
    }

    /// <summary>
    /// Rejects disabled items and items that are idle, already picked up or being released, so each
    /// lifecycle yields at most one pickup.
    /// </summary>
    bool _isPickable() {
        if ( !_bEnabled || _state == CItemManager.ITEM_STATE.ST_NULL || _state == CItemManager.ITEM_STATE.ST_RELEASE || _state == CItemManager.ITEM_STATE.ST_PICKUP )
            return false;

        return true;
    }

    /// <summary>
    /// Plays a sound by item category (types not listed play none), fires the optional extra
    /// effect, fills the single event object allocated in Awake and posts it with effectDuration,
    /// then enters ST_PICKUP so that later triggers are ignored.
    /// </summary>
    void _pickUp( GameObject hero, bool bReplicable ) {
        switch ( _type ) {
            case CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION:
            case CItemManager.ITEM_TYPE.TYPE_SKELETON:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_BAD_ITEM, transform.position, _hProfile.getSoundVol() );
                break;
            case CItemManager.ITEM_TYPE.TYPE_SHOOT1:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT2:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT3:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT4:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT5:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT6:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT7:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT8:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT9:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT10:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT11:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT12:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT13:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT14:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT15:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT16:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT17:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT18:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT19:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT20:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_WEAPON, transform.position, _hProfile.getSoundVol() );
                break;
            case CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION:
            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
            case CItemManager.ITEM_TYPE.TYPE_THUNDER:
            case CItemManager.ITEM_TYPE.TYPE_FLUTE:
            case CItemManager.ITEM_TYPE.TYPE_HEART:
            case CItemManager.ITEM_TYPE.TYPE_SPEED_BOOTS:
            case CItemManager.ITEM_TYPE.TYPE_JUMP:
            case CItemManager.ITEM_TYPE.TYPE_DEMON:
            case CItemManager.ITEM_TYPE.TYPE_RUNE_ICE:
            case CItemManager.ITEM_TYPE.TYPE_RUNE_FIRE:
            case CItemManager.ITEM_TYPE.TYPE_TREE:
            case CItemManager.ITEM_TYPE.TYPE_BOMB:
            case CItemManager.ITEM_TYPE.TYPE_MEAT:
            case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
			case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
			case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
			case CItemManager.ITEM_TYPE.TYPE_HEART2:
			case CItemManager.ITEM_TYPE.TYPE_OPTION1:
			case CItemManager.ITEM_TYPE.TYPE_OPTION2:
			case CItemManager.ITEM_TYPE.TYPE_OPTION3:
			case CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON:
			case CItemManager.ITEM_TYPE.TYPE_BULLETTIME:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM, transform.position, _hProfile.getSoundVol() );
                break;
            case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
            case CItemManager.ITEM_TYPE.TYPE_SHIELD2:
            case CItemManager.ITEM_TYPE.TYPE_SHIELD3:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_SHIELD, transform.position, _hProfile.getSoundVol() );
                break;
            case CItemManager.ITEM_TYPE.TYPE_GROW_UP:
                _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_GROWUP, transform.position, _hProfile.getSoundVol() );
                break;
            case CItemManager.ITEM_TYPE.TYPE_GROW_DOWN:
                _hSoundManager.playSound(CSoundManager.SOUND.SND_PICKUP_GROWDOWN, transform.position, _hProfile.getSoundVol());
                break;
            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
                // The hourglass sounds good or bad according to its mode at the moment it is
                // picked up.
                if ( _bBadMode )
                    _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_BAD_ITEM, transform.position, _hProfile.getSoundVol() );
                else
                    _hSoundManager.playSound( CSoundManager.SOUND.SND_PICKUP_GOOD_ITEM, transform.position, _hProfile.getSoundVol() );
                break;
        }

        if (ExtraEffectInstance != null)
        {
            ExtraEffectInstanceItemEffect.PlayEffect(ExtraEffectAtZeroPosition ? Vector3.zero : transform.position);
        }

        // The same event object is reused for every pickup of this item, and its fields are
        // overwritten each time.
        _hEventPickup.goItem = gameObject;
        _hEventPickup.goHero = hero;
        _hEventPickup.fTime = Time.time;

        _hEventManager.newEvent( _hEventPickup, bReplicable, effectDuration ); 
        setState( CItemManager.ITEM_STATE.ST_PICKUP );
    }

    /// <summary>
    /// Always restarts the state timer. Particle-system items and TYPE_SHIELD1 keep their own
    /// material. Other items switch to mItemMats[1] at zero opacity when appearing, and to
    /// mItemMats[0] when rotating: fully opaque, white, intensity 0.25. Because of the shield
    /// check, the type must be set before ST_APPEAR.
    /// </summary>
    public void setState( CItemManager.ITEM_STATE state ) {
        _state = state;
        _fStateTime = 0;

        switch ( state ) {
            case CItemManager.ITEM_STATE.ST_APPEAR:
                _fAlpha = 0.0f;
                if (!IsParticleSystem && _type != CItemManager.ITEM_TYPE.TYPE_SHIELD1) {
                    _rChild.material = mItemMats[ 1 ];
                    _rChild.material.SetFloat( "_Opacity", _fAlpha );
                }
                break;
            case CItemManager.ITEM_STATE.ST_ROTATING:
                if (!IsParticleSystem && _type != CItemManager.ITEM_TYPE.TYPE_SHIELD1) {
                    _rChild.material = mItemMats[ 0 ];
                    _rChild.material.SetFloat( "_Opacity", 1.0f );
                    _rChild.material.color = Color.white;
                    _rChild.material.SetFloat( "_Intensity", 0.25f );
                }
                break;
            case CItemManager.ITEM_STATE.ST_DISAPPEAR:
                break;
            case CItemManager.ITEM_STATE.ST_PICKUP:
                break;
            case CItemManager.ITEM_STATE.ST_RELEASE:
                break;
            default:
                break;
        }
    }

    public CItemManager.ITEM_STATE getState() {
        return _state;
    }

    public CItemManager.ITEM_TYPE getType() {
        return _type;
    }

    public void setType( CItemManager.ITEM_TYPE type ) {
        _type = type;
    }

    /// <summary>
    /// Only a TYPE_HOURGLASS2 item in its dark phase returns true; Awake and reset clear the flag.
    /// </summary>
    public bool isBad() {
        return _bBadMode;
    }

    /// <summary>
    /// Seconds of ST_ROTATING before release; the blink warning starts two seconds before this
    /// value.
    /// </summary>
    public void setLifeTime( float lifeTime ) {
        _fLifeTime = lifeTime;
    }

    public void setEnabled( bool bEnabled ) {
        _bEnabled = bEnabled;
    }

    /// <summary>
    /// Must be called before release, since ST_RELEASE calls releaseItem on this zone.
    /// </summary>
    public void setZone( CSpawnZone hZone ) {
        _hZone = hZone;
    }
    
    /// <summary>
    /// Adds the frame time to alpha and pushes it to _Opacity until it passes 1. Because the appear
    /// phase lasts one second, opacity reaches about 1 just as the item starts rotating.
    /// </summary>
    void AppearAlpha() {
        _fAlpha += Time.deltaTime;
        if ( _fAlpha <= 1.0f )
            _rChild.material.SetFloat( "_Opacity", _fAlpha );
    }

}
