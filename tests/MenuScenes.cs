using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The menu scenes as their scene files would hold them: home (0), select map (1) with its level
/// popup, boosters and loading canvas, and help (8).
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
        sound.onChangeSetting.AddListener(home.SetButtonSettingState);
        var back = Add<CatchDeviceBackEvent>(Go("Back Button"));
        Set(back, "backEvent", Ev(home.QuitGame));
        return home;
    }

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
        var onlineManager = Engine.Prefab("Bonus Online Manager");
        Add<BonusOnlineManager>(onlineManager, b => b.gameData = a.gameData);
        map.bonusOnlineManager = onlineManager;
        map.canvasNotifi = Ui("Notification", canvas, false);
        map.popUpLevelInfo = Ui("Level Info", canvas, false);
        var info = map.popUpLevelInfo.transform;
        map.levelName = Text("Level Name", info); map.levelContent = Text("Level Content", info);
        map.imageHealthButton = Image("Health", info); map.imageDamageButton = Image("Damage", info);
        map.imageArmorButton = Image("Armor", info); map.imageSpeedButton = Image("Speed", info);
        map.powerUpInfo = Text("Booster Info", info);
        map.startCover = Ui("Start Cover", info);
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
            map.imageGift[i].gameObject.SetActive(false);
            map.textGiftNumber[i] = Text("Gift Number " + i, map.popupOnlineReward.transform);
            map.fxRewardEffect[i] = Ui("Gift Effect " + i, map.popupOnlineReward.transform, false);
        }
        map.spriteGift = Sprites("Gift ", 8);
        map.questNotify = Ui("Quest Notify", canvas, false);
        map.upgradeNotify = Ui("Upgrade Notify", canvas, false);
        map.skillNotify = Ui("Skill Notify", canvas, false);
        map.rectBackground = (RectTransform)Ui("Background", canvas).transform;
        map.scrollBar = Add<Scrollbar>(Ui("Scrollbar", canvas));
        map.level = new LevelButton[30];
        for (int i = 0; i < 30; i++)
        {
            var button = Ui("Level " + (i + 1), map.rectBackground, false);
            int k = i;
            map.level[i] = Add<LevelButton>(button, l => { l.image = Image("Image", button.transform); l.image.raycastTarget = false; l.wonFlag = Ui("Won", button.transform, false); });
        }
        map.lightCurrent = Ui("Light Current", canvas).transform;

        s.boosters = new StackGroup[4];
        BoosterType[] kinds = { BoosterType.DAMAGE, BoosterType.HEALTH, BoosterType.ARMOR, BoosterType.SPEED };
        var gems = Text("Booster Gems", info);
        var notify = Ui("Not Enough Gems", info, false);
        for (int i = 0; i < 4; i++)
        {
            var go = Ui(kinds[i] + " Booster", info);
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
        var consume = new UnityEngine.Events.UnityAction[4];
        for (int i = 0; i < 4; i++) consume[i] = s.boosters[i].OnStartGame;
        Set(map, "startGameEvent", Ev(consume[0], consume[1], consume[2], consume[3], () => s.loading.SetActive(true)));
        return s;
    }

    public static HelpController Help(GameAssets a)
    {
        MainCamera();
        var canvas = Ui("Canvas").transform;
        return Add<HelpController>(Go("Help"), h =>
        {
            h.gameData = a.gameData;
            h.scrollBar = Add<Scrollbar>(Ui("Pages", canvas));
            h.textTotalCoin = Text("Coins", canvas); h.textTotalGem = Text("Gems", canvas); h.textCurrentSword = Text("Swords", canvas);
        });
    }
}
