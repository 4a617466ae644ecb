// Stands in for UnityEngine.Animator and AnimatorStateInfo: parameters by name or hash, and a state named by a host-given rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => stateName == name;
    }

    // Own API for the host (not Unity's): a controller is a named rule, defined once with
    //   Animator.DefineController(string controller, Func<Animator, string> stateOf, Action<Animator, string> onStateChanged = null)
    // and attached by setting the serialized field `animator.controller = "<name>"` (copied by Instantiate).
    // stateOf gives the current state name from the parameters, e.g. a => a.GetBool("IsOpen") ? "Open" : "Closed";
    // each frame (while the Animator is enabled and active) the state is re-evaluated, and onStateChanged(animator, state)
    // is called when it changes (and once for the first state), where the host applies what the state's clip would do.
    public class Animator : Behaviour
    {
        public string controller;
        public float speed = 1f;

        static readonly Dictionary<string, (Func<Animator, string> stateOf, Action<Animator, string> onChanged)> controllers =
            new Dictionary<string, (Func<Animator, string>, Action<Animator, string>)>();

        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        string state;

        public static void DefineController(string controller, Func<Animator, string> stateOf, Action<Animator, string> onStateChanged = null)
        {
            controllers[controller] = (stateOf, onStateChanged);
        }

        // FNV-1a: a stable hash of the name.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            return (int)h;
        }

        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public float GetFloat(string name) => floats.TryGetValue(StringToHash(name), out var v) ? v : 0f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (state == null) UpdateState();
            return new AnimatorStateInfo { stateName = state };
        }

        void UpdateState()
        {
            if (controller == null || !controllers.TryGetValue(controller, out var c)) return;
            string next = c.stateOf(this);
            if (next == state) return;
            state = next;
            c.onChanged?.Invoke(this, next);
        }

        internal override void EngineUpdate()
        {
            UpdateState();
        }
    }
}
