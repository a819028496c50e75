/*
 * Each boss test picks a boss level and levels the hero to match, then builds scene 2 from the
 * loaded assets. A Player drives the hero each frame through Engine.RunUntil until the boss
 * appears. The test then checks the wave the boss came at and its health frame, waits for the
 * combat to start and for one of the boss's attacks to land, and plays on to the win panel to
 * check the boss's death, the quest and the saved win. The second test spawns the fourth boss
 * group on its own and samples its fireball's tilt at two moments of flight.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Each boss level plays to its end through the gameplay scene from data/.
/// </summary>
public class BossTests : GameTest
{
    /// <summary>
    /// Each row gives a boss level, the controller type expected there and an index into
    /// questData.listQuest that the win must finish; the bosses sit on every sixth level.
    /// </summary>
    [Theory]
    [InlineData(6, typeof(Boss1Controller), 5)]
    [InlineData(12, typeof(Boss2Controller), 7)]
    [InlineData(18, typeof(Boss3Controller), 12)]
    [InlineData(24, typeof(Boss4Controller), 15)]
    [InlineData(30, typeof(Boss5Controller), 21)]
    public void BossComesAtItsWaveFightsAndItsDeathEndsTheLevel(int level, System.Type bossType, int quest)
    {
        var assets = GameAssets.Load();
        // The loop after this line raises the hero to the level number, capped at 25, so level 30
        // gets a level 25 hero.
        assets.gameData.selectedLevel = level;
        while (assets.heroStaff.Level < System.Math.Min(level, 25)) assets.heroStaff.UpLevel();
        GameplayScene.Register(assets);
        Engine.LoadScene(2);
        var scene = GameplayScene.Current;
        var gc = scene.gameController;
        var hero = scene.hero;
        var player = new Player(hero);

        BossController boss = null;
        // The player presses on every frame and the lambda stores what it finds in boss; RunUntil
        // fails the assert if no BossController exists within 200 seconds.
        Assert.True(Engine.RunUntil(() => { player.Play(); return boss = Object.FindObjectOfType<BossController>(); }, 200f));
        Assert.IsType(bossType, boss);
        // level / 6 - 1 maps levels 6, 12 and 30 to entries 0, 1 and 4 of bossInvokeInfo.
        Assert.Equal(assets.waveData.bossInvokeInfo[level / 6 - 1].invokeAtWave, gc.GetComponent<BossInvoker>().currentWave);
        // While the boss walks in, the hero's state is EMPTY, with his controls taken.
        Assert.Equal(PlayerState.EMPTY, hero.playerState);
        Assert.True(gc.bossHealthFrame.activeSelf);
        Assert.Equal(1f, gc.bossHealthBar.fillAmount);

        // The boss walks in and starts the combat, which hands the hero back his controls.
        Assert.True(Engine.RunUntil(() => boss.aiState != AIState.ACCOST && boss.aiState != AIState.EMPTY, 20f));
        Assert.NotEqual(PlayerState.EMPTY, hero.playerState);
        Assert.NotEqual("", gc.bossName.text);

        // Its attack reaches the hero while he stands still.
        var anim = boss.GetComponent<Animator>();
        // before is updated every frame, so a hit counts only when the health drop and an animator
        // state starting with "Atk" fall in the same frame; the player does not press, so the hero
        // stands still.
        int before = scene.playerHealth.CurrentHealth;
        bool hurtByBoss = false;
        Engine.RunUntil(() =>
        {
            int now = scene.playerHealth.CurrentHealth;
            hurtByBoss |= now < before && anim.CurrentState.StartsWith("Atk");
            before = now;
            return hurtByBoss;
        }, 60f);
        Assert.True(hurtByBoss);

        // The hero fights on for up to 400 seconds until the win panel shows.
        Assert.True(Engine.RunUntil(() => { player.Play(); return scene.winPanel.activeSelf; }, 400f));
        Engine.Run(1f);
        Assert.True(boss.GetComponent<EnemyHealth>().currentHealth <= 0);
        Assert.Equal(0f, gc.bossHealthBar.fillAmount);
        Assert.True(assets.questData.listQuest[quest].Finished);
        // The win is stored under "WonLevel" followed by the level number, such as "WonLevel6".
        Assert.True(ObscuredPrefs.GetBool("WonLevel" + level));
    }

    [Fact]
    public void TheLichsFireBallTurnsAlongItsArc()
    {
        var assets = GameAssets.Load();
        assets.gameData.selectedLevel = 24;
        GameplayScene.Register(assets);
        Engine.LoadScene(2);
        // Index 3 is the level 24 group, matching the level / 6 - 1 mapping used above.
        var group = Object.Instantiate(GameplayScene.Current.gameController.listBoss[3]);
        // Passing true also finds the fireball while it is inactive.
        var ball = group.GetComponentInChildren<FireBallBoss4>(true);
        ball.EnableBall();
        Engine.Step(5);
        float rising = ball.transform.eulerAngles.z;
        Engine.Run(1.2f);
        float falling = ball.transform.eulerAngles.z;
        // The tilt follows the arc: one way while it rises, the other way as it falls.
        float Signed(float a) => a > 180f ? a - 360f : a;
        Assert.True(Mathf.Abs(Signed(rising)) > 1f && Mathf.Abs(Signed(falling)) > 1f);
        // A negative product means the two tilts lean opposite ways, each by more than one degree.
        Assert.True(Signed(rising) * Signed(falling) < 0f);
    }
}
