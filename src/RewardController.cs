/*
 * Runs the quest and reward screen. On Awake it starts the quest check, fills each quest row,
 * credits swords regenerated while the game was closed, shows the coin, gem and sword totals, and
 * starts a per-second regeneration countdown if swords are below the maximum. GetReward pays out a
 * claimed quest into gameData or heroStaff and refreshes the totals. OnDestroy passes the exit
 * time to gameData, and GetSystemTime measures elapsed time from gameData's saved date fields on
 * the next load. The remaining methods load other scenes by build index.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
public class RewardController : MonoBehaviour {
    public QuestData questData;
    public GameData gameData;
    public HeroStaff heroStaff;
    public Sprite killBoss, killCreep, upLevel, useSpin, upgradeHero, learnSkill;

    [Header("UI Sword Frame")]
    public Text textSword;
    public Text textTimer;

    [Header("UI Total Coin")]
    public Text textTotalCoin;

    [Header("UI Total Gem")]
    public Text textTotalGem;

    public Sprite coinSprite, gemSprite, swordSprite, expSprite;

    [Header("Quest List")]
    public List<QuestItem> listQuest = new List<QuestItem>();

    void Awake()
    {
        StartCoroutine(questData.CheckForHasQuestFinished());
        StartCoroutine(UpdateQuestView());
        // Offline regeneration is applied before ShowInfo so the first sword count shown already
        // includes it.
        GetSystemTime();
        ShowInfo();
        // When swords are already full at load, no countdown runs on this screen.
        if (gameData.CurrentSword < gameData.MaxSword)
        {
            StartCoroutine(SwordTimer());
        }
    }

    /// <summary>
    /// SwordTimer holds the seconds left until the next sword. Example with SwordTimer 30,
    /// SwordRegenTime 300 and 700 seconds elapsed: 670 / 300 = 2 by integer division, plus 1 for
    /// the pending sword, gives 3 swords (capped at MaxSword), and the new timer is 300 - 670 % 300
    /// = 230.
    /// </summary>
    public void GetSystemTime()
    {
        DateTime timeNow = System.DateTime.Now;
        DateTime timeOld = new DateTime(gameData.YearSaved, gameData.MonthSaved, gameData.DaySaved,
            gameData.HourSaved, gameData.MinuteSaved, gameData.SecondSaved);
        TimeSpan subTime = timeNow.Subtract(timeOld);
        if (subTime.TotalSeconds > gameData.SwordTimer)
        {
            if (gameData.CurrentSword < gameData.MaxSword)
            {
                gameData.CurrentSword += ((int)(subTime.TotalSeconds- gameData.SwordTimer) / gameData.SwordRegenTime )+ 1;
                if (gameData.CurrentSword > gameData.MaxSword)
                {
                    gameData.CurrentSword = gameData.MaxSword;
                }
            }
            // The leftover countdown is recomputed even when swords are already full.
            gameData.SwordTimer = gameData.SwordRegenTime - ((int)subTime.TotalSeconds - gameData.SwordTimer) % gameData.SwordRegenTime;
        }
        else
        {
            // Elapsed time within the current countdown is simply subtracted; a clock set
            // backwards gives a negative span, which lands here and adds to the timer.
            gameData.SwordTimer -= (int)subTime.TotalSeconds;
        }
    }

    public void ShowInfo()
    {
        textTotalCoin.text = gameData.TotalCoin.ToString();
        textTotalGem.text = gameData.TotalGem.ToString();
        textSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();
    }

    /// <summary>
    /// Ticks once a second for as long as this object lives, including after swords reach the
    /// maximum. The timer has to go below zero before it resets to SwordRegenTime and grants one
    /// sword.
    /// </summary>
    IEnumerator SwordTimer()
    {
        while (true)
        {
            gameData.SwordTimer--;
            if (gameData.SwordTimer < 0)
            {
                gameData.SwordTimer = gameData.SwordRegenTime;
                if (gameData.CurrentSword < gameData.MaxSword)
                {
                    gameData.CurrentSword ++;
                }
                textSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();
            }
            TimeSpan timeSpan = TimeSpan.FromSeconds(gameData.SwordTimer);
            // For spans under a day TimeSpan prints hh:mm:ss, so dropping the first three
            // characters leaves mm:ss; 230 seconds gives 00:03:50, shown as 03:50.
            textTimer.text = timeSpan.ToString().Remove(0,3);
            yield return new WaitForSeconds(1);
        }
    }

    void OnDestroy()
    {
        System.DateTime timeSave = System.DateTime.Now;
        gameData.SavedLastTime(timeSave);
    }

    /// <summary>
    /// Row i of listQuest shows questData.listQuest[i], so questData must hold at least as many
    /// quests as there are rows. It yields one fixed update per row, spreading the refresh over
    /// several frames.
    /// </summary>
    public IEnumerator UpdateQuestView()
    {
        for (int i = 0; i < listQuest.Count;i++)
        {
            QuestElement element = questData.listQuest[i];
            string questContent = string.Empty;
            switch (questData.listQuest[i].questType)
            {
                case QuestType.KILLCREEP:
                    // Progress is written after the quest text, for example "(12/50)" for 12
                    // creeps killed against a target of 50.
                    questContent = element.content + " (" + questData.CreepKilledNumber + "/" +
                        questData.listQuest[i].questTarget + ")";
                    break;

                case QuestType.KILLBOSS:
                // Boss quests have no counter, so progress is derived from Finished alone.
                if (!element.Finished)
                {
                    questContent = element.content + " (0/1)";
                }
                else
                {
                    questContent = element.content + " (1/1)";
                }
                break;

                case QuestType.UPLEVEL:
                    questContent = element.content + " (" + heroStaff.Level + "/" +
                        questData.listQuest[i].questTarget + ")";
                    break;

                case QuestType.USESPIN:
                    questContent = element.content + " (" + questData.UseSpinNumber + "/" +
                        questData.listQuest[i].questTarget + ")";
                    break;
                case QuestType.UPGRADEHERO:
                    questContent = element.content + " (" + heroStaff.ArmorSetLevel + "/" +
                        questData.listQuest[i].questTarget + ")";
                    break;
                case QuestType.LEARNSKILL:
                    questContent = element.content + " (" + questData.SkillLearnedNumber + "/" +
                        questData.listQuest[i].questTarget + ")";
                    break;
                default:
                    break;
            }

            listQuest[i].UpdateQuestStatus(element.questType, questContent, element.rewardType, element.RewardValue,
                element.Finished, element.GotReward);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// take reward of quest, when user touch this button
    /// </summary>
    public void GetReward(int questID)
    {
        questData.listQuest[questID].GotReward = true;
        listQuest[questID].buttonGetReward.gameObject.SetActive(false);
        switch (questData.listQuest[questID].rewardType)
        {
            case RewardType.GEM:
                gameData.TotalGem += questData.listQuest[questID].RewardValue;
                break;

            case RewardType.COIN:
                gameData.TotalCoin += questData.listQuest[questID].RewardValue;
                break;

            case RewardType.EXP:
                heroStaff.CurrentExp += questData.listQuest[questID].RewardValue;
                // At most one EditStaffOnLevelUp call happens per claim, whatever the size of the
                // experience reward.
                if (heroStaff.CurrentExp >= heroStaff.LevelExp)
                {
                    heroStaff.EditStaffOnLevelUp();
                }
                break;

            case RewardType.SWORD:
                // Added without capping, so the count can pass MaxSword: 8 swords plus a reward of
                // 5 with a maximum of 10 shows 13/10.
                gameData.CurrentSword += questData.listQuest[questID].RewardValue;
                break;

            default:
                break;
        }
        ShowInfo();
        // Runs the quest check again after the claim has changed the data.
        StartCoroutine(questData.CheckForHasQuestFinished());
    }

    /// <summary>
    /// load convert scene
    /// </summary>
    public void ToConvertor()
    {
        GC.Collect();
        // Saves the current build index under the LastScene key before leaving for scene 7.
        PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
        Application.LoadLevel(7);
    }

    /// <summary>
    /// Like ToConvertor and ToHelp, this forces a collection and then loads the scene synchronously
    /// by build index.
    /// </summary>
    public void BackToSelectMap()
    {
        GC.Collect();
        Application.LoadLevel(1);
    }

    public void ToHelp()
    {
        GC.Collect();
        Application.LoadLevel(8);
    }
}
