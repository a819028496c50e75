using UnityEngine;
using System;

public class BonusOnlineManager : MonoBehaviour {
    public static BonusOnlineManager instance;
    //gameData
    public GameData gameData;

    // value save game
    public DateTime initMoment;

    void Awake()
    {
        instance = this;
        //Dont destroy game when back Map.unity
        DontDestroyOnLoad(gameObject);
    }

    public void ResetOnlineTimer()
    {
        gameData.NextOnlineMilestone = 0;
        gameData.OnlineTimer = gameData.onlineGifts[0].milestoneBonus;
        gameData.CurrentSword = gameData.MaxSword;
    }

    /// <summary>
    /// Returns the seconds since the last call or quit, and moves the reference point to current so
    /// the next call measures only the new interval.
    /// </summary>
    public int AwayFromSelectMap(DateTime current)
    {
        TimeSpan awayTime = current.Subtract(initMoment);
        initMoment = current;
        return (int)awayTime.TotalSeconds;
    }

    //hàm này dùng để thực hiện việc tính toán thời gian đã thoát khỏi game khi out game
    void OnApplicationQuit()
    {

        // Catch-up runs against the old saved time before the new time overwrites it.
        GetSystemTime();

        DateTime systemTime = System.DateTime.Now;
        initMoment = systemTime;
        gameData.SavedLastTime(systemTime);
        gameData.SaveData();
    }

    void OnApplicationFocus(bool focusStatus) //khi out game mot lan nua
    {
        if(!focusStatus)
        {
            gameData.SaveData();
        }
    }

    //tính toán thoi gian thoát khỏi game
    public void GetSystemTime()
    {
        //nhận thời gian hiện tại trên máy
        DateTime currentTime = System.DateTime.Now;

        DateTime saveTime = new DateTime(gameData.YearSaved, gameData.MonthSaved, gameData.DaySaved, gameData.HourSaved, gameData.MinuteSaved, gameData.SecondSaved);

        //thời gian khi thoát khỏi game
        TimeSpan deltaTime = currentTime.Subtract(saveTime);

        //kiem soat thoi gian khi thoát khỏi game, thoát bao nhiêu giây thì set lại SwordTimer lại
        if (deltaTime.TotalSeconds > gameData.SwordTimer)
        {
            if (gameData.CurrentSword < gameData.MaxSword)
            {
                // The first sword comes when SwordTimer runs out, then one more every
                // SwordRegenTime. For timer 100, regen 300 and away 1050 s: 950/300 + 1 = 4
                // swords, capped at MaxSword.
                gameData.CurrentSword += (int)(deltaTime.TotalSeconds - gameData.SwordTimer) / gameData.SwordRegenTime + 1;

                if (gameData.CurrentSword > gameData.MaxSword)
                {
                    gameData.CurrentSword = gameData.MaxSword;
                }
            }
            // The timer is recomputed even at MaxSword. In the same example: 300 - 950 % 300 = 250
            // s left.
            gameData.SwordTimer = gameData.SwordRegenTime - ((int)deltaTime.TotalSeconds - gameData.SwordTimer ) % gameData.SwordRegenTime;
        }
        else
        {
            gameData.SwordTimer -= (int)deltaTime.TotalSeconds;
        }
    }
}
