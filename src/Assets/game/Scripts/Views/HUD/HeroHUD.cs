/*
 * Drives a hero's status panel: it picks face and frame sprites by hero type, tints the life and
 * experience bars, and controls the enemy and crystal goal counters. blinkGoals starts two
 * coroutines that flip each counter's alpha once per BlinkDelay until _fTimeIntro has passed. Call
 * setBlinkFrequency before blinkGoals, because it builds the WaitForSeconds that both coroutines
 * yield on. The enable methods swap the live count for the done label. The count setters only
 * write text while the live label is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroHUD : MonoBehaviour {
    public int iRemainingEnemies;
    public int iTargetEnemies;

    public int iRemainingCrystals;
    public int iTargetCrystals;

    public float _fTimeIntro;
    float _fBlinkFreq;

    public bool DamageAnimation;
    public float DamageTime;
    public float DamageAnimationLength;

    // life
    public UISprite SpriteFaceBackground;
    public UISprite SpriteFaceNormal;
    public UISprite SpriteFaceDamage;
    public UISprite SpriteFaceDead;
    public UISprite[] SpriteHeart;
    public UIProgressBar ProgressBarLife;
    public UISprite LifeBarForegroundSprite;

    // crystals
    public UISprite SpriteCrystalIcon;
    public UILabel LabelCrystalCount;
    public UILabel LabelDoneCrystal;

    // enemies
    public UISprite SpriteEnemyIcon;
    public UILabel LabelEnemyCount;

    //arcade level
    public UILabel LabelLevel;

    //temp solution
    public UILabel LabelDoneEnemy;

    // exp
    public UISprite ProgressBarForegroundSprite;
    public UIProgressBar ProgressBarExperience;

    // PowerUps
	public CActivePowerUpsHud ActivePowerUpsHud;

    /// <summary>
    /// Hides both done labels and shows the level label only in arcade mode.
    /// </summary>
    public void  reset() {
        LabelDoneEnemy.enabled = false;
        LabelDoneCrystal.enabled = false;
        LabelLevel.enabled = CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_ARCADE;
    }

    /// <summary>
    /// Created in setBlinkFrequency and shared by both blink coroutines, so one object serves every
    /// wait.
    /// </summary>
    WaitForSeconds BlinkDelay;


    #region public interface
    public void setBlinkFrequency(float value) {
        _fBlinkFreq = value;
        BlinkDelay = new WaitForSeconds(_fBlinkFreq);
    }

    public void setRemainingEnemies(int value) {
        iRemainingEnemies = value;
    }
    
    public void setTargetEnemies(int value) {
        iTargetEnemies = value;
    }

    public void setRemainingCrystals(int value) {
        iRemainingCrystals = value;
    }

    public void setTargetCrystals(int value) {
        iTargetCrystals = value;
    }

    /// <summary>
    /// Face sprite names are a type prefix plus a state suffix, so TYPE_TAUR gives "Taur_Normal",
    /// "Taur_Defeated" and "Taur_Damaged" on a green frame. Unknown types fall back to the Anara
    /// prefix and frame.
    /// </summary>
    public void setPlayerInfoColor(CHeroManager.HERO_TYPES type, CHeroManager.HERO_COLORS color, Color32 LifeBarColor, Color32 ExpBarcolor) {
        // CHeroManager.HERO_TYPES
		string heroType;

        // color
        LifeBarForegroundSprite.color = LifeBarColor;
        ProgressBarForegroundSprite.color = ExpBarcolor;

        // face based on look
        switch (type) {
            case CHeroManager.HERO_TYPES.TYPE_ANARA:
                heroType = "Anara_";
                SpriteFaceBackground.spriteName = "MessageBox_IconFrame";
                break;
            case CHeroManager.HERO_TYPES.TYPE_TAUR:
                heroType = "Taur_";
                SpriteFaceBackground.spriteName = "MessageBox_Green";
                break;
            case CHeroManager.HERO_TYPES.TYPE_ADORA:
                heroType = "Adora_";
                SpriteFaceBackground.spriteName = "MessageBox_Red";
                break;
            case CHeroManager.HERO_TYPES.TYPE_DRYAD:
                heroType = "Dryad_";
                SpriteFaceBackground.spriteName = "MessageBox_Yellow";
                break;
            default:
                heroType = "Anara_";
                SpriteFaceBackground.spriteName = "MessageBox_IconFrame";
                break;
        }
        SpriteFaceNormal.spriteName = heroType + "Normal";
        SpriteFaceDead.spriteName = heroType + "Defeated";
        SpriteFaceDamage.spriteName = heroType + "Damaged";
    }


    // goals

    // blink
    public void blinkGoals() {
        StartCoroutine(blinkCrystals());
        StartCoroutine(blinkEnemies());
    }

    IEnumerator blinkCrystals() {
        // The counter rises by _fBlinkFreq after each toggle, so an intro of 2 with a frequency of
        // 0.25 runs the loop at 0, 0.25, … 1.75, which is 8 toggles.
        float counter = 0;
        while (counter < _fTimeIntro) {
            SetCrystalHUDCounterVisibility(!GetCrystalHUDCounterVisibility());
            yield return BlinkDelay;
            counter += _fBlinkFreq;
        }
		// Forces the counter back to visible so an odd number of toggles cannot leave it hidden.
		SetCrystalHUDCounterVisibility(true);
    }

    IEnumerator blinkEnemies() {
        float counter = 0;
        while (counter < _fTimeIntro) {
            SetEnemyHUDCounterVisibility(!GetEnemyHUDCounterVisibility());
            yield return BlinkDelay;
            counter += _fBlinkFreq;
        }
		SetEnemyHUDCounterVisibility(true);
    }

    /// <summary>
    /// When disabled, the done label replaces the number and the icon turns gray.
    /// </summary>
    public void EnableEnemyHUDCounter(bool Enabled) {
		LabelEnemyCount.enabled = Enabled;
		LabelDoneEnemy.enabled = !Enabled;
        SpriteEnemyIcon.color = Enabled ? Color.white : Color.gray;
    }

    public void EnableCrystalHUDCounter(bool Enabled) {
		LabelCrystalCount.enabled = Enabled;
		LabelDoneCrystal.enabled = !Enabled;
		SpriteCrystalIcon.color = Enabled ? Color.white : Color.gray;
    }

    /// <summary>
    /// Changes alpha rather than enabled, so blinking never changes which of the two labels is
    /// active. Both labels fade together, and the disabled one stays unseen.
    /// </summary>
    void SetEnemyHUDCounterVisibility(bool Visible) {
        float ColorAlpha = Visible ? 1 : 0;
        LabelEnemyCount.alpha = ColorAlpha;
        LabelDoneEnemy.alpha = ColorAlpha;
        SpriteEnemyIcon.alpha = ColorAlpha;
    }

    void SetCrystalHUDCounterVisibility(bool Visible) {
        float ColorAlpha = Visible ? 1 : 0;
        LabelCrystalCount.alpha = ColorAlpha;
        LabelDoneCrystal.alpha = ColorAlpha;
        SpriteCrystalIcon.alpha = ColorAlpha;
    }

    /// <summary>
    /// Only an alpha of exactly 1 reads as visible. Any other value reads as hidden, so the next
    /// toggle sets it back to 1.
    /// </summary>
    bool GetEnemyHUDCounterVisibility() {
        return LabelEnemyCount.alpha == 1f ? true : false;
    }
    
    bool GetCrystalHUDCounterVisibility() {
        return LabelCrystalCount.alpha == 1f ? true : false;
    }

    /// <summary>
    /// While the done label is shown, the count text stays frozen, so a late update cannot
    /// overwrite the finished state.
    /// </summary>
    public void SetEnemyHUDCount(int Value) {
        if (LabelEnemyCount.enabled) // to sychronize with animations
            LabelEnemyCount.text = Value.ToString();
    }

    public void SetCrystalHUDCount(int Value) {
        if (LabelCrystalCount.enabled) // to sychronize with animations
            LabelCrystalCount.text = Value.ToString();
    }

    #endregion
}
