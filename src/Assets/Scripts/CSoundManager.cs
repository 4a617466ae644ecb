/*
 * Plays game sounds and music by spawning a temporary GameObject with an AudioSource for each
 * playback. Awake builds a lookup array so that a SOUND value indexes its inspector-assigned clip,
 * and the playSound and playSoundMusic entry points pass that clip to PlayClipAt. Every spawned
 * source is tagged "sound", and the pause, resume, stop and volume calls find it again by scanning
 * that tag and matching the clip name. MusicAudioSource remembers the last music source started or
 * resumed; SetMusicVolume changes it and stopAllSounds can skip it. The fade methods are
 * coroutines and do nothing until they are passed to StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class CSoundManager : MonoBehaviour {	
	public AudioClip acPickupGoodItem;
	public AudioClip acPickupBadItem;
	public AudioClip acPickupFlute;
	public AudioClip acWorld1_1;
	public AudioClip acWorld1_2;
	public AudioClip acWorld1_3;
	public AudioClip acMenu;
	public AudioClip acBoss1;
	public AudioClip acFlame;
	public AudioClip acFreezer;
	public AudioClip acLightning;
	public AudioClip acGameOver;
	public AudioClip acVictory;
	public AudioClip acPickUpWeapon;
	public AudioClip acPickUpCrystal;
	public AudioClip acHurryUp;
	public AudioClip acThunder;
	public AudioClip acRewardCoin;
	public AudioClip acRewardAmmo;
	public AudioClip acRecordSurvival;
	public AudioClip acPickUpShield;
	public AudioClip acButtonDrag;
	public AudioClip acButtonOk;
	public AudioClip acButtonBack;
	public AudioClip acButtonWrong;
	public AudioClip acButtonBag1;
	public AudioClip acButtonBag2;
	public AudioClip acButtonPickColor;
	public AudioClip acRuneIceFx;
	public AudioClip acRuneFireFx;
	public AudioClip acPickUpGrowUp;
	public AudioClip acPickUpGrowDown;
	public AudioClip acLevelUp;
	public AudioClip acWorld2_1;
	public AudioClip acWorld2_2;
	public AudioClip acWorld2_3;
	public AudioClip acBoss2;
	public AudioClip acWorld3_1;
	public AudioClip acWorld3_2;
	public AudioClip acWorld3_3;
	public AudioClip acBoss3;



	/// <summary>
	/// The enum order is the array index used everywhere, and SND_MAX is the count (41), so it must
	/// stay last.
	/// </summary>
	public enum SOUND
	{
		SND_PICKUP_GOOD_ITEM,
		SND_PICKUP_BAD_ITEM,
		SND_PICKUP_FLUTE,
		SND_LVL_WORLD_1_1,
		SND_LVL_WORLD_1_2,
		SND_LVL_WORLD_1_3,		
		SND_MENU,
		SND_LVL_BOSS1,
		SND_GAME_OVER,
		SND_VICTORY,
		SND_CRYSTAL,
		SND_PICKUP_WEAPON,
		SND_HURRY_UP,
		SND_WEAPON_FLAME,
		SND_WEAPON_FREEZER,
		SND_WEAPON_LIGHTNINGWAVE,
		SND_THUNDER,
		SND_REWARD_COIN,
		SND_REWARD_AMMO,
		SND_RECORD_SURVIVAL,
		SND_PICKUP_SHIELD,
		SND_BUTTON_DRAG,
		SND_BUTTON_OK,
		SND_BUTTON_BACK,
		SND_BUTTON_WRONG,
		SND_BUTTON_BAG1,
		SND_BUTTON_BAG2,
		SND_BUTTON_PICKCOLOR,
		SND_RUNEICE_FX,
		SND_RUNEFIRE_FX,
		SND_PICKUP_GROWUP, 
		SND_PICKUP_GROWDOWN,
		SND_LEVELUP,
        SND_LVL_WORLD_2_1,
        SND_LVL_WORLD_2_2,
        SND_LVL_WORLD_2_3,
        SND_LVL_BOSS2,
        SND_LVL_WORLD_3_1,
        SND_LVL_WORLD_3_2,
        SND_LVL_WORLD_3_3,
        SND_LVL_BOSS3,
		SND_MAX
	}
		
	AudioClip[] _acSounds; //inicializar con los sonidos, será un array de sonidos del juego.
	AudioSource MusicAudioSource;
	
	public void Awake()
	{     
		_acSounds = new AudioClip[ (int) SOUND.SND_MAX ]; //inicializa numero de sonidos poniendo numero(SND_MAX) de el enum a 0
	
		//cada elemento de array correponde al sonido en el mismo lugar del enum
		_acSounds[0] = acPickupGoodItem;
		// These assignments are out of order, so each index must be checked against the enum. A
		// member with no line here stays null, and PlayClipAt then logs an error and returns null.
		_acSounds[1] = acPickupBadItem;
		_acSounds[2] = acPickupFlute;
		_acSounds[11] = acPickUpWeapon;
		_acSounds[10] = acPickUpCrystal;
		_acSounds[8] = acGameOver;
		_acSounds[12] = acHurryUp;
		_acSounds[3] = acWorld1_1;
		_acSounds[4] = acWorld1_2;
		_acSounds[5] = acWorld1_3;
		_acSounds[6] = acMenu;
		_acSounds[7] = acBoss1;
		_acSounds[16]= acThunder;
		_acSounds[9] = acVictory;
		_acSounds[13]= acFlame;
		_acSounds[14]= acFreezer;
		_acSounds[15]= acLightning;
		_acSounds[17]= acRewardCoin;
		_acSounds[18]= acRewardAmmo;
		_acSounds[19]= acRecordSurvival; 
		_acSounds[20]= acPickUpShield;
		_acSounds[21]= acButtonDrag;
		_acSounds[22]= acButtonOk;
		_acSounds[23]= acButtonBack;
		_acSounds[24]= acButtonWrong;
		_acSounds[25]= acButtonBag1;
		_acSounds[26]= acButtonBag2;
		_acSounds[27]= acButtonPickColor;
		_acSounds[28]= acRuneIceFx;
		_acSounds[29]= acRuneFireFx;
		_acSounds[30]= acPickUpGrowUp;
		_acSounds[31]= acPickUpGrowDown;
		_acSounds[32]= acLevelUp;
        _acSounds[33]= acWorld2_1;
        _acSounds[34]= acWorld2_2;
        _acSounds[35]= acWorld2_3;
        _acSounds[36]= acBoss2;
        _acSounds[37]= acWorld3_1;
        _acSounds[38]= acWorld3_2;
        _acSounds[39]= acWorld3_3;
        _acSounds[40]= acBoss3;
	}	
	

	//Se utiliza una de estas 3 llamadas, posición / posición y volumen / posición, volumen y loop
	public void playSound( SOUND sound, Vector3 vPos)
	{ 
		// The enum value becomes the index directly, so SND_MAX or any cast value outside 0 to 40
		// throws IndexOutOfRangeException.
		PlayClipAt( _acSounds[(int) sound], vPos );
	}
	
	public void playSound( SOUND sound, Vector3 vPos, float fVolumen) 
	{
		PlayClipAt( _acSounds[(int) sound], vPos, fVolumen );
	}
	
	public void playSound( SOUND sound, Vector3 vPos, float fVolumen, bool loop) 
	{
		PlayClipAt( _acSounds[(int) sound], vPos, fVolumen, loop );
	}

	public IEnumerator playSoundMusic(SOUND sound, Vector3 vPos) 
	{
		// Both shorter overloads default to a non-looping fade-up. Because the four-argument
		// version is an iterator, the returned enumerator starts nothing until it is iterated.
		return playSoundMusic(sound, vPos, 1.0f, false);
	}
	
	public IEnumerator playSoundMusic(SOUND sound, Vector3 vPos, float fVol)
	{
		return playSoundMusic(sound, vPos, fVol, false);
	}
	
	public IEnumerator playSoundMusic(SOUND sound, Vector3 vPos, float fVol, bool loop) 
	{
		// The source starts silent and gains Globals.UnscaledDeltaTime each frame; at 0.02 per
		// frame, a target of 0.5 takes 25 frames. The last step can overshoot, so the volume is
		// set to fVol after the loop, and a target of 0 skips the loop.
		AudioSource audio = PlayClipAt(_acSounds[(int)sound], vPos, 0.0f, loop);	
		MusicAudioSource = audio;
				
		while(audio.volume < fVol)
		{	
			audio.volume += Globals.UnscaledDeltaTime;
			yield return null;
		}
		audio.volume = fVol;
		yield return null;
	}


	public IEnumerator pauseSoundMusic(SOUND sound)
	{
		// The fade-out uses the same per-frame step and then pauses instead of stopping, which
		// keeps the GameObject alive so that resumeSoundMusic can find it. A matching source must
		// already exist, since findSound returns null when none matches.
		AudioSource soundToPause = findSound(_acSounds[(int)sound].name);
		
		while(soundToPause.volume > 0.0f)
		{	
			soundToPause.volume -= Globals.UnscaledDeltaTime;
			yield return null;
		}
		soundToPause.volume = 0.0f;
		soundToPause.Pause();	
		yield return null;
	}

	public IEnumerator resumeSoundMusic(SOUND sound, float fVol)
	{
        			
        AudioSource soundToResume = findSound(_acSounds[(int)sound].name);
		MusicAudioSource = soundToResume;
		
		// Playback restarts from silence and the volume rises by fVol/100 every 0.01 s, so about
		// 100 steps reach fVol. WaitForSeconds counts scaled time, unlike the frame-based fades
		// above.
		soundToResume.volume = 0.0f;
		soundToResume.Play();
		
		while (soundToResume.volume < fVol)
		{
			soundToResume.volume += fVol/100;
			yield return new WaitForSeconds(.01f);
		}
		soundToResume.volume = fVol;
		yield return new WaitForSeconds(0f);
	}

	public void SetMusicVolume(float Volume)
	{
		// This affects only the source last stored by playSoundMusic or resumeSoundMusic.
		MusicAudioSource.volume = Volume;
	}
	
	public void pauseSound(SOUND sound)
	{
		//Parar sin destruir gameobject de audio para poder reanudar despues
		AudioSource soundToPause = findSound(_acSounds[(int)sound].name);
		soundToPause.Pause();
	}
	
	public void resumeSound(SOUND sound)
	{
		AudioSource soundToResume = findSound(_acSounds[(int)sound].name);
		soundToResume.Play();
	}
	
	
	public void stopSound(SOUND sound)
	{
		// Destroying the GameObject means a sound stopped here cannot be resumed. When several
		// sources share the same clip, only the first one found is stopped.
		AudioSource soundToStop = findSound(_acSounds[(int)sound].name); 

		if(soundToStop != null)
		{
			soundToStop.volume = 0.0f;
			
			soundToStop.Stop();
            Destroy(soundToStop.gameObject);
		}
	}

	public void stopAllSounds(bool IgnoreMusic)
	{	
		// These sources are stopped but not destroyed, so looping ones stay in the scene and
		// findSound can still return them.
		GameObject[] soundObjects = GameObject.FindGameObjectsWithTag("sound");
		
		foreach(GameObject go in soundObjects)
		{
			AudioSource soundToPause = go.GetComponent<AudioSource>();
			if(soundToPause != null)
			{
				if(MusicAudioSource == soundToPause && IgnoreMusic) //No parar la música si se indica
					continue;
				
				soundToPause.volume = 0.0f;
				soundToPause.Stop();
			}
		}
	}
	
	//modifica volumen en el propio sonido
	public void setVolume(SOUND sound, float volume)
	{
		AudioSource soundToChange = findSound(_acSounds[(int)sound].name);
		if (soundToChange != null)
			soundToChange.volume = volume;
	}
	
	//modifica general
	public void setGeneralVolume(float volume)
	{
		AudioListener.volume = volume;
	}
	
	AudioSource findSound(string name)
	{
		// Each call scans every tagged object and returns the first one whose clip name matches,
		// or null.
		GameObject[] soundObjects = GameObject.FindGameObjectsWithTag("sound");
		
		foreach(GameObject go in soundObjects)
		{
			AudioSource sound = go.GetComponent<AudioSource>();
			if(sound != null && sound.clip != null && sound.clip.name == name)
				return sound;
		}
		return null;
	}
	
	// This is used to play back a one shot sound at a world position
	public AudioSource PlayClipAt(AudioClip clip, Vector3 vPos)
	{
		return PlayClipAt(clip, vPos, 1);
	}
	
	public AudioSource PlayClipAt(AudioClip clip, Vector3 vPos, float volume)
	{
		return PlayClipAt(clip, vPos, volume, false);
	}

	public AudioSource PlayClipAt(AudioClip clip, Vector3 vPos, float volume, bool loop)
	{
		return PlayClipAt(clip, vPos, volume, loop, false);		
	}
	public AudioSource PlayClipAt(AudioClip clip, Vector3 vPos, float volume, bool loop, bool threeDSound)
	{
		if(clip == null)
		{
			Debug.LogError("El clip de audio que se ha intentado reproducir no existe");
			return null;
		}
		
		// Setting source.tag sets the tag of its GameObject, which is what FindGameObjectsWithTag
		// scans, so the "sound" tag must be defined in the project.
		GameObject GO = new GameObject("TempAudio");
		GO.transform.position = vPos;
		AudioSource source = GO.AddComponent<AudioSource>();
		source.clip = clip;
		source.tag = "sound";
		source.volume = volume;
		source.loop = loop;
		if (threeDSound) 
		{
			// The source becomes nearly fully 3D with no Doppler shift; without this flag it keeps
			// the default 2D settings.
			source.spatialBlend = 0.95f;
			source.dopplerLevel = 0f;
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = 1f; //maximo volumen en este radio
			source.maxDistance = 80f; //distancia maxima a volumen 0
		}

		source.Play();
		// One-shot sources destroy themselves after the clip length, while looping ones live until
		// stopSound.
		if(!loop)
		{
			Destroy(GO, clip.length);
		}
		
		return source;
	}

	// Con este se le puede sumar un loop al sonido despues de que ya se haya iniciado
	public void PlayClipAtAudioSource(AudioSource Source, AudioClip clip, float volume, bool loop)
	{
		// A null clip keeps the source's current clip, so an existing source can be restarted with
		// new volume and loop settings.
		if(clip != null)
		{
			Source.clip = clip;
		}
		Source.volume = volume;
		Source.loop = loop;
		Source.Play();
	}


	public float GetDurationSound(SOUND sound)
	{
		// The length is in seconds, and the call throws NullReferenceException when no clip is
		// assigned for that value.
		return _acSounds[(int)sound].length;
	}
}
