/*
 * Drives the game-state jobs through a scripted engine host and checks the static GameEnvironment,
 * PlayerPrefs and platform classes. Each test starts from a reset host with the loaded flag
 * cleared. It then builds scenes or components and advances simulated time with Step and Run.
 * Static values such as UnityPurchasing.Prices, GooglePlayDownloader.FetchRequested and
 * HZIncentivizedAd.NextState set the outcome of store, download and ad calls beforehand. Handlers
 * added to static events are kept in locals and removed before the asserts, so later tests do not
 * see them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>The jobs of the game state: boot, saved game, localized texts, store, offers and ads.</summary>
public class GameStateJobsTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; without it,
    /// the static loaded flag and host state would carry over from the test before.
    /// </summary>
    public GameStateJobsTests()
    {
        EngineHost.Reset();
        GameEnvironment.loaded = false;
    }

    /// <summary>
    /// The ObbCheck needs both a Loading prefab and a Permission object; the boot test also hands
    /// this Loading prefab to GameSettings.
    /// </summary>
    static ObbCheck Obb()
    {
        var obb = Add<ObbCheck>("Obb");
        obb.Loading = EngineHost.Prefab(new GameObject("Loading"));
        obb.Permission = new GameObject("Permission");
        return obb;
    }

    [Fact]
    public void BootLeadsToTheStoryOnAFirstStartAndToTheMenuOnceSaved()
    {
        // Scene 1 is the loader, and scene 0 is the boot scene; the boot scene's MainMenuName is
        // where the loader goes once a save exists.
        EngineHost.RegisterScene(1, "Loader", () => Add<LoadMainMenu>("Loader"));
        EngineHost.RegisterScene(0, "Boot", () =>
        {
            var settings = Add<GameSettings>("Settings");
            settings.Loading = Obb().Loading;
            settings.MainMenuName = "Menu";
            Data();
        });
        EngineHost.LoadLevel(0);
        // One 0.1 s step is enough for the boot scene to move on to level 1.
        EngineHost.Step(0.1f);
        Assert.Equal(1, Application.loadedLevel);
        // With no save yet, about 1.2 s of 0.1 s steps takes the loader to StoryLine and marks the
        // environment loaded.
        EngineHost.Run(1.2f, 0.1f);
        Assert.Equal("StoryLine", Application.loadedLevelName);
        Assert.True(GameEnvironment.loaded);
        // Coins are saved as 5 and then changed to 7 in memory; after a second loader pass the
        // menu opens and 7 is still read, not the saved 5.
        GameEnvironment.Coins = 5;
        GameEnvironment.Save();
        GameEnvironment.Coins = 7;
        EngineHost.LoadLevel(1);
        EngineHost.Run(1.2f, 0.1f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(7, GameEnvironment.Coins);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ObbCheckOnApi23AsksPermissionAndFetchesAMissingObbBeforeLevelOne(bool present)
    {
        // Each case gets its own empty temp folder, so files from one case never reach the other.
        string folder = Directory.CreateTempSubdirectory().FullName;
        GooglePlayDownloader.ExpansionFolder = folder;
        GooglePlayDownloader.FetchRequested = false;
        AndroidPermissionsManager.Granted.Clear();
        // Present writes both the main and patch files; absent leaves the folder empty.
        foreach (string file in present ? new[] { "main.1.obb", "patch.1.obb" } : new string[0])
            File.WriteAllText(Path.Combine(folder, file), "obb");
        // This OS string names API-23, which takes the check down the runtime-permission path.
        EngineHost.OperatingSystem = "Android OS 6.0 / API-23 (MRA58K)";
        EngineHost.RegisterScene(1, "Loader", () => { });
        ObbCheck obb = null;
        EngineHost.Build(() => obb = Obb());
        EngineHost.Step(0.1f);
        // On a first start the Permission panel shows before any check runs.
        Assert.True(obb.Permission.activeSelf);
        obb.StartObbCheck();
        // Starting the check records in the Permission pref that the permission was asked.
        Assert.Equal(1, PlayerPrefs.GetInt("Permission"));
        EngineHost.Run(0.3f, 0.1f);
        // With the files present the check loads level 1; with them missing it asks the downloader
        // to fetch and stays at level 0.
        Assert.Equal(!present, GooglePlayDownloader.FetchRequested);
        Assert.Equal(present ? 1 : 0, Application.loadedLevel);
        // Once the main file appears, the running check picks it up within 0.3 s and goes on to
        // level 1.
        File.WriteAllText(Path.Combine(folder, "main.1.obb"), "obb");
        EngineHost.Run(0.3f, 0.1f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ObbCheckFetchesAMissingObbWhenThePermissionWasGrantedAndStartsOnAnOsWithoutApiLevel()
    {
        GooglePlayDownloader.ExpansionFolder = Directory.CreateTempSubdirectory().FullName;
        GooglePlayDownloader.FetchRequested = false;
        // With the storage permission already granted, StartObbCheck requests the fetch at once,
        // before any time passes.
        AndroidPermissionsManager.Granted.Add("android.permission.WRITE_EXTERNAL_STORAGE");
        EngineHost.OperatingSystem = "Android OS 6.0 / API-23 (MRA58K)";
        ObbCheck obb = null;
        EngineHost.Build(() => obb = Obb());
        EngineHost.Step(0.1f);
        obb.StartObbCheck();
        Assert.True(GooglePlayDownloader.FetchRequested);

        // A desktop's OS names no API level: a second start goes on to level one.
        EngineHost.Reset();
        EngineHost.Platform = RuntimePlatform.OSXPlayer;
        EngineHost.OperatingSystem = "Mac OS X 10.15.7";
        EngineHost.RegisterScene(1, "Loader", () => { });
        // With the Permission pref already set, no StartObbCheck call is made, yet the check
        // reaches level 1 within 0.2 s.
        PlayerPrefs.SetInt("Permission", 1);
        EngineHost.Build(() => Obb());
        EngineHost.Run(0.2f, 0.1f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SaveThenLoadBringsBackTheWholeGame()
    {
        DataBase data = Data();
        DateTime shown = DateTime.Now.AddHours(-1);
        // Every value is set away from its reset value, so any field that Save or Load skips shows
        // up as a mismatch below.
        GameEnvironment.Coins = 120; GameEnvironment.Crystals = 7; GameEnvironment.Energy = 40; GameEnvironment.Rank = 9;
        GameEnvironment.HShipStatus[1] = HangarShipStatus.Equip;
        GameEnvironment.SaleTimer = shown.Ticks;
        data.ModList[1].Points = 3; data.ModList[1].SetPoints = 2; data.CoreList[3].Count = 11;
        data.AdsTime.Current = 2; data.AdsTime.LastShow = shown;
        GameEnvironment.Save();
        // Clearing the environment and building a fresh DataBase means the asserted values can
        // only come from Load.
        GameEnvironment.Coins = GameEnvironment.Crystals = GameEnvironment.Energy = GameEnvironment.Rank = 0;
        GameEnvironment.HShipStatus[1] = HangarShipStatus.Buy;
        GameEnvironment.SaleTimer = 0;
        data = Data();
        GameEnvironment.Load();
        // Loading an existing save clears the first-start flag.
        Assert.False(GameEnvironment.isFirstStart);
        Assert.Equal(new[] { 120, 7, 40, 9 }, new[] { GameEnvironment.Coins, GameEnvironment.Crystals, GameEnvironment.Energy, GameEnvironment.Rank });
        Assert.Equal(HangarShipStatus.Equip, GameEnvironment.HShipStatus[1]);
        Assert.Equal(shown.Ticks, GameEnvironment.SaleTimer);
        Assert.Equal(new[] { 3, 2, 11 }, new[] { data.ModList[1].Points, data.ModList[1].SetPoints, data.CoreList[3].Count });
        Assert.Equal(2, data.AdsTime.Current);
        // DateTime equality compares ticks, so LastShow must round-trip exactly, not just to the
        // second.
        Assert.Equal(shown, data.AdsTime.LastShow);
    }

    [Fact]
    public void LocalizedTextShowsItsKeysTextAndFollowsTheLanguage()
    {
        // Each resource holds key=value text; the label starts in en.
        EngineHost.RegisterResource("Localization/en", new TextAsset("PLAY=Play"));
        EngineHost.RegisterResource("Localization/de", new TextAsset("PLAY=Spielen"));
        GameEnvironment.Translator.ChangeLanguage("en");
        Text text = null;
        EngineHost.Build(() =>
        {
            text = AddUi<Text>("Label");
            text.text = "PLAY";
            // ToUpper makes LocTxt show its translation upper-cased.
            text.gameObject.AddComponent<LocTxt>().ToUpper = true;
        });
        EngineHost.Step(0.1f);
        // The en text Play upper-cased equals the key PLAY, so this assert alone cannot tell a
        // lookup happened; the switch to de, giving SPIELEN, proves it.
        Assert.Equal("PLAY", text.text);
        // The label updates as soon as the language changes, with no step in between.
        GameEnvironment.Translator.ChangeLanguage("de");
        Assert.Equal("SPIELEN", text.text);
    }

    [Fact]
    public void StoreSellsItsPricedPacksAndGrantsOnlyWhatIsPaid()
    {
        Data();
        // Only coins_100 gets a price, and init reports just that pack; the free pack is absent
        // from sold.
        UnityPurchasing.Prices.Clear();
        UnityPurchasing.Prices["coins_100"] = "$0.99";
        int specials = 0;
        // A paid purchase of this pack grants 100 coins, removes ads and raises its Special event.
        var pack = new IAPObj { GoogleId = "coins_100", Count = 100, NoADS = true, Special = new UnityEvent() };
        pack.Special.AddListener(() => specials++);
        EngineHost.Build(() => Add<IapManager>("Iap").IapList = new[] { pack, new IAPObj { GoogleId = "free", Special = new UnityEvent() } });
        List<IAPObj> sold = null;
        var answers = new List<bool>();
        // The handlers are stored so the same delegates can be removed from the static events
        // afterwards.
        IapInit init = (list, ok) => sold = list;
        IapPurchase bought = answers.Add;
        IapManager.OnIapInit += init;
        IapManager.OnPurchase += bought;
        IapManager.Init();
        Assert.Equal("$0.99", sold.Single().Iap.localizedPriceString);
        GameEnvironment.Coins = 0;
        // With no PayNextPurchase the purchase fails: no coins, no NoADS pref, no Special, and
        // OnPurchase reports false.
        IapManager.BuyProduct("coins_100");
        Assert.Equal(0, GameEnvironment.Coins + PlayerPrefs.GetInt("NoADS") + specials);
        // Only the next purchase is paid.
        UnityPurchasing.PayNextPurchase();
        IapManager.BuyProduct("coins_100");
        IapManager.OnIapInit -= init;
        IapManager.OnPurchase -= bought;
        Assert.Equal(new[] { false, true }, answers);
        // The paid purchase adds 100 coins, sets NoADS to 1, raises Special once, and saves the
        // coins to the Coins pref.
        Assert.Equal(new[] { 100, 1, 1, 100 }, new[] { GameEnvironment.Coins, PlayerPrefs.GetInt("NoADS"), specials, PlayerPrefs.GetInt("Coins") });
    }

    [Fact]
    public void SpecialOfferUpgradesItsModsOwnsShipTwoAndIsSoldOutWhileTheSaleShowsUntilItsTimer()
    {
        DataBase data = Data();
        // Ship 2 starts unbought, and the sale timer ends an hour from now.
        GameEnvironment.HShipStatus[2] = HangarShipStatus.Buy;
        GameEnvironment.SaleTimer = DateTime.Now.AddHours(1).Ticks;
        IapSoldOut offer = null;
        IapSale sale = null;
        EngineHost.Build(() =>
        {
            offer = Add<IapSoldOut>("Offer");
            offer.SoldObj = new GameObject("Sold");
            sale = Add<IapSale>("Shop");
            sale.SaleIAP = new GameObject("Sale");
            sale.SaleIAP.SetActive(false);
        });
        EngineHost.Step(0.1f);
        // The offer is unbought, so its sold sign is hidden; while the timer runs, the sale object
        // shows and the shop's own object is hidden.
        Assert.False(offer.SoldObj.activeSelf);
        Assert.True(sale.SaleIAP.activeSelf && !sale.gameObject.activeSelf);
        // BuySpecial is called directly, with no store purchase. It sets ship 2 to Equip and every
        // mod's points and set points to 5.
        offer.gameObject.AddComponent<IapItemBuy>().BuySpecial();
        Assert.Equal(HangarShipStatus.Equip, GameEnvironment.HShipStatus[2]);
        Assert.All(data.ModList, m => Assert.Equal(new[] { 5, 5 }, new[] { m.Points, m.SetPoints }));
        Assert.True(offer.SoldObj.activeSelf);
    }

    [Fact]
    public void BannerShowsButNotOnAFirstStartOrOverStageInfoAndHidesWhenGone()
    {
        // Banner state is static, so it is hidden first.
        HZBannerAd.Hide();
        EngineHost.Build(() => Add<AdsBanner>("Banner"));
        // With no Coins pref saved, this counts as a first start and no banner shows.
        EngineHost.Step(0.1f);
        Assert.False(HZBannerAd.Showing);
        // Any saved Coins value, even 0, lets the next banner show.
        PlayerPrefs.SetInt("Coins", 0);
        AdsBanner banner = null;
        EngineHost.Build(() => banner = Add<AdsBanner>("Banner"));
        EngineHost.Step(0.1f);
        Assert.True(HZBannerAd.Showing);
        // Destroying the banner's object hides the banner.
        UnityEngine.Object.Destroy(banner.gameObject);
        EngineHost.Step(0.1f);
        Assert.False(HZBannerAd.Showing);
        // A StageInfo(Clone) in the scene keeps a new banner from showing and hides the one
        // already shown.
        HZBannerAd.ShowWithOptions(new HZBannerShowOptions());
        EngineHost.Build(() => { new GameObject("StageInfo(Clone)"); Add<AdsBanner>("Banner"); });
        EngineHost.Step(0.1f);
        Assert.False(HZBannerAd.Showing);
    }

    [Fact]
    public void RewardedAdsWaitAndPayBySlotAndDayAndOnlyAFinishedAdAdvances()
    {
        AdsTimeLine ads = Data().AdsTime;
        var shown = new List<bool>();
        AdsShow onShow = shown.Add;
        AdsTimeLine.OnAdsShow += onShow;
        // Slot 2, last shown a day ago, has no wait left and pays 10 coins.
        ads.Current = 2;
        ads.LastShow = DateTime.Now.AddDays(-1);
        Assert.Equal(0, AdsTimeLine.NextShowTime());
        Assert.Equal(10, AdsTimeLine.NextShowCoins());
        // The next ad reports a completed view.
        HZIncentivizedAd.NextState = "incentivized_result_complete";
        // The first call shows the ad and reports true; the second reports false because the wait
        // has started again.
        AdsTimeLine.ShowAds();
        AdsTimeLine.ShowAds();
        AdsTimeLine.OnAdsShow -= onShow;
        Assert.Equal(new[] { true, false }, shown);
        // After the finished ad the wait is 1200 seconds, with 1199 allowing for elapsed time, and
        // the next slot pays 20.
        Assert.InRange(AdsTimeLine.NextShowTime(), 1199, 1200);
        Assert.Equal(20, AdsTimeLine.NextShowCoins());
        // Slot 3 pays 10 again and waits until the next midnight. That is at most 86400 seconds
        // and at least the seconds left today, minus one for elapsed time.
        ads.Current = 3;
        Assert.Equal(10, AdsTimeLine.NextShowCoins());
        Assert.InRange(AdsTimeLine.NextShowTime(), (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds - 1, 86400);
    }

    [Fact]
    public void EndOfStageRaisesTheAdUnlessNoAdsIsBoughtElseRateUsOncePerRankTier()
    {
        int ads = 0, rates = 0;
        ToShow onAds = () => ads++, onRate = () => rates++;
        AdsFinalCheck.onAdsToShow += onAds;
        AdsFinalCheck.onRateUsToShow += onRate;
        EngineHost.Build(() => Add<AdsFinalCheck>("Final"));
        // At rank 7 without NoADS, the end of a stage raises the ad event.
        GameEnvironment.Rank = 7;
        AdsFinalCheck.ShowAds();
        // With NoADS bought, rate-us is raised instead of the ad; a second call at the same rank
        // tier raises nothing.
        PlayerPrefs.SetInt("NoADS", 1);
        AdsFinalCheck.ShowAds();
        AdsFinalCheck.ShowAds();
        // Rank 17 falls in another tier, so rate-us is raised again, for totals of one ad and two
        // rate-us.
        GameEnvironment.Rank = 17;
        AdsFinalCheck.ShowAds();
        AdsFinalCheck.onAdsToShow -= onAds;
        AdsFinalCheck.onRateUsToShow -= onRate;
        Assert.Equal(new[] { 1, 2 }, new[] { ads, rates });
    }

    [Fact]
    public void CoinFlightGraphGivesItsImpulseAtStartAndPushesAlongItsDirectionEveryFrame()
    {
        Rigidbody coin = null;
        EngineHost.Build(() =>
        {
            // The graph component runs beside a uScript master component and gets an impulse of
            // (10, 0, 10).
            Add<uScript_MasterComponent>("uScript");
            coin = Add<Rigidbody>("Coin");
            coin.gameObject.AddComponent<testCoinsFlight_move_Component>().ExposedVariables.ImpulsVector = new Vector3(10, 0, 10);
        });
        EngineHost.Step(0.1f);
        // After the first 0.1 s step the velocity is about (1, 0, 1.9).
        Near(new Vector3(1, 0, 1.9f), coin.velocity);
        EngineHost.Run(1, 0.1f);
        // After one more second z has fallen by 1 while x stays at 1.
        Near(new Vector3(1, 0, 0.9f), coin.velocity);
    }
}
