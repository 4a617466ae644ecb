/*
 * An empty component that declares no fields or methods.
 */
using UnityEngine;

public class LightEffect : MonoBehaviour
{
}
