// Stands in for the legacy UnityEngine.Animation, AnimationClip, AnimationState and WrapMode (timing only, nothing is animated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;

        public AnimationClip() { }

        // Own API for the host: a clip with a name and a length in seconds.
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode;
        public bool enabled;

        public float length => clip.length;

        public static implicit operator bool(AnimationState s) => s != null;
    }

    // Play/CrossFade start a state; it plays (time advances by deltaTime * speed) until its length has passed,
    // or forever when its wrap mode is Loop, PingPong or ClampForever. The host gives clips with AddClip or
    // through the serialized 'clip' and 'clips' fields.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        Dictionary<string, AnimationState> states;
        bool autoPlayDone;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (var c in clips) if (c != null) AddState(c, c.name);
                    if (clip != null && !states.ContainsKey(clip.name)) AddState(clip, clip.name);
                }
                return states;
            }
        }

        void AddState(AnimationClip c, string stateName)
        {
            states[stateName] = new AnimationState { clip = c, name = stateName, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
        }

        public AnimationState this[string name] => name != null && States.TryGetValue(name, out var s) ? s : null;

        public void AddClip(AnimationClip c, string newName)
        {
            var list = new List<AnimationClip>(clips) { c };
            clips = list.ToArray();
            var _ = States;
            AddState(c, newName);
        }

        public AnimationClip GetClip(string name) => this[name]?.clip;

        public bool isPlaying
        {
            get { foreach (var s in States.Values) if (s.enabled) return true; return false; }
        }

        public bool IsPlaying(string name)
        {
            var s = this[name];
            return s != null && s.enabled;
        }

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            foreach (var o in States.Values)
                if (o != s) { o.enabled = false; o.time = 0; }
            if (!s.enabled) s.time = 0;
            s.enabled = true;
            autoPlayDone = true;
            return true;
        }

        /// <summary>
        /// Both CrossFade overloads switch to the state at once and ignore any fade length, whereas
        /// Unity blends from the old state to the new one over fadeLength (0.3 seconds when not
        /// given).
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }

        public void Stop()
        {
            foreach (var s in States.Values) { s.enabled = false; s.time = 0; }
        }

        public void Stop(string name)
        {
            var s = this[name];
            if (s != null) { s.enabled = false; s.time = 0; }
        }

        internal override void EngineUpdate()
        {
            if (!autoPlayDone)
            {
                autoPlayDone = true;
                if (playAutomatically && !isPlaying) Play();
            }
            float dt = Time.deltaTime;
            foreach (var s in States.Values)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                bool once = s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once;
                if (once && (s.time >= s.length || s.time < 0)) { s.enabled = false; s.time = 0; }
            }
        }
    }
}
