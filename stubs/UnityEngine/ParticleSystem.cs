// Stands in for UnityEngine.ParticleSystem (legacy properties, EmissionModule, MinMaxCurve): no particles, only the
// play state and its timing (a non-looping system stops after startDelay + duration of scaled time).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startDelay;
        public Color startColor = Color.white;
        public float startSize = 1f;
        public float startLifetime = 5f;
        public bool emissionEnabled = true;
        public MinMaxCurve emissionRate = new MinMaxCurve(10f);

        bool playing;
        bool paused;
        bool awoken;
        float elapsed;

        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rate { get => system.emissionRate; set => system.emissionRate = value; }
        }

        public EmissionModule emission => new EmissionModule(this);

        void Awaken()
        {
            if (awoken) return;
            awoken = true;
            if (playOnAwake && gameObject.activeInHierarchy) { playing = true; elapsed = 0; }
        }

        public bool isPlaying { get { Awaken(); return playing && !paused; } }
        public bool isPaused { get { Awaken(); return paused; } }

        // Like Unity, Play, Pause and Stop also act on the child systems.
        public void Play()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.awoken = true;
                if (ps.paused) ps.paused = false;
                else if (!ps.playing) { ps.playing = true; ps.elapsed = 0; }
            }
        }

        public void Pause()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Awaken();
                if (ps.playing) ps.paused = true;
            }
        }

        public void Stop()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>()) { ps.awoken = true; ps.playing = false; ps.paused = false; }
        }

        /// <summary>
        /// Clear does nothing in this stub, which has no particles, while Unity's Clear removes the
        /// live particles of the system and, by default, of its children.
        /// </summary>
        public void Clear() { }

        internal override void EngineUpdate()
        {
            Awaken();
            if (!playing || paused) return;
            elapsed += Time.deltaTime;
            if (!loop && elapsed >= startDelay + duration) playing = false;
        }
    }
}
