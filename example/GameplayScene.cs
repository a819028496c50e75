/*
 * Builds the level scene in code and keeps its key parts on a GameplayScene instance, stored in
 * Current. Build creates the camera, sound, GameController with its prefab lists, the popups and
 * HUD, then the hero, and last the background, environment and stats. Each helper below creates
 * one piece and returns the component the caller wires next. Wiring happens by assigning public
 * fields or, by name through Set, event fields built with Ev. A few steps must keep their order:
 * the layer matrix comes before any collider, and the hero must exist before the camera, slow
 * motion and booster HUD point at it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 2, the level, as the scene file would hold it: camera, sounds, GameController with its
/// enemy prefabs, item prefabs and text pools, the hero with its hit zones, skills and HUD, the
/// slow motion and the win and lose popups, all wired through their fields and events.
/// </summary>
public partial class GameplayScene
{
    public GameController gameController;
    public HeroController hero;
    public PlayerHealth playerHealth;
    public GameObject winPanel, losePanel;

    /// <summary>
    /// Register only hands the engine a builder for scene 2; Build itself runs when the engine
    /// calls that lambda, each time with the same GameAssets.
    /// </summary>
    public static void Register(GameAssets a) { Engine.RegisterScene(2, () => Build(a)); }

    /// <summary>The last scene 2 that was built.</summary>
    public static GameplayScene Current;

    public static GameplayScene Build(GameAssets a)
    {
        var s = new GameplayScene();
        // Current is set before anything else, so it already names this scene while the rest is
        // still being built.
        Current = s;
        // SetLayerMatrix runs before any Box call in this build adds a collider.
        SetLayerMatrix();
        var camera = MainCamera();
        // The camera follows with a smoothing of 5 between x = -6 and x = 6 at z = -10; its player
        // is assigned once the hero exists.
        var camFollow = Add<CamFollow>(camera.gameObject, c => { c.smooth = 5f; c.minX = new Vector3(-6, 0, -10); c.maxX = new Vector3(6, 0, -10); });
        Add<ShakeObject>(camera.gameObject, sh => { sh.shakeType = ShakeType.POSITION; sh.amountPosition = new Vector3(0.1f, 0.1f, 0); sh.duration = 0.2f; });
        Add<HashIDs>(Go("HashIDs"));
        var sound = SoundManager(a);

        var canvas = Ui("Canvas");
        var gc = Add<GameController>(Go("GameController"));
        s.gameController = gc;
        Add<BossInvoker>(gc.gameObject);
        gc.gameData = a.gameData;
        gc.questData = a.questData;
        gc.waveData = a.waveData;
        gc.levelData = a.levelData;
        gc.soundManager = sound;
        // The enemy list is ordered Soldier, Assassin, Witch, Brute, Archer; only the Soldier of
        // the first two can block.
        gc.enemy = new[] { Soldier("Soldier", "Soldier", true), Soldier("Assassin", "Assassin", false), Witch(), Brute(), Archer() };
        // All five boss groups are built now, so every listBoss entry exists before the level
        // runs.
        gc.listBoss = new[] { Boss1(), Boss2(), Boss3(), Boss4(), Boss5() };
        var effects = Go("Text Effects").transform;
        // Fixed sets of floating texts share one Text Effects parent: 6 for normal hits, 4 for
        // crits and 4 for coins.
        gc.textNormalHitEffect = Pool(effects, "Hit Text", 6);
        gc.textCritHitEffect = Pool(effects, "Crit Text", 4);
        gc.textGetCoinEffect = Pool(effects, "Coin Text", 4);
        gc.bossHealthFrame = Ui("Boss Health Frame", canvas.transform, false);
        gc.bossHealthBar = Image("Boss Health Bar", gc.bossHealthFrame.transform, 0f);
        gc.imageBossHead = Image("Boss Head", gc.bossHealthFrame.transform);
        gc.bossName = Text("Boss Name", gc.bossHealthFrame.transform);
        gc.bossWarnImage = Image("Boss Warning", canvas.transform);
        // The boss warning image is created but starts with its Image component disabled.
        gc.bossWarnImage.enabled = false;
        // Five boss-head sprites are made, one for each listBoss entry.
        gc.spriteBossHead = Sprites("Boss Head ", 5);
        gc.textCreepCounter = Text("Creep Counter", canvas.transform);
        gc.imageLevelUp = Ui("Level Up", canvas.transform, false);
        gc.loadingScreen = Ui("Loading Screen", canvas.transform, false);

        var win = Popup("Win Panel", canvas.transform);
        s.winPanel = win.gameObject;
        gc.expBarWin = Image("Exp Bar", win.transform, 0f);
        gc.textCoinEarnedWin = Text("Coin Earned", win.transform);
        gc.textExpEarnedWin = Text("Exp Earned", win.transform);
        gc.textExpBarWin = Text("Exp", win.transform);
        gc.textLevelWin = Text("Level", win.transform);
        gc.textCoinBonus = Text("Coin Bonus", win.transform);
        gc.textExpBonus = Text("Exp Bonus", win.transform);
        // ShowResultOnWin runs when the win popup's doneOpenEvent fires, not at the moment of the
        // win.
        win.doneOpenEvent.AddListener(gc.ShowResultOnWin);
        var lose = Popup("Lose Panel", canvas.transform);
        s.losePanel = lose.gameObject;
        gc.expBarLose = Image("Exp Bar", lose.transform, 0f);
        gc.textCoinEarnedLose = Text("Coin Earned", lose.transform);
        gc.textExpEarnedLose = Text("Exp Earned", lose.transform);
        gc.textExpBarLose = Text("Exp", lose.transform);
        gc.textLevelLose = Text("Level", lose.transform);
        lose.doneOpenEvent.AddListener(gc.ShowResultOnLose);
        var pause = Ui("Pause Panel", canvas.transform, false);
        var rate = Add<RateAsker>(Ui("Rate Popup", canvas.transform, false), r => r.gameData = a.gameData);
        // Popups are created inactive, so each event first activates its panel and then calls
        // OpenPopUp; a win also reports the finished game to the rate popup.
        Set(gc, "winEvent", Ev(() => win.gameObject.SetActive(true), win.OpenPopUp, rate.FinishedAGame));
        Set(gc, "loseEvent", Ev(() => lose.gameObject.SetActive(true), lose.OpenPopUp));
        // SetAsLastSibling moves the pause panel to the end of the canvas children, so it draws
        // above the HUD and popups created earlier.
        Set(gc, "pauseEvent", Ev(() => pause.SetActive(true), pause.transform.SetAsLastSibling));
        // Resume calls ResumeGame and then hides the pause panel.
        Button("Resume", pause.transform, gc.ResumeGame, () => pause.SetActive(false));
        // Tampered obscured values are caught in the level only (the detector stops on its destroy).
        Add<CheatingDetector>(Go("Cheating Detector"));
        // The drop rates are 40, 25 and 15 plus four times 5, which add up to 100; Health carries
        // a value of 20, and the four Up items have a time of 10, with Speed Up also carrying a
        // value of 50.
        gc.listItems = new List<ItemRate>
        {
            Item("Coin", Bonus.COIN, 0, 0, 40), Item("Exp", Bonus.EXP, 0, 0, 25), Item("Health", Bonus.HEALTH, 20, 0, 15),
            Item("Damage Up", Bonus.DAMAGE, 0, 10, 5), Item("Armor Up", Bonus.ARMOR, 0, 10, 5),
            Item("Speed Up", Bonus.SPEED, 50, 10, 5), Item("Crit Up", Bonus.CRIT, 0, 10, 5),
        };

        // The hero is built here; the camera, slow motion and booster HUD below all reference it,
        // so they must come after.
        s.hero = Hero(a, canvas.transform, gc, sound, effects);
        s.playerHealth = s.hero.GetComponent<PlayerHealth>();
        camFollow.player = s.hero.transform;
        // Slow motion is given the hero's collider and starts with the component disabled;
        // GameController's slowMotionEvent calls TriggerSlowMotionEffect, and when slow motion
        // ends, DoneSlowMotion is called.
        var slowMotion = Add<SlowMotionEffect>(Go("Slow Motion"), sm => { sm.maxDurationEffect = 1.5f; sm.playerBox2D = s.hero.GetComponent<BoxCollider2D>(); });
        slowMotion.enabled = false;
        Set(slowMotion, "doneSlowMotionEvent", Ev(gc.DoneSlowMotion));
        gc.slowMotionEvent.AddListener(slowMotion.TriggerSlowMotionEffect);

        // The boosters chosen before the level show on the HUD as it starts.
        var boosters = Ui("Boosters In Use", canvas.transform);
        // ToArray creates the four marks once, right now; without it, each marks[i] read would run
        // Select again and create new UI objects. The order Damage, Health, Armor, Speed matches
        // the indices used below.
        var marks = new[] { "Damage", "Health", "Armor", "Speed" }.Select(n => Ui(n, boosters.transform, false)).ToArray();
        var powerUps = Add<CanvasPowerUps>(boosters, c => c.getBoughtPowers = s.hero.GetComponent<GetBoughtPowers>());
        Set(powerUps, "startGameEvent", Ev(() =>
        {
            marks[0].SetActive(a.gameData.damageBoosterOnStart.InUse); marks[1].SetActive(a.gameData.healthBoosterOnStart.InUse);
            marks[2].SetActive(a.gameData.armorBoosterOnStart.InUse); marks[3].SetActive(a.gameData.speedBoosterOnStart.InUse);
        }));

        var settings = Ui("Settings", pause.transform);
        // The sound, music and vibrate icons sit in the Settings group inside the pause panel.
        Add<GameplayEffectManager>(Go("Gameplay Effects"), g =>
        {
            g.gameSetting = a.gameSetting;
            g.soundIcon = Image("Sound", settings.transform);
            g.musicIcon = Image("Music", settings.transform);
            g.vibrateIcon = Image("Vibrate", settings.transform);
        });
        var background = Go("Background");
        Add<BackgroundManager>(background, b =>
        {
            b.srBackLayer = Add<SpriteRenderer>(Go("Back", background.transform));
            b.srMidLayer = Add<SpriteRenderer>(Go("Mid", background.transform));
            b.srGroundLayer = Add<SpriteRenderer>(Go("Ground", background.transform));
            // The front layer is an array with a single renderer, while every layer, front
            // included, gets five sprites.
            b.srFrontLayer = new[] { Add<SpriteRenderer>(Go("Front", background.transform)) };
            b.spriteBackLayer = Sprites("Back ", 5); b.spriteMidLayer = Sprites("Mid ", 5);
            b.spriteGroundLayer = Sprites("Ground ", 5); b.spriteFrontLayer = Sprites("Front ", 5);
        });
        // Find("Mid") depends on the Mid child that the BackgroundManager callback above creates,
        // so this line must stay after that call.
        Add<BackgrounLayer>(background.transform.Find("Mid").gameObject, l => l.offsetX = 2f);
        Add<EnvironmentManager>(Go("Environment"), e =>
        {
            e.gameData = a.gameData;
            e.environmentEffect = new GameObject[5];
            // Five weather objects are created under the EnvironmentManager, each created with
            // false passed to Go.
            for (int i = 0; i < 5; i++) e.environmentEffect[i] = Go("Weather " + i, e.transform, false);
        });
        // The FPS text goes straight onto the canvas.
        Add<GameStats>(Go("Stats"), g => g.fpsValue = Text("FPS", canvas.transform));
        return s;
    }

    /// <summary>
    /// Returns count text effects under parent, in the order they were created; a count of 0 gives
    /// an empty list.
    /// </summary>
    static List<TextDamagedEffect> Pool(Transform parent, string name, int count)
    {
        var list = new List<TextDamagedEffect>();
        for (int i = 0; i < count; i++) list.Add(TextEffect(name, parent));
        return list;
    }

    /// <summary>
    /// Creates a UI object with false passed to Ui, adds the PopUp animator, and returns the
    /// PopUpAnimationEvent whose OpenPopUp and doneOpenEvent the callers use.
    /// </summary>
    static PopUpAnimationEvent Popup(string name, Transform parent)
    {
        var go = Ui(name, parent, false);
        Animator(go, "PopUp");
        return Add<PopUpAnimationEvent>(go);
    }

    static ItemRate Item(string name, Bonus what, int value, int time, int rate)
    {
        var go = Engine.Prefab(name);
        Box(go, SceneKit.Item, 0.6f, 0.6f);
        // Builds one pickup prefab: a 0.6 by 0.6 box on the Item layer, a BonusSomething holding
        // kind, value and time, and a trigger-enter event that calls the bonus's TriggerEvent.
        var bonus = Add<BonusSomething>(go, b => { b.bonusWhat = what; b.bonusValue = value; b.time = time; });
        // Only the EXP item gets DetermineExpBonusValue, with a base value of 20 and a multiple of
        // 10.
        if (what == Bonus.EXP) Add<DetermineExpBonusValue>(go, d => { d.baseValue = 20; d.multiple = 10; });
        Add<OnTriggerEnterEvents>(go, e => e.onTriggerEnterEvens = new[] { Ev(bonus.TriggerEvent) });
        return new ItemRate { itemType = go, dropRate = rate };
    }

    static HeroController Hero(GameAssets a, Transform canvas, GameController gc, SoundManager sound, Transform effects)
    {
        var go = Go("Hero");
        // The hero starts at x = -8, and HeroAppear is given a positionToStart of -5 and a
        // moveSpeed of 3.
        go.transform.localPosition = new Vector3(-8f, 0, 0);
        Animator(go, "Hero");
        Add<SkeletonAnimator>(go);
        Box(go, SceneKit.Hero, 0.8f, 2.2f);
        // The health bar wakes before the hero, which hands it the maximum health as it wakes.
        var hud = Ui("HUD", canvas);
        var bar = Image("Health Bar", hud.transform);
        var healthBar = Add<HealthBarController>(bar.gameObject, h =>
        {
            h.rectHealthBar = (RectTransform)Ui("Fill", bar.transform).transform;
            h.rectShapeHealthBar = (RectTransform)Ui("Shape", bar.transform).transform;
            h.speed1 = 0.5f;
        });
        var hero = Add<HeroController>(go);
        var health = Add<PlayerHealth>(go);
        // All four bought-power factors are 20.
        Add<GetBoughtPowers>(go, p => { p.healthFactor = 20; p.armorFactor = 20; p.damageFactor = 20; p.speedFactor = 20; });
        var locks = new GameObject[4];
        // The lock objects are named from 1 to 4, so locks[0] is "Lock Skill 1" and goes to
        // lockSkill1.
        for (int i = 0; i < 4; i++) locks[i] = Ui("Lock Skill " + (i + 1), hud.transform);
        Add<HeroAppear>(go, h =>
        {
            h.heroStaff = a.heroStaff; h.positionToStart = -5f; h.moveSpeed = 3f;
            h.lockSkill1 = locks[0]; h.lockSkill2 = locks[1]; h.lockSkill3 = locks[2]; h.lockSkill4 = locks[3];
        });

        hero.heroStaff = a.heroStaff;
        hero.soundManager = sound;
        hero.jumpSpeed = 4f;
        // clampX is set by name to -9.5 to 9.5, wider than the camera's -6 to 6 range.
        Set(hero, "clampX", new Vector2(-9.5f, 9.5f));
        hero.playerHit = Go("Player Hit", go.transform, false);
        // playerHit is a 1.4 by 1 box offset 0.9, and strikeHit is a 2 by 1.2 box offset 1.1; both
        // are hero children with an existTime of 0.1.
        Box(hero.playerHit, HeroHit, 1.4f, 1f, 0.9f, 0f);
        Add<DisableObject>(hero.playerHit, d => d.existTime = 0.1f);
        hero.strikeHit = Go("Strike Hit", go.transform, false);
        Box(hero.strikeHit, HeroHit, 2f, 1.2f, 1.1f, 0f);
        Add<DisableObject>(hero.strikeHit, d => d.existTime = 0.1f);
        // Skill 1 is a child of the hero with its box turned off; skills 2 and 3 have no parent,
        // so they don't follow the hero's transform, and only their transforms are stored.
        hero.skill1Obj = Skill("Skill1 Liet Dia", go.transform, "Skill1Fx", 5f, 1.5f, 0f, true);
        hero.skill2Obj = Skill("Skill2 Wind Blade", null, "Skill2Fx", 3f, 1.2f, 1.5f, false).transform;
        hero.skill3Obj = Skill("Skill3 Sword Dance", null, "Skill3Fx", 3f, 1.5f, 1f, false).transform;
        hero.imageLevelUp = Go("Level Up Effect", go.transform, false);
        Add<DisableObject>(hero.imageLevelUp, d => d.existTime = 1f);
        hero.damageBoost = Go("Damage Boost", go.transform, false);
        hero.armorBoost = Go("Armor Boost", go.transform, false);
        hero.speedBoost = Go("Speed Boost", go.transform, false);
        hero.critBoost = Go("Crit Boost", go.transform, false);
        // Each of the four boost auras gets a DisableObject with an existTime of 1.
        foreach (var aura in new[] { hero.damageBoost, hero.armorBoost, hero.speedBoost, hero.critBoost }) Add<DisableObject>(aura, d => d.existTime = 1f);

        hero.textLevel = Text("Level", hud.transform);
        hero.playerExpBar = Image("Exp Bar", hud.transform, 0f);
        hero.imageHead = Image("Head", hud.transform);
        hero.spriteHead = Sprites("Head ", 6);
        hero.skill1DelayCover = Image("Skill1 Cover", hud.transform);
        hero.skill2DelayCover = Image("Skill2 Cover", hud.transform);
        hero.skill3DelayCover = Image("Skill3 Cover", hud.transform);
        hero.skill4DelayCover = Image("Skill4 Cover", hud.transform);
        hero.imageSkill1 = Image("Skill1", hud.transform);
        hero.imageSkill2 = Image("Skill2", hud.transform);
        hero.imageSkill3 = Image("Skill3", hud.transform);
        hero.imageSkill4 = Image("Skill4", hud.transform);
        // The cooldown texts are stored in skill order, so index 0 is skill 1.
        hero.textSkillCooldown = new[] { Text("Cooldown1", hud.transform), Text("Cooldown2", hud.transform), Text("Cooldown3", hud.transform), Text("Cooldown4", hud.transform) };
        hero.groupPowerUpIconManager = PowerUpIcons(hud.transform);

        Set(health, "heroStaff", a.heroStaff);
        Set(health, "healthBarController", healthBar);
        Set(health, "textRecoverHealth", Add<TextMesh>(Go("Recover Text", go.transform)));
        // The hero gets three damage texts, made under the same effects parent as the enemy text
        // sets.
        health.listTextDamage = new[] { TextEffect("Hero Damage Text", effects), TextEffect("Hero Damage Text", effects), TextEffect("Hero Damage Text", effects) };
        // A hit on the hero calls hero.Hit and a death calls hero.Die; recoverEvents is set to an
        // empty array.
        Set(health, "hitEvents", new[] { Ev(hero.Hit) });
        Set(health, "dieEvents", new[] { Ev(hero.Die) });
        Set(health, "recoverEvents", new UnityEngine.Events.UnityEvent[0]);
        return hero;
    }

    static GameObject Skill(string name, Transform parent, string controller, float w, float h, float x, bool boxOff)
    {
        var go = Go(name, parent, false);
        Animator(go, controller);
        var box = Box(go, HeroHit, w, h, x);
        // When boxOff is true the collider stays disabled, as it does for Skill 1; the other
        // skills keep theirs enabled.
        box.enabled = !boxOff;
        Add<HeroSkill>(go);
        return go;
    }

    static GroupPowerUpIconManager PowerUpIcons(Transform hud)
    {
        var group = Ui("Power Ups", hud);
        var icons = new RectTransform[4];
        var covers = new Image[4];
        Bonus[] kinds = { Bonus.DAMAGE, Bonus.ARMOR, Bonus.SPEED, Bonus.CRIT };
        // The manager is added before the loop so that each ClockwiseEffect can be given it.
        var manager = group.AddComponent<GroupPowerUpIconManager>();
        for (int i = 0; i < 4; i++)
        {
            var icon = Ui(kinds[i] + " Icon", group.transform, false);
            icons[i] = (RectTransform)icon.transform;
            covers[i] = Image("Cover", icon.transform, 0f);
            // k copies i so that each lambda keeps its own index even if it runs later; the order
            // of kinds (damage, armor, speed, crit) matches the icon and cover fields assigned
            // after the loop.
            int k = i;
            Add<ClockwiseEffect>(icon, c => { c.iCover = covers[k]; c.groupPowerUpIconManager = manager; c.icon = kinds[k]; });
        }
        manager.spacing = 60;
        manager.rtDamageIcon = icons[0]; manager.rtArmorIcon = icons[1]; manager.rtSpeedIcon = icons[2]; manager.rtCritIcon = icons[3];
        manager.damageCover = covers[0]; manager.armorCover = covers[1]; manager.speedCover = covers[2]; manager.critCover = covers[3];
        return manager;
    }

    // ---------- enemy prefabs ----------

    /// <summary>The enemy's hurt box and health: a hit wakes its hit reaction, death its die reaction and the drop.</summary>
    static EnemyHealth Health(GameObject go, int baseHealth, int factor, bool block, UnityEngine.Events.UnityAction onHit, UnityEngine.Events.UnityAction onDie, UnityEngine.Events.UnityAction onBlock)
    {
        var box = Box(go, Enemy, 0.8f, 2f);
        var health = Add<EnemyHealth>(go, h =>
        {
            // blockChance 20, dropRate 60 and yPosEffect 2.5 are the same for every enemy; health,
            // heSoMau and blocking come from the caller.
            h.baseMaxHealth = baseHealth; h.heSoMau = factor; h.canBlockDamage = block; h.blockChance = 20; h.dropRate = 60; h.yPosEffect = 2.5f;
            h.textHealRecovered = Add<TextMesh>(Go("Heal Text", go.transform));
        });
        var guarantee = Add<GuaranteeEnemyDie>(go);
        // The die event turns the hurt box off, and this enable event turns it back on, so an
        // enemy object that is disabled and enabled again has its collider back.
        Add<OnActivitiveChange>(go, o =>
        {
            o.onEnableEvent = new[] { Ev(() => box.enabled = true) };
            o.onDisableEvent = new UnityEngine.Events.UnityEvent[0];
            o.delayEvents = new UnityEngine.Events.UnityEvent[0];
        });
        Set(health, "hitEvent", Ev(onHit));
        // On death the box goes off first, then the caller's die reaction runs, and last
        // GuaranteeEnemyDie.CheckOnDie.
        Set(health, "dieEvent", Ev(() => box.enabled = false, onDie, guarantee.CheckOnDie));
        Set(health, "blockEvent", Ev(onBlock));
        Set(health, "recoverEvent", Ev());
        return health;
    }

    /// <summary>An attack zone that hurts the hero once for each time it touches it.</summary>
    static ChangeHeroHealthEvent AttackZone(GameObject go, float w, float h, float x, int baseDamage)
    {
        Box(go, EnemyHit, w, h, x);
        // Every enemy attack zone uses a multiple of 3, and the caller supplies the base damage.
        var damage = Add<ChangeHeroHealthEvent>(go, c => { c.baseDamage = baseDamage; c.multiple = 3; });
        Add<OnTriggerEnterEvents>(go, e => e.onTriggerEnterEvens = new[] { Ev(damage.TriggerEvent) });
        return damage;
    }

    static void Stats(AIController ai, float speed)
    {
        // These are shared defaults; callers override them afterwards, as Archer does with an
        // attack range of 3 to 6.
        ai.attackRangeMin = 0.6f; ai.attackRangeMax = 1.8f; ai.delayAttackMin = 1.5f; ai.delayAttackMax = 3f;
        ai.moveSpeed = speed; ai.attackMoveSpeed = 0.5f; ai.backwardMoveSpeed = 1.5f; ai.hitMoveSpeed = 1f; ai.knockOffMoveSpeed = 4f;
    }

    static GameObject Soldier(string name, string controller, bool block)
    {
        var go = Engine.Prefab(name);
        Animator(go, controller);
        Add<SkeletonAnimator>(go);
        // A blocking Soldier moves at 2, and the non-blocking Assassin at 2.6.
        var ai = Add<AIController>(go, c => Stats(c, block ? 2f : 2.6f));
        ai.enemyHit = Go("Enemy Hit", go.transform, false);
        var damage = AttackZone(ai.enemyHit, 1.4f, 1f, 0.9f, 20);
        // Each time the soldier is enabled, its maximum attack range is set from the level and its
        // zone's damage value is refreshed.
        Set(ai, "enableEvent", Ev(ai.SetAttackRangeMaxBaseOnLevel, damage.GetDamageValueOnEnable));
        // Health returns the EnemyHealth, and the GuaranteeEnemyDie on the same object is given
        // this AI.
        Health(go, 120, 4, block, ai.AnimationHitEvent, ai.AnimationDieEvent, ai.UnityBlockEvent).GetComponent<GuaranteeEnemyDie>().aiController = ai;
        return go;
    }

    static GameObject Archer()
    {
        var root = Engine.Prefab("Archer Group");
        // The archer and its arrow are siblings under one root, so the arrow's transform does not
        // follow the archer.
        var go = Go("Archer", root.transform);
        Animator(go, "Archer");
        Add<SkeletonAnimator>(go);
        var ai = Add<AIController>(go, c => Stats(c, 2f));
        ai.attackRangeMin = 3f; ai.attackRangeMax = 6f;
        ai.enemyHit = Go("Unused Hit", go.transform, false);
        var arrowGo = Go("Arrow", root.transform, false);
        Add<SpriteRenderer>(arrowGo);
        var damage = AttackZone(arrowGo, 0.6f, 0.3f, 0f, 15);
        var arrow = Add<ArrowCreep5>(arrowGo, r =>
        {
            r.creep5 = go.transform; r.root = root.transform; r.speedX0 = 8f; r.speedY0 = 6f; r.gravity = -30f;
            r.firePosition = new Vector3(0.6f, 1.2f, 0); r.spriteArrow = Sprites("Arrow ", 6);
        });
        // fireArrow calls EnableArrow, and each enable also refreshes range, damage, arrow sprite
        // and gravity.
        Set(ai, "fireArrow", Ev(arrow.EnableArrow));
        Set(ai, "enableEvent", Ev(ai.SetAttackRangeMaxBaseOnLevel, damage.GetDamageValueOnEnable, arrow.SetArrowSprite, arrow.SetGravityBaseOnLevel));
        Health(go, 90, 3, false, ai.AnimationHitEvent, ai.AnimationDieEvent, ai.UnityBlockEvent).GetComponent<GuaranteeEnemyDie>().aiController = ai;
        return root;
    }

    static GameObject Witch()
    {
        var root = Engine.Prefab("Witch Group");
        var go = Go("Witch", root.transform);
        Animator(go, "Witch");
        Add<SkeletonAnimator>(go);
        var ai = Add<AICreep3>(go, c =>
        {
            // The witch stands still while attacking (attackMoveSpeed 0) and buffs every 8 to 12.
            c.delayBuff = new Vector2(8f, 12f); c.attackRangeMin = 2f; c.attackRangeMax = 5f; c.delayAttackMin = 2.5f; c.delayAttackMax = 4f;
            c.moveSpeed = 1.8f; c.attackMoveSpeed = 0f; c.backwardMoveSpeed = 1.5f; c.hitMoveSpeed = 1f; c.knockOffMoveSpeed = 4f;
        });
        var boom = Go("Boom", root.transform, false);
        Animator(boom, "WitchBoom");
        Add<BoomCreep3>(boom);
        var damage = AttackZone(boom, 1.2f, 1.2f, 0f, 20);
        // The boom is a child of the root that only attackEvent switches on; its damage value is
        // refreshed whenever the witch is enabled.
        Set(ai, "attackEvent", Ev(() => boom.SetActive(true)));
        Set(ai, "enableEvent", Ev(damage.GetDamageValueOnEnable));
        // For the witch, GuaranteeEnemyDie gets the AI through aiCreep3; the brute uses aiCreep4
        // and the others aiController.
        Health(go, 100, 3, false, ai.AnimationHitEvent, ai.AnimationDieEvent, ai.UnityBlockEvent).GetComponent<GuaranteeEnemyDie>().aiCreep3 = ai;
        return root;
    }

    static GameObject Brute()
    {
        var go = Engine.Prefab("Brute");
        Animator(go, "Brute");
        Add<SkeletonAnimator>(go);
        var ai = Add<AICreep4>(go, c =>
        {
            c.attackRangeMin = 0.5f; c.attackRangeMax = 2f; c.delayAttackMin = 2f; c.delayAttackMax = 3.5f;
            c.moveSpeed = 1.5f; c.attackMoveSpeed = 1f; c.backwardMoveSpeed = 1f; c.hitMoveSpeed = 0.5f; c.knockOffMoveSpeed = 3f;
        });
        ai.enemyHit = Go("Enemy Hit", go.transform, false);
        var damage = AttackZone(ai.enemyHit, 1.6f, 1.2f, 1f, 30);
        Set(ai, "enableEvent", Ev(damage.GetDamageValueOnEnable));
        // The brute has the most base health (200) with heSoMau 5, and it can block.
        Health(go, 200, 5, true, ai.AnimationHitEvent, ai.AnimationDieEvent, ai.UnityBlockEvent).GetComponent<GuaranteeEnemyDie>().aiCreep4 = ai;
        return go;
    }
}
