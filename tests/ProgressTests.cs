/*
 * Checks the progress screens and the rules under them: the skill tree, suit upgrades, quests with
 * their rewards, and the lucky wheel. Show builds a screen and runs twelve frames, then the tests
 * act on the controller it returns and assert on coins, gems, levels and cover objects in the
 * shared assets. Several tests use reflection to reach private members of SpinWheel, such as its
 * done event, its draw method and the drawn index. The last group tests the formulas and checks
 * behind the screens directly, with no UI in between.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Skill system, suit upgrade, quests and rewards, lucky wheel.
/// </summary>
public class ProgressTests : GameTest
{
    readonly GameAssets assets = GameAssets.Load();

    /// <summary>
    /// Twelve frames instead of one let screens that fill in over several frames finish, and the
    /// builder's result is captured through the closure and returned.
    /// </summary>
    T Show<T>(int scene, System.Func<GameAssets, T> builder)
    {
        T built = default(T);
        Engine.RegisterScene(scene, () => built = builder(assets));
        Engine.LoadScene(scene);
        Engine.Step(12);
        return built;
    }

    [Fact]
    public void SkillUpgradesTakeCoinsRaiseTheLevelAndLiftTheCoversTheyOpen()
    {
        // A fresh save shows 2000 coins, "+" for an unlearned skill, and cover 5 closed.
        var skills = Show(3, MenuScenes.Skills);
        Assert.Equal("2000", skills.textTotalCoin.text);
        Assert.Equal("+", skills.listTextLevelSkill[0].text);
        Assert.True(skills.coverSkill[5].activeSelf);

        // Skill 6 needs an attack upgrade first, so the condition text names it and the upgrade
        // cover is shown.
        skills.SelectSkillButton(6);
        Assert.Equal("Earthquake", skills.textSkillName.text);
        Assert.Equal(assets.skillInfo.skill1, skills.textSkillInfo.text);
        Assert.Equal("Damage +150", skills.textSkillStaff.text);
        Assert.Equal("1000", skills.textUpgradePrice.text);
        Assert.Equal("Upgrade Attack", skills.textCondition.text);
        Assert.True(skills.upgradeCover.activeSelf);

        // Skill 0 costs 500: coins go 2000 to 1500, its level goes to 1, one skill counts as
        // learned, cover 5 lifts, and the next level costs 1000. A second upgrade must leave the
        // learned count at 1.
        skills.SelectSkillButton(0);
        Assert.Equal("500", skills.textUpgradePrice.text);
        skills.UpgradeSkill();
        Assert.Equal(1500, assets.gameData.TotalCoin);
        Assert.Equal(1, assets.heroStaff.LevelPassiveDamage);
        Assert.Equal(1, assets.questData.SkillLearnedNumber);
        Assert.Equal("1", skills.listTextLevelSkill[0].text);
        Assert.False(skills.coverSkill[5].activeSelf);
        Assert.Equal("1000", skills.textUpgradePrice.text);
        skills.UpgradeSkill();
        Assert.Equal(1, assets.questData.SkillLearnedNumber);

        // Once its prerequisite is met, skill 6 shows no condition, but its upgrade must not go
        // through: the level stays 0 and the notification shows.
        skills.SelectSkillButton(6);
        Assert.Equal("", skills.textCondition.text);
        skills.UpgradeSkill();
        Assert.Equal(0, assets.heroStaff.LevelSkill1);
        Assert.True(skills.canvasNotification.activeSelf);
    }

    [Fact]
    public void ALevelUpAddsItsGainOnTopOfALearnedSkill()
    {
        // Learning skill 0 raises damage from 63 to 66, and a level up adds 3 more to reach 69.
        var skills = Show(3, MenuScenes.Skills);
        skills.SelectSkillButton(0);
        skills.UpgradeSkill();
        Assert.Equal(66, assets.heroStaff.Damage);
        assets.heroStaff.UpLevel();
        Assert.Equal(69, assets.heroStaff.Damage);
    }

    [Fact]
    public void TheSuitIsUpgradedWithCoinsOrGemsUpToItsTop()
    {
        // The basic suit's coin price is 2000, exactly the starting coins. Paying it leaves 0
        // coins, sets level 1 and damage 68, and the skin only changes after about a second.
        var upgrade = Show(4, MenuScenes.Upgrade);
        Assert.Equal("basic", upgrade.currentSuit.initialSkinName);
        Assert.Equal("2000", upgrade.textUpgradeCoinPrice.text);
        Assert.Equal("63", upgrade.textCurrentSuitDamage.text);

        upgrade.Upgrade(true);
        Assert.Equal(0, assets.gameData.TotalCoin);
        Assert.Equal(1, assets.heroStaff.ArmorSetLevel);
        Assert.Equal(68, assets.heroStaff.Damage);
        Assert.Equal("basic", upgrade.currentSuit.initialSkinName);
        Engine.Run(1.1f);
        Assert.Equal("A1", upgrade.currentSuit.initialSkinName);
        Assert.Equal("4000", upgrade.textUpgradeCoinPrice.text);
        Assert.Equal("68", upgrade.textCurrentSuitDamage.text);

        // With 0 coins and 30 gems both payments fail, and the title names the currency that is
        // short.
        Engine.Run(0.5f);
        upgrade.Upgrade(false);
        Assert.Equal("Not Enough Gems!", upgrade.textNoificationTittle.text);
        Assert.True(upgrade.canvasNotification.activeSelf);
        upgrade.Upgrade(true);
        Assert.Equal("Not Enough Coin!", upgrade.textNoificationTittle.text);
        Assert.Equal(1, assets.heroStaff.ArmorSetLevel);

        // Four gem upgrades cost 40, 60, 80 and 100 and reach level 5; the fifth press finds the
        // suit at its top, where the price reads ???? and the top-suit object exists.
        assets.gameData.TotalGem = 1000;
        for (int i = 0; i < 5; i++) { upgrade.Upgrade(false); Engine.Run(1.6f); }
        Assert.Equal(5, assets.heroStaff.ArmorSetLevel);
        Assert.Equal(1000 - 40 - 60 - 80 - 100, assets.gameData.TotalGem);
        Assert.Equal("????", upgrade.textUpgradeCoinPrice.text);
        Assert.True(GameObject.Find("Top Suit"));
    }

    [Fact]
    public void AFinishedQuestShowsItsButtonAndPaysOnce()
    {
        // Twelve kills finish the 10-kill quest but not the 50-kill one; the extra 30 frames let
        // the quest check complete.
        assets.questData.CreepKilledNumber = 12;
        var rewards = Show(5, MenuScenes.Rewards);
        Engine.Step(30);
        var kill = rewards.listQuest[0];
        Assert.Equal("Kill 10 creeps (12/10)", kill.questContent.text);
        Assert.Equal("500", kill.rewardValue.text);
        Assert.True(kill.buttonGetReward.enabled);
        Assert.Equal("Kill 50 creeps (12/50)", rewards.listQuest[4].questContent.text);
        Assert.True(rewards.listQuest[4].buttonNotFinished.activeSelf);

        // The reward pays 500 once, hides its button, marks the quest as paid and updates the coin
        // text.
        kill.buttonGetReward.Press();
        Assert.Equal(2500, assets.gameData.TotalCoin);
        Assert.False(kill.buttonGetReward.gameObject.activeSelf);
        Assert.True(assets.questData.listQuest[0].GotReward);
        Assert.Equal("2500", rewards.textTotalCoin.text);
    }

    [Fact]
    public void TheRewardsAndWheelScreensCountTheSwordsDueAndTheRewardsTimerRuns()
    {
        // Scene 10 is loaded before each pass so the screen is entered fresh after the data is
        // set. Being away 10 s with 5 s left on the timer brings back one sword, taking 7 to 8.
        SceneKit.RegisterScenes(assets);
        foreach (int screen in new[] { 5, 6 })
        {
            Engine.LoadScene(10);
            assets.gameData.CurrentSword = 7;
            assets.gameData.SwordTimer = 5;
            assets.gameData.SavedLastTime(System.DateTime.Now.AddSeconds(-10));
            Engine.LoadScene(screen);
            Engine.Run(1.5f);
            Assert.Equal("8/10", GameObject.Find("Swords").GetComponent<UnityEngine.UI.Text>().text);
        }
        // The restarted timer has run about 6.5 s of its 300, so it reads 04:5x.
        Engine.LoadScene(5);
        Engine.Run(1.5f);
        Assert.StartsWith("04:5", GameObject.Find("Sword Timer").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void TheWheelTakesAFreeSpinOrGemsCreditsItsDrawTurnsToItsSlotAndFliesTheReward()
    {
        // With a free spin available, pressing spin uses it instead of gems and counts toward the
        // spin quest.
        assets.gameData.NumberOfFreeSpin = 1;
        var wheel = Show(6, MenuScenes.Wheel);
        Assert.True(wheel.freeTurn.activeSelf);
        int coins = assets.gameData.TotalCoin;
        wheel.PressSpin();
        Engine.Step(2);
        Assert.Equal(0, assets.gameData.NumberOfFreeSpin);
        Assert.Equal(1, assets.questData.UseSpinNumber);
        var items = assets.luckySpinData.listSpinReward;
        // The coin gain must be 0 or one of the coin rewards, since a slot of another kind leaves
        // coins unchanged.
        var drawn = items.Where(i => i.reward == SpinReward.COIN).Select(i => i.value).Concat(new[] { 0 })
            .Contains(assets.gameData.TotalCoin - coins);
        Assert.True(drawn);
        Assert.Contains("event|Lucky Wheel|On Click|Use Spin", AndroidGoogleAnalytics.Instance.Hits);

        var done = false;
        // doneTurn is private, so reflection attaches a listener that sets done when the wheel
        // stops.
        var doneTurn = (UnityEngine.Events.UnityEvent)typeof(SpinWheel).GetField("doneTurn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(wheel);
        doneTurn.AddListener(() => done = true);
        Assert.True(Engine.RunUntil(() => done, 15f));
        float z = wheel.transform.localEulerAngles.z;
        // Apart returns the shortest distance between two angles: for 350 and 10, (340 % 360 +
        // 540) % 360 − 180 = −20, giving 20. Slots sit 30° apart starting at 345°, and the wheel
        // must stop within 10.5° of one.
        float Apart(float x, float y) { float d = ((x - y) % 360 + 540) % 360 - 180; return Mathf.Abs(d); }
        Assert.Contains(items, i => Apart(z, 345 + i.positionOnWheel * 30) <= 10.5f);
        Assert.True(wheel.gemPurchase.activeSelf);
        Assert.True(wheel.flyReward.GetComponent<SpriteRenderer>().enabled);
        int arrived = 0;
        wheel.flyReward.onCompleteMoveEvent.AddListener(() => arrived++);
        // The reward flight must finish exactly once, ending disabled and scaled to zero.
        Assert.True(Engine.RunUntil(() => !wheel.flyReward.enabled && wheel.flyReward.transform.localScale == Vector3.zero, 10f));
        Assert.Equal(1, arrived);

        // Five gems pay one spin, leaving 0, and a spin with neither gems nor free spins shows the
        // notification.
        assets.gameData.TotalGem = 5;
        wheel.PressSpin();
        Assert.Equal(0, assets.gameData.TotalGem);
        done = false;
        Assert.True(Engine.RunUntil(() => done, 15f));
        wheel.PressSpin();
        Assert.True(wheel.canvasNotification.activeSelf);
    }

    // ---------- the rules these rest on ----------

    [Fact]
    public void HeroStaffLevelsAndSkillsFollowTheirFormulas()
    {
        var staff = assets.heroStaff;
        // At level 3 the six stats take fixed values, and level 30 is capped at 25. With 500 exp
        // at level 1, one level up leaves 100 over.
        staff.Level = 3;
        Assert.Equal(new object[] { 69, 8, 5.6f, 1300, 1600, 2.8f }, new object[] { staff.Damage, staff.Armor, staff.CritChance, staff.MaxHealth, staff.LevelExp, staff.MoveSpeed });
        staff.Level = 30;
        Assert.Equal(25, staff.Level);
        staff.CurrentExp = 500;
        staff.Level = 1;
        staff.EditStaffOnLevelUp();
        Assert.Equal(2, staff.Level);
        Assert.Equal(100, staff.CurrentExp);
        staff.LevelSkill1 = 2;
        // Skill 1 damage is 120 plus 30 per level, and its delay is 12 minus one per level.
        Assert.Equal(2 * 30 + 120, staff.Skill1Damage);
        Assert.Equal(12 - 2, staff.Skill1Delay);
        staff.LevelSkill4 = 1;
        Assert.Equal((int)(0.1f * staff.Damage), staff.Skill4Damage);
        // After another level is set, LevelSkill4 reads 3, the value just written to the
        // levelSkill4 pref.
        PlayerPrefs.SetInt("levelSkill4", 3);
        staff.LevelPassiveArmor = 1;
        Assert.Equal(3, staff.LevelSkill4);
    }

    [Fact]
    public void EachSkillOpensOnlyAfterItsPrerequisiteAndHeroLevel()
    {
        // At hero level 5 cover 2 stays closed and at 7 it opens. Removing the max-health passive
        // closes cover 1 again and shows skill 2 as unlearned.
        var skills = Show(3, MenuScenes.Skills);
        var staff = assets.heroStaff;
        staff.LevelPassiveMaxHealth = 1;
        staff.Level = 5;
        skills.ShowSkillLevel(2);
        Assert.False(skills.coverSkill[1].activeSelf);
        Assert.True(skills.coverSkill[2].activeSelf);
        staff.Level = 7;
        skills.ShowSkillLevel(2);
        Assert.False(skills.coverSkill[2].activeSelf);
        staff.LevelPassiveMaxHealth = 0;
        skills.ShowSkillLevel(2);
        Assert.True(skills.coverSkill[1].activeSelf);
        Assert.Equal("+", skills.listTextLevelSkill[2].text);
    }

    [Fact]
    public void QuestsAreCheckedEachByItsOwnCounter()
    {
        var q = assets.questData;
        q.CreepKilledNumber = 10;
        q.UseSpinNumber = 1;
        q.SkillLearnedNumber = 1;
        assets.heroStaff.Level = 2;
        assets.heroStaff.ArmorSetLevel = 1;
        // The quest check is a coroutine and needs a MonoBehaviour to run on; any component will
        // do, and 40 frames let it finish.
        var runner = new GameObject("Runner").AddComponent<AnalyticsManager>();
        runner.StartCoroutine(q.CheckForHasQuestFinished());
        Engine.Step(40);
        Assert.True(q.hasQuestFinish);
        var finished = q.listQuest.Where(e => e.Finished).Select(e => e.questID).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 6 }, finished);
        Assert.False(q.listQuest[5].Finished);
    }

    [Fact]
    public void TheSpinDrawFollowsTheRates()
    {
        // The private draw is called 5000 times and the private result is tallied. counts / 50 is
        // each slot's share in percent, which must be within 2.5 points of its rate.
        var wheel = Show(6, MenuScenes.Wheel);
        var items = assets.luckySpinData.listSpinReward;
        var counts = new int[items.Count];
        var draw = typeof(SpinWheel).GetMethod("SelectTheNextReward", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var next = typeof(SpinWheel).GetField("nextTarget", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int n = 0; n < 5000; n++) { draw.Invoke(wheel, null); counts[(int)next.GetValue(wheel)]++; }
        for (int i = 0; i < items.Count; i++) Assert.InRange(counts[i] / 50f, items[i].rate - 2.5f, items[i].rate + 2.5f);
    }
}
