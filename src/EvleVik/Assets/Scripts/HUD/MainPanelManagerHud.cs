/*
 * Holds HUD widget references and a damage alpha curve from 1 at time 0 to 0 at 0.5.
 */
using UnityEngine;

public class MainPanelManagerHud : MonoBehaviour
{
    public GameObject CoinsWidget;
    public GameObject LivesWidget;
    public GameObject AmmoWidget;

    public AnimationCurve DamageAlphaCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f));
}
