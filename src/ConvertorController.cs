/*
 * Shows the player's coin, gem and sword totals from the shared gameData and changes the coin and
 * gem totals when buttons are pressed, redrawing the labels after each change. Gem-to-coin
 * conversion either happens at once in ExchangeGemToCoin or in two steps, where ConvertGemToCoin
 * stores the amounts and opens a confirm panel and Confirm applies them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConvertorController : MonoBehaviour {

    public GameData gameData;

    [Header("UI Total Coin")]
    public Text textTotalCoin;
    [Header("UI Total Gem")]
    public Text textTotalGem;
    [Header("UI Sword")]
    public Text textCurrentSword;
    [Header("UI Item Board")]
    public GameObject coinFrame;
    public GameObject gemFrame;
    [Header("UI Confirm")]
    public GameObject canvasConfirm;
    public Text textConfirm;
    private int inputValue;
    private int outputValue;

    public GameObject canvasLackGemNotify;

    public UnityEvent showGemFirst;
    public UnityEvent showCoinFirst;

    private void Awake() {
        ShowInfo();
       
    }

    private void Start() {
        // lackCoin decides which panel is shown first; the else branch sets it, so later runs
        // against the same gameData open on the coin panel.
        if (gameData.lackCoin) {
            showCoinFirst.Invoke();
        } else {
            showGemFirst.Invoke();
            gameData.lackCoin = true;
        }
    }

    public void ShowInfo() {
        textTotalCoin.text = gameData.TotalCoin.ToString();
        textTotalGem.text = gameData.TotalGem.ToString();
        textCurrentSword.text = gameData.CurrentSword.ToString() + "/" + gameData.MaxSword.ToString();
    }

    public void Back() {
        Application.LoadLevel(PlayerPrefs.GetInt("LastScene"));
    }
    public void ToHelp() {
            System.GC.Collect();
            Application.LoadLevel(8);
    }

    /// <summary>
    /// Only stages the trade: the gold amount is always 1000 whatever gemValue is, and nothing
    /// opens when gems fall short.
    /// </summary>
    public void ConvertGemToCoin(int gemValue) {
        if (gameData.TotalGem >= gemValue) {
            inputValue = gemValue;
            outputValue = 1000;
            textConfirm.text = "Convert "+inputValue+" Gem into "+outputValue+" Gold";
            canvasConfirm.SetActive(true);
        }

    }

    /// <summary>
    /// Applies whatever the last ConvertGemToCoin stored; both values are zero until then.
    /// </summary>
    public void Confirm() {

        gameData.TotalGem -= inputValue;
        gameData.TotalCoin += outputValue;
        ShowInfo();
    }


    public void Free3kCoin() {
        gameData.TotalCoin += 3000;
        textTotalCoin.text = gameData.TotalCoin.ToString();

    }

    public void Free1kGem() {
        gameData.TotalGem += 1000;
        textTotalGem.text = gameData.TotalGem.ToString();
    }

    /// <summary>
    /// Fixed rate of 50 gems for 1000 coins, e.g. 70 gems become 20 and coins rise by 1000.
    /// </summary>
    public void ExchangeGemToCoin() {
        if (gameData.TotalGem >= 50) {
            gameData.TotalGem -= 50;
            gameData.TotalCoin += 1000;
            ShowInfo();
        } else {
            canvasLackGemNotify.SetActive(true);
        }
    }
}
