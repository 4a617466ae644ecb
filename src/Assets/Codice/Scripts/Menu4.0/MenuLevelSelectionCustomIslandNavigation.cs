/*
 * Switches an island button's left and right navigation targets between two preset pairs,
 * depending on whether the island is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLevelSelectionCustomIslandNavigation : MonoBehaviour {

	public Selectable EnabledSelectOnLeft;
	public Selectable EnabledSelectOnRight;
	public Selectable DisabledSelectOnLeft;
	public Selectable DisabledSelectOnRight;

	private Button IslandButton;

	void Start()
	{
		IslandButton = GetComponent<Button>();
	}

	public void SetNavigation(bool Enabled)
	{		
		// A new explicit Navigation leaves up and down unset, so the button gets no vertical move;
		// IslandButton is assigned in Start, so calls must come after it.
		Navigation newNav = new Navigation();
		newNav.mode = Navigation.Mode.Explicit;
		if (Enabled) 
		{
			newNav.selectOnLeft = EnabledSelectOnLeft;
			newNav.selectOnRight = EnabledSelectOnRight;
		}
		else
		{
			newNav.selectOnLeft = DisabledSelectOnLeft;
			newNav.selectOnRight = DisabledSelectOnRight;
		}

		IslandButton.navigation = newNav;
	}
}
