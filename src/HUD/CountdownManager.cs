/*
 * HUD element that shows or hides its countdown label by enabling it.
 */
using UnityEngine;

public class CountdownManager : MovableElementHUD
{
    public UILabel CountdownLabel;

    protected override void SetVisibility(bool Visible)
    {
        CountdownLabel.enabled = Visible;
    }
}
