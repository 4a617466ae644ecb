/*
 * Drives one hero's capturable flag as a plain object that a FlagMonoBehaviour is handed through
 * assignEntity. The constructor wires in the behaviour's shield, effects and audio, tints them by
 * the owner's hero colour, builds a HUD life bar and countdown, then resets and hides the flag.
 * The flag moves from NULL to BORN, where its shield takes damage through onDamage and it
 * relocates on a timer. It then moves to WITHOUT_SHIELD, where onTriggerEnter lets a hero pick it
 * up. PICKUP plays effects and resets straight back to NULL. update must be called every frame
 * from outside.
 */
using UnityEngine;

public class Flag
{
    public enum STATE
    {
        NOT_INITIALIZED,
        NULL,
        BORN,
        WITHOUT_SHIELD,
        PICKUP,
        RELEASE
    }

    /// <summary>
    /// Compared against squared distance, so the effective radius is sqrt(8), about 2.83 units.
    /// </summary>
    private const float COLLISION_RADIUS = 8f;
    private const float DAMAGE_MAX_INTENSITY = 0.25f;
    /// <summary>
    /// Seconds a shielded flag stays in place before it moves to a new random spot.
    /// </summary>
    private const float TIME_BEFORE_RELOCATING = 6f;
    private const float MIN_FLAG_DISTANCE = 16f;
    private const float MAX_FLAG_DISTANCE = 32f;

    private const string SHIELD_DAMAGE_AMOUNT = "_DamageAmount";
    private const string SHIELD_INTENSITY = "_Intensity";
    private const string SHIELD_COLOR = "_Color";

    public static bool bPause = false;
    private STATE state;
    private float time;

    private GameObject gameObject;

    private CLevelManager levelManager;
    private GameObject shield;
    private Material shieldMaterial;
    private ParticleSystem shieldParticleSystem;
    private ParticleSystem pickedUpParticleSystem;
    private AudioSource flagAudioSource;
    private AudioClip explosionAC;
    private AudioClip pickedUpAC;

    private int damageAmountShaderId;
    private int intensityShaderId;

    private LifeBarManager lifeBarManager;
    private CountdownManager countdownManager;

    private Vector3 oldPosition;
    private Vector3 position;

    private float initialLife;
    private float life;

    private CHero owner;

    private bool isPlayingSound;
    private float timeSound;

    private float intensity;
    private int CountdownTimer;

    public Flag(GameObject gameObject, float initialLife, CLevelManager levelManager, CHero owner)
    {
        this.gameObject = gameObject;
        this.initialLife = initialLife;
        this.levelManager = levelManager;
        this.owner = owner;

        FlagMonoBehaviour flagMonoBehaviour = gameObject.GetComponent<FlagMonoBehaviour>();
        flagMonoBehaviour.assignEntity(this);

        shield = flagMonoBehaviour.Shield;
        shieldParticleSystem = flagMonoBehaviour.ShieldExplosion;
        pickedUpParticleSystem = flagMonoBehaviour.PickedUpEffect;
        flagAudioSource = gameObject.GetComponent<AudioSource>();

        // Renderer.material gives this renderer its own material instance, so colour and shader
        // changes affect only this flag.
        shieldMaterial = shield.GetComponent<MeshRenderer>().material;
        damageAmountShaderId = Shader.PropertyToID(SHIELD_DAMAGE_AMOUNT);
        intensityShaderId = Shader.PropertyToID(SHIELD_INTENSITY);
        explosionAC = flagMonoBehaviour.ExplosionAC;
        pickedUpAC = flagMonoBehaviour.PickedUpAC;


        
        CHeroManager.HERO_COLORS heroColor = owner.getColor();

        //Change flag material colors
        shieldMaterial.SetColor(SHIELD_COLOR, flagMonoBehaviour.ShieldColors[(int)heroColor]);

        // Change shield explosion colors
        flagMonoBehaviour.CrystalLight.color = flagMonoBehaviour.EffectsColors[(int)heroColor];
        flagMonoBehaviour.ShieldExplosion.startColor = flagMonoBehaviour.EffectsColors[(int)heroColor];
        flagMonoBehaviour.ShieldExplosionGlow.startColor = flagMonoBehaviour.EffectsColors[(int)heroColor];
        flagMonoBehaviour.Rays.startColor = flagMonoBehaviour.EffectsColors[(int)heroColor];

        // Change hud color
        lifeBarManager = flagMonoBehaviour.instantiateLifeBar(owner.goHud.panelMainMenu);
        lifeBarManager.Init(gameObject);
        countdownManager = flagMonoBehaviour.instantiateCountDown(owner.goHud.panelMainMenu);
        countdownManager.Init(gameObject);
        countdownManager.CountdownLabel.color = flagMonoBehaviour.EffectsColors[(int)heroColor];

        // The state starts as NOT_INITIALIZED, so this reset really enters NULL and calls
        // removeFlag on the level manager.
        reset();
        gameObject.SetActive(false);
    }

    public void reset()
    {
        setState(STATE.NULL);
        time = TIME_BEFORE_RELOCATING;
        life = initialLife;
        setShieldDamage(0.0f);
    }

    public Vector3 getPosition()
    {
        return position;
    }

    public void setPosition(Vector3 pos)
    {
        position = pos;
        gameObject.transform.position = pos;
        // The pickup effect is moved to where the flag stood before this call, and then the new
        // spot becomes the remembered one.
        pickedUpParticleSystem.transform.position = oldPosition;
        oldPosition = position;
    }

    public void setPositionInRange()
    {
        Vector3 pos1 = owner.transform.position;
        Vector3 pos2 = Vector3.zero;
        // Tries up to 16 random positions whose distance from the owner is strictly between 16 and
        // 32. If none qualifies, the last candidate is used anyway.
        for (int i = 0; i < 16; i++)
        {
            pos2 = levelManager.GetRandomPosition();
            float currentDistance = Vector3.Distance(pos2, pos1);
            if (currentDistance > MIN_FLAG_DISTANCE && currentDistance < MAX_FLAG_DISTANCE)
            {
                break;
            }
        }
        setPosition(pos2);
    }
    
    public Vector3 getAbsolutePosition()
    {
        return position;
    }

    public STATE getState()
    {
        return state;
    }
    
    public void setState(STATE state)
    {
        // Setting the current state again is ignored, so each transition's side effects run only
        // once.
        if (this.state == state)
        {
            return;
        }

        // The state is stored before the switch, so the nested reset in PICKUP can switch to NULL
        // without being stopped by the equality check.
        this.state = state;

        switch (state)
        {
            case STATE.NULL:
                levelManager.removeFlag();
                break;
            case STATE.BORN:
                if (!gameObject.activeInHierarchy)
                {
                    gameObject.SetActive(true);
                }
                shield.SetActive(true);
                countdownManager.gameObject.SetActive(true);
                break;
            case STATE.WITHOUT_SHIELD:
                shieldParticleSystem.Play();
                PlaySound(explosionAC, true);
                shield.SetActive(false);
                countdownManager.gameObject.SetActive(false);
                break;
            case STATE.PICKUP:
                PlaySound(pickedUpAC, false);
                pickedUpParticleSystem.Play();
                reset();
                break;
        }
    }

    public bool isFree()
    {
        return state == STATE.NULL;
    }

    public bool checkCollision (Vector3 pos2)
    {
        float distance = (position - pos2).sqrMagnitude;
        return distance < COLLISION_RADIUS;
    }

    public bool isDestroyable()
    {
        return state == STATE.BORN;
    }

    public bool isPickable()
    {
        return state == STATE.WITHOUT_SHIELD;
    }

    public void pickUp()
    {
        setState(STATE.PICKUP);
    }

    public void update()
    {
        if (bPause) return;

        // The shield glow fades at 4 per second, so a full 0.25 flash is gone in about 0.06 s.
        if (intensity > 0)
        {
            shieldMaterial.SetFloat(intensityShaderId, intensity);
            intensity -= Time.deltaTime * 4;
            if (intensity < 0)
            {
                intensity = 0;
            }
        }

        // Only a shielded flag counts down. Every 6 s it jumps to a new position and the timer
        // refills.
        if (state == STATE.BORN)
        {
            time -= Time.deltaTime;

            SetCountdownLabel();
            if (time <= 0)
            {
                setPositionInRange();
                time = TIME_BEFORE_RELOCATING;
            }
        }

    }

    public bool IsPlayingSound()
    {
        return isPlayingSound;
    }

    public void setPlayingSound(bool value)
    {
        isPlayingSound = value;
    }
    public float getTimeSound()
    {
        return timeSound;
    }
    
    public void setTimeSound(float value)
    {
        timeSound = value;
    }
    
    public void onTriggerEnter(Collider collider)
    {
        if (!isPickable()) { return; }

        CHero hero = collider.GetComponent<CHero>();

        if (hero == null) { return; }

        // Any hero can take the flag, but only the owner is credited with a picked flag.
        if (hero == owner)
        {
            hero.addFlagPicked(1);
        }

        pickUp();
    }

    public void onDamage(float damage)
    {
        if (!isDestroyable()) { return; }

        // Damage is added, so it arrives as a negative amount. With initial life 100, a value of
        // −25 leaves 75, a ratio of 0.75 and shield damage 0.25. At zero or below, the shield
        // breaks.
        life += damage;
        float result = life / initialLife;
        setShieldDamage(1f - result);
        lifeBarManager.Damage(result);
        if (life <= 0)
        {
            setState(STATE.WITHOUT_SHIELD);
        }
    }

    private void setShieldDamage(float damage)
    {
        shieldMaterial.SetFloat(damageAmountShaderId, Mathf.Clamp01(damage));
        // Every damage update restarts the glow flash at full strength.
        intensity = DAMAGE_MAX_INTENSITY;
    }

    private void SetCountdownLabel()
    {
        if (!countdownManager.gameObject.activeInHierarchy) { return; }

        // The label shows whole seconds truncated, so 5.7 s shows "5". The text changes only when
        // that number changes.
        int newTimer = (int)time;
        if (CountdownTimer != newTimer)
        {
            countdownManager.CountdownLabel.text = ""+newTimer;
            CountdownTimer = newTimer;
        }
    }

    private void PlaySound(AudioClip Clip, bool ThreeDAudio)
    {
        // The explosion plays mostly in 3D at the flag. The pickup sound plays in 2D.
        flagAudioSource.spatialBlend = ThreeDAudio ? 0.95f : 0f;
        flagAudioSource.clip = Clip;
        flagAudioSource.Play();
    }
    
}
