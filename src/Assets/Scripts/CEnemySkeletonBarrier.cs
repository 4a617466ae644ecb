/*
 * Drives a stationary skeleton barrier enemy that spawns, then idles while turning to face its
 * target, and finally dies through one of several random death animations. setState handles
 * entering each state, and Update runs the per-frame logic for each state, but only while a target
 * is within fIADistance. Update also refreshes the target, applies burn damage once per second and
 * samples distances every quarter second. freeze and defreeze switch the Rigidbody between an
 * immovable solid body and a light trigger. _preUpdate finishes the death sequence by deactivating
 * the object once the death animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class CEnemySkeletonBarrier : CEnemy
{
    [Header("Enemy Skeleton Barrier")]
        public float fMass;
    public float fIADistance;
    private CLevelManager.STRENEMYCONFIG _strEnemyConfig;        // Configuración de las propiedades del enemigo
    private float _fRotationSpeed;      // Velocidad de rotación
    #region Methods
    protected override void Awake()
    {
        base.Awake();
        // timeBurn counts down to the next burn tick.
        timeBurn = ratioSecsBurn;
        levelManager.addSkeletonBarrier(this);
        GetComponent<Rigidbody>().mass = fMass;

        #region Init status Effect 
        // Holds one entry per status effect, indexed by the STATUS_EFFECT enum value.
        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
        #endregion
    }
    protected override void Start()
    {
        if (lifeBarManagerPrefab != null)
        {
            GameObject go = GameObject.Instantiate(lifeBarManagerPrefab.gameObject) as GameObject;
            lifeBarManager = go.GetComponent<LifeBarManager>();
            if (lifeBarManager != null)
            {
                lifeBarManager.Init(this.gameObject);
            }
        }
        
        // Health is set from _iMaxLife, which setConfig may already have scaled by the number of
        // players.
        Health = _iMaxLife;
        setState(CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL);
        damageBurn = damageBurned * 30; //Quemar durante 30 segundos
    }
    protected void _preUpdate()
    {
        // Comprobar estados
        if (_state == CEnemyManager.ENEMY_STATE.ST_EXPLODE)
        {
            // While any death clip is still playing the object stays active. Once the clip ends it
            // is released and deactivated.
            if (AnimationComponent.IsPlaying("DeadA") || AnimationComponent.IsPlaying("DeadB") || AnimationComponent.IsPlaying("DeadC"))
            {
                return;
            }
            else
            {
                setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
                gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            // Every status effect timer ticks down each frame, even for effects that are not
            // active, so a timer reaches zero or below once its duration has passed.
            for (int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; i++)
            {
                _statusEffect[i].fCurrentTime -= Time.deltaTime;
            }
            if (_bFrozen)
            {
                // A frozen enemy thaws only when the freeze timer has run out. Until then,
                // returning early skips ResumeAnimations.
                if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0 && _bFrozen)
                {
                    defreeze();
                }
                else
                {
                    return;
                }
            }
            ResumeAnimations();
        }
    }
    protected override void Update()
    {
        if (_bPause || _bFrozen)
        {
            return;
        }        
        base.Update();
        _preUpdate();
        #region Calcular transform del target y la distancia hasta àl
        // A missing or deactivated target is replaced by the one levelManager chooses nearest this
        // enemy's position.
        if (goTarget == null || (goTarget != null && !goTarget.activeInHierarchy))
        {
            goTarget = levelManager.getTarget(false,false,EnemyTransform.position);
            if (goTarget != null)
            {
                TargetTransform = goTarget.transform;
            }
        }        
        if (_binFlames)
        {
            Debug.LogError(timeBurn);
            // Burn damage lands once per second. When the countdown drops below zero it resets to
            // 1 and applies damageBurn. If that damage kills the enemy, the kill is credited to
            // the hero who set the fire.
            if (timeBurn < 0.0f)
            {
                timeBurn = 1.0f;
                if (CauseDamage(damageBurn, this))
                {
                    heroManager.addEnemyKilled(FlamesCausedByHeroIndex, 1, EnemyTransform, _iMaxLife, CEnemyManager.ENEMY_TYPE.TYPE_MAX);
                }
            }
            else
            {
                Debug.LogError(timeBurn + " DAMAGE");
                timeBurn -= Time.deltaTime;
            }
        }
        else
        {
            // Outside the flames the countdown is held at 1, so the first burn tick comes one
            // second after catching fire.
            timeBurn = 1.0f;
        }
        if (goTarget) {
			CheckDistanceTimer += Time.deltaTime;
			// Distances are resampled at most every 0.25 s rather than every frame. TargetDistance
			// and distanceToHeroes can therefore be up to a quarter second old.
			if(CheckDistanceTimer>0.25){
				TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
                for (int i = 0; i < heroManager.getNumPlayers() ; i++)
                {
                    distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
                }
                CheckDistanceTimer = 0.0f;
			}


        }
        #endregion
        // Beyond fIADistance the state logic is skipped entirely, so the enemy stays in the spawn
        // state until a target comes within range.
        if (goTarget && TargetDistance <= fIADistance)
        {
            switch (_state)
            {
                case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                    _updateBornToKill();
                    break;
                case CEnemyManager.ENEMY_STATE.ST_WAIT:
                    _updateWait();
                    break;
            }           
        }
    }

    public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
    {
        _strEnemyConfig = strConf;
        // Life scales with player count. For example, with iLife 100, 3 players and a multiplier
        // of 0.5, the result is 100 + (int)(2 × 0.5 × 100) = 200.
        _iMaxLife = Health = _strEnemyConfig.iLife;
        _iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
        Health = _iMaxLife;
        _fRotationSpeed = _strEnemyConfig.fRotationSpeed;
    }    
    private void _updateBornToKill()
    {
        // The switch to waiting happens only after the Spawn clip has finished.
        if (!AnimationComponent.IsPlaying("Spawn"))
        {
            AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
            playAnimation("Idle");
            setState(CEnemyManager.ENEMY_STATE.ST_WAIT);
        
        }
    }
    private void _updateWait()
    {
        // Obtener transform jugador Mas cercano y rotar con la velocidad de rotación
        Vector3 Direction;
        Direction = TargetTransform.position - EnemyTransform.position;
        // Adds a fraction of the vector to the target onto the current forward, so the enemy turns
        // gradually at a rate set by _fRotationSpeed and the frame time. The result is then
        // flattened to the horizontal plane.
        Direction = EnemyTransform.forward + Direction * (_fRotationSpeed * Time.deltaTime);
        Direction.y = 0;
        Direction.Normalize();
        // Converts the direction into a yaw angle for Unity's convention, in which +z is 0°. For
        // example, (0,0,1) gives −90 + 90 = 0°, and (1,0,0) gives 0 + 90 = 90°.
        EnemyTransform.rotation = Quaternion.Euler(0, Mathf.Atan2(Direction.z, Direction.x) * (-180 / Mathf.PI) + 90, 0);
    }
    public override void setState(CEnemyManager.ENEMY_STATE state)
    {
        _state = state;
        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                OnBornToKill(true);
                playAnimation("Spawn");
                break;
            case CEnemyManager.ENEMY_STATE.ST_WAIT:
                SpawnParticlesInstance.Stop();
                AnimationComponent["Idle"].wrapMode = WrapMode.Loop;
                playAnimation("Idle");
                // Picks a target when entering the wait state, because the waiting logic reads
                // TargetTransform.
                goTarget = levelManager.getTarget(true,false,EnemyTransform.position);
                if (goTarget != null)
                {
                    TargetTransform = goTarget.transform;
                }
                break;
            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                EnableCollider(false);
                CUtil.playParticles(goDeathParticlesInstance, EnemyTransform.position);
                // The integer Range excludes its upper bound, so the result is 1, 2 or 3. DeadA is
                // used whenever the chosen clip does not exist on the Animation component.
                int iAnimation = UnityEngine.Random.Range(1, 4);
                switch (iAnimation)
                {
                    case 1:
                        playAnimation("DeadA");
                        break;
                    case 2:
                        if (AnimationComponent["DeadB"])
                        {
                            playAnimation("DeadB");
                        }
                        else
                        {
                            playAnimation("DeadA");
                        }
                        break;
                    case 3:
                        if (AnimationComponent["DeadC"])
                        {
                            playAnimation("DeadC");
                        }
                        else
                        {
                            playAnimation("DeadA");
                        }
                        break;
                    default:
                        playAnimation("DeadA");
                        break;
                }
                break;
            case CEnemyManager.ENEMY_STATE.ST_RELEASE:
                // The frozen physics state is undone before the object is deactivated.
                if (_bFrozen)
                {
                    defreeze();
                }
                gameObject.SetActive(false);
                break;
        }
    }
    protected override void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                // Only living enemies are paused or resumed, so an enemy that is exploding or has
                // zero health keeps playing its death sequence.
                if (isAlive())
                {
                    pause();
                }
                break;
            case CLevelManager.STATES.STATE_RESUME:
                if (isAlive())
                {
                    resume();
                }
                break;
        }
    }
    public override void pause()
    {
        base.pause();
    }
    public override void resume()
    {
        base.resume();
    }
    public override bool isAlive()
    {
        // An enemy in the exploding state counts as dead even while its health is still above
        // zero.
        return (Health > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE);
    }
    public void EraseSkeleton()
    {
        // Health is zeroed before die() is called.
        Health = 0;
        die();
    }
    public override CEnemyManager.ENEMY_STATE getState()
    {
        return _state;
    }
    public override CEnemyManager.ENEMY_TYPE getType()
    {
        return CEnemyManager.ENEMY_TYPE.TYPE_GHOST;
    }
    public override void setType(CEnemyManager.ENEMY_TYPE type)
    {
    }
    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        return false;
    }
    public override void setZone(CSpawnZone hZone)
    {
    }
    public override void changeTarget()
    {
    }

    protected override void freeze()
    {
        base.freeze();
        // While frozen the collider stops being a trigger and the body is locked with large mass
        // and drag, so the frozen enemy acts as a solid, immovable obstacle.
        EnemyColliders[0].isTrigger = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotation;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().drag = 1000;
        GetComponent<Rigidbody>().mass = 1000;
    }
    protected override void defreeze()
    {
        base.defreeze();
        EnemyColliders[0].isTrigger = true;
        // Restores normal movement: horizontal motion is allowed, height and rotation stay locked,
        // and the collider becomes a trigger again.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        GetComponent<Rigidbody>().mass = fMass;
        GetComponent<Rigidbody>().drag = 0;
    }
    #endregion
}
