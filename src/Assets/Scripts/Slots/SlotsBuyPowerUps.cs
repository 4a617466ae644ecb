/*
 * Holds Inspector references to the power-up upgrade panel and its popup labels and sprite; it
 * defines no behaviour of its own.
 */
using UnityEngine;


public class SlotsBuyPowerUps : MonoBehaviour {
    public GameObject panelUpgradePowerUps;
    public UILabel popUpCurrentQuantity;
    public UILabel popUpCurrentBuyQuantity;
    public UILabel popUpNextQuantity;
    public UILabel popUpCooldown;
    public UISprite popUpSprite;
    public UILabel popUpDescription;
    public UILabel popUpName;
    public UILabel popUpPrice;
}
