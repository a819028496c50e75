/*
 * Keeps player progress and settings in an asset that survives scene loads. Most properties read
 * PlayerPrefs or ObscuredPrefs on every get, copy the result into their serialized field as a
 * cache, and write the store on every set. PowerUpPrice, MaxSword, SwordForEachGame,
 * SwordRegenTime and GemForEachTurn live only in the asset. SavedLastTime stores a moment as six
 * separate keys, and OnEnable seeds those cached fields with the current time when none were
 * serialized. SaveData flushes both stores, and the static AddCoin, AddGem and PurchaseRemoveAds
 * edit the same keys without needing an instance.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// This class dùng để lưu và truyền dữ liệu giữa các scene
/// </summary>
[Serializable]
public class GameData : ScriptableObject
{
    /// <summary>
    /// Level being played; ClearMap keys its win flag on it and ChangeHeroHealthEvent scales enemy
    /// damage with it.
    /// </summary>
    public int selectedLevel;
    public int tutorialStep;
    public bool unlockMaps;
    /// <summary>
    /// When true, the first-run totals become 999999 coins and 9999 gems instead of 2000 and 30.
    /// </summary>
    public bool fullMoney;
    public bool lackCoin;
    [SerializeField]
    int powerUpPrice;

    [SerializeField]
    [Header("Assets")]
    int totalCoin;
    [SerializeField]
    private int totalGem;
    [SerializeField]
    private bool removeAds;

    [Header("Spin")]
    [SerializeField]
    private int gemForEachTurn;
    [SerializeField]
    [Header("Avatar Info")]
    private string playerName;
     
    [SerializeField]
    private int maxSword;
    [SerializeField]
    private int currentSword;
    [SerializeField]
    private int swordForEachGame;
    [SerializeField]
    private int swordRegenTime;
    [SerializeField]
    private int swordTimer;
    [Header("Đổi gem sang swords")]
    public int gemToExchange;
    [SerializeField]
    public int swordsExchanged;
    [Header("Số lần dùng power ups và số lượt quay trúng thưởng")]
    [SerializeField]
    int numberOfFreeSpin;
    /// <summary>
    /// Start-of-game boosters, all four cleared by ResetPowerOnStart.
    /// </summary>
    public BoosterOnStart damageBoosterOnStart;
    public BoosterOnStart armorBoosterOnStart;
    public BoosterOnStart healthBoosterOnStart;
    public BoosterOnStart speedBoosterOnStart;

    [Header("Datetime")]
    [SerializeField]
    int daySaved;
    [SerializeField]
    int monthSaved;
    [SerializeField]
    int yearSaved;
    [SerializeField]
    int hourSaved;
    [SerializeField]
    int minuteSaved;
    [SerializeField]
    int secondSaved;

    [Header("Online Timer")]
    [SerializeField]
    int onlineTimer;
    /// <summary>
    /// Cached copy of the stored milestone; NextOnlineMilestone reloads it on every get and writes
    /// it on every set.
    /// </summary>
    public int nextOnlineMilestone;
    /// <summary>
    /// Milestone definitions edited in the Inspector, not persisted to PlayerPrefs.
    /// </summary>
    public List<OnlineGift> onlineGifts = new List<OnlineGift>();


    /// <summary>
    /// Accessing InUse on an unassigned booster throws, so all four fields need values in the
    /// asset.
    /// </summary>
    public void ResetPowerOnStart () {
        damageBoosterOnStart.InUse = false;
        armorBoosterOnStart.InUse = false;
        healthBoosterOnStart.InUse = false;
        speedBoosterOnStart.InUse = false;
    }

    public bool GameRated
    {
        // Stored through ObscuredPrefs, so it can only be read back through ObscuredPrefs, not
        // PlayerPrefs.
        get { return ObscuredPrefs.GetBool("gameRated"); }
        set { ObscuredPrefs.SetBool("gameRated", value); }
    }

    public int NumberOfWinGame
    {
        get { return PlayerPrefs.GetInt("NumberOfWinGame", 3); }
        set { PlayerPrefs.SetInt("NumberOfWinGame", value); }
    }

    public int NextOnlineMilestone
    {
        get
        {
            // Reloaded on every get, so the field only mirrors the last read; 0 until something is
            // stored.
            nextOnlineMilestone = PlayerPrefs.GetInt("nextOnlineMilestone", 0);
            return nextOnlineMilestone;
        }
        set
        {
            nextOnlineMilestone = value;
            PlayerPrefs.SetInt("nextOnlineMilestone", nextOnlineMilestone);
        }
    }

    #region Time
    public int DaySaved
    {
        get
        {
            // With no stored value each time getter falls back to that part of the current time,
            // so a first read of all six yields the present moment.
            daySaved = PlayerPrefs.GetInt("daySaved", DateTime.Now.Day);
            return daySaved;
        }
        set { PlayerPrefs.SetInt("daySaved", value); daySaved = value; }
    }

    public int MonthSaved
    {
        get
        {
            monthSaved = PlayerPrefs.GetInt("monthSaved", DateTime.Now.Month);
            return monthSaved;
        }
        set { PlayerPrefs.SetInt("monthSaved", value); monthSaved = value; }
    }

    public int YearSaved
    {
        get
        {
            yearSaved = PlayerPrefs.GetInt("yearSaved", DateTime.Now.Year);
            return yearSaved;
        }
        set { PlayerPrefs.SetInt("yearSaved", value); yearSaved = value; }
    }

    public int HourSaved
    {
        get
        {
            hourSaved = PlayerPrefs.GetInt("hourSaved", DateTime.Now.Hour);
            return hourSaved;
        }
        set { PlayerPrefs.SetInt("hourSaved", value); hourSaved = value; }
    }

    public int MinuteSaved
    {
        get
        {
            minuteSaved = PlayerPrefs.GetInt("minuteSaved", DateTime.Now.Minute);
            return minuteSaved;
        }
        set { PlayerPrefs.SetInt("minuteSaved", value); minuteSaved = value; }
    }

    public int SecondSaved
    {
        get
        {
            secondSaved = PlayerPrefs.GetInt("secondSaved", DateTime.Now.Second);
            return secondSaved;
        }
        set { PlayerPrefs.SetInt("secondSaved", value); secondSaved = value; }
    }

    public void SavedLastTime(DateTime current)
    {
        // Each component goes through its setter, so all six keys change; call SaveData to flush
        // them.
        DaySaved = current.Day;
        MonthSaved = current.Month;
        YearSaved = current.Year;
        HourSaved = current.Hour;
        MinuteSaved = current.Minute;
        SecondSaved = current.Second;
    }

    public int SwordTimer
    {
        // Defaults to 300 when unstored, which differs from the swordRegenTime value OnEnable
        // copies into the field.
        get { swordTimer = PlayerPrefs.GetInt("swordTimer", 300); return swordTimer; }
        set { PlayerPrefs.SetInt("swordTimer", value); swordTimer = value; }
    }
    #endregion

    public void ClearMap()
    {
        // One flag per level: selectedLevel 3 sets the key WonLevel3.
        ObscuredPrefs.SetBool("WonLevel" + selectedLevel, true);
    }

    public void SaveData()
    {
        // The setters in this class do not flush, so this is where both stores are saved together.
        PlayerPrefs.Save();
        ObscuredPrefs.Save();
    }

    public int PowerUpPrice
    {
        get { return powerUpPrice; }
        set { powerUpPrice = value; }
    }

    public int TotalCoin
    {
        // The default only applies while the key is absent; once a total is stored, fullMoney no
        // longer matters.
        get { totalCoin = PlayerPrefs.GetInt("totalCoin", fullMoney ? 999999 : 2000); return totalCoin; }
        set { PlayerPrefs.SetInt("totalCoin", value); totalCoin = value; }
    }

    public int TotalGem
    {
        get { totalGem = PlayerPrefs.GetInt("totalGem", fullMoney ? 9999 : 30); return totalGem; }
        set { PlayerPrefs.SetInt("totalGem", value); totalGem = value; }
    }

    public bool RemoveAds
    {
        get
        {
            removeAds = ObscuredPrefs.GetBool("removeAds");
            return removeAds;
        }
        set { ObscuredPrefs.SetBool("removeAds", value); removeAds = value; }
    }

    /// <summary>
    /// Reads with the same first-run default as TotalCoin.
    /// </summary>
    public static void AddCoin(int value)
    {
        // Read-modify-write on the stored total: with 2000 stored, AddCoin(-500) leaves 1500.
        int totalCoin = PlayerPrefs.GetInt("totalCoin", 2000);
        totalCoin += value;
        PlayerPrefs.SetInt("totalCoin", totalCoin);
    }

    /// <summary>
    /// Reads with the same first-run default as TotalGem.
    /// </summary>
    public static void AddGem(int value)
    {
        // With nothing stored, AddGem(5) stores 35.
        int totalGem = PlayerPrefs.GetInt("totalGem", 30);
        totalGem += value;
        PlayerPrefs.SetInt("totalGem", totalGem);
    }

    public static void PurchaseRemoveAds()
    {
        // Static, so a purchase can be recorded without an instance; RemoveAds sees it on its next
        // get.
        ObscuredPrefs.SetBool("removeAds", true);
    }

    public string PlayerName
    {
        // Falls back to a built-in name; the setter writes only PlayerPrefs and the field catches
        // up on the next get.
        get { playerName = PlayerPrefs.GetString("playerName", "Jorn"); return playerName; }
        set { PlayerPrefs.SetString("playerName", value); }
    }

    public int MaxSword
    {
        get { return maxSword; }
        set { maxSword = value; }
    }

    public int CurrentSword
    {
        // Defaults to maxSword, so a player with nothing stored starts with a full stock; the
        // setter leaves the field stale until read.
        get { currentSword = PlayerPrefs.GetInt("currentSword", maxSword); return currentSword; }
        set { PlayerPrefs.SetInt("currentSword", value); }
    }

    public int SwordForEachGame
    {
        get { return swordForEachGame; }
        set { swordForEachGame = value; }
    }

    public int SwordRegenTime
    {
        get { return swordRegenTime; }
        set { swordRegenTime = value; }
    }

    public int GemForEachTurn
    {
        get { return gemForEachTurn; }
        set { gemForEachTurn = value; }
    }

    public int NumberOfFreeSpin
    {
        get { numberOfFreeSpin = PlayerPrefs.GetInt("numberOfFreeSpin", 0); return numberOfFreeSpin; }
        set { numberOfFreeSpin = value; PlayerPrefs.SetInt("numberOfFreeSpin", numberOfFreeSpin); }
    }

    /// <summary>
    /// Runs when the asset loads. It touches only the cached fields, not PlayerPrefs, so a later
    /// get still replaces them with stored values or the getters' own defaults.
    /// </summary>
    void OnEnable()
    {
        if(playerName == string.Empty)
        {
            playerName = "Garen";
        }
        // A yearSaved of 0 means no time was serialized; then all six parts come from one
        // DateTime.Now so they agree with each other.
        if (yearSaved == 0)
        {
            DateTime current = DateTime.Now;
            daySaved = current.Day;
            monthSaved = current.Month;
            yearSaved = current.Year;
            hourSaved = current.Hour;
            minuteSaved = current.Minute;
            secondSaved = current.Second;
            swordTimer = swordRegenTime;
        }
    }

    public int OnlineTimer {
        // Without a default argument GetInt returns 0 when the key is absent.
        get { onlineTimer = PlayerPrefs.GetInt("onlineTimer"); return onlineTimer; }
        set { PlayerPrefs.SetInt("onlineTimer", value); onlineTimer = value; }
    }
}

/// <summary>
/// An online-time milestone: the seconds to wait for it and the gifts it pays.
/// </summary>
[Serializable]
public class OnlineGift
{
    public int milestoneBonus;
    public List<Gift> onlineGift = new List<Gift>();
}

/// <summary>
/// One gift of a milestone.
/// </summary>
[Serializable]
public class Gift
{
    public SpinReward type;
    public int value;
}
