/*
 * Scales quest targets and coin rewards by level from inspector-set Quest entries indexed by
 * TYPE_QUEST: the target is valueBase times level times valueMultiplier, and getReward pays
 * rewardCoinsBase times level times rewardMultiplier, cut to an int, only once value reaches it.
 */
using System;
using UnityEngine;

public class CQuestManager : MonoBehaviour {
	[Serializable]
	public class Quest{
		public TYPE_QUEST type;
		public int valueBase;
		public float valueMultiplier;
		public int rewardCoinsBase;
		public float rewardMultiplier;
	}

	public enum TYPE_QUEST {
		TYPE_CRYSTALS,
		TYPE_KILLS,
		TYPE_SURVIVALKILLS,
		TYPE_CONSTRUCTION_DESTROYED,
		TYPE_SCORE_SURVIVAL1,
		TYPE_SCORE_SURVIVAL2,
		TYPE_SCORE_SURVIVAL3,
		TYPE_SCORE_ARCADETOTAL,
		TYPE_MAX
	}
	
	[SerializeField]
	public Quest[] quests;

	/// <summary>
	/// Example: valueBase 10, valueMultiplier 1.5 and level 2 give a target of 30, so 29 fails and
	/// 30 passes.
	/// </summary>
	public bool isRewarded(TYPE_QUEST type, int level, int value){	
		float _valueChange = (level * quests[(int)type].valueMultiplier);
		if(value >= quests[(int)type].valueBase * _valueChange){
			return true;
		}
		
		return false;
	}
	
	public int getReward(TYPE_QUEST type, int level, int value){
		float _valueChange = (level * quests[(int)type].valueMultiplier);
		if(value >= quests[(int)type].valueBase * _valueChange){
			float _rewardChange = (level * quests[(int)type].rewardMultiplier);
			return (int)(quests[(int)type].rewardCoinsBase * _rewardChange);
		}
		
		return 0;
	}

	public int showReward(TYPE_QUEST type, int level){
		float _valueChange = (level * quests[(int)type].valueMultiplier);
	
		return (int)(quests[(int)type].valueBase * _valueChange);
    }
}
