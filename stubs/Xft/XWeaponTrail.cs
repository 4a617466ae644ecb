// Stands in for Xft's XWeaponTrail (X-WeaponTrail asset): the trail is on while the component is enabled;
// StopSmoothly switches it off once the fade time has passed. Nothing is drawn.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        private float stopIn = -1f;

        public void Activate()
        {
            stopIn = -1f;
            enabled = true;
        }

        public void Deactivate()
        {
            stopIn = -1f;
            enabled = false;
        }

        public void StopSmoothly(float fadeTime)
        {
            stopIn = fadeTime;
        }

        internal override void EngineUpdate()
        {
            if (stopIn < 0f)
                return;
            stopIn -= Time.deltaTime;
            if (stopIn <= 0f)
                Deactivate();
        }
    }
}
