/*
 * Drives the armor upgrade screen for the hero's suit, whose level ArmorSetLevel runs from 0 up to
 * a cap of 5. ShowArmorSuits sets the suit skin, the price of the next level and the stat texts
 * from heroStaff. Upgrade charges coin or gems for that next level, raises the level and refreshes
 * the totals. One second later, through ShowUpgradeEffect, it redraws the suit. A failed payment
 * opens a notification and sets gameData.lackCoin, and the scene methods move to other screens by
 * build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class UpgradeController : MonoBehaviour {

	public HeroStaff heroStaff;
	public GameData gameData;

	public SoundManager soundManager;

	public Text playerName;

	[Header("Upgrade Fee")]
	public Text coinNeed;
	public Text gemNeed;

	[Header("UI Total Coin")]
	public Text textTotalCoin;
	
	[Header("UI Total Gem")]
	public Text textTotalGem;

	[Header("UI Sword")]
	public Text textSword;

	[Header("UI SUIT'S STAFF", order = 2)]
	public SkeletonAnimator currentSuit;
	public Text textUpgradeCoinPrice;
	public Text textUpgradeGemPrice;

	[Header("Current Suit's Staffs", order = 3)]
	public Text textCurrentSuitDamage;
	public Text textCurrentSuitArmor;
	public Text textCurrentSuitMaxHealth;
	public Text textCurrentSuitSpeed;
	public Text textCurrentSuitCrit;
    public Text textCurrentAbility;

	[Header("UI Notification")]
	public Text textNoificationTittle;
	public GameObject canvasNotification;
	public GameObject upgradeEffect;

	public UnityEvent upgradeMaxEvent = new UnityEvent();

    // Use this for initialization
    void Start () {
		playerName.text = gameData.PlayerName;
		ShowArmorSuits ();
		ShowInfo();
	}

	/// <summary>
	/// Level 0 uses the skin named basic, and every other level uses A followed by the number, so
	/// level 3 gives A3.
	/// </summary>
	private void ShowArmorSuits()
	{
		switch(heroStaff.ArmorSetLevel)
		{
			case 0:
				currentSuit.initialSkinName = "basic";
			break;
			
			case 1:
			case 2:
			case 3:
			case 4:
				currentSuit.initialSkinName = "A" + heroStaff.ArmorSetLevel.ToString();
				break;
				
			default:
				currentSuit.initialSkinName = "A" + heroStaff.ArmorSetLevel.ToString();
				break;
		}
		currentSuit.Reset();
		ShowUpgradePrice();
		StartCoroutine(ShowSuitStaff());
	}
	
	private void ShowUpgradePrice()
	{
		// Shows the price of the next suit, so level N shows Suit(N+1)UpgradePrice and level 0
		// shows Suit1. Level 5, or anything outside 0 to 4, shows ???? and raises upgradeMaxEvent
		// each time the suit is shown.
		switch(heroStaff.ArmorSetLevel)
		{
			case 0:
				textUpgradeCoinPrice.text = heroStaff.Suit1UpgradePrice.CoinPrice.ToString();
				textUpgradeGemPrice.text = heroStaff.Suit1UpgradePrice.GemPrice.ToString();
				break;
				
			case 1:
				textUpgradeCoinPrice.text = heroStaff.Suit2UpgradePrice.CoinPrice.ToString();
				textUpgradeGemPrice.text = heroStaff.Suit2UpgradePrice.GemPrice.ToString();
				break;
				
			case 2:
				textUpgradeCoinPrice.text = heroStaff.Suit3UpgradePrice.CoinPrice.ToString();
				textUpgradeGemPrice.text = heroStaff.Suit3UpgradePrice.GemPrice.ToString();
				break;
				
			case 3:
				textUpgradeCoinPrice.text = heroStaff.Suit4UpgradePrice.CoinPrice.ToString();
				textUpgradeGemPrice.text = heroStaff.Suit4UpgradePrice.GemPrice.ToString();
				break;
				
			case 4:
				textUpgradeCoinPrice.text = heroStaff.Suit5UpgradePrice.CoinPrice.ToString();
				textUpgradeGemPrice.text = heroStaff.Suit5UpgradePrice.GemPrice.ToString();
				break;
				
			default:
				textUpgradeCoinPrice.text = "????";
				textUpgradeGemPrice.text = "????";
				upgradeMaxEvent.Invoke();
				break;
		}
	}
	
	/// <summary>
	/// Updates the stat texts in two halves around a wait for the next fixed step. Every case
	/// writes the same fields, and a level outside 0 to 5 leaves them unchanged. CritChance gets a
	/// percent sign appended, so 15 reads 15%.
	/// </summary>
	private IEnumerator ShowSuitStaff(){
		switch(heroStaff.ArmorSetLevel)
		{
			case 0:
				textCurrentSuitDamage.text = heroStaff.Damage.ToString();
				textCurrentSuitArmor.text = heroStaff.Armor.ToString();
				textCurrentSuitMaxHealth.text = heroStaff.MaxHealth.ToString(); 
				yield return new WaitForFixedUpdate();
				textCurrentSuitSpeed.text = heroStaff.MoveSpeed.ToString();
				textCurrentSuitCrit.text = heroStaff.CritChance.ToString() + "%";
                textCurrentAbility.text = heroStaff.Ability.ToString();
				break;
				
			case 1:
				textCurrentSuitDamage.text = heroStaff.Damage.ToString();
				textCurrentSuitArmor.text = heroStaff.Armor.ToString();
				textCurrentSuitMaxHealth.text = heroStaff.MaxHealth.ToString();
				yield return new WaitForFixedUpdate();
				textCurrentSuitSpeed.text = heroStaff.MoveSpeed.ToString();
				textCurrentSuitCrit.text = heroStaff.CritChance.ToString() + "%";
                textCurrentAbility.text = heroStaff.Ability.ToString();
				yield return new WaitForFixedUpdate();
				break;
				
			case 2:
				textCurrentSuitDamage.text = heroStaff.Damage.ToString();
				textCurrentSuitArmor.text = heroStaff.Armor.ToString();
				textCurrentSuitMaxHealth.text = heroStaff.MaxHealth.ToString();
				yield return new WaitForFixedUpdate();
				textCurrentSuitSpeed.text = heroStaff.MoveSpeed.ToString();
				textCurrentSuitCrit.text = heroStaff.CritChance.ToString() + "%";
                textCurrentAbility.text = heroStaff.Ability.ToString();
				break;
				
			case 3:
				textCurrentSuitDamage.text = heroStaff.Damage.ToString();
				textCurrentSuitArmor.text = heroStaff.Armor.ToString();
				textCurrentSuitMaxHealth.text = heroStaff.MaxHealth.ToString();
				yield return new WaitForFixedUpdate();
				textCurrentSuitSpeed.text = heroStaff.MoveSpeed.ToString();
				textCurrentSuitCrit.text = heroStaff.CritChance.ToString() + "%";
                textCurrentAbility.text = heroStaff.Ability.ToString();
				yield return new WaitForFixedUpdate();
				break;
				
			case 4:
				textCurrentSuitDamage.text = heroStaff.Damage.ToString();
				textCurrentSuitArmor.text = heroStaff.Armor.ToString();
				textCurrentSuitMaxHealth.text = heroStaff.MaxHealth.ToString();
				yield return new WaitForFixedUpdate();
				textCurrentSuitSpeed.text = heroStaff.MoveSpeed.ToString();
				textCurrentSuitCrit.text = heroStaff.CritChance.ToString() + "%";
                textCurrentAbility.text = heroStaff.Ability.ToString();
				break;
				
			case 5:
				textCurrentSuitDamage.text = heroStaff.Damage.ToString();
				textCurrentSuitArmor.text = heroStaff.Armor.ToString();
				textCurrentSuitMaxHealth.text = heroStaff.MaxHealth.ToString();
				yield return new WaitForFixedUpdate();
				textCurrentSuitSpeed.text = heroStaff.MoveSpeed.ToString();
				textCurrentSuitCrit.text = heroStaff.CritChance.ToString() + "%";
                textCurrentAbility.text = heroStaff.Ability.ToString();
				break;
		}
	}

    /// <summary>
    /// Weighs damage by 3, armor by 2 and health by 1, plus CritChance times twice the damage,
    /// truncated toward zero: Damage 10, Armor 5, MaxHealth 100 and CritChance 0.25 give 30 + 10 +
    /// 100 + 5 = 145.
    /// </summary>
    private int CaculateAbility(int Damage, int Armor, int MaxHealth, float CritChance)
    {
        return (int)(Damage * 3 + Armor * 2 + MaxHealth + CritChance * Damage * 2f);
    }
	
	public void ShowInfo()
	{
		textTotalCoin.text = gameData.TotalCoin.ToString();
		textTotalGem.text = gameData.TotalGem.ToString();
		textSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();
		
	}

	public void Upgrade(bool useGold)
	{
		// Level 5 is the cap. Presses are ignored while upgradeEffect is active, so a second press
		// during the effect charges nothing.
		if (heroStaff.ArmorSetLevel == 5 || upgradeEffect.activeSelf)
		{
			return;
		}
		if (useGold)
		{
			// The price is read for the current level before the level is raised, so a level-2
			// hero pays Suit3UpgradePrice; the float price is truncated to int when it is
			// subtracted.
			if (gameData.TotalCoin >= GetUpgradedSuitPrice(useGold))
			{
				gameData.TotalCoin -= (int)GetUpgradedSuitPrice(useGold);
			}
			else
			{
				textNoificationTittle.text = "Not Enough Coin!";
				// lackCoin records which currency ran short: true for coin, false for gems.
				gameData.lackCoin = true;
				canvasNotification.SetActive(true);
				return;
			}
		}
		else
		{
			if (gameData.TotalGem >= GetUpgradedSuitPrice(useGold))
			{
				gameData.TotalGem -= (int)GetUpgradedSuitPrice(useGold);
			}
			else
			{
				textNoificationTittle.text = "Not Enough Gems!";
				gameData.lackCoin = false;
				canvasNotification.SetActive(true);
				return;
			}
		}
		// Raised only after payment succeeds; the analytics label uses the new level, so going
		// from 2 to 3 sends Armor 3.
		heroStaff.ArmorSetLevel ++;
		//Analytic Google
		AndroidGoogleAnalytics.Instance.SendEvent("Upgrade Suit", "On Click", "Armor " + heroStaff.ArmorSetLevel.ToString());
		ShowInfo();
		upgradeEffect.SetActive(true);
		// The suit, prices and stats are redrawn a second later, after the effect has started;
		// until then the old level's texts remain.
		Invoke("ShowUpgradeEffect", 1f);
		// A notification that is still open picks the click sound instead of the purchase sound.
		if(canvasNotification.activeSelf)
		{
			soundManager.MakeMenuEffectSound(MenuSoundEffect.CLICK);
		}
		else{
			soundManager.MakeMenuEffectSound(MenuSoundEffect.BUYPOWERUP);
		}
	}

    private void ShowUpgradeEffect()
    {
        ShowArmorSuits();
    }

	/// <summary>
	/// Returns 0 for level 5 or any level outside 0 to 4; Upgrade returns early at 5, so that 0 is
	/// not charged there.
	/// </summary>
	private float GetUpgradedSuitPrice(bool gold)
	{
		switch(heroStaff.ArmorSetLevel)
		{
			case 0:
				if (gold)
				{
					return heroStaff.Suit1UpgradePrice.CoinPrice;
				}
				else
				{
					return heroStaff.Suit1UpgradePrice.GemPrice;
				}
				
			case 1:
				if (gold)
				{
					return heroStaff.Suit2UpgradePrice.CoinPrice;
				}
				else
				{
					return heroStaff.Suit2UpgradePrice.GemPrice;
				}
				
			case 2:
				if (gold)
				{
					return heroStaff.Suit3UpgradePrice.CoinPrice;
				}
				else
				{
					return heroStaff.Suit3UpgradePrice.GemPrice;
				}
				
			case 3:
				if (gold)
				{
					return heroStaff.Suit4UpgradePrice.CoinPrice;
				}
				else
				{
					return heroStaff.Suit4UpgradePrice.GemPrice;
				}
				
			case 4:
				if (gold)
				{
					return heroStaff.Suit5UpgradePrice.CoinPrice;
				}
				else
				{
					return heroStaff.Suit5UpgradePrice.GemPrice;
				}
				
			default:
				return 0;
		}
	}
	
	public void ToConvertor()
	{
		// Stores the current build index under LastScene in PlayerPrefs before loading scene 7.
		PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
		Application.LoadLevel(7);
	}

	public void BackToSelectMap()
	{
		Application.LoadLevel(1);
	}

	public void PressNoOption()
	{
		gameData.lackCoin = true;
	}

	public void ToHelp()
	{
		// Forces a garbage collection before loading scene 8.
		System.GC.Collect();
		Application.LoadLevel(8);
	}
}
