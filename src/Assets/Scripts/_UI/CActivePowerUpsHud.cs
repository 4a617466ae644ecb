/*
 * Shows each active power-up in its own slot, with an icon, a countdown label and a progress bar.
 * setPowerUpIcon either refreshes the slot already holding that item type or fills the first empty
 * slot. Update counts every slot down unless paused. When a slot runs out it is cleared and later
 * active slots move one index down, so the icons stay packed. The arrays run in parallel by slot
 * index, and TYPE_MAX in typePowerUp marks an empty slot.
 */
using UnityEngine;

public class CActivePowerUpsHud : MonoBehaviour
{
	public GameObject[]						slot;
	public UISprite[]						sprite;
	[SerializeField]private string[]		named = new string[5];
	public UILabel[]						activeLabel;
	public UIProgressBar[]					barProgress;
	public int[]							activeTime = new int[5];
	/// <summary>
	/// Duration cut to whole seconds when the slot was set; the progress bar divides by it.
	/// </summary>
	public int[]							activeTimeFix = new int[5];
	public float[]							activeTimeFloat = new float[5];
	bool                                    _bPauseTimer = false;
    /// <summary>
    /// Slot indices of the current primary and secondary weapon icons, or -1 when none is shown.
    /// </summary>
    private int                             _primaryWeapon = -1;
    private int                             _secondaryWeapon = -1;
    [SerializeField]private CItemManager.ITEM_TYPE[]	typePowerUp = new CItemManager.ITEM_TYPE[5];
	CProfile				                goProfile;

    // Use this for initialization
    void Start()
	{
		goProfile = CProfile.Instance;
	}
	
	// Update is called once per frame
	void Update()
	{
        if (!_bPauseTimer)
        {
            for (int i = 0; i < slot.Length; i++)
            {
                if (activeTimeFloat[i] > 0)
                {
                    activeTimeFloat[i] -= Globals.UnscaledDeltaTime;
                    activeTime[i] = (int)activeTimeFloat[i];
                    activeLabel[i].text = activeTime[i].ToString();
                    // A 10-second item shows the label 7 after 2.5 s, with the bar at 7.5 / 10 =
                    // 0.75.
                    barProgress[i].value = activeTimeFloat[i] / activeTimeFix[i];
                }

                // Empty slots also pass through here every frame, so resetSlot keeps them hidden
                // and marked empty.
                if (activeTimeFloat[i] <= 0)
                {
                    resetSlot(i);
                    reArrangeSlots(i);
                }
            }
        }
        
    }

    public void setPauseTimer(bool paused)
    {
        _bPauseTimer = paused;
    }

	public void setPowerUpIcon(CItemManager.ITEM_TYPE itemType, float duration, bool isPrimaryWeapon = false, bool isSecondaryWeapon = false)
	{
		// With the profile's double-time bonus the listed item types get twice the duration; speed
		// boots of 8 s last 16 s.
		if (goProfile.getItemTimex2())			// Multiplicador x2 por item
		{
			if (itemType == CItemManager.ITEM_TYPE.TYPE_BULLETTIME ||
				itemType == CItemManager.ITEM_TYPE.TYPE_SPEED_BOOTS ||
				itemType == CItemManager.ITEM_TYPE.TYPE_ENERGY1 ||
				itemType == CItemManager.ITEM_TYPE.TYPE_GROW_UP ||
				itemType == CItemManager.ITEM_TYPE.TYPE_GROW_DOWN ||
				itemType == CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION ||
				itemType == CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON)
			{
				Debug.Log("Duracion del efecto: " + duration);
				duration *= 2;
				Debug.Log("Duracion del efecto: " + duration);
			}
		}
		for (int j = 0; j < typePowerUp.Length; j++)
		{
			// An item that is already shown only has its timer restarted with the new duration;
			// the weapon flags are not applied on this path.
			if (itemType == typePowerUp[j])					// Refresca la duracion del efecto
			{
				activeTimeFloat[j] = duration;
				activeTimeFix[j] = (int)activeTimeFloat[j];
				return;
			}
		}

		for (int i = 0; i < slot.Length; i++)				// Asigna nuevo icono
		{
			// If every slot is busy the item is not shown, and TYPE_MAX fills no slot but still
			// ends the search.
			if (activeTimeFloat[i] <= 0)
			{
				if (itemType != CItemManager.ITEM_TYPE.TYPE_MAX)
				{
					slot[i].SetActive(true);
					ItemsData.SetItemUISprite(itemType, sprite[i], sprite[i].height);
					named[i] = sprite[i].spriteName;
					activeTimeFloat[i] = duration;
					activeTimeFix[i] = (int)activeTimeFloat[i];
					typePowerUp[i] = itemType;

                    // Only one primary and one secondary weapon icon may exist: taking a new slot
                    // clears the slot marked before.
                    if (isPrimaryWeapon)
                    {
                        if (_primaryWeapon != -1)
                        {
                            resetSlot(_primaryWeapon);
                        }
                        _primaryWeapon = i;
                    }

                    if (isSecondaryWeapon)
                    {
                        if (_secondaryWeapon != -1)
                        {
                            resetSlot(_secondaryWeapon);
                        }
                        _secondaryWeapon = i;
                    }
                }
				return;
			}
		}
	}

	void reArrangeSlots(int slotNumber)
	{
		if (slotNumber < activeTimeFloat.Length - 1)
		{
			// Each later slot that is still counting down is copied one index lower, weapon marks
			// included, and then cleared, which closes the gap left at slotNumber.
			for (int i = slotNumber + 1; i < activeTimeFloat.Length - 1; i++)
			{
				if (activeTimeFloat[i] > 0)
				{
					slot[i - 1].SetActive(true);
					ItemsData.SetItemUISprite(typePowerUp[i], sprite[i - 1], sprite[i - 1].height);
					sprite[i - 1].spriteName = sprite[i].spriteName;

					activeTimeFloat[i - 1] = activeTimeFloat[i];
					activeTimeFix[i - 1] = activeTimeFix[i];
					typePowerUp[i - 1] = typePowerUp[i];
					named[i - 1] = named[i];

                    if (_primaryWeapon == i)
                    {
                        _primaryWeapon = i - 1;
                    }
                    if (_secondaryWeapon == i)
                    {
                        _secondaryWeapon = i - 1;
                    }

                    resetSlot(i);
				}
			}
		}
	}

	void resetSlot(int slotNumber)
	{
		slot[slotNumber].SetActive(false);
		activeTimeFloat[slotNumber] = 0;
		named[slotNumber] = null;
		// TYPE_MAX marks the slot as empty, which the refresh search in setPowerUpIcon relies on.
		typePowerUp[slotNumber] = CItemManager.ITEM_TYPE.TYPE_MAX;
        if (_primaryWeapon == slotNumber)
        {
            _primaryWeapon = -1;
        }
        if (_secondaryWeapon == slotNumber)
        {
            _secondaryWeapon = -1;
        }
	}
}
