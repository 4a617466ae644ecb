/*
 * Owns one screen-sized render texture with a 24-bit depth buffer: AskForRenderTexture frees any
 * previous texture, creates a new one and calls OnReady right away.
 */
using UnityEngine;
using System;

public class BackgroundRTProvider : MonoBehaviour
{
    [NonSerialized] public RenderTexture BGRenderTexture;

    public void AskForRenderTexture(Action OnReady)
    {
        DestroyRenderTexture();

        BGRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);

        OnReady();
    }

    public void DestroyRenderTexture()
    {
        if (BGRenderTexture != null)
        {
            Destroy(BGRenderTexture);
            BGRenderTexture = null;
        }
    }
}
