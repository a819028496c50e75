/*
 * Tests the shop and the services around it: the gem-coin converter, store purchases, gift codes,
 * the rate prompt, cheat detection, the Facebook graph request and Loom. Shop builds scene 7 and
 * returns its controller, whose convertor, purchases and giftCode parts the tests drive. Network
 * tests run against local HTTP servers and wait in real time, since replies arrive on other
 * threads. The cheat test puts the engine back with Reset so a quit request doesn't reach later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Shop, purchases, gift codes, rate prompt, anti-cheat, Facebook request, Loom.
/// </summary>
public class ServiceTests : GameTest
{
    readonly GameAssets assets = GameAssets.Load();

    /// <summary>
    /// Registers, loads and steps scene 7 once, so the converter has drawn its totals before use.
    /// </summary>
    MenuScenes.Shop Shop()
    {
        MenuScenes.Shop shop = null;
        Engine.RegisterScene(7, () => shop = MenuScenes.Convertor(assets));
        Engine.LoadScene(7);
        Engine.Step();
        return shop;
    }

    [Fact]
    public void TheConverterTradesGemsForCoinsAndGoesBack()
    {
        // LastScene 3 is where Back returns, and lackCoin makes the converter open on its coin
        // frame.
        PlayerPrefs.SetInt("LastScene", 3);
        assets.gameData.lackCoin = true;
        var c = Shop().convertor;
        Assert.True(c.coinFrame.activeSelf);
        Assert.Equal("2000", c.textTotalCoin.text);

        // Ten gems buy 1000 gold, taking gems 30 to 20 and coins 2000 to 3000. Then 20 gems are
        // too few to exchange; after the free 1000 gems and 3000 coins, one exchange takes gems
        // 1020 to 970 and coins 6000 to 7000.
        c.ConvertGemToCoin(10);
        Assert.Equal("Convert 10 Gem into 1000 Gold", c.textConfirm.text);
        c.Confirm();
        Assert.Equal(20, assets.gameData.TotalGem);
        Assert.Equal("3000", c.textTotalCoin.text);
        c.ExchangeGemToCoin();
        Assert.True(c.canvasLackGemNotify.activeSelf);
        c.Free1kGem();
        c.Free3kCoin();
        c.ExchangeGemToCoin();
        Assert.Equal(970, assets.gameData.TotalGem);
        Assert.Equal(7000, assets.gameData.TotalCoin);

        c.Back();
        Engine.Step();
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void APurchaseIsUnpaidUnlessTheStoreReportsItPaidThenItsPackIsCredited()
    {
        var shop = Shop();
        var store = AndroidInAppPurchaseManager.Instance;
        Assert.True(store.IsConnected);
        Assert.True(InAppPurchaseManager.isInited);
        Assert.Equal(13, store.Inventory.Products.Count);

        // A request alone credits nothing; gems stay at 30 until the store reports the purchase
        // paid.
        shop.purchases.PurchaseItem(InAppPurchaseManager.PACKGEM1);
        Engine.Step(2);
        Assert.Contains(InAppPurchaseManager.PACKGEM1, store.PurchaseRequests);
        Assert.Equal(30, assets.gameData.TotalGem);

        // Completion credits 100 gems at once, but the gem text only updates on the next frame.
        store.TestCompletePurchase(InAppPurchaseManager.PACKGEM1);
        Assert.Equal(130, assets.gameData.TotalGem);
        Assert.Equal("30", shop.convertor.textTotalGem.text);
        Engine.Step();
        Assert.Equal("130", shop.convertor.textTotalGem.text);
        store.TestCompletePurchase(InAppPurchaseManager.PACKCOIN1);
        Assert.Equal(5000, assets.gameData.TotalCoin);
        store.TestCompletePurchase(InAppPurchaseManager.REMOVEADS);
        Assert.True(assets.gameData.RemoveAds);
    }

    [Fact]
    public void AGiftCodeIsCheckedByTheServerAndCreditsItsGemsOnce()
    {
        // Requests to the gift-code host go to a local server that reads its codes from a file
        // next to the test binaries.
        string codes = Path.Combine(AppContext.BaseDirectory, "codes.json");
        using (var server = new GiftCodeServer(codes))
        {
            BestHTTP.HTTPManager.HostMap["api.giftcode.example"] = "127.0.0.1:" + server.Port;
            var gift = Shop().giftCode;
            // Hides the message, submits the code, then waits up to 10 real seconds for a reply
            // message and returns its text.
            string Redeem(string code)
            {
                gift.messageText.gameObject.SetActive(false);
                gift.inputField.text = code;
                gift.SendRequest();
                Assert.True(WaitReal(() => gift.messageText.gameObject.activeSelf, 10));
                return gift.messageText.text;
            }
            // Spaces and letter case are expected to be ignored, so the same code typed again is
            // refused and no further gems are credited.
            Assert.Equal("Gift code accepted: 100 gems", Redeem(" welcome100 "));
            Assert.Equal(130, assets.gameData.TotalGem);
            Assert.Equal("This gift code has already been used.", Redeem("WELCOME100"));
            Assert.Equal("This gift code does not exist.", Redeem("NOPE"));
            Assert.Equal("Please enter a gift code.", Redeem(""));
            Assert.Equal(130, assets.gameData.TotalGem);
            // After the server stops, the request must still end with some message and credit
            // nothing.
            server.Dispose();
            Assert.NotEmpty(Redeem("HERO50"));
            Assert.Equal(130, assets.gameData.TotalGem);
            BestHTTP.HTTPManager.HostMap.Clear();
        }
    }

    [Fact]
    public void TheRatePromptComesEveryFourthWinFromLevelFourAndKeepsTheChoice()
    {
        // The popup starts hidden, and one finished game at level 3 leaves a win count of 3 with
        // no prompt. From level 4 the prompt comes every fourth win until "Rate Game" is chosen,
        // which opens the store page held in the private url field and stops further prompts.
        var popup = new GameObject("Rate Popup");
        var rate = popup.AddComponent<RateAsker>();
        rate.gameData = assets.gameData;
        popup.SetActive(false);
        assets.gameData.selectedLevel = 3;
        rate.FinishedAGame();
        Assert.Equal(3, assets.gameData.NumberOfWinGame);
        assets.gameData.selectedLevel = 4;
        rate.FinishedAGame();
        Assert.True(popup.activeSelf);
        rate.SelectedChoice("Remind Later");
        Assert.False(popup.activeSelf);
        for (int i = 0; i < 3; i++) rate.FinishedAGame();
        Assert.False(popup.activeSelf);
        rate.FinishedAGame();
        Assert.True(popup.activeSelf);
        rate.SelectedChoice("Rate Game");
        Assert.True(assets.gameData.GameRated);
        var storePage = typeof(RateAsker).GetField("url", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(rate);
        Assert.Contains(storePage, AndroidNativeUtility.OpenedRatingPages);
        for (int i = 0; i < 4; i++) rate.FinishedAGame();
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void ATamperedObscuredValueQuitsTheGame()
    {
        // The detector must be running after one frame.
        var detector = new GameObject("Detector").AddComponent<CheatingDetector>();
        Engine.Step();
        Assert.True(CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsRunning);
        var staff = assets.heroStaff;
        var field = typeof(HeroStaff).GetField("damage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        object boxed = field.GetValue(staff);
        int untouched = (ObscuredInt)boxed;
        Assert.False(Engine.QuitRequested);
        // A memory editor changes the plain decoy that sits beside the encrypted value.
        typeof(ObscuredInt).GetField("fake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(boxed, 9999);
        // ObscuredInt is a struct, so the boxed copy is changed and written back. The value read
        // back stays the same, yet a quit is requested.
        field.SetValue(staff, boxed);
        Assert.Equal(untouched, (int)(ObscuredInt)field.GetValue(staff));
        Assert.True(Engine.QuitRequested);
        // After a reset a new detector starts again, and a second reset stops it.
        Engine.Reset(prefsFolder);
        new GameObject("Detector").AddComponent<CheatingDetector>();
        Engine.Step();
        Assert.True(CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsRunning);
        Engine.Reset(prefsFolder);
        Assert.False(CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.IsRunning);
    }

    [Fact]
    public void AGraphRequestGoesOutThroughWwwAndItsResultReachesTheCallback()
    {
        // Listens on a random local port and answers a single request, recording its path, query
        // and user agent.
        var listener = new HttpListener();
        int port = new System.Random().Next(20000, 40000);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        string asked = null;
        listener.BeginGetContext(ar =>
        {
            var ctx = listener.EndGetContext(ar);
            asked = ctx.Request.Url.PathAndQuery + " " + ctx.Request.UserAgent;
            var reply = Encoding.UTF8.GetBytes("{\"id\":\"42\",\"name\":\"Jorn\"}");
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }, null);
        Facebook.Unity.IGraphResult result = null;
        Facebook.Unity.AsyncRequestString.Get(new Uri("http://127.0.0.1:" + port + "/me"), new Dictionary<string, string> { ["fields"] = "id,name" }, r => result = r);
        Assert.True(WaitReal(() => result != null, 10));
        listener.Close();
        Assert.Equal("/me?fields=id%2Cname& FBUnitySDK.StandIn", asked);
        Assert.Equal("Jorn", result.ResultDictionary["name"]);
        // The request component is expected to remove itself within a frame of delivering the
        // result.
        Engine.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<Facebook.Unity.AsyncRequestString>());
    }

    [Fact]
    public void LoomRunsTheActionOffTheMainThread()
    {
        // RunAsync must run the action on a thread other than the test's, which the event confirms
        // within 5 s.
        var loom = new GameObject("Loom").AddComponent<Loom>();
        int main = Thread.CurrentThread.ManagedThreadId, ran = main;
        var done = new ManualResetEventSlim();
        loom.RunAsync(() => { ran = Thread.CurrentThread.ManagedThreadId; done.Set(); });
        Assert.True(done.Wait(5000));
        Assert.NotEqual(main, ran);
    }
}
