/*
 * These tests load a level of scene 2 through Load, which picks the level, lets a test change the
 * assets first, builds the scene and waits for the hero's entrance. EnemyInFront and Swing stage a
 * single enemy and a single hit for tests that need one. The tests drive play through Engine.Run,
 * Step and RunUntil and cover a full win, pause, a loss, blocks and crits, item drops and
 * power-ups, the health bar, skills and combos, exp and levels, and a dying witch.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// A level of scene 2, built by the example's scene builder from data/.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Set by Load; every test calls Load before it uses gc or hero, which read from the current
    /// scene.
    /// </summary>
    GameAssets assets;
    GameplayScene scene;
    GameController gc => scene.gameController;
    HeroController hero => scene.hero;

    /// <summary>
    /// before runs after the level is chosen but before the scene is registered and built, so
    /// changes to heroStaff take effect in the built scene.
    /// </summary>
    void Load(int level, Action<GameAssets> before = null)
    {
        assets = GameAssets.Load();
        assets.gameData.selectedLevel = level;
        before?.Invoke(assets);
        GameplayScene.Register(assets);
        Engine.LoadScene(2);
        scene = GameplayScene.Current;
        // Waits up to 5 seconds for the hero's HeroAppear component to go; a timeout is not
        // asserted.
        Engine.RunUntil(() => !hero.GetComponent<HeroAppear>(), 5f);
    }

    /// <summary>An enemy of the level's type 0, placed in reach in front of the hero.</summary>
    GameObject EnemyInFront(Action<EnemyHealth> setup = null)
    {
        // Set before Instantiate, so the new enemy is built at level 1; the health of 120 + 1 * 4
        // * 2 checked below relies on it.
        GameController.theNextEnemyLevel = 1;
        var enemy = UnityEngine.Object.Instantiate(gc.enemy[0]);
        setup?.Invoke(enemy.GetComponent<EnemyHealth>());
        // EMPTY keeps the enemy's AI from moving it away.
        enemy.GetComponent<AIController>().aiState = AIState.EMPTY;
        // 1.2 units along the hero's facing, taken from the sign of his x scale: with scale x of
        // -1 the enemy stands 1.2 units to his left.
        enemy.transform.position = hero.transform.position + new Vector3(1.2f * hero.transform.localScale.x, 0, 0);
        return enemy;
    }

    /// <summary>
    /// Turns on the hero's hit object and runs 0.2 seconds so the hit can land.
    /// </summary>
    void Swing()
    {
        hero.playerHit.SetActive(true);
        Engine.Run(0.2f);
    }

    [Fact]
    public void LevelOneIsWonByTappingAttack()
    {
        Load(1);
        Assert.Equal("0/5", gc.textCreepCounter.text);
        Engine.Run(2f);
        // No enemy is out in the first 2 seconds, and the first one comes within the next 4.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AIController>());
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AIController>().Any(), 4f));

        var player = new Player(hero);
        Assert.True(Engine.RunUntil(() => { player.Play(); return scene.winPanel.activeSelf; }, 300f));
        Engine.Run(2f);

        Assert.Equal("5/5", gc.textCreepCounter.text);
        // The win adds a bonus of 120 coins and 60 exp on top of what the level earned.
        Assert.Equal("+120", gc.textCoinBonus.text);
        Assert.Equal((gc.coinEarned + 120).ToString(), gc.textCoinEarnedWin.text);
        Assert.Equal((gc.expEarned + 60).ToString(), gc.textExpEarnedWin.text);
        Assert.True(ObscuredPrefs.GetBool("WonLevel1"));
        Assert.Equal(5, assets.questData.CreepKilledNumber);
        Assert.False(scene.losePanel.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePausePanelStopsTheGameAndResumeRunsItAgain()
    {
        Load(1);
        Engine.Run(2f);
        gc.InvokePauseEvent();
        var pause = GameObject.Find("Pause Panel");
        Assert.True(pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        GameObject.Find("Resume").GetComponent<UnityEngine.UI.Button>().Press();
        Assert.False(pause.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CreepHitsThroughArmourKillTheHeroAndTheLoseScreenShowsHisExp()
    {
        // Health 69 and exp 100 give the hit sequence and the 100 of 400 exp bar checked below.
        Load(1, a => { a.heroStaff.MaxHealth = 69; a.heroStaff.CurrentExp = 100; });
        var health = scene.playerHealth;
        Assert.Equal(69, health.CurrentHealth);
        var hits = new System.Collections.Generic.List<int>();
        Assert.True(Engine.RunUntil(() =>
        {
            // Health is recorded only when it changes, so hits holds one entry per hit.
            if (hits.Count == 0 || hits[hits.Count - 1] != health.CurrentHealth) hits.Add(health.CurrentHealth);
            return scene.losePanel.activeSelf;
        }, 120f));

        // Each soldier hit deals 20 + (level 1 + creep level 1 + 1) * 3 = 29, less the armour of 6.
        Assert.Equal(new[] { 69, 46, 23, 0 }, hits.Take(4));
        // 100 exp of the 400 needed at level 1 is 0.25 of the bar.
        Assert.Equal(0.25f, gc.expBarLose.fillAmount, 3);
        Assert.Equal(0f, gc.expBarWin.fillAmount);
        Engine.Run(1f);
        Assert.Equal("100/400", gc.textExpBarLose.text);
        Assert.False(scene.winPanel.activeSelf);
        Assert.False(ObscuredPrefs.GetBool("WonLevel1"));
    }

    [Fact]
    public void EnemyHealthBlocksNormalHitsAndTakesDoubleOnCrit()
    {
        Load(1);
        // A block chance of 100 means every normal hit is blocked.
        var blocker = EnemyInFront(h => h.blockChance = 100);
        var health = blocker.GetComponent<EnemyHealth>();
        int full = health.currentHealth;
        Assert.Equal(120 + 1 * 4 * 2, full);
        hero.AlternativeDamage = 10;
        Swing();
        Assert.Equal(full, health.currentHealth);
        Assert.Equal(AIState.BLOCK, blocker.GetComponent<AIController>().aiState);

        // A strike hit with a certain crit goes through the block: 10 damage doubled is the 20
        // checked below.
        hero.StrikeHit = true;
        hero.CritChance = 100;
        Swing();
        Assert.Equal(full - 20, health.currentHealth);
        Assert.Equal(AIState.KNOCKOFF, blocker.GetComponent<AIController>().aiState);
        Assert.Contains(gc.textCritHitEffect, t => t.GetComponentInChildren<TextMesh>().text == "-20");
    }

    [Fact]
    public void DroppedItemsArePickedUpForCoinsAndPowerUps()
    {
        Load(1);
        // Only the first item stays in the drop list, and it always drops.
        gc.listItems.RemoveRange(1, gc.listItems.Count - 1);
        gc.listItems[0].dropRate = 100;
        UnityEngine.Object.DestroyImmediate(UnityEngine.Object.Instantiate(gc.enemy[0]));
        // One health, no block and a sure drop: the first swing of 50 kills the enemy and drops
        // its coin.
        var enemy = EnemyInFront(h => { h.dropRate = 100; h.canBlockDamage = false; h.currentHealth = 1; });
        hero.AlternativeDamage = 50;
        int coinsBefore = assets.gameData.TotalCoin;
        Swing();
        Assert.Equal(AIState.DIE, enemy.GetComponent<AIController>().aiState);
        var coin = UnityEngine.Object.FindObjectsOfType<BonusSomething>().Single();
        // Placed just under the hero, the coin is picked up within the next three steps.
        coin.transform.position = hero.transform.position + new Vector3(0, -0.9f, 0);
        Engine.Step(3);
        // A destroyed Unity object tests false, so this proves the coin was picked up.
        Assert.False(coin);
        // 80 coins, give or take ten percent.
        Assert.InRange(gc.coinEarned, 72, 88);
        Assert.Equal(coinsBefore + gc.coinEarned, assets.gameData.TotalCoin);

        // A power-up raises its stat for its time and shows its icon; a renewed one keeps both
        // for the new time, and the speed comes back to its base.
        float speed = hero.MoveSpeed;
        var icon = hero.groupPowerUpIconManager.rtSpeedIcon.gameObject;
        BonusSomething.BonusDelegate pickup = null;
        // Reads by reflection the delegate stored behind the static bonus event, so the test can
        // raise it as a pickup does.
        var bonusEvent = typeof(BonusSomething).GetField("bonus", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        pickup = (BonusSomething.BonusDelegate)bonusEvent.GetValue(null);
        // Speed 50 for 4 seconds: the move speed rises by half.
        pickup(Bonus.SPEED, 50, 4);
        Assert.Equal(speed * 1.5f, hero.MoveSpeed, 3);
        Assert.True(icon.activeSelf);
        Engine.Run(3f);
        // Renewed at 3 seconds for 4 more, the boost runs to 7 seconds: still shown at 5 and gone
        // by 7.5.
        pickup(Bonus.SPEED, 50, 4);
        Engine.Run(2f);
        Assert.True(icon.activeSelf);
        Engine.Run(2.5f);
        Assert.False(icon.activeSelf);
        Assert.Equal(speed, hero.MoveSpeed, 3);
    }

    [Fact]
    public void TheHealthBarSlidesOnFromWhereItStandsAndAHealEndsTheLastSlides()
    {
        Load(1);
        var health = scene.playerHealth;
        var bar = UnityEngine.Object.FindObjectOfType<HealthBarController>();
        RectTransform fill = bar.rectHealthBar, shape = bar.rectShapeHealthBar;
        // Both bars start at full, at maxRectX.
        fill.anchoredPosition3D = shape.anchoredPosition3D = new Vector3(bar.maxRectX, 0, 0);
        int max = health.CurrentHealth;
        health.CurrentHealth = max * 4 / 5;
        Engine.Run(0.3f);
        float x = fill.anchoredPosition3D.x;
        health.CurrentHealth = max * 3 / 5;
        Engine.Step();
        // One frame after the second drop, the bar has not jumped back past where it stood, so the
        // new slide starts from there.
        Assert.True(fill.anchoredPosition3D.x <= x);

        // Healing to full must end both slides at maxRectX within 2 seconds.
        health.CurrentHealth = max;
        Engine.Run(2f);
        Assert.Equal(bar.maxRectX, fill.anchoredPosition3D.x, 3);
        Assert.Equal(bar.maxRectX, shape.anchoredPosition3D.x, 3);
    }

    [Fact]
    public void AHitDuringASkillLeavesTheHerosDamageAsItWas()
    {
        // Skill 1 must be at level 1 or above to be used.
        Load(1, a => a.heroStaff.LevelSkill1 = 1);
        int damage = hero.Damage;
        hero.EventTriggerSkill1();
        // The hit lands 0.15 seconds into the skill, and the damage is checked after the skill has
        // run out.
        Engine.Run(0.15f);
        scene.playerHealth.ChangingHealth(-20);
        Engine.Run(1f);
        Assert.Equal(damage, hero.Damage);
    }

    [Fact]
    public void TappedAttacksChainTheComboAndASkillWaitsForItsCooldown()
    {
        Load(1, a => a.heroStaff.LevelSkill1 = 1);
        var anim = hero.GetComponent<Animator>();
        var states = new System.Collections.Generic.List<string>();
        hero.Attack();
        Engine.RunUntil(() =>
        {
            if (states.LastOrDefault() != anim.CurrentState) states.Add(anim.CurrentState);
            if (hero.playerState == PlayerState.IDLE) return true;
            // Attack is pressed every frame until the hero is back to IDLE; states keeps each new
            // animator state once.
            hero.Attack();
            return false;
        }, 3f);
        Assert.Equal(new[] { "Atk1", "Atk2", "Atk3", "Atk4" }, states.Where(s => s != "Idle"));
        Engine.Step(2);
        Assert.Equal("Idle", anim.CurrentState);

        // Skill1Delay is used here as a number of seconds.
        int delay = assets.heroStaff.Skill1Delay;
        hero.EventTriggerSkill1();
        Assert.Equal(PlayerState.SKILL1, hero.playerState);
        // While raycastTarget is off, the skill button cannot be pressed.
        Assert.False(hero.imageSkill1.raycastTarget);
        Engine.Run(1.2f);
        Assert.Equal(PlayerState.IDLE, hero.playerState);
        // Right after the skill, the cooldown cover is only partly filled.
        Assert.InRange(hero.skill1DelayCover.fillAmount, 0.01f, 0.99f);
        Engine.Run(delay);
        Assert.True(hero.imageSkill1.raycastTarget);
        Assert.Equal(0f, hero.skill1DelayCover.fillAmount);
    }

    [Fact]
    public void ExpCrossingALevelLevelsUpAndKeepsTheLeftover()
    {
        Load(1);
        Assert.Equal(400, assets.heroStaff.LevelExp);
        // 450 + 10 = 460 exp against the 400 needed makes level 2 with 60 left over.
        hero.TriggerBonus(Bonus.EXP, 450, 0);
        hero.TriggerBonus(Bonus.EXP, 10, 0);
        Engine.Run(0.5f);
        Assert.Equal(2, assets.heroStaff.Level);
        Assert.Equal("2", hero.textLevel.text);
        Assert.Equal(60, assets.heroStaff.CurrentExp);
        Assert.Equal(scene.playerHealth.MaxHeath, scene.playerHealth.CurrentHealth);

        // The win screen hands its exp in steps: a step over the level keeps the rest.
        hero.BonusExp(800);
        // 60 + 800 + 100 = 960 ends at level 3 with 60 left, so level 2 took 900 to pass.
        hero.BonusExp(100);
        Assert.Equal(3, assets.heroStaff.Level);
        Assert.Equal(60, assets.heroStaff.CurrentExp);
        hero.BonusExp(1500);
        Assert.Equal(3, assets.heroStaff.Level);
        // 60 + 1500 = 1560 stays at level 3, so level 3 needs more than that.
        Assert.Equal(1560, assets.heroStaff.CurrentExp);
        Assert.Equal(1560, hero.CurrentExp);
    }

    [Fact]
    public void ADeadWitchStaysDeadWhenHerBuffComesDue()
    {
        Load(5);
        GameController.theNextEnemyLevel = 1;
        var witch = UnityEngine.Object.Instantiate(gc.enemy[2]).GetComponentInChildren<AICreep3>();
        // She dies at 9.9 seconds, and the check comes 0.5 seconds later, in the window where the
        // test name has her buff fall due.
        Engine.Run(9.9f);
        witch.AnimationDieEvent();
        Engine.Run(0.5f);
        Assert.Equal(AIState.DIE, witch.aiState);
        Assert.Equal("Die", witch.GetComponent<Animator>().CurrentState);
    }
}
