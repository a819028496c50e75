/*
 * Asks for a rating every fourth win on level 4 or above, until the player rates or declines. It
 * records the choice in GameData and hides itself after any choice.
 */
using UnityEngine;

public class RateAsker : MonoBehaviour
{
	string url = "market://details?id=com.pelvetro.legendary.warrior.wars";

	public GameData gameData;

	public void SelectedChoice (string choice)
	{
		switch (choice) {
		// Remind Later records nothing, so the prompt returns after four more counted wins.
		case "Remind Later":
			{
				break;
			}
		case "Deny":
			{
				gameData.GameRated = true;
				break;
			}
		case "Rate Game":
			{
				gameData.GameRated = true;
				AndroidNativeUtility.OpenAppRatingPage (url);
				break;
			}
		}
		gameObject.SetActive (false);
	}

	public void FinishedAGame ()
	{
		// Wins are not counted once rated or on levels below 4.
		if (gameData.GameRated || gameData.selectedLevel < 4) {
			return;
		}

		gameData.NumberOfWinGame++;

		// The prompt shows on the 4th, 8th, 12th... counted win.
		if (gameData.NumberOfWinGame%4 ==0) {
			gameObject.SetActive(true);
		}
	}

	public void RateGame ()
	{
		AndroidNativeUtility.OpenAppRatingPage (url);
	}
}
