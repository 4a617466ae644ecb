/*
 * Plays a one-shot item effect at a given position: it moves there, starts every listed particle
 * system, enables an IceRuneFX if one was found, and plays the audio source's clip through the
 * sound manager. Start must run before PlayEffect, because it caches the profile and sound
 * manager.
 */
using UnityEngine;

public class ItemEffect : MonoBehaviour
{

    //Public Atributes
    public ParticleSystem[] EffectParticleSystems;
    public AudioSource EffectAudioSource;

    //Managers
    private CProfile _Profile;
    private CSoundManager _SoundManager;

    //IceEffect Atribute
    IceRuneFX IceRuneFXComponent;



    // Use this for initialization
    void Start()
    {
        _Profile = GameObject.Find("Profile").GetComponent<CProfile>();
        _SoundManager = CGameManager.instanceSoundManager();

        // Keeps the first particle system that carries IceRuneFX; if none has it, the field ends
        // null from the last lookup.
        for (int i = 0; i < EffectParticleSystems.Length; ++i)
        {
            IceRuneFXComponent = EffectParticleSystems[i].GetComponent<IceRuneFX>();

            if (IceRuneFXComponent != null)
            {
                break;
            }
        }
    }


    public void PlayEffect(Vector3 Position)
    {
        transform.position = Position;

        for (int i = 0; i < EffectParticleSystems.Length; ++i)
        {
            EffectParticleSystems[i].Play();
        }

        if (IceRuneFXComponent != null)
        {
            IceRuneFXComponent.enabled = true;
        }


        // Uses the profile's current sound volume, read each time the effect plays.
        _SoundManager.PlayClipAtAudioSource(EffectAudioSource, EffectAudioSource.clip, _Profile.getSoundVol(), false);
    }
}
