/*
 * Drives a weapon-upgrade popup. Each of popUp1 to popUp15 opens the panel for one weapon number:
 * it shows that weapon's sprite, resets the buy quantity to 1, plays a button sound and calls
 * refreshPanel. minusQuantity lowers the quantity but never below 1, and buttonExit hides the
 * panel with a back sound.
 */
using UnityEngine;

public class SlotWeaponLevel : MonoBehaviour {
    public GameObject panelUpgradeWeapons;
    public GameObject panelNo;
    public UISprite screenWeapon;
    private CProfile _hProfile;
    private CSoundManager _soundManager;
    /// <summary>
    /// Groups the level and damage labels of one weapon slot, and is serializable so the slots
    /// array can be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class SlotWeapon {
        public UILabel slotLevel;
        public UILabel slotDmg;
        public bool maximized;
    }

    [SerializeField]
    public SlotWeapon[] slots;

    public UILabel popUpCurrentLevel;
    public UILabel popUpNextLevel;
    public UILabel popUpCurrentDmg;
    public UILabel popUpNextDmg;
    public UILabel popUpcurrentBuyQuantity;
    public UILabel popUpPrice;

    private int currentPrice;
    private int currentBuyQuantity;
    private int currentLevel;
    private int currentDmg;
    private int nextLevel;
    private int nextDmg;

    void Awake() {
        // The profile and sound manager are fetched once here, and every handler below uses both
        // for sound playback at the profile's volume.
        _hProfile = CProfile.Instance;

        _soundManager = CGameManager.instanceSoundManager();
    }

    /// <summary>
    /// Parameterless wrappers let each popup button call loadPopup with a fixed index from 1 to 15.
    /// </summary>
    public void popUp1() {
        loadPopup(1);
    }
    public void popUp2() {
        loadPopup(2);
    }
    public void popUp3() {
        loadPopup(3);
    }
    public void popUp4() {
        loadPopup(4);
    }
    public void popUp5() {
        loadPopup(5);
    }
    public void popUp6() {
        loadPopup(6);
    }
    public void popUp7() {
        loadPopup(7);
    }
    public void popUp8() {
        loadPopup(8);
    }
    public void popUp9() {
        loadPopup(9);
    }
    public void popUp10() {
        loadPopup(10);
    }
    public void popUp11() {
        loadPopup(11);
    }
    public void popUp12() {
        loadPopup(12);
    }
    public void popUp13() {
        loadPopup(13);
    }
    public void popUp14() {
        loadPopup(14);
    }
    public void popUp15() {
        loadPopup(15);
    }

    void loadPopup(int Index) {
        // The index picks the sprite by name; for example, 3 gives "weapon3".
        screenWeapon.spriteName = "weapon" + Index;
        currentBuyQuantity = 1;
        _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_OK, transform.position, _hProfile.getSoundVol());
    
        refreshPanel();
    
        panelUpgradeWeapons.SetActive(true);
    }

    public void minusQuantity() {
        // The quantity floors at 1: from 2 it drops to 1 with a pick sound, and at 1 it stays
        // there and the wrong-button sound plays.
        if (currentBuyQuantity > 1) {
            currentBuyQuantity--;
            _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_PICKCOLOR, transform.position, _hProfile.getSoundVol());
        } else {
            currentBuyQuantity = 1;
            _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_WRONG, transform.position, _hProfile.getSoundVol());
        }
        refreshPanel();
    }

    void refreshPanel() {
    }

    public void buttonExit() {
        _soundManager.playSound(CSoundManager.SOUND.SND_BUTTON_BACK, transform.position, _hProfile.getSoundVol());
        panelUpgradeWeapons.SetActive(false);
    }

}
