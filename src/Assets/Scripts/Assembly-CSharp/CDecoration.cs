/*
 * Implements a damageable scenery object whose hit points scale with the average hero level of the
 * match's players. Each hit through CauseDamage flashes its materials by raising a shader
 * intensity, which Update fades back to 1 and is enabled only while that fade runs. When health
 * reaches zero the object collapses: it plays sound and particles, and a big decoration also kills
 * nearby enemies. After fDelayDestroy it swaps its normal objects for the ruined one and raises
 * OnDestroyed. Awake registers it with the level manager and listens for pause and resume until
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections;

public class CDecoration : MonoBehaviour, IDamageable {
  public GameObject[] NormalGO;

  public GameObject RuinedGO;

  public bool bBigDecoration;

  public bool bIgnoreCollisionDestroyed;

  public int iMaxLife;

  public float fDelayDestroy;

  public GameObject goParticleExplosion;

  public AudioClip acDecoration;

  public Material[] NormalMaterials;

  [System.NonSerialized]
  public Bounds collisionBox;

  protected bool _bPause;

  protected DECORATION_STATE CurrentState = DECORATION_STATE.STATE_NORMAL;

  private Renderer _currentRenderer;

  private Material[] _currentMaterials;

  private float Intensity = 1f;

  private CLevelManager levelManager;

  protected CProfile _hProfile;

  private CAlphaMaterialDecoration hAlpha;

  private bool bHasAlpha = false;

  private AudioSource _AudioSource;

  private int ShaderIntensityID;

  private float maxBound;

  private Renderer rend = null;

  public int Health {
    get;
    set;
  }

  public event System.Action OnDestroyed;

  private void Awake() {
    // The larger horizontal extent of the child mesh becomes the radius used to kill enemies when
    // the decoration collapses.
    if (bBigDecoration == true) {
      rend = GetComponentInChildren<MeshRenderer>();
      if (rend.bounds.size.x >= rend.bounds.size.z) {
        maxBound = rend.bounds.size.x;
      } else {
        maxBound = rend.bounds.size.z;
      }
    }

    _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
    levelManager = CGameManager.instanceLevelManager();
    levelManager.addDecoration(this);
    levelManager.LevelStateChanged += LevelStateChanged;

    if (acDecoration != null) {
      _AudioSource = GetComponent<AudioSource>();
    }

    // Only the first child carrying the alpha component is used; later ones are ignored.
    for (int i = 0; i < transform.childCount; ++i) {
      CAlphaMaterialDecoration A = transform.GetChild(i).GetComponent<CAlphaMaterialDecoration>();
      if (A != null) {
        hAlpha = A;
        bHasAlpha = true;
        break;
      }
    }

    if (NormalGO.Length > 0) {
      _currentRenderer = NormalGO[0].GetComponent<Renderer>();
      _currentMaterials = _currentRenderer.materials;
      // Forcing the reset applies NormalMaterials even when the alpha component reports bInside.
      ResetMaterial(true);
    }

    if (goParticleExplosion) {
      goParticleExplosion =
        (GameObject)Instantiate(goParticleExplosion);
      goParticleExplosion.transform.parent = this.gameObject.transform;
      goParticleExplosion.SetActive(false);
    }
    int pCount = CoreSingleton.instance.matchConfiguration.
                 getNumPlayers();
    int lvlHero = 0;
    for (int i = 0; i < pCount; ++i) {
      PlayerConfiguration pInfo =
        CoreSingleton.instance.matchConfiguration.
        getPlayerConfiguration(i);
      lvlHero += _hProfile.getLevelHero((int)pInfo.getType(), false);
    }

    // Integer division truncates the average. For example, two players with hero levels 3 and 4
    // give 7 / 2 = 3, so Health is iMaxLife * 3.
    Health = iMaxLife * (lvlHero / pCount);

    CurrentState = DECORATION_STATE.STATE_NORMAL;
    collisionBox = gameObject.GetComponent<Collider>().bounds;
    ShaderIntensityID = Shader.PropertyToID("_Intensity");
    if (RuinedGO != null) {
      RuinedGO.SetActive(false);
    }

    // Update stays off until a hit starts the flash.
    enabled = false;
  }

  private void OnDestroy() {
    levelManager.LevelStateChanged -= LevelStateChanged;
  }

  private void Update() {
    // A hit sets Intensity to 1.6. At 5 per unscaled second it falls back below 1 in about 0.12
    // seconds, and then the materials are restored and Update turns itself off again.
    Intensity -= Globals.UnscaledDeltaTime * 5f;
    if (Intensity < 1) {
      Intensity = 1;
      ResetMaterial(false);
      enabled = false;
      return;
    } else {
      SetMaterialsIntensity();
    }
  }

  public bool CauseDamage(int Damage, MonoBehaviour Source) {
    // Hits on an already collapsed decoration change nothing, so true is returned only by the hit
    // that brings health to zero or below.
    if (Health <= 0) {
      return false;
    }

    Health -= Damage;
    Intensity = 1.6f;
    SetMaterialsIntensity();
    enabled = true;
    if (Health <= 0) {
      CHero hero = Source as CHero;
      if (hero != null) {
        // Only hero sources are credited, with iMaxLife as the value of the kill.
        _hProfile.addDecorationDestroy(
          CoreSingleton.instance.matchConfiguration,
          hero.identifier,
          iMaxLife);
      }

      SetState(DECORATION_STATE.STATE_COLLAPSE);
      return true;
    }

    return false;
  }

  private void SetMaterialsIntensity() {
    // While the alpha component reports bInside, the intensity goes to it instead of the
    // renderer's materials.
    if (bHasAlpha &&
        hAlpha.bInside == true) {
      hAlpha.SetProperty(ShaderIntensityID, Intensity);
      return;
    }

    for (int i = 0; i < _currentMaterials.Length; ++i) {
      _currentMaterials[i].SetFloat(ShaderIntensityID, Intensity);
    }

    // The edited material array is assigned back to the renderer.
    _currentRenderer.materials = _currentMaterials;
  }

  private void ResetMaterial(bool ForceReset) {
    if (bHasAlpha &&
        !ForceReset &&
        hAlpha.bInside == true) {
      hAlpha.SetProperty(ShaderIntensityID, Intensity);
      return;
    }

    _currentRenderer.materials = NormalMaterials;
  }

  private IEnumerator Collapse() {
    // The ruined state is delayed so the collapse sound and particles can play first.
    yield return new WaitForSeconds(fDelayDestroy);
    SetState(DECORATION_STATE.STATE_DESTROYED);
  }

  private void Destroy() {
    // NormalGO[0] is hidden without a null check, while the later entries are skipped when null.
    NormalGO[0].SetActive(false);
    if (RuinedGO != null) {
      RuinedGO.SetActive(true);
    }
    if (NormalGO.Length > 1) {
      for (int i = 1; i < NormalGO.Length; ++i) {
        if (NormalGO[i] != null) {
          NormalGO[i].SetActive(false);
        }
      }
    }

    if (OnDestroyed != null) {
      OnDestroyed();
    }
  }

  protected virtual void SetState(DECORATION_STATE NewState) {
    CurrentState = NewState;
    switch (NewState) {
      case DECORATION_STATE.STATE_NORMAL:
        break;

      case DECORATION_STATE.STATE_COLLAPSE:
        StartCoroutine(Collapse());
        if (acDecoration != null) {
          PlaySound(acDecoration);
        }

        if (goParticleExplosion) {
          CUtil.playParticles(goParticleExplosion, transform.position);
          if (bBigDecoration == true) {
            // Each enemy caught in the sphere loses one more than its maximum life, which is
            // enough to kill it from any health.
            Collider[] cs = Physics.OverlapSphere(rend.bounds.center,
                                                  maxBound);
            for (int i = 0; i < cs.Length; ++i) {
              CEnemy e = cs[i].GetComponent<CEnemy>();
              if (e != null) {
                e.addLife(-(e.iMaxLife + 1));
              }
            }
          }
        }

        break;

      case DECORATION_STATE.STATE_DESTROYED:
        Destroy();
        break;
    }
  }

  public bool IsDestroyed() {
    return CurrentState == DECORATION_STATE.STATE_DESTROYED;
  }

  private void LevelStateChanged(CLevelManager.STATES State) {
    switch (State) {
      case CLevelManager.STATES.STATE_PAUSE:
        _bPause = true;
        break;

      case CLevelManager.STATES.STATE_RESUME:
        _bPause = false;
        break;
    }
  }

  private void PlaySound(AudioClip Clip) {
    // The volume is read from the profile on each play, so changes to the setting apply to the
    // next sound.
    _AudioSource.clip = Clip;
    _AudioSource.volume = _hProfile.getSoundVol();
    _AudioSource.Play();
  }

#region DECORATION_STATE
  protected enum DECORATION_STATE {
    STATE_NORMAL,

    STATE_COLLAPSE,

    STATE_DESTROYED
  }
#endregion
}
