/*
 * Drives the tutorial through a test engine by pressing UI buttons, stepping or running simulated
 * time, and asserting on gameData.tutorialStep, the player and creep states, and the saved prefs.
 * The long test walks every step in order, because each step only opens once the one before it is
 * done. The shorter tests each isolate a single rule: ignored taps, recovery after a hit, creep
 * damage and death, gating of map controls, and the older hint manager. The helpers share the
 * scene field that Load fills, so Load must run before At, Hold, Fight or Swing.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial, from its first step in scene 9 through the map, skill and wheel screens to the saved flag.
/// </summary>
public class TutorialTests : GameTest
{
    /// <summary>
    /// xUnit builds a new class instance for every test, so each test starts from freshly loaded
    /// assets.
    /// </summary>
    readonly GameAssets assets = GameAssets.Load();
    /// <summary>
    /// Stays null until scene 9 is loaded and its registered factory has run.
    /// </summary>
    TutorialScene scene;

    void Load()
    {
        // Later loads of levels 1, 3, 6 and 0 depend on these registrations.
        SceneKit.RegisterScenes(assets);
        Engine.RegisterScene(9, () => scene = TutorialScene.Build(assets));
        Engine.LoadScene(9);
        // One frame runs here so that the Intro step is already active when Load returns.
        Engine.Step();
    }

    /// <summary>
    /// Both the counter and the step's own object must agree, so a step that has been counted but
    /// is not yet active does not pass.
    /// </summary>
    bool At(int step) { return assets.gameData.tutorialStep == step && scene.steps[step].activeSelf; }

    /// <summary>The step shown on the screen now (the map, skill and wheel screens have their own Tutorial).</summary>
    bool Shown(int step) { return assets.gameData.tutorialStep == step && GameObject.Find("Step " + step); }

    void Tap(string control)
    {
        // Two frames pass so that the press and any scene change it causes take effect before the
        // next check.
        GameObject.Find(control).GetComponent<UnityEngine.UI.Button>().Press();
        Engine.Step(2);
    }

    void Hold(UnityEngine.UI.Button direction, float seconds)
    {
        // A single release button lets go of either direction, so Hold always ends with nothing
        // held.
        direction.Press();
        Engine.Run(seconds);
        scene.release.Press();
    }

    /// <summary>Walks to the nearest living creep and taps attack while it is in reach.</summary>
    void Fight()
    {
        var p = scene.player.transform;
        // Creeps that are inactive or already knocked off are skipped; of the rest, the one
        // nearest in x is chosen.
        var target = scene.creeps.Where(c => c.gameObject.activeInHierarchy && c.currentState != c.enemyKnockOffState)
            .OrderBy(c => Mathf.Abs(c.transform.position.x - p.position.x)).FirstOrDefault();
        if (!target) return;
        float dx = target.transform.position.x - p.position.x;
        bool facing = Mathf.Sign(p.localScale.x) == Mathf.Sign(dx);
        // The player walks while more than 1.5 units away or while facing the wrong way. For
        // example, dx = -3 with a positive localScale.x presses left.
        if (Mathf.Abs(dx) > 1.5f || !facing)
        {
            // A direction is pressed only from idle, so a swing or jump already under way is not
            // interrupted.
            if (scene.player.currentState == scene.player.playerIdleState) (dx < 0 ? scene.left : scene.right).Press();
            return;
        }
        if (scene.player.currentState == scene.player.playerMoveState) scene.release.Press();
        // Attack is tapped on one frame in six rather than on every frame.
        if (Time.frameCount % 6 == 0) scene.attack.Press();
    }

    [Fact]
    public void TheTutorialTeachesEachMoveThenSendsThePlayerOnToTheMapAndSavesItsEnd()
    {
        // The coin arithmetic checked further on starts from this 9000.
        PlayerPrefs.SetInt("totalCoin", 9000);
        Load();
        Assert.True(At(TutorialScene.Intro));
        Assert.True(Engine.RunUntil(() => At(TutorialScene.MoveLeft), 2f));
        Engine.Run(1.05f);
        Assert.Equal("Hold left to walk left.", scene.tutorial.dialogContent.text);

        Hold(scene.left, 2f);
        Assert.True(scene.player.transform.localScale.x < 0);
        // Two seconds of walking left pins the player at the clamp of -10, and its local x stays
        // on that bound.
        Assert.Equal(-10f, scene.player.clampX.x, 3);
        Assert.Equal(scene.player.clampX.x, scene.player.transform.localPosition.x, 3);
        Assert.True(Engine.RunUntil(() => At(TutorialScene.MoveRight), 1f));
        Hold(scene.right, 0.3f);
        Assert.True(Engine.RunUntil(() => At(TutorialScene.Jump), 1f));

        // The jump is made while a direction is held, once to the left and once to the right,
        // before the Combo step opens.
        scene.left.Press();
        scene.jump.Press();
        Assert.True(Engine.RunUntil(() => scene.player.currentState == scene.player.playerJumpState, 0.5f));
        Engine.Run(1f);
        scene.release.Press();
        scene.right.Press();
        scene.jump.Press();
        Engine.Run(1f);
        scene.release.Press();
        Assert.True(Engine.RunUntil(() => At(TutorialScene.Combo), 3f));

        // Attack is pressed on every frame until the Skills step appears.
        Assert.True(Engine.RunUntil(() => { scene.attack.Press(); return At(TutorialScene.Skills); }, 4f));

        Engine.Run(0.5f);
        foreach (var skill in scene.skills)
        {
            // Each skill is pressed only from idle, and it moves the player into playerEmptyState
            // on the same frame.
            Assert.True(Engine.RunUntil(() => scene.player.currentState == scene.player.playerIdleState, 2f));
            skill.Press();
            Assert.Equal(scene.player.playerEmptyState, scene.player.currentState);
        }
        Assert.True(Engine.RunUntil(() => At(TutorialScene.Creeps), 8f));

        Assert.All(scene.creeps, c => Assert.True(c.gameObject.activeInHierarchy));
        // Up to 60 simulated seconds of fighting, and the player must still have health left when
        // the Boss step comes.
        Assert.True(Engine.RunUntil(() => { Fight(); return At(TutorialScene.Boss); }, 60f));
        Assert.True(scene.health.CurrentHealth > 0);
        Assert.True(Engine.RunUntil(() => !scene.boss.enabled, 5f));
        Assert.True(scene.boss.transform.localPosition.x < 7f);

        // When the boss is done, the tutorial hands over to the map, which is level 1.
        Assert.True(Engine.RunUntil(() => Application.loadedLevel == 1, 15f));
        Assert.True(Engine.RunUntil(() => Shown(30), 1f));
        Tap("Skills");
        Assert.Equal(3, Application.loadedLevel);
        Assert.True(Shown(31));
        Tap("Skill 0");
        Tap("Upgrade");
        // Upgrading the first skill raises the passive damage level to 1.
        Assert.Equal(1, assets.heroStaff.LevelPassiveDamage);
        Assert.True(Engine.RunUntil(() => Shown(34), 3f));
        Tap("Back");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Engine.RunUntil(() => Shown(39), 6f));
        // The expected 10500 is the seeded 9000, less 500 and plus 2000, after the upgrade and the
        // return to the map.
        Assert.Equal(9000 - 500 + 2000, assets.gameData.TotalCoin);
        Assert.Equal(2, assets.heroStaff.Level);
        Tap("Lucky Wheel");
        Assert.Equal(6, Application.loadedLevel);
        Assert.True(Shown(43));
        Tap("Button Spin");
        Assert.Equal(1, assets.questData.UseSpinNumber);
        Assert.True(Shown(44));
        Tap("Back");
        // The finished flag is saved within a second of leaving the wheel screen.
        Assert.True(Engine.RunUntil(() => ObscuredPrefs.GetBool("FinishedTutorial"), 1f));
        Assert.True(Shown(45));
        Assert.Equal(1, Application.loadedLevel);

        int coins = assets.gameData.TotalCoin;
        Engine.LoadScene(0);
        Engine.Step(2);
        Assert.Equal(0, Application.loadedLevel);
        // Loading scene 0 shows that the in-memory coin total has also been written to
        // PlayerPrefs.
        Assert.Equal(coins, PlayerPrefs.GetInt("totalCoin"));
    }

    // ---------- the rules it rests on ----------

    [Fact]
    public void AnEarlyOrWrongTapNeitherMovesNorLocksAStep()
    {
        Load();
        Hold(scene.left, 0.2f);
        Assert.True(Engine.RunUntil(() => At(TutorialScene.MoveLeft), 2f));
        Hold(scene.right, 0.2f);
        // The condition always returns false, so attack is pressed on every frame for the full 2.5
        // seconds, and the result is ignored.
        Engine.RunUntil(() => { scene.attack.Press(); return false; }, 2.5f);
        Engine.Run(1.5f);
        // Neither the early left, the wrong right nor the attacks move the step or lock it; a
        // proper left hold still completes it.
        Assert.True(At(TutorialScene.MoveLeft));
        Hold(scene.left, 0.2f);
        Assert.True(Engine.RunUntil(() => At(TutorialScene.MoveRight), 1f));
    }

    [Fact]
    public void ADirectionLetGoOfDuringAHitIsNotHeldAfterIt()
    {
        Load();
        // The left hold is both pressed and released while the hit is playing. The player must
        // come back to idle rather than walking, and an attack afterwards must return to idle too.
        scene.player.Hit();
        Hold(scene.left, 0.1f);
        Assert.True(Engine.RunUntil(() => scene.player.currentState == scene.player.playerIdleState, 1f));
        scene.player.PointerDownAttack();
        Assert.Equal(scene.player.playerAttackState, scene.player.currentState);
        Engine.Run(1.5f);
        Assert.Equal(scene.player.playerIdleState, scene.player.currentState);
    }

    [Fact]
    public void OnTheMapAControlThatTheStepDoesNotAskForIsNotReached()
    {
        SceneKit.RegisterScenes(assets);
        // The counter is set directly, and the map then shows step 30 on its own.
        assets.gameData.tutorialStep = 29;
        Engine.LoadScene(1);
        Assert.True(Engine.RunUntil(() => Shown(30), 1f));
        // Lucky Wheel is not the control step 30 asks for, so the scene and the step stay the same
        // and nothing is saved.
        Tap("Lucky Wheel");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown(30));
        Assert.False(ObscuredPrefs.GetBool("FinishedTutorial"));
        Tap("Skills");
        Assert.Equal(3, Application.loadedLevel);
    }

    /// <summary>The player's hit zone comes on with the creep in front of it.</summary>
    void Swing(Tutorial.EnemyController creep)
    {
        // The creep is placed 1.2 units in front, on the side that localScale.x faces, before the
        // hit zone is turned on.
        creep.transform.position = scene.player.transform.position + new Vector3(1.2f * scene.player.transform.localScale.x, 0, 0);
        scene.player.playerHit.SetActive(true);
    }

    [Fact]
    public void ATrainingCreepChasesAttacksFlinchesIsKnockedOffAndDiesOnce()
    {
        Load();
        scene.steps[TutorialScene.Creeps].SetActive(true);
        var creep = scene.creeps[0];
        var health = creep.GetComponent<Tutorial.EnemyTutorialHealth>();
        Engine.Step();
        Assert.Equal(creep.enemyChaseState, creep.currentState);
        Assert.True(Engine.RunUntil(() => creep.GetComponent<Animator>().CurrentState == "Atk1", 10f));
        int before = scene.health.CurrentHealth;
        Assert.True(Engine.RunUntil(() => scene.health.CurrentHealth < before, 1f));
        // One creep attack takes exactly 20 health.
        Assert.Equal(before - 20, scene.health.CurrentHealth);

        Tutorial.PlayerTutorial.alternativeDamage = 30;
        Tutorial.PlayerTutorial.critChance = 0;
        Swing(creep);
        Engine.Step(2);
        // A 30-damage hit with no crit leaves 70 and makes the creep flinch.
        Assert.Equal(70, health.currentHealth);
        Assert.Equal(creep.enemyHitState, creep.currentState);

        Engine.Run(0.3f);
        Tutorial.PlayerTutorial.isStrikeHit = true;
        Tutorial.PlayerTutorial.critChance = 100;
        Swing(creep);
        Engine.Step(2);
        // The strike with a certain crit takes 60, from 70 down to 10, and knocks the creep off.
        Assert.Equal(10, health.currentHealth);
        Assert.Equal(creep.enemyKnockOffState, creep.currentState);

        // Death reports once: a later hit on the dying creep is not counted again.
        Engine.Run(0.3f);
        Swing(creep);
        Engine.Run(0.15f);
        Assert.Equal(1, scene.tutorial.totalCreep);
        Swing(creep);
        Engine.Run(0.15f);
        Assert.Equal(1, scene.tutorial.totalCreep);
        Assert.Equal(creep.enemyKnockOffState, creep.currentState);
        Assert.Equal("Die", creep.GetComponent<Animator>().CurrentState);
        Assert.True(Engine.RunUntil(() => !creep.gameObject.activeSelf, 2f));
        // A creep that is switched back on starts over in its chase state.
        creep.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal(creep.enemyChaseState, creep.currentState);
    }

    [Fact]
    public void ACreepThatMissedItsDeathIsForcedToDie()
    {
        Load();
        scene.steps[TutorialScene.Creeps].SetActive(true);
        var creep = scene.creeps[1];
        Engine.Step();
        // The creep is put 3 units away, out of reach, before its death check is forced.
        creep.transform.position = scene.player.transform.position + new Vector3(3f, 0, 0);
        creep.GetComponent<Tutorial.GuaranteeEnemyDie>().CheckOnDie();
        Engine.Run(0.3f);
        Assert.Equal(creep.enemyKnockOffState, creep.currentState);
        Assert.Equal("Die", creep.GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void TheOlderHintsAdvanceTheirStepPerSceneAndOnEachDoneObject()
    {
        GameObject[] hints = null;
        TutorialManager manager = null;
        Engine.RegisterScene(1, () =>
        {
            // Scene 1 is replaced by a bare manager with 16 inactive hints, so only the hint logic
            // runs.
            manager = new GameObject("Tutorial Manager").AddComponent<TutorialManager>();
            hints = new GameObject[16];
            for (int i = 0; i < 16; i++) { hints[i] = new GameObject("Hint " + i); hints[i].SetActive(false); }
            manager.tutObject = hints;
        });
        Engine.LoadScene(1);
        Assert.True(hints[0].activeSelf);
        var target = new GameObject("Next Hint Button");
        target.SetActive(false);
        // The component is attached while the target is inactive; switching the target on then
        // advances the step to 2 and shows hint 1.
        new GameObject("Adder").AddComponent<AddComponentForTut>().AddComponentToObject(target);
        target.SetActive(true);
        Assert.Equal(2, manager.TutorialStep);
        Assert.True(hints[1].activeSelf);

        // With a saved tutorialStep of 5, reloading the scene sets the manager to step 10 and
        // shows hint 9.
        PlayerPrefs.SetInt("tutorialStep", 5);
        Engine.LoadScene(1);
        Assert.Equal(10, manager.TutorialStep);
        Assert.True(hints[9].activeSelf);
    }
}
