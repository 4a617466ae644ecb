using UnityEngine;

// Light of Ghoros' fire (CEnemyGhoros.FireLightEffect); no script drives it.
public class LightEffect : MonoBehaviour
{
}
