/*
 * Tracks quest progress. Three counters and each quest's finished and rewarded flags live in
 * ObscuredPrefs, and every getter rereads them, so the serialized fields only mirror the last read
 * or write. CheckForHasQuestFinished marks quests whose targets are met and sets hasQuestFinish.
 * Being a ScriptableObject, that coroutine has to be started by a MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuestData : ScriptableObject
{
	public HeroStaff heroStaff;

	[Header ("Số quái đã giết")]
	[SerializeField] private int creepKilledNumber;

	[Header ("Số skill đã học")]
	[SerializeField] private int skillLearnedNumber;

	[Header ("Số lần sử dụng spin")]
	[SerializeField] private int useSpinNumber;

	public List<QuestElement> listQuest = new List<QuestElement>();

	public bool hasQuestFinish;

	#region Security Int
	/// <summary>
	/// The getter reads prefs, defaulting to 0, on every access. Assigning writes prefs at once.
	/// </summary>
	public int CreepKilledNumber{
		get{
			creepKilledNumber = ObscuredPrefs.GetInt("creepKilledNumber",0);
			return creepKilledNumber;
		}

		set{
			creepKilledNumber = value;
			ObscuredPrefs.SetInt("creepKilledNumber",creepKilledNumber);
		}
	}

	public int SkillLearnedNumber{
		get {
			skillLearnedNumber = ObscuredPrefs.GetInt("skillLearnedNumber",0);
			return skillLearnedNumber;
		}

		set {
			skillLearnedNumber = value;
			ObscuredPrefs.SetInt("skillLearnedNumber",skillLearnedNumber);
		}
	}

	public int UseSpinNumber{
		get{
			useSpinNumber = ObscuredPrefs.GetInt("useSpinNumber",0);
			return useSpinNumber;
		}
		set {
			useSpinNumber =	value;
			ObscuredPrefs.SetInt("useSpinNumber",useSpinNumber);
		}
	}
	#endregion

	public IEnumerator CheckForHasQuestFinished ()
	{
		// The flag is cleared first, so a reader mid-scan can see false before a later quest sets
		// it.
		hasQuestFinish = false;

		for (int i = 0; i < listQuest.Count; i++) {
			// Quests already rewarded are skipped entirely.
			if (!listQuest[i].GotReward) 
			{
				if (!listQuest[i].Finished)
				{
					switch (listQuest[i].questType) {
					case QuestType.KILLCREEP:
						if (CreepKilledNumber >= listQuest[i].questTarget) {
							listQuest[i].Finished = true;
							hasQuestFinish = true;
						}
						break;
					
					// Boss kills are never counted here, so such a quest never finishes through
					// this scan.
					case QuestType.KILLBOSS:
						
						break;
					case QuestType.UPLEVEL:
						if (heroStaff.Level >= listQuest[i].questTarget) {
							listQuest[i].Finished = true;
							hasQuestFinish = true;
						}
						break;

					case QuestType.USESPIN:
						if (UseSpinNumber >= listQuest[i].questTarget) {
							listQuest[i].Finished = true;
							hasQuestFinish = true;
						}
						break;
					
					case QuestType.UPGRADEHERO:
						// Hero upgrades are measured by heroStaff.ArmorSetLevel.
						if (heroStaff.ArmorSetLevel >= listQuest[i].questTarget) {
							listQuest[i].Finished = true;
							hasQuestFinish = true;
						}
						break;

					case QuestType.LEARNSKILL:
						if (SkillLearnedNumber >= listQuest[i].questTarget) {
							listQuest[i].Finished = true;
							hasQuestFinish = true;
						}
						break;
					}
				}
				else 
				{
					// A quest finished earlier but not yet claimed still raises the flag.
					hasQuestFinish = true;
				}
			}
			// Checks one quest per physics step, so a list of 6 takes 6 fixed updates to scan.
			yield return new WaitForFixedUpdate();
		}
	}
}

/// <summary>
/// One quest's definition and saved state. Its finished and rewarded flags are stored under keys
/// built from questID, so two quests with the same ID share them. For example, questID 3 uses
/// "finishedQuest3".
/// </summary>
[System.Serializable]
public class QuestElement
{
	public int questID;
	public string content;
	public int questTarget;
	public QuestType questType;
	public RewardType rewardType;

	/// <summary>
	/// The reward value is only serialized with the asset; unlike the two flags, it is not saved to
	/// prefs.
	/// </summary>
	[SerializeField] private ObscuredInt rewardValue;
	
	[SerializeField] private ObscuredBool finishedQuest;

	[SerializeField] private ObscuredBool gotReward;

	public int RewardValue{
		get {
			return rewardValue;
		}

		set {
			rewardValue = value;
		}
	}

	public bool Finished{
		get {
			finishedQuest = ObscuredPrefs.GetBool("finishedQuest"+questID , false);
			return finishedQuest;
		}
		set {
			finishedQuest = value;
			ObscuredPrefs.SetBool("finishedQuest"+questID , finishedQuest);
		}
	}

	public bool GotReward{
		get{
			gotReward = ObscuredPrefs.GetBool("gotReward"+questID , false);
			return gotReward;
		}
		set {
			gotReward = value;
			ObscuredPrefs.SetBool("gotReward"+questID , gotReward);
		}
	}
}

/// <summary>
/// What a quest counts.
/// </summary>
public enum QuestType
{
	KILLCREEP, KILLBOSS, UPLEVEL, USESPIN, UPGRADEHERO, LEARNSKILL
}

/// <summary>
/// What a finished quest pays.
/// </summary>
public enum RewardType
{
	GEM, COIN, EXP, SWORD
}
