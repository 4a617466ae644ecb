// Stands in for UnityEngine.AudioSource, AudioClip, AudioListener and AudioRolloffMode (no sound: state and timing only).
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        [SerializeField] float clipLength;

        public float length => clipLength;

        // Own API for the host: a blank clip of the given length in seconds.
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, clipLength = length };
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    // Plays in real time: isPlaying stays true until the clip's length has passed (or forever when looping).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public AudioRolloffMode rolloffMode;
        public float minDistance = 1f;
        public float maxDistance = 500f;

        bool playing;
        bool paused;
        float startTime;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (!loop && Time.unscaledTime - startTime >= clip.length) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startTime = Time.unscaledTime;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
        }

        public void Stop() { playing = false; paused = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
