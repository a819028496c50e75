/*
 * Runs the level-select map screen. Awake credits swords regenerated while away, sets up or
 * resumes the daily online-gift countdown, and fills the header texts and red-dot notifications.
 * Start marks passed levels, places the current-level light and scroll bar, and starts the
 * per-second sword countdown. Swords, timers, currencies and gift milestones all live in the
 * shared gameData. OnDestroy stamps gameData with the current time and saves it, so the next
 * GetSystemTime measures away time from that moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using System;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
public class SelectMapController : MonoBehaviour
{
	public HeroStaff heroStaff;
	public LevelData levelData;
	public GameObject bonusOnlineManager;
	public GameData gameData;
	public SoundManager soundManager;

	[Header("Canvas Notification")]
	public GameObject canvasNotifi;

	[Header("Canvas Level Info")]
	public GameObject popUpLevelInfo;
	public Text levelName;
	public Text levelContent;
	public Image imageHealthButton;
	public Image imageDamageButton;
	public Image imageArmorButton;
	public Image imageSpeedButton;
	public Text powerUpInfo;
	public GameObject startCover;

	/// <summary>
	/// Holds the gift-box shake coroutine started when the online countdown ends, so
	/// SetNextMileStone can stop that same instance.
	/// </summary>
	IEnumerator shakeCoroutin;
	/// <summary>
	/// Set true by SwordTimer and never cleared, so once a countdown has started PressStartButton
	/// will not start a second one.
	/// </summary>
	bool swordTimerRunning;

	[Header("UI Reward")]
	public Text textExpReward;
	public Text textCoinReward;

	[Header("UI Hero Info")]
	public Text playerName;
	public Text textAbility;
	public Text textLevel;
	public Image imageHead;
	public Sprite[] spriteHead;

	[Header("UI Total Coin Info")]
	public Text textTotalCoin; 

	[Header("UI Total Coin Info")]
	public Text textTotalGem;

	[Header("UI Sword")]
	public Text textCurrentSword;
	public Text textTimeCounter;

	[Header("UI Bonus Online")]
	public Text textOnlineTimer;
	public Text onlineBoxMessage;
	public ShakeObject onlineGiftBox;
	public GameObject popupOnlineReward;
	public Text onlineRewardTittle;
	public Image[] imageGift;
	public Text[] textGiftNumber;
	public Sprite[] spriteGift;
	public GameObject[] fxRewardEffect;

	[Header("UI Button Quest Reward")]
	public QuestData questData;
	public GameObject questNotify;

	[Header("UI Button Upgrade")]
	public GameObject upgradeNotify;

	[Header("UI Button Skill")]
	public GameObject skillNotify;

	[Header("Background")]
	public RectTransform rectBackground;

	public Scrollbar scrollBar;
	public LevelButton[] level;
	public Transform lightCurrent;
	/// <summary>
	/// Invoked by PressStartButton only after the sword cost has been paid; its listeners are set
	/// in the inspector.
	/// </summary>
	[SerializeField] UnityEvent startGameEvent = new UnityEvent();

	/// <summary>
	/// GetSystemTime runs before ShowInfo so the sword count shown already includes offline
	/// regeneration.
	/// </summary>
	private void Awake()
	{
		GetSystemTime();
		ShowInfo();
		StartCoroutine(questData.CheckForHasQuestFinished());	
	}

	IEnumerator Start()
	{	
		// A milestone index equal to the gift count means every online gift has been claimed, so
		// the box is hidden.
		if (gameData.NextOnlineMilestone == gameData.onlineGifts.Count)
		{
			onlineGiftBox.gameObject.SetActive(false);
		}

		ShowMapResult();

		gameData.ResetPowerOnStart();

		// ArmorSetLevel indexes spriteHead directly, so the array needs one sprite per armor
		// level.
		imageHead.sprite = spriteHead[heroStaff.ArmorSetLevel];
		imageHead.SetNativeSize();

		yield return new WaitForFixedUpdate();

		// The countdown only runs while below the cap; PressStartButton starts it after spending
		// swords if it is not running.
		if (gameData.CurrentSword < gameData.MaxSword)
		{
			StartCoroutine(SwordTimer());
		}

		yield return new WaitForSeconds(1);
		gameData.lackCoin = true;
	}

	/// <summary>
	/// Every thing that need notify red dot should be called in here
	/// </summary>
	private void CheckForArchieveSomething()
	{
		StartCoroutine(CheckForHasQuestFinished());

		if (CheckForUpgradableSuit())
		{
			upgradeNotify.SetActive(true);
		}

		if (CheckForUpgradableSkill())
		{
			skillNotify.SetActive(true);
		}
	}

	// if has quest finished, show red dot notify
	IEnumerator CheckForHasQuestFinished()
	{
		// The flag is read after a fixed half-second wait, not when questData's coroutine
		// finishes.
		StartCoroutine(questData.CheckForHasQuestFinished());

		yield return new WaitForSeconds(0.5f);

		if (questData.hasQuestFinish)
		{
			questNotify.SetActive(true);
		}
	}

	/// <summary>
	/// if has enough coin or gem to upgrade the suit, show red dot
	/// </summary>
	/// <returns>bool can upgrade</returns>
	private bool CheckForUpgradableSuit()
	{
		// Armor levels 0 to 4 pick the price of the next suit, and either enough coins or enough
		// gems is sufficient. Example: at level 2 with too few coins but enough gems for
		// Suit3UpgradePrice, it returns true. Level 5 or higher falls to default and returns
		// false.
		switch (heroStaff.ArmorSetLevel)
		{
			case 0:
				if (gameData.TotalCoin >= heroStaff.Suit1UpgradePrice.CoinPrice || gameData.TotalGem >= heroStaff.Suit1UpgradePrice.GemPrice)
				{
					return true;
				}
				break;
			case 1:
				if (gameData.TotalCoin >= heroStaff.Suit2UpgradePrice.CoinPrice || gameData.TotalGem >= heroStaff.Suit2UpgradePrice.GemPrice)
				{
					return true;
				}
				break;
			case 2:
				if (gameData.TotalCoin >= heroStaff.Suit3UpgradePrice.CoinPrice || gameData.TotalGem >= heroStaff.Suit3UpgradePrice.GemPrice)
				{
					return true;
				}
				break;
			case 3:
				if (gameData.TotalCoin >= heroStaff.Suit4UpgradePrice.CoinPrice || gameData.TotalGem >= heroStaff.Suit4UpgradePrice.GemPrice)
				{
					return true;
				}
				break;
			case 4:
				if (gameData.TotalCoin >= heroStaff.Suit5UpgradePrice.CoinPrice || gameData.TotalGem >= heroStaff.Suit5UpgradePrice.GemPrice)
				{
					return true;
				}
				break;

			default: return false;
		}

		return false;
	}

	/// <summary>
	/// if has enough coin to upgrade some skill, show red dot
	/// </summary>
	/// <returns>bool can upgrade</returns>
	private bool CheckForUpgradableSkill()
	{
		// Passive damage is the only branch with neither a hero-level gate nor a prerequisite.
		if (heroStaff.LevelPassiveDamage < 5 && gameData.TotalCoin >= heroStaff.priceToUpgradePassiveDamage[heroStaff.LevelPassiveDamage])
		{
			return true;
		}
		else if (heroStaff.LevelPassiveArmor < 5 && heroStaff.Level >= 10 && gameData.TotalCoin >= heroStaff.priceToUpgradePassiveArmor[heroStaff.LevelPassiveArmor] && heroStaff.LevelPassiveHealthRegen > 0)
		{
			return true;
		}
		else if (heroStaff.LevelPassiveMaxHealth < 5 && heroStaff.Level >= 3 && gameData.TotalCoin >= heroStaff.priceToUpgradePassiveMaxHealth[heroStaff.LevelPassiveMaxHealth] && heroStaff.LevelPassiveDamage > 0)
		{
			return true;
		}
		else if (heroStaff.LevelPassiveCritChance < 5 && heroStaff.Level >= 10 && gameData.TotalCoin >= heroStaff.priceToUpgradePassiveCrit[heroStaff.LevelPassiveCritChance] && heroStaff.LevelPassiveMoveSpeed > 0)
		{
			return true;
		}
		else if (heroStaff.LevelPassiveHealthRegen < 5 && heroStaff.Level >= 5 && gameData.TotalCoin >= heroStaff.priceToUpgradePassiveRegen[heroStaff.LevelPassiveHealthRegen] && heroStaff.LevelPassiveMaxHealth > 0)
		{
			return true;
		}
		else if (heroStaff.LevelPassiveMoveSpeed < 5 && heroStaff.Level >= 7 && gameData.TotalCoin >= heroStaff.priceToUpgradePassiveSpeed[heroStaff.LevelPassiveMoveSpeed] && heroStaff.LevelPassiveMaxHealth > 0)
		{
			return true;
		}
		else if (heroStaff.LevelSkill1 < 5 && gameData.TotalCoin >= heroStaff.priceToUpgradeSkill1[heroStaff.LevelSkill1] && heroStaff.LevelPassiveDamage > 0)
		{
			return true;
		}
		else if (heroStaff.LevelSkill2 < 5 && heroStaff.Level >= 8 && gameData.TotalCoin >= heroStaff.priceToUpgradeSkill2[heroStaff.LevelSkill2] && heroStaff.LevelSkill1 > 0)
		{
			return true;
		}
		else if (heroStaff.LevelSkill3 < 5 && heroStaff.Level >= 12 && gameData.TotalCoin >= heroStaff.priceToUpgradeSkill3[heroStaff.LevelSkill3] && heroStaff.LevelSkill2 > 0)
		{
			return true;
		}
		else if (heroStaff.LevelSkill4 < 5 && heroStaff.Level >= 15 && gameData.TotalCoin >= heroStaff.priceToUpgradeSkill4[heroStaff.LevelSkill4] && heroStaff.LevelSkill3 > 0 && heroStaff.LevelPassiveArmor > 0 && heroStaff.LevelPassiveCritChance > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Mark passed levels and the current level on the map
	/// </summary>
	private void ShowMapResult()
	{
		// Win flags are stored per 1-based level number, so index i reads key "WonLevel" + (i +
		// 1).
		for (int i = 0; i < level.Length; i++)
		{
			if (ObscuredPrefs.GetBool("WonLevel" + (i + 1)))
			{
				level[i].MarkAsPassed();
			}
			else
			{
				// The first level not yet won becomes current and takes the highlight light.
				// Unless unlockMaps is set, the method returns here, leaving later levels unmarked
				// and the scroll on this level.
				level[i].MarkAsCurrent();
				lightCurrent.parent = level[i].gameObject.transform;
				lightCurrent.localPosition = new Vector3(-2,54,0);
				// Each level is one thirtieth of the scroll range. Example: index 15 gives 0.5.
				scrollBar.value = 1f / 30 * i;

				if (!gameData.unlockMaps)
				{
					return;
				}
			}
		}
		// Reached when every level is won, or when unlockMaps lets the loop mark every unwon level
		// as current, with the light ending on the last one. In both cases the view scrolls to the
		// last selected level.
		scrollBar.value = 1f / 30 * gameData.selectedLevel;
	}
	/// <summary>
	/// Control background move in horizontal
	/// </summary>
	private void Update()
	{
		// Maps the scroll value to a horizontal background offset. Example: 0.5 moves the
		// background to x = -895.
		rectBackground.anchoredPosition3D =new Vector3((-1 * scrollBar.value * 1790) , 0 , 0 );
	}

	/// <summary>
	/// get time system to calculate resource from offline time
	/// </summary>
	public void GetSystemTime()
	{
		DateTime currentTime = DateTime.Now;

		// OnDestroy passes the current time to SavedLastTime before saving, so this is normally
		// when this scene was last left.
		DateTime lastSavedTime = new DateTime(gameData.YearSaved, gameData.MonthSaved, gameData.DaySaved, gameData.HourSaved, gameData.MinuteSaved, gameData.SecondSaved);

		TimeSpan timeAwayFromLastSave = currentTime.Subtract(lastSavedTime);

		// get sword regen from away time
		if (timeAwayFromLastSave.TotalSeconds > gameData.SwordTimer)
		{
			if (gameData.CurrentSword < gameData.MaxSword)
			{
				gameData.CurrentSword += (int)(timeAwayFromLastSave.TotalSeconds - gameData.SwordTimer) / gameData.SwordRegenTime + 1;

				if (gameData.CurrentSword > gameData.MaxSword)
				{
					gameData.CurrentSword = gameData.MaxSword;
				}
			}
			gameData.SwordTimer = gameData.SwordRegenTime - ((int)timeAwayFromLastSave.TotalSeconds - gameData.SwordTimer) % gameData.SwordRegenTime;
		}
		else
		{
			// If less time passed than was left on the timer, only the timer shrinks. Example:
			// timer 100, away 40 s, timer becomes 60.
			gameData.SwordTimer -= (int)timeAwayFromLastSave.TotalSeconds;
		}

        // get online time reward

        if (BonusOnlineManager.instance == null)
        {
            Instantiate(bonusOnlineManager);
            if (IsTheNextDay(currentTime, lastSavedTime))
            {
            	BonusOnlineManager.instance.ResetOnlineTimer();
            	StartCoroutine(OnlineTimer());
            }
            else
            {
            	StartCoroutine(OnlineTimer());
            }
        }

        else if (IsTheNextDay(currentTime, lastSavedTime))
		{
			BonusOnlineManager.instance.ResetOnlineTimer();
			StartCoroutine(OnlineTimer());
		}
		else
		{
			// Otherwise the time reported by AwayFromSelectMap is taken off the countdown. A
			// negative result is clamped to 0 and the box shakes at once. Exactly 0 goes through
			// OnlineTimer, whose loop exits immediately and shakes the box too.
			gameData.OnlineTimer -= BonusOnlineManager.instance.AwayFromSelectMap(currentTime);
			if (gameData.OnlineTimer < 0)
			{
				gameData.OnlineTimer = 0;
				textOnlineTimer.gameObject.SetActive(false);
				shakeCoroutin = onlineGiftBox.Shake();
				StartCoroutine(shakeCoroutin);
			}
			else
			{
				StartCoroutine(OnlineTimer());
			}
		}
    }

	/// <summary>
	/// Check is a later day
	/// </summary>
	/// <param name="current"> date time now</param>
	/// <param name="lastSaved"> latest save date time</param>
	/// <returns>true if current is any calendar day after lastSaved</returns>
	private bool IsTheNextDay(DateTime current, DateTime lastSaved)
	{
		// True for the day after the save and for any later day, so a gap of two or more days
		// resets the online timer too.
		return lastSaved.Date < current.Date;
	}

	/// <summary>
	/// Update UI on app start
	/// </summary>
	public void ShowInfo()
	{		  
		// Player Info
		playerName.text = gameData.PlayerName;
		textAbility.text = heroStaff.Ability.ToString();
		textLevel.text = heroStaff.Level.ToString();

		// Player Total Coin
		textTotalCoin.text = gameData.TotalCoin.ToString();

		// Player Total Gem
		textTotalGem.text = gameData.TotalGem.ToString();

		// Sword
		textCurrentSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();

		// Notify Red Dot if need to
		CheckForArchieveSomething();
	}

	/// <summary>
	/// Show pop up level information
	/// </summary>
	/// <param name="level">level select</param>
	public void SelectLevel(int level)
	{
		// The level number is 1-based, so listLevelData is read at level - 1. It is stored before
		// ShowLevelRewardInfo, which reads it.
		gameData.selectedLevel = level;

		levelName.text = levelData.listLevelData[level - 1].mapName;

		levelContent.text = string.Empty;
        // Stops any earlier typewriter tween on this text before the new 2-second one starts, so
        // quick reselection leaves no old text still typing.
        DOTween.Kill(levelContent);
        levelContent.DOText(levelData.listLevelData[level - 1].levelContent, 2f);
        ShowLevelRewardInfo();

        popUpLevelInfo.SetActive(true);

		// The cover blocks the start button when swords are short. Example: 3 swords against a
		// per-game cost of 5 shows it.
		if (gameData.CurrentSword >= gameData.SwordForEachGame)
		{
			startCover.SetActive(false);
		}
		else
		{
			startCover.SetActive(true);
		}
	}

	/// <summary>
	/// Handle when player press start
	/// </summary>
	public void PressStartButton()
	{
		// Does nothing when swords are short.
		if (gameData.CurrentSword >= gameData.SwordForEachGame)
		{
			gameData.CurrentSword -= gameData.SwordForEachGame;

			// Started here only when the countdown from Start is not already running.
			if (gameData.CurrentSword < gameData.MaxSword && !swordTimerRunning)
			{
				StartCoroutine(SwordTimer());
			}		

			textCurrentSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();

			startGameEvent.Invoke();
			// Sends an analytics event naming the selected level.
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Level","On Click","Level " + gameData.selectedLevel.ToString());
		}
	}

    public void StartGame()
    {
        // Scenes are loaded by build index; the gameplay scene is index 2.
        Application.LoadLevel(2);
    }

	public void BackToHome()
	{
		System.GC.Collect();
		Application.LoadLevel(0);
	}

	public void ToSkillSystem()
	{
		System.GC.Collect();
		Application.LoadLevel(3);
	}

	public void ToUpgrade()
	{
		System.GC.Collect();
		Application.LoadLevel(4);
	}

	public void ToRewards()
	{
		System.GC.Collect();
		Application.LoadLevel(5);
	}

	public void ToLuckyWheel()
	{
		System.GC.Collect();
		Application.LoadLevel(6);
	}

	public void ToConvertor()
	{
		System.GC.Collect();
		// Saves the current scene index under "LastScene" before opening scene 7. MoreGem and
		// MoreCoin do the same and differ only in the lackCoin value they set first.
		PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
		Application.LoadLevel(7);
	}

	public void MoreGem()
	{
		System.GC.Collect();
		gameData.lackCoin = false;
		PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
		Application.LoadLevel(7);
	}

	public void MoreCoin()
	{
		System.GC.Collect();
		gameData.lackCoin = true;
		PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
		Application.LoadLevel(7);
	}

	public void ExchangeSword()
	{
		// The swords added are not capped at MaxSword. Example: 9/10 plus 5 shows 14/10, and
		// SwordTimer adds no more until the count falls below the cap.
		if (gameData.TotalGem >= gameData.gemToExchange)
		{
			gameData.TotalGem -= gameData.gemToExchange;
			gameData.CurrentSword += gameData.swordsExchanged;

			textTotalGem.text = gameData.TotalGem.ToString();
			textCurrentSword.text = gameData.CurrentSword + "/" + gameData.MaxSword;
		}
		else
		{
			canvasNotifi.SetActive(true);
		}
	}

	public void ToHelp()
	{
		System.GC.Collect();
		Application.LoadLevel(8);
	}

	/// <summary>
	/// Set reward info when open pop up level details
	/// </summary>
	private void ShowLevelRewardInfo()
	{
		// An already-won level shows the first-clear bonus multiplied by levelData.factor; an
		// unwon level shows the plain bonus. Example: a bonus of 100 shows 100 × factor once won.
		if (ObscuredPrefs.GetBool("WonLevel" + gameData.selectedLevel))
		{
			textCoinReward.text = (levelData.listLevelData[gameData.selectedLevel - 1].bonusCoinOnFirstClear * levelData.factor).ToString() ;
			textExpReward.text = (levelData.listLevelData[gameData.selectedLevel - 1].bonusExpOnFirstClear * levelData.factor).ToString();
		}
		else
        {
			textCoinReward.text = levelData.listLevelData[gameData.selectedLevel - 1].bonusCoinOnFirstClear.ToString();
			textExpReward.text = levelData.listLevelData[gameData.selectedLevel - 1].bonusExpOnFirstClear.ToString();
		}
    }

	/// <summary>
	/// Countdown to get sword per X minute
	/// </summary>
	/// <returns></returns>
	IEnumerator SwordTimer()
	{
		swordTimerRunning = true;
		for (; ; )
		{	
			gameData.SwordTimer -= 1;
			if (gameData.SwordTimer < 0)
			{
				// reset timer
				gameData.SwordTimer = gameData.SwordRegenTime;
				if (gameData.CurrentSword < gameData.MaxSword)
				{
					gameData.CurrentSword += 1;
				}
				textCurrentSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();
			}

			TimeSpan t = TimeSpan.FromSeconds(gameData.SwordTimer);
			// TimeSpan text is "hh:mm:ss", and removing the first three characters leaves "mm:ss".
			// Example: 125 s gives "00:02:05", shown as "02:05".
			textTimeCounter.text = t.ToString().Remove(0,3);

			yield return new WaitForSeconds(1);
		}	
	}

	/// <summary>
	/// Countdown for player's online reward
	/// </summary>
	/// <returns></returns>
	public IEnumerator OnlineTimer()
	{	
		while(gameData.OnlineTimer > 0)
		{
			gameData.OnlineTimer -= 1;
			TimeSpan t = TimeSpan.FromSeconds(gameData.OnlineTimer);
			textOnlineTimer.text = t.ToString();
			yield return new WaitForSeconds(1);
		}

		// If time run out :: change clock to gift !!!!
		
		textOnlineTimer.gameObject.SetActive(false);
		shakeCoroutin = onlineGiftBox.Shake();
		StartCoroutine(shakeCoroutin);
	}

	/// <summary>
	/// Update Ui after press Got it! button 
	/// </summary>
	public void SetNextMileStone()
	{
		// A hidden timer means the current milestone is ready: its gifts are granted and shown. A
		// visible timer only previews the next gift without granting anything.
		if (!textOnlineTimer.gameObject.activeSelf)
        {
			onlineRewardTittle.text = "ONLINE GIFT";

			for (int i = 0; i < gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift.Count; i++)
			{
				// Each gift adds its value to the store matching its SpinReward type; unmatched
				// types are only logged.
				switch (gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].type)
				{
					case SpinReward.GEM:
						gameData.TotalGem += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.COIN:
						gameData.TotalCoin += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.SWORD:
						gameData.CurrentSword += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.HEALTHSTACK:
						gameData.healthBoosterOnStart.OwnedNum += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.DAMAGESTACK:
						gameData.damageBoosterOnStart.OwnedNum += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.ARMORSTACK:
						gameData.armorBoosterOnStart.OwnedNum += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.SPEEDSTACK:
						gameData.speedBoosterOnStart.OwnedNum += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					case SpinReward.FREESPIN:
						gameData.NumberOfFreeSpin += gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value;
						break;

					default:
						Debug.Log("Not Match Reward");
						break;
				}
			}
     
			for (int i = 0; i < gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift.Count; i++)
			{
				// The sprite is picked by the SpinReward enum value, so spriteGift must follow the
				// enum order. The image, number and effect arrays each need a slot for every gift
				// in the milestone.
				imageGift[i].sprite = spriteGift[(int)gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].type];
				imageGift[i].SetNativeSize();
				textGiftNumber[i].text = "+" + gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value.ToString();
				imageGift[i].gameObject.SetActive(true);
				fxRewardEffect[i].SetActive(true);
			}

			popupOnlineReward.SetActive(true);

			gameData.NextOnlineMilestone++;

			// StopShaking resets the box and StopCoroutine ends the loop stored when the countdown
			// finished.
			onlineGiftBox.StopShaking();
			StopCoroutine(shakeCoroutin);

			// After the last milestone, the timer panel and the gift box are hidden and no new
			// countdown starts.
			if (gameData.NextOnlineMilestone == gameData.onlineGifts.Count)
			{
                textOnlineTimer.gameObject.transform.parent.gameObject.SetActive(false);
				onlineGiftBox.gameObject.SetActive(false);
				return;
			}
			// The new milestone's milestoneBonus becomes the next countdown in seconds, as
			// OnlineTimer takes one off per second.
			gameData.OnlineTimer = gameData.onlineGifts[gameData.NextOnlineMilestone].milestoneBonus;
			
			textOnlineTimer.gameObject.SetActive(true);

			StartCoroutine(OnlineTimer());
        }
		else
        {
			onlineRewardTittle.text = "NEXT ONLINE GIFT";
			
			for (int i = 0; i < gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift.Count; i++)
			{
				imageGift[i].sprite = spriteGift[(int)gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].type];
				imageGift[i].SetNativeSize();
				textGiftNumber[i].text = "+" + gameData.onlineGifts[gameData.NextOnlineMilestone].onlineGift[i].value.ToString();
				imageGift[i].gameObject.SetActive(true);
			}

			popupOnlineReward.SetActive(true);
		}

	}


	public void Bonus1kExp()
	{
		heroStaff.UpLevel();
		ShowInfo();
	}

	/// <summary>
	/// Adds a fixed 2000 coins and refreshes only the coin text.
	/// </summary>
	public void TutorialGiftCoin()
	{
		gameData.TotalCoin += 2000;
		textTotalCoin.text = gameData.TotalCoin.ToString();
	}

	/// <summary>
	/// Handle when change scene
	/// </summary>
	private void OnDestroy()
	{
		// Runs whenever this scene is unloaded, so every scene change here stamps initMoment and
		// the saved time and writes gameData.
		DateTime now = DateTime.Now;
		BonusOnlineManager.instance.initMoment = now;

		gameData.SavedLastTime(now);
		gameData.SaveData();
	}

	/// <summary>
	/// Show popup coming soon
	/// </summary>
	public void SelectSurviveMode()
	{
		// Reuses the online-reward popup, its title and its message text to show a notice.
		onlineRewardTittle.text = "Survive Mode";
		onlineBoxMessage.text = "Coming soon...";
		popupOnlineReward.gameObject.SetActive(true);
	}
}
