/*
 * Holds one player's HUD panel: face sprites, life and experience bars, level label, and crystal
 * and enemy goal counters. HUD writes the target and remaining counts into it. setPlayerInfoColor
 * picks bar colours and face sprites from a type → colour → state sprite table. blinkGoals shows
 * the goals at the start and blinks them for _fTimeIntro seconds. setBlinkFrequency has to run
 * before blinkGoals, because the blink coroutines both wait on BlinkDelay and advance their
 * counter by _fBlinkFreq.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class HUDPlayer : MonoBehaviour
{
	public int iRemainingEnemies;
	public int iTargetEnemies;
	public int iRemainingCrystals;
	public int iTargetCrystals;
	public float _fTimeIntro;

	private float _fBlinkFreq;
	private WaitForSeconds BlinkDelay;

	public bool DamageAnimation;
	public float DamageTime;
	public float DamageAnimationLength;

	
	[Serializable] public struct HeroStateSprite
	{
		public Sprite Alive;
		public Sprite Damaged;
		public Sprite Defeated;
	}
	
	[Serializable] public struct HeroColorSprite
	{
		public HeroStateSprite HeroStates;
	}
	
	/// <summary>
	/// Lookup is HeroSprites[type].HeroColors[color].HeroStates, so both arrays must follow the
	/// order of the hero type and colour enum values.
	/// </summary>
	[Serializable] public struct HeroTypeSprite
	{
		public HeroColorSprite[] HeroColors;
	}

	[Header("UI Elements")]
	public Image SpriteFaceBackground;

	public Image SpriteFaceAlive;
	public Image SpriteFaceDamaged;
	public Image SpriteFaceDead;
    [Space(10)]
	public Text LabelLevel;
	[Space(10)]
	public Image SpriteCrystalIcon;
	public Text LabelCrystalCount;
	public Image SpriteEnemyIcon;
	public Text LabelEnemyCount;
	[Space(10)]
	public Scrollbar ProgressBarLife;
	public Image LifeBarForegroundSprite;
	public Scrollbar ProgressBarExp;
    public Image ExpBarForegroundSprite;


	[Header("Sprites")]
	public HeroTypeSprite[] HeroSprites;
	public Sprite[] HeroBGSprite;

	/// <summary>
	/// The WaitForSeconds is cached so each blink step reuses one instance.
	/// </summary>
	public void setBlinkFrequency (float value) 
	{
		_fBlinkFreq = value;
		BlinkDelay = new WaitForSeconds(_fBlinkFreq);
	}

	public void setRemainingEnemies (int value) 
	{
		iRemainingEnemies = value;
	}

	public void setTargetEnemies (int value) 
	{
		iTargetEnemies = value;
	}

	public void setRemainingCrystals (int value) 
	{
		iRemainingCrystals = value;

	}

	public void setTargetCrystals (int value) 
	{
		iTargetCrystals = value;
	}

	public void setPlayerInfoColor(CHeroManager.HERO_TYPES type, CHeroManager.HERO_COLORS color)
	{
		switch (color) 
		{
			// Unlisted colours fall through to blue.
			case CHeroManager.HERO_COLORS.COLOR_BLUE: default:
				LifeBarForegroundSprite.color = new Color(0.32f, 0.61f, 0.87f);
				ExpBarForegroundSprite.color = new Color(0.32f, 0.61f, 0.87f);
				break;
			case CHeroManager.HERO_COLORS.COLOR_RED:
				LifeBarForegroundSprite.color = new Color(0.96f, 0.41f, 0.37f);
				ExpBarForegroundSprite.color = new Color(0.96f, 0.41f, 0.37f);
				break;
			case CHeroManager.HERO_COLORS.COLOR_YELLOW:
				LifeBarForegroundSprite.color = new Color(0.96f, 0.93f, 0.3f);
				ExpBarForegroundSprite.color = new Color(0.96f, 0.93f, 0.3f);
				break;
			case CHeroManager.HERO_COLORS.COLOR_GREEN:
				LifeBarForegroundSprite.color = new Color(0.32f, 0.87f, 0.41f);
				ExpBarForegroundSprite.color = new Color(0.32f, 0.87f, 0.41f);
				break;
            }

		// The colour enum value is used directly as an index into HeroBGSprite.
		SpriteFaceBackground.sprite = HeroBGSprite[(int)color];

		SpriteFaceAlive.sprite = HeroSprites[(int)type].HeroColors[(int)color].HeroStates.Alive;
		SpriteFaceDead.sprite = HeroSprites[(int)type].HeroColors[(int)color].HeroStates.Defeated;
		SpriteFaceDamaged.sprite = HeroSprites[(int)type].HeroColors[(int)color].HeroStates.Damaged;
	}

	public void blinkGoals()
	{
		MatchConfiguration matchConfiguration = CoreSingleton.instance.matchConfiguration;
		// Goals with a zero target are hidden and grayed, except that single-player survival keeps
		// the crystal icon white and always shows and blinks the enemy counter.
		if (iTargetCrystals > 0) 
		{
			LabelCrystalCount.enabled = true;
			SpriteCrystalIcon.color = Color.white;
			
			LabelCrystalCount.text = iTargetCrystals.ToString ();
			StartCoroutine (blinkCrystals ());
		}
		else
		{
			LabelCrystalCount.enabled = false;

			if ((matchConfiguration.getMode() != CGameManager.MODES.MODE_SURVIVAL_SP)) 
			{
				SpriteCrystalIcon.color = Color.gray;
			} 
			else 
			{
				SpriteCrystalIcon.color = Color.white;
			}
		}

		if (iTargetEnemies > 0 || matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP) 
		{
			LabelEnemyCount.enabled = true;
			SpriteEnemyIcon.color = Color.white;
			
			LabelEnemyCount.text = iTargetEnemies.ToString ();
			StartCoroutine (blinkEnemies ());
		}
		else
		{
			LabelEnemyCount.enabled = false;
			SpriteEnemyIcon.color = Color.gray;
		}
	}
	
	private IEnumerator blinkCrystals()
	{
		float counter = 0.0f;
		// The counter counts the delay intervals, not real time. With _fTimeIntro 2 and a
		// frequency of 0.25 there are 8 toggles, and then both elements are forced visible.
		while (counter < _fTimeIntro) 
		{
			LabelCrystalCount.enabled = !LabelCrystalCount.enabled;
			SpriteCrystalIcon.enabled = LabelCrystalCount.enabled;
			yield return BlinkDelay;
			counter += _fBlinkFreq;
		}
		
		LabelCrystalCount.enabled = true;
		SpriteCrystalIcon.enabled = true;		
	}
	
	private IEnumerator blinkEnemies()
	{
		float counter = 0.0f;
		while (counter < _fTimeIntro) 
		{
			LabelEnemyCount.enabled = !LabelEnemyCount.enabled;
			SpriteEnemyIcon.enabled = LabelEnemyCount.enabled;
			yield return BlinkDelay;
			counter += _fBlinkFreq;
		}
		
		LabelEnemyCount.enabled = true;
		SpriteEnemyIcon.enabled = true;	
	}
}
