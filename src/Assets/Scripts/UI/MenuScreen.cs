/*
 * A BaseScreen that, when opened, shows one element in an optional secondary panel and one in an
 * optional navigation panel, each chosen by its index field. Going back closes both panels before
 * the base GoBack runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuScreen : BaseScreen
{
    [Header("SecondaryScreen")]
    public MenuSecondaryScreenManager secondaryScreen;
    public int iElementIndex;

    [Header("NavigationScreen")]
    public MenuSecondaryScreenManager navScreen;
    public int iNavIndex;

    protected override void SetScreenState(bool IsOpen)
    {
        // The base state is applied first, and only then are the child panels selected and opened.
        base.SetScreenState(IsOpen);

        if (IsOpen)
        {
            if (secondaryScreen != null)
            {
                secondaryScreen.SelectElement(iElementIndex);
            }
            if (navScreen != null)
            {
                navScreen.SelectElement(iNavIndex);
            }
        }
    }

    public override void GoBack()
    {
        if (secondaryScreen != null)
        {
            // Both child panels are closed before base.GoBack runs, so they do not stay open after
            // the screen is left.
            secondaryScreen.IsOpen = false;
        }
        if (navScreen != null)
        {
            navScreen.IsOpen = false;
        }
        base.GoBack();
    }
}
