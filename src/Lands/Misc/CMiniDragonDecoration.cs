/*
 * Per-dragon state read by CMiniDragonDecorationManager. On Start it picks a random material and
 * loops the Walk animation. Renderer visibility callbacks keep IsVisible current and reset
 * InvisibleTime whenever the dragon comes into view.
 */
using UnityEngine;

public class CMiniDragonDecoration : MonoBehaviour
{
    public const string AnimationName = "Walk";

    public Transform ParentTransform;
    public Animation DragonAnimation;
    public Material[] DragonMaterials;

    public float Angle { get; set; }
    public float Speed { get; set; }
    public bool IsVisible { get; set; }
    public float InvisibleTime { get; set; }

    void Start()
    {
        GetComponent<Renderer>().material = DragonMaterials[Random.Range(0, DragonMaterials.Length)];
        DragonAnimation[AnimationName].wrapMode = WrapMode.Loop;
        DragonAnimation.Play(AnimationName);
    }

    private void OnBecameVisible()
    {
        IsVisible = true;
        InvisibleTime = 0;
    }

    private void OnBecameInvisible()
    {
        IsVisible = false;
    }
}
