using System;
using UnityEngine;
using UnityEngine.UI;

public class SpinController : MonoBehaviour {

	public GameData gameData;

	[Header("UI Total Coin")]
	public Text textTotalCoin;
	
	[Header("UI Total Gem")]
	public Text textTotalGem;

	[Header("UI Sword Frame")]
	public Text textSword;

	void Awake()
	{
		// The time up to now is counted here and marked; OnDestroy counts the time on this screen.
		GetSystemTime();
		gameData.SavedLastTime(DateTime.Now);
		ShowInfo();
	}

	/// <summary>
	/// Works out how many swords came back while the game was closed, using the save time and the
	/// countdown to the next sword.
	/// </summary>
	public void GetSystemTime()
	{
		DateTime curTime = DateTime.Now;
		DateTime saveTime = new DateTime(gameData.YearSaved, gameData.MonthSaved, gameData.DaySaved, gameData.HourSaved, gameData.MinuteSaved, gameData.SecondSaved);;
		TimeSpan tSpan = curTime.Subtract(saveTime);
		if(tSpan.TotalSeconds > gameData.SwordTimer)
		{
			if (gameData.CurrentSword < gameData.MaxSword)
			{
				// One sword for the timer that ran out, plus one for each full regen period after
				// it. With timer 100, regen 300 and 1000 s away, that is 900 / 300 + 1 = 4.
				gameData.CurrentSword += (int)(tSpan.TotalSeconds - gameData.SwordTimer) / gameData.SwordRegenTime + 1;
				if (gameData.CurrentSword > gameData.MaxSword)
				{
					gameData.CurrentSword = gameData.MaxSword;
				}
			}
			// The time left until the next sword. In the same example, 300 - 900 % 300 = 300.
			gameData.SwordTimer = gameData.SwordRegenTime - ((int)tSpan.TotalSeconds - gameData.SwordTimer) % gameData.SwordRegenTime;
		}
		else
		{
			// If the time away did not use up the timer, only the time that passed is taken off.
			gameData.SwordTimer -= (int)tSpan.TotalSeconds;
		}
	}

	public void ShowInfo()
	{
		textTotalCoin.text = gameData.TotalCoin.ToString();
		textTotalGem.text = gameData.TotalGem.ToString();
		textSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();
	}

	/// <summary>
	/// Counts the swords due for the time on this screen, which has no countdown of its own, then
	/// saves the exit time so GetSystemTime can work out sword regeneration on the next visit.
	/// </summary>
	private void OnDestroy()
	{
		GetSystemTime();
		DateTime cur = DateTime.Now;
		gameData.SavedLastTime(cur);
	}

	public void ToSelectMap()
	{
		Application.LoadLevel (1);
	}

	/// <summary>
	/// Stores the current scene so the convertor scene can return to it.
	/// </summary>
	public void ToConvertor()
	{
		PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
		Application.LoadLevel(7);
	}

	public void PressYesOption()
	{
		gameData.lackCoin = false;
		ToConvertor();
	}

	public void PressNoOption()
	{
		gameData.lackCoin = true;
	}

	public void ToHelp()
	{
		System.GC.Collect();
		Application.LoadLevel(8);
	}

	public void ToShop(bool lackCoin)
	{
		gameData.lackCoin = lackCoin;
		System.GC.Collect();
		PlayerPrefs.SetInt("LastScene", Application.loadedLevel);
		Application.LoadLevel(7);
	}
}
