/*
 * Drives the menu scenes through the test engine and checks what each screen does and saves. Each
 * test seeds prefs or game data, registers a builder under a scene index, loads that scene and
 * steps frames. It then asserts on the controllers the builder returned, on saved settings and on
 * the analytics hit strings. A test that moves to another scene registers the target index first,
 * because loading needs a builder for it. All scenes built in one test share the single GameAssets
 * instance, so data the scene writes is what the assertions read.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Home, select map, boosters, loading, help, back button, analytics.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// xUnit makes a new class instance for each fact, so each test gets its own loaded assets, and
    /// every scene builder in that test receives this same object.
    /// </summary>
    readonly GameAssets assets = GameAssets.Load();
    /// <summary>
    /// The list is fetched from the analytics singleton on every read, so a test sees hits added
    /// after an earlier read; entries look like "view|screen" or "event|category|action|label".
    /// </summary>
    static System.Collections.Generic.List<string> Hits { get { return AndroidGoogleAnalytics.Instance.Hits; } }

    /// <summary>
    /// Registering, loading and stepping one frame means the builder has run and start-up work is
    /// done before the caller asserts, so a builder that assigns a captured local has filled it by
    /// the time Show returns.
    /// </summary>
    void Show(int scene, Action builder)
    {
        Engine.RegisterScene(scene, builder);
        Engine.LoadScene(scene);
        Engine.Step();
    }

    [Fact]
    public void HomeWithoutTheTutorialWipesThePrefsAndOpensTheTutorial()
    {
        // Progress is seeded before Home is built so the test can see Home erase it; scene 9 must
        // be registered first because Home is expected to move there when the tutorial flag is
        // missing.
        PlayerPrefs.SetInt("totalCoin", 5000);
        ObscuredPrefs.SetBool("WonLevel1", true);
        Engine.RegisterScene(9, () => new GameObject("Tutorial Scene"));
        Show(0, () => MenuScenes.Home(assets));
        Assert.Equal(9, Application.loadedLevel);
        Assert.False(PlayerPrefs.HasKey("totalCoin"));
        Assert.False(ObscuredPrefs.GetBool("WonLevel1"));
    }

    [Fact]
    public void HomeSettingsFlipSaveAndGreyTheirIconsAndTheMusicFollows()
    {
        // With the tutorial marked finished, Home stays on scene 0 instead of redirecting, and the
        // rest of the test relies on that.
        ObscuredPrefs.SetBool("FinishedTutorial", true);
        HomeController home = null;
        Show(0, () => home = MenuScenes.Home(assets));
        var sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(sound.asHomeSound.isPlaying);
        Assert.Contains("view|Home Screen", Hits);
        var plus = AN_PlusButton.Created.Last();
        Assert.True(plus.IsShowed);
        plus.Click();
        Assert.Contains("event|Home Screen|On Click|GG Plus", Hits);

        // Each letter toggles one setting, S for sound, M for music and V for vibration, and only
        // the matching icon turns grey.
        sound.ChangeSetting("S");
        Assert.False(assets.gameSetting.SoundOn);
        Assert.Equal(Color.gray, home.soundIcon.color);
        Assert.Equal(Color.white, home.musicIcon.color);
        Assert.Contains("event|Setting|On Click|Sound Off", Hits);
        // With sound off, an attack sound request must leave every player sound source unplayed.
        sound.MakePlayerAttackSound();
        Assert.All(sound.asPlayerSounds, a => Assert.Equal(0, a.PlayCount));
        sound.ChangeSetting("M");
        Assert.False(sound.asHomeSound.isPlaying);
        Assert.Equal(Color.gray, home.musicIcon.color);
        sound.ChangeSetting("V");
        Assert.Equal(Color.gray, home.vibrateIcon.color);
        // Reloading prefs from storage shows that the vibration flag was saved, not only held in
        // memory.
        Prefs.Reload();
        Assert.False(assets.gameSetting.VibrateOn);

        // Scene 1 needs a builder before MainMenu loads it. The SoundManager is looked up again
        // after the load rather than reused, and switching music back on there must start the
        // select-map track, not the home one.
        Engine.RegisterScene(1, () => MenuScenes.Map(assets));
        home.MainMenu();
        Engine.Step();
        Assert.Equal(1, Application.loadedLevel);
        sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
        sound.ChangeSetting("M");
        Assert.True(sound.asSelectMapSound.isPlaying);
        Assert.False(sound.asHomeSound.isPlaying);
    }

    [Fact]
    public void TheBackButtonRaisesItsEventOnceForAPressOfEscape()
    {
        ObscuredPrefs.SetBool("FinishedTutorial", true);
        Show(0, () => MenuScenes.Home(assets));
        // A few idle frames first show that the quit request comes from the key press and not from
        // start-up.
        Engine.Step(3);
        Assert.False(Engine.QuitRequested);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SelectMapMarksWonLevelsShowsALevelAndStartsItWithItsSwords()
    {
        // With levels 1 and 2 won, level 2 is the next one shown, without a won flag, and level 3
        // stays hidden.
        ObscuredPrefs.SetBool("WonLevel1", true);
        ObscuredPrefs.SetBool("WonLevel2", true);
        MenuScenes.SelectMap s = null;
        Show(1, () => s = MenuScenes.Map(assets));
        var map = s.map;
        Assert.True(map.level[1].wonFlag.activeSelf);
        Assert.True(map.level[2].gameObject.activeSelf);
        Assert.False(map.level[2].wonFlag.activeSelf);
        Assert.False(map.level[3].gameObject.activeSelf);
        // A fresh save starts with the full ten swords.
        Assert.Equal("10/10", map.textCurrentSword.text);
        Assert.Contains("view|Select Map", Hits);

        // Level 3's name and reward appear at once, but its description only after about two
        // seconds, hence the 2.1 s run before it is checked.
        map.SelectLevel(3);
        Assert.Equal("Green Valley", map.levelName.text);
        Assert.Equal("160", map.textCoinReward.text);
        Engine.Run(2.1f);
        Assert.Equal(assets.levelData.listLevelData[2].levelContent, map.levelContent.text);
        map.SelectLevel(1);
        Assert.Equal("24", map.textCoinReward.text);
        Assert.False(map.startCover.activeSelf);

        // Starting level 1 costs one sword, taking 10 to 9, and shows the loading overlay.
        map.PressStartButton();
        Assert.Equal(9, assets.gameData.CurrentSword);
        Assert.True(s.loading.activeSelf);
        Assert.Contains("event|Select Level|On Click|Level 1", Hits);

        // With no swords left, level 2 shows the start cover, and pressing start leaves the count
        // at 0.
        assets.gameData.CurrentSword = 0;
        map.SelectLevel(2);
        Assert.True(map.startCover.activeSelf);
        map.PressStartButton();
        Assert.Equal(0, assets.gameData.CurrentSword);

        // MoreGem opens scene 7 and stores 1 under LastScene, the value the converter's Back reads
        // later.
        map.MoreGem();
        Engine.Step();
        Assert.Equal(7, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("LastScene"));
        Assert.False(assets.gameData.lackCoin);
    }

    [Fact]
    public void TheLoadingScreenShowsATipThenLoadsTheLevel()
    {
        MenuScenes.SelectMap s = null;
        Show(1, () => s = MenuScenes.Map(assets));
        // Scene 2 stands for the level the loading screen moves to, so it is registered before the
        // overlay is switched on.
        Engine.RegisterScene(2, () => new GameObject("Level"));
        s.loading.SetActive(true);
        // The tip is read right after activation, so it must be picked when the overlay is
        // enabled, and it must be one of the configured tips.
        var tip = s.loading.GetComponentInChildren<UnityEngine.UI.Text>().text;
        Assert.Contains(tip, assets.tipsAndTricks.listTipsAndTricks.Select(t => t.tipContent));
        // The menu is still loaded at 0.4 s and the level is loaded by 0.6 s, so the switch must
        // fall between those two times.
        Engine.Run(0.4f);
        Assert.Equal(1, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SwordsComeBackOnTheTimerAndGemsBuyMore()
    {
        // Eight swords with 2 s left on the timer: after 4.1 s one sword is back and the timer has
        // restarted, minus the 2 s overrun, which with a 300 s period reads 04:58.
        assets.gameData.CurrentSword = 8;
        assets.gameData.SwordTimer = 2;
        assets.gameData.SavedLastTime(DateTime.Now);
        MenuScenes.SelectMap s = null;
        Show(1, () => s = MenuScenes.Map(assets));
        Engine.Run(4.1f);
        Assert.Equal(9, assets.gameData.CurrentSword);
        Assert.Equal("9/10", s.map.textCurrentSword.text);
        Assert.Equal(assets.gameData.SwordRegenTime - 2, assets.gameData.SwordTimer);
        Assert.Equal("04:58", s.map.textTimeCounter.text);

        // Ten gems buy one exchange, taking gems to 0 and swords from 9 to 14; a second try with
        // no gems shows the notice canvas.
        assets.gameData.TotalGem = 10;
        s.map.ExchangeSword();
        Assert.Equal(0, assets.gameData.TotalGem);
        Assert.Equal(14, assets.gameData.CurrentSword);
        s.map.ExchangeSword();
        Assert.True(s.map.canvasNotifi.activeSelf);
    }

    [Fact]
    public void SwordsRegenerateForTheTimeAway()
    {
        assets.gameData.CurrentSword = 2;
        assets.gameData.SwordTimer = 100;
        assets.gameData.SavedLastTime(DateTime.Now.AddSeconds(-750));
        Show(1, () => MenuScenes.Map(assets));
        // 100 s for the first sword, then one each 300 s: 650 s more give two, and 50 s of the next.
        Assert.Equal(5, assets.gameData.CurrentSword);
        // A range allows for the seconds between saving the time and the scene reading it.
        Assert.InRange(assets.gameData.SwordTimer, 248, 250);
    }

    [Fact]
    public void OnlineGiftsPayTheirMilestoneWhenItsTimeIsUpAndMoveOn()
    {
        // A last save one day back makes the online gifts start over at milestone 0.
        assets.gameData.SavedLastTime(DateTime.Now.AddDays(-1));
        MenuScenes.SelectMap s = null;
        Show(1, () => s = MenuScenes.Map(assets));
        var map = s.map;
        Assert.Equal(0, assets.gameData.NextOnlineMilestone);
        // Called before the timer runs out, this only sets the title and pays nothing, so coins
        // stay at 2000.
        map.SetNextMileStone();
        Assert.Equal("NEXT ONLINE GIFT", map.onlineRewardTittle.text);
        Assert.Equal(2000, assets.gameData.TotalCoin);

        // After 61 s the first milestone is due: coins go from 2000 to 2200, gems from 30 to 32,
        // the index moves to 1 and the timer reloads to 299 s.
        Engine.Run(61f);
        Assert.False(map.textOnlineTimer.gameObject.activeSelf);
        map.SetNextMileStone();
        Assert.Equal("ONLINE GIFT", map.onlineRewardTittle.text);
        Assert.Equal(2200, assets.gameData.TotalCoin);
        Assert.Equal(32, assets.gameData.TotalGem);
        Assert.Equal("+200", map.textGiftNumber[0].text);
        Assert.Equal(1, assets.gameData.NextOnlineMilestone);
        Assert.Equal(299, assets.gameData.OnlineTimer);
        Assert.True(map.textOnlineTimer.gameObject.activeSelf);

        // At the last milestone with its timer at 0, paying it leaves no next gift, so the gift
        // box is hidden.
        assets.gameData.NextOnlineMilestone = assets.gameData.onlineGifts.Count - 1;
        assets.gameData.OnlineTimer = 0;
        Engine.Run(1.5f);
        map.SetNextMileStone();
        Assert.False(map.onlineGiftBox.gameObject.activeSelf);
    }

    [Fact]
    public void OnlineGiftsComeBackOnAnyLaterDay()
    {
        // Even with every milestone used, a save three days old resets the index to 0 and shows
        // the box again.
        assets.gameData.NextOnlineMilestone = assets.gameData.onlineGifts.Count;
        assets.gameData.SavedLastTime(DateTime.Now.AddDays(-3));
        MenuScenes.SelectMap s = null;
        Show(1, () => s = MenuScenes.Map(assets));
        Assert.Equal(0, assets.gameData.NextOnlineMilestone);
        Assert.True(s.map.onlineGiftBox.gameObject.activeSelf);
    }

    [Fact]
    public void BoostersArePaidOrTakenFromStockRefundedAndConsumedAtTheStart()
    {
        // One health booster is in stock and is taken from stock. The damage booster has no stock
        // and is bought, taking gems from 30 to 25, and closing its panel refunds the 5.
        assets.gameData.healthBoosterOnStart.OwnedNum = 1;
        MenuScenes.SelectMap s = null;
        Show(1, () => s = MenuScenes.Map(assets));
        var damage = s.boosters[0];
        var health = s.boosters[1];
        s.map.SelectLevel(1);
        Assert.Equal("1", health.textOwnedStack.text);

        damage.GetPowerUpOnStart();
        Assert.Equal(25, assets.gameData.TotalGem);
        Assert.True(assets.gameData.damageBoosterOnStart.InUse);
        damage.OnClosePanel();
        Assert.Equal(30, assets.gameData.TotalGem);
        Assert.False(assets.gameData.damageBoosterOnStart.InUse);

        damage.GetPowerUpOnStart();
        health.GetPowerUpOnStart();
        Assert.Equal(25, assets.gameData.TotalGem);
        // Starting the level uses up the stocked health booster.
        s.map.PressStartButton();
        Assert.Equal(0, assets.gameData.healthBoosterOnStart.OwnedNum);

        // Two gems can't pay for the armor booster, so the notice shows and armor is not marked in
        // use.
        assets.gameData.TotalGem = 2;
        s.boosters[2].GetPowerUpOnStart();
        Assert.True(damage.popUpNotify.activeSelf);
        Assert.False(assets.gameData.armorBoosterOnStart.InUse);

        // In the level the hero gets the chosen boosts.
        GameplayScene.Register(assets);
        // In gameplay, damage is 63 plus 20 percent in integer math: 63 * 20 / 100 = 12, so 75.
        // Health is 1100 + 220, and the damage mark shows while the armor mark doesn't.
        Engine.LoadScene(2);
        Engine.Step();
        var hero = GameplayScene.Current.hero;
        Assert.Equal(63 + 63 * 20 / 100, hero.Damage);
        Assert.Equal(1100 + 220, GameplayScene.Current.playerHealth.MaxHeath);
        var marks = GameObject.Find("Boosters In Use").transform;
        Assert.True(marks.Find("Damage").gameObject.activeSelf);
        Assert.False(marks.Find("Armor").gameObject.activeSelf);
    }

    [Fact]
    public void HelpTurnsItsPagesRoundAndGoesBack()
    {
        HelpController help = null;
        // Help is opened as scene 8 and shows the starting 2000 coins and 10/10 swords.
        Show(8, () => help = MenuScenes.Help(assets));
        Assert.Equal("2000", help.textTotalCoin.text);
        Assert.Equal("10/10", help.textCurrentSword.text);
        // Going forward from page 1 wraps to page 4, and two steps back reach page 2. After 0.4 s
        // the bar reads (page − 1) / 3: 1 for page 4, and 1/3 for page 2.
        help.SwitchPage(true);
        Assert.Equal(4, help.currentPage);
        Engine.Run(0.4f);
        Assert.Equal(1f, help.scrollBar.value);
        help.SwitchPage(false);
        help.SwitchPage(false);
        Assert.Equal(2, help.currentPage);
        Engine.Run(0.4f);
        Assert.Equal(1f / 3f, help.scrollBar.value, 3);
        help.BackToSelectMap();
        Engine.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void EachScreenSendsItsViewAndItsClicks()
    {
        // Every AnalyticsManager reports the view named for the scene index it loads in, so one is
        // built per scene and the last hit is compared with the name at that index.
        var analytics = new GameObject("Analytics").AddComponent<AnalyticsManager>();
        string[] views = { "Home Screen", "Select Map", "Gameplay", "Skill System", "Upgrade Suit", "Reward", "Lucky Wheel", "Shop", "Help" };
        for (int scene = 0; scene < views.Length; scene++)
        {
            Engine.RegisterScene(scene, () => new GameObject("Camera").AddComponent<AnalyticsManager>());
            Engine.LoadScene(scene);
            Engine.Step();
            Assert.Equal("view|" + views[scene], Hits.Last());
        }
        // The kept manager then sends click events, with the screen names fixed by each method.
        analytics.AnalyticsSpinScreen("Spin");
        Assert.Equal("event|Lucky Wheel|On Click|Spin", Hits.Last());
        analytics.AnalyticsUpgradeScreen("Suit");
        Assert.Equal("event|Upgrade|On Click|Suit", Hits.Last());
    }
}
