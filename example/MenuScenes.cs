/*
 * Builds each menu screen in code. Each public method creates a camera and sound manager, then the
 * controller and its UI, hands it the shared GameAssets data and returns it, or a small holder
 * when a caller needs several parts. Back keys go to each controller's return method. The map,
 * skill and wheel screens also pick up the tutorial through TutorialScene.Continuation: Done ties
 * a button to a step, and OnShow adds actions to a step.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The menu scenes as their scene files would hold them: home (0), select map (1) with its level
/// popup, boosters and loading canvas, skill system (3), suit (4), rewards (5), lucky wheel (6),
/// shop (7) and help (8); the map, skill and wheel screens hold the tutorial's steps there.
/// </summary>
public static class MenuScenes
{
    public static HomeController Home(GameAssets a)
    {
        MainCamera();
        var sound = SoundManager(a);
        var home = Add<HomeController>(Go("Home"), h =>
        {
            h.gameSetting = a.gameSetting;
            var canvas = Ui("Settings");
            h.soundIcon = Image("Sound", canvas.transform);
            h.musicIcon = Image("Music", canvas.transform);
            h.vibrateIcon = Image("Vibrate", canvas.transform);
        });
        // When a setting changes on the sound manager, home refreshes its setting buttons.
        sound.onChangeSetting.AddListener(home.SetButtonSettingState);
        BackKey(home.QuitGame);
        return home;
    }

    /// <summary>
    /// Map returns this holder so that callers can reach the controller, the four booster groups
    /// and the loading panel.
    /// </summary>
    public class SelectMap
    {
        public SelectMapController map;
        public StackGroup[] boosters;
        public GameObject loading;
    }

    public static SelectMap Map(GameAssets a)
    {
        var s = new SelectMap();
        MainCamera();
        var sound = SoundManager(a);
        var canvas = Ui("Canvas").transform;
        var map = s.map = Add<SelectMapController>(Go("Select Map"));
        map.heroStaff = a.heroStaff; map.levelData = a.levelData; map.gameData = a.gameData; map.questData = a.questData;
        map.soundManager = sound;
        // backKey is kept so that the tutorial continuation below can be given it.
        var backKey = BackKey(map.BackToHome);
        var onlineManager = Engine.Prefab("Bonus Online Manager");
        Add<BonusOnlineManager>(onlineManager, b => b.gameData = a.gameData);
        // The map holds the online manager's GameObject, not its BonusOnlineManager component.
        map.bonusOnlineManager = onlineManager;
        map.canvasNotifi = Ui("Notification", canvas, false);
        map.popUpLevelInfo = Ui("Level Info", canvas, false);
        var info = map.popUpLevelInfo.transform;
        map.levelName = Text("Level Name", info); map.levelContent = Text("Level Content", info);
        map.imageHealthButton = Image("Health", info); map.imageDamageButton = Image("Damage", info);
        map.imageArmorButton = Image("Armor", info); map.imageSpeedButton = Image("Speed", info);
        map.powerUpInfo = Text("Booster Info", info);
        map.startCover = Ui("Start Cover", info, false);
        map.textExpReward = Text("Exp Reward", info); map.textCoinReward = Text("Coin Reward", info);
        map.playerName = Text("Name", canvas); map.textAbility = Text("Ability", canvas); map.textLevel = Text("Level", canvas);
        map.imageHead = Image("Head", canvas); map.spriteHead = Sprites("Head ", 6);
        map.textTotalCoin = Text("Coins", canvas); map.textTotalGem = Text("Gems", canvas);
        map.textCurrentSword = Text("Swords", canvas); map.textTimeCounter = Text("Sword Timer", canvas);
        var onlineBox = Ui("Online Box", canvas);
        map.textOnlineTimer = Text("Online Timer", onlineBox.transform);
        map.onlineBoxMessage = Text("Online Message", onlineBox.transform);
        map.onlineGiftBox = Add<ShakeObject>(Ui("Gift Box", onlineBox.transform), k => { k.shakeType = ShakeType.ROTATION; k.amountRotaion = new Vector3(0, 0, 10); k.duration = 0.5f; k.loop = true; });
        map.popupOnlineReward = Ui("Online Reward", canvas, false);
        map.onlineRewardTittle = Text("Title", map.popupOnlineReward.transform);
        map.imageGift = new Image[3]; map.textGiftNumber = new Text[3]; map.fxRewardEffect = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            map.imageGift[i] = Image("Gift " + i, map.popupOnlineReward.transform);
            // Each of the three gift images starts hidden; eight gift sprites are shared among
            // them.
            map.imageGift[i].gameObject.SetActive(false);
            map.textGiftNumber[i] = Text("Gift Number " + i, map.popupOnlineReward.transform);
            map.fxRewardEffect[i] = Ui("Gift Effect " + i, map.popupOnlineReward.transform, false);
        }
        map.spriteGift = Sprites("Gift ", 8);
        // "Got it!" hides the reward popup and then calls ShowInfo.
        Button("Got it!", map.popupOnlineReward.transform, () => map.popupOnlineReward.SetActive(false), map.ShowInfo);
        map.questNotify = Ui("Quest Notify", canvas, false);
        map.upgradeNotify = Ui("Upgrade Notify", canvas, false);
        map.skillNotify = Ui("Skill Notify", canvas, false);
        map.rectBackground = (RectTransform)Ui("Background", canvas).transform;
        map.scrollBar = Add<Scrollbar>(Ui("Scrollbar", canvas));
        map.level = new LevelButton[30];
        for (int i = 0; i < 30; i++)
        {
            var button = Ui("Level " + (i + 1), map.rectBackground, false);
            // k copies i so that each listener keeps its own index; button 0 selects level 1 and
            // button 29 selects level 30.
            int k = i;
            Add<UnityEngine.UI.Button>(button, b => b.onClick.AddListener(() => map.SelectLevel(k + 1)));
            // The child image has raycastTarget off, so it doesn't take pointer events itself.
            map.level[i] = Add<LevelButton>(button, l => { l.image = Image("Image", button.transform); l.image.raycastTarget = false; l.wonFlag = Ui("Won", button.transform, false); });
        }
        map.lightCurrent = Ui("Light Current", canvas).transform;

        // The tutorial goes on here: to the skills and back, its gift, to the wheel and back, its end.
        var t = TutorialScene.Continuation(a, canvas, backKey, (30, "Tap Skills to learn your first skill.", -1f),
            (36, "Well done! Here is a gift for you.", 1f), (37, "2000 coins and a level up!", 1.5f), (38, "Now try your luck on the wheel.", 1f),
            (39, "Tap Lucky Wheel.", -1f), (45, "You are ready. Choose a level and fight!", -1f));
        // The Skills button is bound to step 30 and the Lucky Wheel button to step 39; steps 31 to
        // 34 are on the skill screen, and 43 and 44 on the wheel.
        TutorialScene.Done(Button("Skills", canvas, map.ToSkillSystem), t, 30);
        TutorialScene.Done(Button("Lucky Wheel", canvas, map.ToLuckyWheel), t, 39);
        // Step 37 gives the gift coins and bonus exp, and step 45 finishes the tutorial and hides
        // the conversation.
        TutorialScene.OnShow(t, 37, map.TutorialGiftCoin, map.Bonus1kExp);
        TutorialScene.OnShow(t, 45, t.FinishedTutorial, t.HideConversation);

        s.boosters = new StackGroup[4];
        BoosterType[] kinds = { BoosterType.DAMAGE, BoosterType.HEALTH, BoosterType.ARMOR, BoosterType.SPEED };
        var gems = Text("Booster Gems", info);
        var notify = Ui("Not Enough Gems", info, false);
        for (int i = 0; i < 4; i++)
        {
            var go = Ui(kinds[i] + " Booster", info);
            // All four boosters share one gem text, one notify popup and the map's powerUpInfo
            // text; boosterType is set by name after the Add.
            var g = s.boosters[i] = Add<StackGroup>(go, b =>
            {
                b.gameData = a.gameData; b.heroStaff = a.heroStaff; b.soundManager = sound; b.totalGem = gems; b.popUpNotify = notify;
                b.selectedImage = Ui("Selected", go.transform, false); b.priceCluster = Ui("Price", go.transform);
                b.textOwnedStack = Text("Owned", go.transform); b.powerUpTextInfo = map.powerUpInfo;
            });
            Set(g, "boosterType", kinds[i]);
        }
        s.loading = Ui("Loading", canvas, false);
        Add<CanvasLoading>(s.loading, l => { l.textTipsNTricks = Text("Tip", s.loading.transform); l.tipsAndTricksData = a.tipsAndTricks; l.loadingTime = 0.5f; });
        // Starting a level calls each booster's OnStartGame in the order damage, health, armor,
        // speed, and then shows the loading panel.
        var consume = new UnityEngine.Events.UnityAction[4];
        for (int i = 0; i < 4; i++) consume[i] = s.boosters[i].OnStartGame;
        Set(map, "startGameEvent", Ev(consume[0], consume[1], consume[2], consume[3], () => s.loading.SetActive(true)));
        return s;
    }

    public static HelpController Help(GameAssets a)
    {
        MainCamera();
        SoundManager(a);
        var canvas = Ui("Canvas").transform;
        return Add<HelpController>(Go("Help"), h =>
        {
            // The back key is registered inside the callback, where the HelpController is already
            // available.
            BackKey(h.BackToSelectMap);
            h.gameData = a.gameData;
            h.scrollBar = Add<Scrollbar>(Ui("Pages", canvas));
            h.textTotalCoin = Text("Coins", canvas); h.textTotalGem = Text("Gems", canvas); h.textCurrentSword = Text("Swords", canvas);
        });
    }

    public static SkillSystemController Skills(GameAssets a)
    {
        MainCamera();
        var sound = SoundManager(a);
        var canvas = Ui("Canvas").transform;
        // first and upgrade are filled in by the callback; they are bound to tutorial steps only
        // after Add returns.
        UnityEngine.UI.Button first = null, upgrade = null;
        var skills = Add<SkillSystemController>(Go("Skill System"), k =>
        {
            k.heroStaff = a.heroStaff; k.gameData = a.gameData; k.questData = a.questData; k.skillInfo = a.skillInfo; k.soundManager = sound;
            k.textSkillName = Text("Name", canvas); k.textSkillInfo = Text("Info", canvas); k.textSkillStaff = Text("Bonus", canvas);
            upgrade = Button("Upgrade", canvas, k.UpgradeSkill);
            k.textUpgradePrice = Text("Price", canvas); k.btnUpgrade = upgrade.gameObject; k.textCondition = Text("Condition", canvas);
            k.upgradeCover = Image("Upgrade Cover", canvas).gameObject;
            ((RectTransform)k.upgradeCover.transform).sizeDelta = new Vector2(200, 80);
            k.textTotalCoin = Text("Coins", canvas); k.textTotalGem = Text("Gems", canvas); k.textSword = Text("Swords", canvas);
            k.canvasNotification = Ui("Not Enough Coins", canvas, false);
            // There are ten skill slots but only nine covers, so slot 9 has none; id copies i for
            // each listener.
            k.coverSkill = new GameObject[9];
            k.imageFocus = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                int id = i;
                var slot = Button("Skill " + i, canvas, () => k.SelectSkillButton(id));
                if (i == 0) first = slot;
                k.listTextLevelSkill.Add(Text("Level", slot.transform));
                k.imageFocus[i] = Ui("Focus", slot.transform, false);
                if (i < 9) k.coverSkill[i] = Ui("Cover " + i, canvas);
            }
        });
        // This screen continues with steps 31 to 34: the first slot ends 31, Upgrade ends 32, and
        // Back ends 34.
        var t = TutorialScene.Continuation(a, canvas, BackKey(skills.BackToSelectMap), (31, "Tap the first skill, Attack.", -1f), (32, "Tap Upgrade to learn it.", -1f),
            (33, "Each level of a skill makes you stronger.", 1.5f), (34, "Go back to the map.", -1f));
        TutorialScene.Done(first, t, 31);
        TutorialScene.Done(upgrade, t, 32);
        TutorialScene.Done(Button("Back", canvas, skills.BackToSelectMap), t, 34);
        return skills;
    }

    public static UpgradeController Upgrade(GameAssets a)
    {
        MainCamera();
        var sound = SoundManager(a);
        var canvas = Ui("Canvas").transform;
        return Add<UpgradeController>(Go("Upgrade"), u =>
        {
            BackKey(u.BackToSelectMap);
            u.heroStaff = a.heroStaff; u.gameData = a.gameData; u.soundManager = sound;
            u.playerName = Text("Name", canvas); u.coinNeed = Text("Coin Need", canvas); u.gemNeed = Text("Gem Need", canvas);
            u.textTotalCoin = Text("Coins", canvas); u.textTotalGem = Text("Gems", canvas); u.textSword = Text("Swords", canvas);
            u.currentSuit = Add<SkeletonAnimator>(Go("Suit"));
            u.textUpgradeCoinPrice = Text("Coin Price", canvas); u.textUpgradeGemPrice = Text("Gem Price", canvas);
            u.textCurrentSuitDamage = Text("Damage", canvas); u.textCurrentSuitArmor = Text("Armor", canvas);
            u.textCurrentSuitMaxHealth = Text("Health", canvas); u.textCurrentSuitSpeed = Text("Speed", canvas);
            u.textCurrentSuitCrit = Text("Crit", canvas); u.textCurrentAbility = Text("Ability", canvas);
            u.textNoificationTittle = Text("Notification Title", canvas);
            u.canvasNotification = Ui("Notification", canvas, false);
            u.upgradeEffect = Ui("Upgrade Effect", canvas, false);
            Add<DisableObject>(u.upgradeEffect, d => d.existTime = 1.5f);
            var top = Ui("Top Suit", canvas, false);
            // Reaching the maximum upgrade shows the Top Suit panel.
            u.upgradeMaxEvent = Ev(() => top.SetActive(true));
        });
    }

    public static RewardController Rewards(GameAssets a)
    {
        MainCamera();
        SoundManager(a);
        var canvas = Ui("Canvas").transform;
        var r = Add<RewardController>(Go("Rewards"));
        BackKey(r.BackToSelectMap);
        r.questData = a.questData; r.gameData = a.gameData; r.heroStaff = a.heroStaff;
        r.killBoss = Sprite.Create("Kill Boss"); r.killCreep = Sprite.Create("Kill Creep"); r.upLevel = Sprite.Create("Up Level");
        r.useSpin = Sprite.Create("Use Spin"); r.upgradeHero = Sprite.Create("Upgrade Hero"); r.learnSkill = Sprite.Create("Learn Skill");
        r.coinSprite = Sprite.Create("Coin"); r.gemSprite = Sprite.Create("Gem"); r.swordSprite = Sprite.Create("Sword"); r.expSprite = Sprite.Create("Exp");
        r.textSword = Text("Swords", canvas); r.textTimer = Text("Sword Timer", canvas);
        r.textTotalCoin = Text("Coins", canvas); r.textTotalGem = Text("Gems", canvas);
        // One row is made for each quest in questData.listQuest, and k copies i for the reward
        // listener.
        for (int i = 0; i < a.questData.listQuest.Count; i++)
        {
            var row = Ui("Quest " + i, canvas);
            int k = i;
            r.listQuest.Add(Add<QuestItem>(row, q =>
            {
                q.rewardController = r;
                // The reward button starts with its Button component disabled; a click calls
                // GetReward with the row's index.
                q.buttonGetReward = Add<UnityEngine.UI.Button>(Ui("Get Reward " + k, row.transform), b => { b.enabled = false; b.onClick.AddListener(() => r.GetReward(k)); });
                q.buttonFinished = Ui("Finished", row.transform); q.buttonNotFinished = Ui("Not Finished", row.transform, false);
                q.questContent = Text("Content", row.transform); q.questIcon = Image("Icon", row.transform);
                q.rewardValue = Text("Reward", row.transform); q.rewardIcon = Image("Reward Icon", row.transform);
                q.rewardIcon.raycastTarget = false;
            }));
        }
        return r;
    }

    public static SpinWheel Wheel(GameAssets a)
    {
        MainCamera();
        SoundManager(a);
        var canvas = Ui("Canvas").transform;
        // The four frames are placed at local (3, 4, 0); "Button Spin" is found later by name, so
        // this loop must run first.
        foreach (var frame in new[] { "Gem Frame", "Coin Frame", "Sword Frame", "Button Spin" }) Ui(frame, canvas).transform.localPosition = new Vector3(3, 4, 0);
        var controller = Add<SpinController>(Go("Spin Controller"), c =>
        {
            c.gameData = a.gameData; c.textTotalCoin = Text("Coins", canvas); c.textTotalGem = Text("Gems", canvas); c.textSword = Text("Swords", canvas);
        });
        var flyGo = Go("Fly Reward");
        Add<SpriteRenderer>(flyGo);
        var fly = Add<FlyReward>(flyGo, f =>
        {
            f.sprite500Coin = Sprite.Create("500 Coin"); f.sprite2kCoin = Sprite.Create("2k Coin"); f.sprite5kCoin = Sprite.Create("5k Coin");
            f.sprite50Gem = Sprite.Create("50 Gem"); f.sprite300Gem = Sprite.Create("300 Gem"); f.sprite25Sword = Sprite.Create("Swords");
            f.spriteHealth = Sprite.Create("Health"); f.spriteDamage = Sprite.Create("Damage"); f.spriteArmor = Sprite.Create("Armor");
            f.spriteSpeed = Sprite.Create("Speed"); f.spriteFreeSpin = Sprite.Create("Free Spin"); f.sprite3Spin = Sprite.Create("3 Spins");
            f.speed1 = 2f; f.speed2 = 1f; f.coffin = Go("Coffin"); f.coffin.transform.position = new Vector3(-3, -2, 0);
            f.effectStar = Go("Star").transform;
        });
        // The FlyReward component starts disabled.
        fly.enabled = false;
        var wheel = Add<SpinWheel>(Ui("Wheel", canvas), w =>
        {
            w.gameData = a.gameData; w.questData = a.questData; w.luckySpinData = a.luckySpinData; w.spinController = controller;
            w.canvasNotification = Ui("Not Enough Gems", canvas, false);
            // The curve reaches 0.9 at time 0.7 and 1 at time 1, so it rises steeply and then
            // flattens.
            w.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 0.9f), new Keyframe(1, 1));
            w.freeTurn = Ui("Free Turn", canvas); w.textFreeTurnLeft = Text("Free Turns", w.freeTurn.transform);
            w.gemPurchase = Ui("Gem Purchase", canvas); w.effectReward = Ui("Reward Effect", canvas, false);
            w.flyReward = fly;
        });
        Set(wheel, "pressSkinEvent", Ev());
        // When a turn ends, the wheel resets, checks for free turns, refreshes the controller's
        // info and hides the reward effect, in that order.
        Set(wheel, "doneTurn", Ev(wheel.ResetSpining, wheel.CheckForHavingFreeTurn, controller.ShowInfo, () => wheel.effectReward.SetActive(false)));
        var spin = Add<UnityEngine.UI.Button>(canvas.Find("Button Spin").gameObject, b => b.onClick.AddListener(wheel.PressSpin));
        var back = Button("Back", canvas, controller.ToSelectMap);
        // The back tap needs no step of its own: the map moves the tutorial on from step 44.
        var t = TutorialScene.Continuation(a, canvas, BackKey(controller.ToSelectMap), (43, "Tap Spin to turn the wheel.", -1f), (44, "Go back to the map.", -1f));
        TutorialScene.Done(spin, t, 43);
        TutorialScene.Lift(back, t, 44);
        return wheel;
    }

    /// <summary>
    /// Convertor returns this holder so that callers can reach the convertor, the purchase manager
    /// and the gift code.
    /// </summary>
    public class Shop
    {
        public ConvertorController convertor;
        public InAppPurchaseManager purchases;
        public GiftCode giftCode;
    }

    public static Shop Convertor(GameAssets a)
    {
        var s = new Shop();
        MainCamera();
        SoundManager(a);
        var canvas = Ui("Canvas").transform;
        var c = s.convertor = Add<ConvertorController>(Go("Convertor"));
        c.gameData = a.gameData;
        BackKey(c.Back);
        c.textTotalCoin = Text("Coins", canvas); c.textTotalGem = Text("Gems", canvas); c.textCurrentSword = Text("Swords", canvas);
        c.coinFrame = Ui("Coin Page", canvas, false); c.gemFrame = Ui("Gem Page", canvas, false);
        c.canvasConfirm = Ui("Confirm", canvas, false); c.textConfirm = Text("Confirm Text", c.canvasConfirm.transform);
        // Yes confirms and then hides the confirm panel.
        Button("Yes", c.canvasConfirm.transform, c.Confirm, () => c.canvasConfirm.SetActive(false));
        c.canvasLackGemNotify = Ui("Not Enough Gems", canvas, false);
        c.showCoinFirst = Ev(() => c.coinFrame.SetActive(true));
        c.showGemFirst = Ev(() => c.gemFrame.SetActive(true));
        // Both a completed purchase and a finished gift-code request refresh the convertor's
        // ShowInfo.
        s.purchases = Add<InAppPurchaseManager>(Go("Billing"), p => p.onCompletePurchase = Ev(c.ShowInfo));
        var gift = Ui("Gift Code", canvas);
        s.giftCode = Add<GiftCode>(gift, g =>
        {
            g.gameData = a.gameData; g.inputField = Text("Input", gift.transform); g.messageText = Text("Message", gift.transform);
            g.messageText.gameObject.SetActive(false);
            g.requestFinishedEvent = Ev(c.ShowInfo);
        });
        // The product constant fills both productUUID and jsonData, so they always name the same
        // product; jsonData stops right after the opening quote of the code value.
        const string product = "game-product-1";
        Set(s.giftCode, "productUUID", product);
        Set(s.giftCode, "jsonData", "{\"product_uuid\":\"" + product + "\",\"code\":\"");
        return s;
    }
}
