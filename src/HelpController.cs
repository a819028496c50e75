/*
 * Help screen that shows coin, gem and sword counts from GameData. It pages through four pages by
 * tweening a scrollbar's value over 0.3 s.
 */
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class HelpController : MonoBehaviour
{

	public GameData gameData;

	public Scrollbar scrollBar;

	public int currentPage;

	public int lastPage;

	[Header ("UI Total Coin Info")]
	public Text textTotalCoin;

	[Header ("UI Total Coin Info")]
	public Text textTotalGem;

	[Header ("UI Sword")]
	public Text textCurrentSword;

	// Use this for initialization
	void Start ()
	{
		ShowInfo();
		currentPage = 1;
		lastPage = 1;
	}

	public void ShowInfo ()
	{
		textTotalCoin.text = gameData.TotalCoin.ToString();
		textTotalGem.text = gameData.TotalGem.ToString();
		textCurrentSword.text = gameData.CurrentSword.ToString()+"/"+gameData.MaxSword.ToString();
	}

	public void BackToSelectMap ()
	{
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
	}


	public void SwitchPage (bool left)
	{
		float currentValue = scrollBar.value;
		
		if (left){
			
			// Paging wraps both ways: left from page 1 goes to 4, and right from page 4 goes to 1.
			currentPage = currentPage - 1 == 0 ? 4 : currentPage -1;
		}
		else {
			currentPage = currentPage +1 == 5 ? 1 : currentPage+1;
		}

		// Pages 1 to 4 map to scrollbar values 0, 1/3, 2/3 and 1.
		float value =  (currentPage-1)/3f ;

		// The tween starts from the value read at the press, so a press mid-slide continues from
		// where the bar is.
		DOTween.To(() => currentValue , (x) => scrollBar.value = x , value , 0.3f);
	}
}
