// Stands in for Unity Standard Assets image effects (Bloom, Antialiasing): camera components that keep their
// enabled state; no image is processed.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
    }

    public class Antialiasing : MonoBehaviour
    {
    }
}
