/*
 * Fades FadeImage's alpha toward 1 or 0 over FadeTime seconds with CrossFadeAlpha, ignoring time
 * scale, so fades run even with Time.timeScale at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public Image FadeImage;
    public float FadeTime = 1.0f;

    // Al empezar la escena: de negro a transparente
    public void FadeInScene()
    {
        FadeImage.canvasRenderer.SetAlpha(1f);
        FadeIn();
    }

    public void FadeIn()
    {
        FadeImage.CrossFadeAlpha(0f, FadeTime, true);
    }

    public void FadeOut()
    {
        FadeImage.CrossFadeAlpha(1f, FadeTime, true);
    }
}
