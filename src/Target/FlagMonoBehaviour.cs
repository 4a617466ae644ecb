using UnityEngine;

/// <summary>
/// Unity side of a Flag entity. It forwards Update and trigger enters to it, so assignEntity must
/// run before the first Update.
/// </summary>
public class FlagMonoBehaviour : MonoBehaviour
{
    public GameObject Shield;
    public ParticleSystem ShieldExplosion;
    public ParticleSystem ShieldExplosionGlow;
    public ParticleSystem Rays;
    public ParticleSystem PickedUpEffect;
    public GameObject LifeBar;
    public GameObject CountDown;
    public Light CrystalLight;
    public Color32[] ShieldColors;
    public Color32[] EffectsColors;

    public AudioClip ExplosionAC;
    public AudioClip PickedUpAC;

    //  Es el puntero a su entidad
    private Flag entity;

    //  Asigna nuestra entidad a esta clase MonoBehaviour
    public void assignEntity(Flag entity)
    {
        this.entity = entity;
    }

    //  Creación de la barra de vida
    public LifeBarManager instantiateLifeBar(GameObject Parent)
    {
        if (LifeBar != null)
        {
            // Adds the prefab as a child of Parent. Returns null when no prefab is set.
            GameObject lifeBar = NGUITools.AddChild(Parent, LifeBar);
            return lifeBar.GetComponent<LifeBarManager>();
        }
        else
            return null;
    }

    public CountdownManager instantiateCountDown(GameObject Parent)
    {
        if (CountDown != null)
        {
            // Same as the life bar: a child of Parent, or null when no prefab is set.
            GameObject Countdown = NGUITools.AddChild(Parent, CountDown);
            return Countdown.GetComponent<CountdownManager>();
        }
        else
            return null;
    }

    void Update()
    {
        //  Llamo al update de mi entidad
        entity.update();
    }

    void OnTriggerEnter(Collider collider)
    {
        //  Al método implementado de la entidad le llegará el collider del elemento que ha entrado
        entity.onTriggerEnter(collider);
    }
}
