using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The tutorial (scene 9) as its scene would hold it: the player with its states and hit zone,
/// the training creeps, the boss that walks in with its thunder, the NPC, and the step objects
/// whose buttons and events drive Tutorial.Tutorial; and the tutorial's continuation on the map.
/// </summary>
public class TutorialScene
{
    public Tutorial.Tutorial tutorial;
    public Tutorial.PlayerTutorial player;
    public PlayerHealth health;
    public List<Tutorial.EnemyController> creeps = new List<Tutorial.EnemyController>();
    public Tutorial.TutorialBoss5 boss;
    public GameObject[] steps;
    /// <summary>What the control panel's buttons do: move, release, jump, attack, skill 1 to 4.</summary>
    public UnityEngine.UI.Button left, right, release, jump, attack;
    public UnityEngine.UI.Button[] skills = new UnityEngine.UI.Button[4];

    // Step indexes of scene 9; the last one loads the map, where the tutorial goes on from step 29.
    public const int Intro = 0, MoveLeft = 1, MoveRight = 2, Jump = 3, Combo = 4, Skills = 5, Creeps = 6, Boss = 7, ToMap = 28;

    /// <summary>A step that says its line when it shows, and moves on by itself after the delay given (or waits for a check).</summary>
    static GameObject Step(Tutorial.Tutorial t, Transform parent, int index, string line, float autoNext = -1f)
    {
        var go = Ui("Step " + index, parent, false);
        var change = Add<OnActivitiveChange>(go);
        change.onEnableEvent = new[] { Ev(() => t.ShowDialogWithContent(line), () => { if (autoNext >= 0) change.InvokeDelayEvent(autoNext); }) };
        change.onDisableEvent = new UnityEvent[0];
        change.delayEvents = new[] { Ev(() => t.DoneAStep(0)) };
        return go;
    }

    public static TutorialScene Build(GameAssets a)
    {
        var s = new TutorialScene();
        SetLayerMatrix();
        var camera = MainCamera();
        Add<HashIDs>(Go("HashIDs"));
        SoundManager(a);
        var canvas = Ui("Canvas").transform;

        var effects = Go("Text Effects").transform;
        var texts = Add<Tutorial.TextGenerator>(Go("Text Generator"), g =>
        {
            g.textNormalHitEffect = new List<TextDamagedEffect> { TextEffect("Hit", effects), TextEffect("Hit", effects) };
            g.textCritHitEffect = new List<TextDamagedEffect> { TextEffect("Crit", effects) };
            g.textGetCoinEffect = new List<TextDamagedEffect>();
        });

        // The player.
        var hero = Go("Player");
        hero.transform.localPosition = new Vector3(-6, 0, 0);
        Animator(hero, "TutorialHero");
        Box(hero, Hero, 0.8f, 2.2f);
        var player = s.player = Add<Tutorial.PlayerTutorial>(hero, p =>
        {
            p.playerSpeed = new Tutorial.MovementSpeed { move = 3f, attack = 0.3f, hit = 0.7f, die = 1f, jump = 4f };
            p.playerHit = Go("Player Hit", hero.transform, false);
        });
        Set(player, "damage", 40);
        Set(player, "crit", 5f);
        Box(player.playerHit, HeroHit, 1.4f, 1f, 0.9f);
        Add<DisableObject>(player.playerHit, d => d.existTime = 0.1f);
        var bar = Image("Health Bar", canvas);
        var healthBar = Add<HealthBarController>(bar.gameObject, h => { h.rectHealthBar = (RectTransform)Ui("Fill", bar.transform).transform; h.rectShapeHealthBar = (RectTransform)Ui("Shape", bar.transform).transform; });
        s.health = Add<PlayerHealth>(hero);
        Set(s.health, "heroStaff", a.heroStaff);
        Set(s.health, "healthBarController", healthBar);
        Set(s.health, "textRecoverHealth", Add<TextMesh>(Go("Recover", hero.transform)));
        Set(s.health, "maxHealth", 600);
        Set(s.health, "currentHealth", 600);
        s.health.listTextDamage = new[] { TextEffect("Hero Damage", effects) };
        Add<Tutorial.SetTutorialCamPosition>(camera.gameObject, c => c.player = player);
        var npc = Go("NPC");
        Add<Tutorial.NPCFlipper>(npc, n => n.playerTrans = hero.transform);

        // The tutorial and its steps.
        var t = s.tutorial = TutorialWithDialog(a, canvas);
        var stepParent = Ui("Steps", canvas).transform;
        s.steps = new GameObject[ToMap + 2];
        s.steps[Intro] = Step(t, stepParent, Intro, "Welcome, warrior! Let us learn to fight.", 1f);
        s.steps[MoveLeft] = Step(t, stepParent, MoveLeft, "Hold left to walk left.");
        s.steps[MoveRight] = Step(t, stepParent, MoveRight, "Now hold right.");
        s.steps[Jump] = Step(t, stepParent, Jump, "Hold a direction and tap jump, both ways.");
        s.steps[Combo] = Step(t, stepParent, Combo, "Tap attack four times for a full combo.");
        s.steps[Skills] = Step(t, stepParent, Skills, "Now try each of your four skills.");
        s.steps[Creeps] = Step(t, stepParent, Creeps, "Defeat the training soldiers!");
        s.steps[Boss] = Step(t, stepParent, Boss, "Something is coming...", 3f);
        for (int i = Boss + 1; i < ToMap; i++) s.steps[i] = Step(t, stepParent, i, "Story " + i, 0.2f);
        s.steps[ToMap] = Step(t, stepParent, ToMap, "To the map!");
        s.steps[ToMap + 1] = Ui("Step " + (ToMap + 1), stepParent, false);
        t.tutorialSteps = s.steps;
        OnShow(t, ToMap, () => { t.DoneAStep(0); t.LoadScene(1); });

        // The dialog opens, the controls show for the lessons and hide as the boss comes.
        OnShow(t, Intro, t.InitConversation);
        OnShow(t, MoveLeft, t.ShowControlPanel);
        OnShow(t, Boss, t.HideController, t.ShowDialogPanel);

        // The controls: each button hands its press to the player, and to a step's check only
        // while the step that asks for it is shown.
        bool Shows(int step) { return s.steps[step].activeSelf; }
        s.left = Button("Left", canvas, player.PointerDownLeft, () => { if (Shows(MoveLeft)) t.PressMove(true); });
        s.right = Button("Right", canvas, player.PointerDownRight, () => { if (Shows(MoveRight)) t.PressMove(false); });
        s.release = Button("Release", canvas, player.PointerUp);
        s.jump = Button("Jump", canvas, () =>
        {
            bool held = player.leftDowned || player.rightDowned;
            player.EventTriggerJump();
            if (held && player.currentState == player.playerEmptyState && Shows(Jump)) t.Jumped(player.trans.localScale.x < 0);
        });
        s.attack = Button("Attack", canvas, player.Attack);
        for (int i = 0; i < 4; i++)
        {
            int k = i + 1;
            s.skills[i] = Button("Skill " + k, canvas, () => player.EventTriggerSkill(k), () => { if (Shows(Skills)) t.PressSkill(k); });
        }
        Add<AnimationEvents>(hero, e => e.methods = new[] { Ev(() => { if (Shows(Combo)) t.FinishedCombo(); }) });

        // The training creeps come when their step shows.
        var creepGroup = Ui("Creeps", s.steps[Creeps].transform);
        t.totalCreep = 2;
        for (int i = 0; i < 2; i++) s.creeps.Add(Creep(creepGroup.transform, hero.transform, t, i));

        // The boss walks in with its thunder.
        var bossGo = Go("Tutorial Boss", s.steps[Boss].transform);
        bossGo.transform.localPosition = new Vector3(12, 0, 0);
        bossGo.transform.localScale = new Vector3(-1, 1, 1);
        Animator(bossGo, "TutorialBoss");
        Set(s.boss = Add<Tutorial.TutorialBoss5>(bossGo), "moveSpeed", new Tutorial.MovementSpeed { move = 2.5f });
        var thunderGo = Go("Thunder", s.steps[Boss].transform);
        Add<TutThunder>(thunderGo, th =>
        {
            th.timeDelay = 0.3f;
            th.thunders = new[] { Go("Bolt 1", thunderGo.transform, false), Go("Bolt 2", thunderGo.transform, false) };
            foreach (var b in th.thunders) Add<DisableObject>(b, d => d.existTime = 0.2f);
        });
        Set(s.health, "hitEvents", new[] { Ev(player.Hit) });
        Set(s.health, "dieEvents", new[] { Ev(player.Die, thunderGo.GetComponent<TutThunder>().PlayerDead) });
        Set(s.health, "recoverEvents", new UnityEvent[0]);
        return s;
    }

    static Tutorial.EnemyController Creep(Transform parent, Transform player, Tutorial.Tutorial t, int i)
    {
        var go = Go("Training Soldier " + i, parent);
        go.transform.localPosition = new Vector3(4 + i * 2, 0, 0);
        Animator(go, "TutorialCreep");
        Add<SkeletonAnimator>(go);
        var box = Box(go, Enemy, 0.8f, 2f);
        var enemy = Add<Tutorial.EnemyController>(go, e =>
        {
            e.enemySpeed = new Tutorial.EnemyMovementSpeed { chase = 1.5f, hit = 0.7f, knockOff = 3f };
            e.attackRange = new Vector2(0.8f, 1.8f);
            e.target = player;
        });
        Set(enemy, "delayAttack", new Vector2(2f, 3f));
        var hit = Go("Enemy Hit", go.transform, false);
        var zone = Box(hit, EnemyHit, 1.4f, 1f, 0.9f);
        var damage = Add<ChangeHeroHealthEvent>(hit, c => c.value = -20);
        Add<OnTriggerEnterEvents>(hit, o => o.onTriggerEnterEvens = new[] { Ev(damage.TriggerEvent) });
        Add<DisableObject>(hit, d => d.existTime = 0.15f);
        Set(enemy, "attackEvent", new[] { Ev(() => hit.SetActive(true)) });
        var guarantee = Add<Tutorial.GuaranteeEnemyDie>(go, g => g.enemy = enemy);
        var health = Add<Tutorial.EnemyTutorialHealth>(go, h => { h.maxHealth = 100; h.blockChance = 0; h.textHealRecovered = Add<TextMesh>(Go("Heal", go.transform)); });
        Set(health, "dieEvent", Ev(enemy.EnemyDieCallback, t.CreepDead, guarantee.CheckOnDie));
        Set(health, "hitEvent", Ev(enemy.EnemyHitCallback));
        Set(health, "blockEvent", Ev(enemy.EnemyBlockCallback));
        return enemy;
    }

    /// <summary>
    /// The tutorial's part on the map (1), the skill system (3) or the lucky wheel (6), as those
    /// scene files hold it: the Tutorial object with the steps shown on that screen (the others
    /// stay empty). A step with a delay moves on by itself; one without waits for the tap that
    /// Done wires to the screen's own control. Each step but the last (45) is a shade over the
    /// whole screen, lifted above the screen's controls as it shows, so that no other tap reaches
    /// them, and the screen's back key rests while it shows; Lift raises the control that a step
    /// asks for above the shade.
    /// </summary>
    public static Tutorial.Tutorial Continuation(GameAssets a, Transform canvas, Behaviour backKey, params (int step, string line, float autoNext)[] shown)
    {
        var t = TutorialWithDialog(a, canvas);
        var parent = Ui("Steps", canvas).transform;
        t.tutorialSteps = new GameObject[46];
        for (int i = 0; i < 46; i++)
        {
            var s = System.Array.Find(shown, x => x.step == i);
            t.tutorialSteps[i] = s.line != null ? Step(t, parent, i, s.line, s.autoNext) : Ui("Step " + i, parent, false);
            if (s.line == null || i == 45) continue;
            Add<Image>(t.tutorialSteps[i], shade => shade.rectTransform.sizeDelta = new Vector2(1e5f, 1e5f));
            OnShow(t, i, parent.SetAsLastSibling, () => backKey.enabled = false);
            t.tutorialSteps[i].GetComponent<OnActivitiveChange>().onDisableEvent = new[] { Ev(() => backKey.enabled = true) };
        }
        return t;
    }

    /// <summary>The Tutorial object with its dialog text and the animator of its panels on the canvas.</summary>
    static Tutorial.Tutorial TutorialWithDialog(GameAssets a, Transform canvas)
    {
        var t = Add<Tutorial.Tutorial>(Go("Tutorial"));
        t.gameData = a.gameData;
        t.dialogContent = Text("Dialog", canvas);
        t.animController = Animator(Ui("Tutorial UI", canvas), "TutorialUI");
        return t;
    }

    /// <summary>A tap on the control moves the tutorial on only while the step that asks for it is shown.</summary>
    public static void Done(UnityEngine.UI.Button control, Tutorial.Tutorial t, int step)
    {
        Lift(control, t, step);
        control.onClick.AddListener(() => { if (t.tutorialSteps[step].activeSelf) t.DoneAStep(0); });
    }

    /// <summary>As the step shows, its TutorialController raises the control that it asks for above its shade.</summary>
    public static void Lift(UnityEngine.UI.Button control, Tutorial.Tutorial t, int step)
    {
        OnShow(t, step, Add<TutorialController>(t.tutorialSteps[step], c => c.targetObject = control.transform).SetTargetAsLastSibling);
    }

    /// <summary>What a step does as it shows.</summary>
    public static void OnShow(Tutorial.Tutorial t, int step, params UnityAction[] calls)
    {
        foreach (var c in calls) t.tutorialSteps[step].GetComponent<OnActivitiveChange>().onEnableEvent[0].AddListener(c);
    }
}
