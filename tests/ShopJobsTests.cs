/*
 * Builds the menu as its scene holds it, then presses shop controls and advances simulated time to
 * check prices, payments, crystal spending, reward effects and feedback. The constructor resets
 * the host, clears the static Animating lock, prices only coins_100, zeroes the coins and leaves
 * ship 2 unbought. Menu builds the DataBase, store, HUD, top panel and shop window, and keeps the
 * GUI, splash and window in fields. Button and AssertRedThenCrystalShop read those fields, so Menu
 * must build before either is used. Fx builds the coin reward effect, either live under a parent
 * or as a prefab that buttons spawn as Fx(Clone).
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>The jobs of the shop and the menu screens, with the menu built as its scene holds it.</summary>
public class ShopJobsTests
{
    /// <summary>
    /// These fields are set inside Menu's build callback and stay null until it runs.
    /// </summary>
    MainGUI gui;
    UITopSplash top;
    UI_Wnd_IAP wnd;

    public ShopJobsTests()
    {
        EngineHost.Reset();
        // Animating is static, so a lock left by an earlier test would otherwise block this one.
        UI_Wnd_IAP.Animating = false;
        UnityPurchasing.Prices.Clear();
        UnityPurchasing.Prices["coins_100"] = "$0.99";
        GameEnvironment.Coins = 0;
        GameEnvironment.HShipStatus[2] = HangarShipStatus.Buy;
    }

    /// <summary>
    /// Passing false to SetParent keeps the child's local position, so it lays out relative to its
    /// parent.
    /// </summary>
    static T Under<T>(string name, Component parent) where T : Component
    {
        T c = AddUi<T>(name);
        c.transform.SetParent(parent.transform, false);
        return c;
    }

    /// <summary>
    /// Adds the component under test on a Button under the shop window, so invoking the Button's
    /// onClick reaches it.
    /// </summary>
    T Button<T>(string name) where T : Component { return Under<Button>(name, wnd).gameObject.AddComponent<T>(); }

    // The reward effect: six coins spawned over RespTime and pulled straight to the end point.
    static GameObject Fx(Component parent)
    {
        var fx = AddUi<UIRespawn>("Fx");
        fx.Prefab = EngineHost.Prefab(Add<RectTransform>("Coin").gameObject);
        fx.PrefabDie = EngineHost.Prefab(new GameObject("Spark"));
        fx.Count = 6;
        // Zero radii spawn every coin at the effect's own spot with no start speed, so each one
        // flies straight to the end point at x = 100.
        fx.RespRadius = fx.StartSpeedRadius = 0;
        fx.EndPoint = Add<RectTransform>("End");
        fx.EndPoint.position = new Vector3(100, 0, 0);
        // With a parent the effect runs live in the scene; without one it becomes a prefab.
        if (parent)
            fx.transform.SetParent(parent.transform, false);
        else
            EngineHost.Prefab(fx.gameObject);
        return fx.gameObject;
    }

    // The menu: the DataBase, the store, the HUD, the top panel, and the shop window with its coin and
    // crystal tabs under a canvas.
    void Menu(Action build)
    {
        EngineHost.Build(() =>
        {
            Data();
            // The store lists only coins_100, worth 100 coins, with NoADS off.
            Add<IapManager>("Iap").IapList = new[] { new IAPObj { GoogleId = "coins_100", Count = 100, Special = new UnityEvent() } };
            gui = Add<MainGUI>("GUI");
            gui.Coins = AddUi<Text>("Coins");
            gui.Crystals = AddUi<Text>("Crystals");
            gui.Energy = AddUi<Text>("Energy");
            gui.ErrorSound = Sound("Error");
            top = Add<UITopSplash>("Splash");
            top.Green = new GameObject("Green");
            top.Red = new GameObject("Red");
            Add<UI_Pnl_Top>("Top").CrystalSplash = top;
            wnd = Under<UI_Wnd_IAP>("Shop", AddUi<Canvas>("Canvas"));
            // Tab 0 is the coin tab; the second tab is also stored as CrystalTab, which the
            // crystal shop opens.
            wnd.Tabs = new[] { new GameObject("CoinTab"), wnd.CrystalTab = new GameObject("CrystalTab") };
            wnd.RedPushPrefab = EngineHost.Prefab(new GameObject("RedPush"));
            build();
        });
        // This one step runs Start on everything built.
        EngineHost.Step(0.1f);
    }

    // Short of crystals: the top panel's counter flashes red with the error sound, and a second later the
    // shop shows its crystal tab, opened from the given place.
    void AssertRedThenCrystalShop(CrystalShopOpen from)
    {
        Assert.True(top.Red.activeSelf && Playing(gui.ErrorSound));
        // Exactly one RedPush clone is spawned for the failed buy.
        Assert.Equal(1, Count("RedPush(Clone)"));
        EngineHost.Run(1, 0.1f);
        Assert.True(wnd.CrystalTab.activeSelf && !wnd.Tabs[0].activeSelf);
        Assert.Equal(from, wnd.OpenFrom);
    }

    [Fact]
    public void CoinPackShowsItsPriceKeepsCoinsWhenUnpaidAndCountsThemUpWithTheEffectWhenPaid()
    {
        UI_Btn_IAP_Buy pack = null;
        Menu(() =>
        {
            pack = Button<UI_Btn_IAP_Buy>("Pack");
            pack.Value = Under<Text>("Value", pack);
            pack.Price = Under<Text>("Price", pack);
            pack.FxPrefab = Fx(null);
            pack.FxTime = 1;
        });
        // Value shows the pack's 100, and Price puts a space after the currency sign of $0.99.
        Assert.Equal(new[] { "100", "$ 0.99" }, new[] { pack.Value.text, pack.Price.text });
        GameEnvironment.Coins = 5;
        // An unpaid purchase leaves the coins at 5, starts no animation and leaves Connected
        // false.
        pack.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(5, GameEnvironment.Coins);
        Assert.False(UI_Wnd_IAP.Animating || wnd.Connected);
        UnityPurchasing.PayNextPurchase();
        pack.GetComponent<Button>().onClick.Invoke();
        // Once paid, coins count up during the effect: 55 after 0.4 s of the 1 s FxTime.
        EngineHost.Step(0.4f);
        Assert.Equal(55, GameEnvironment.Coins);
        Assert.True(UI_Wnd_IAP.Animating);
        // The button spawns one Fx clone from its FxPrefab.
        Assert.Equal(1, Count("Fx(Clone)"));
        EngineHost.Run(0.6f, 0.1f);
        // When the effect ends, the HUD shows the full 105.
        Assert.Equal("105", gui.Coins.text);
    }

    [Fact]
    public void CrystalsTradeForCoinsOverFxTimeAndTooFewFlashRedAndOpenTheCrystalShop()
    {
        UI_Btn_IAP_Cr2Co trade = null;
        Menu(() =>
        {
            trade = Button<UI_Btn_IAP_Cr2Co>("Trade");
            // All four texts share one Text, since none of them is checked.
            trade.Value = trade.Price = trade.Comment = trade.NoADS = Under<Text>("Text", trade);
            trade.Idx = 1;
            trade.FxPrefab = Fx(null);
            trade.FxTime = 1;
        });
        // 19 crystals is too few for this trade, so it fails and opens the crystal tab from
        // CoinsShop.
        GameEnvironment.Crystals = 19;
        trade.GetComponent<Button>().onClick.Invoke();
        AssertRedThenCrystalShop(CrystalShopOpen.CoinsShop);
        // With 25 crystals the trade costs 20 crystals for 2000 coins. At 0.4 s, half of each has
        // moved (1000 coins, 15 crystals) and nothing is saved yet.
        GameEnvironment.Crystals = 25;
        trade.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(0.4f);
        Assert.Equal(new[] { 1000, 15 }, new[] { GameEnvironment.Coins, GameEnvironment.Crystals });
        Assert.False(PlayerPrefs.HasKey("Coins"));
        EngineHost.Run(0.8f, 0.1f);
        // Once the effect ends, the Coins pref holds the final 2000.
        Assert.Equal(new[] { 2000, 5, 2000 }, new[] { GameEnvironment.Coins, GameEnvironment.Crystals, PlayerPrefs.GetInt("Coins") });
    }

    [Fact]
    public void EnergyRefillsToFullForItsCrystalsOneSecondIntoTheAnimationAndFullEnergyIsRefused()
    {
        UI_Btn_IAP_Energy energy = null;
        Menu(() =>
        {
            energy = Button<UI_Btn_IAP_Energy>("Energy");
            energy.Price = Under<Text>("Price", energy);
            energy.Anim = energy.gameObject.AddComponent<Animator>();
            energy.GeneratorSound = Sound("Generator");
        });
        // The refill is priced at 10 crystals.
        Assert.Equal("10", energy.Price.text);
        // At full energy, 100, the refill is refused with the error sound, and the generator sound
        // does not start.
        GameEnvironment.Energy = 100;
        GameEnvironment.Crystals = 15;
        energy.GetComponent<Button>().onClick.Invoke();
        Assert.True(Playing(gui.ErrorSound) && !Playing(energy.GeneratorSound));
        GameEnvironment.Energy = 40;
        energy.GetComponent<Button>().onClick.Invoke();
        // At 40 energy, nothing changes in the first 0.5 s. At 1 s energy is full at 100, 10
        // crystals are spent, the Energy pref is saved, and the HUD shows 100.
        EngineHost.Step(0.5f);
        Assert.Equal(new[] { 40, 15 }, new[] { GameEnvironment.Energy, GameEnvironment.Crystals });
        EngineHost.Step(0.5f);
        Assert.Equal(new[] { 100, 5, 100 }, new[] { GameEnvironment.Energy, GameEnvironment.Crystals, PlayerPrefs.GetInt("Energy") });
        Assert.Equal("100", gui.Energy.text);
        Assert.True(UI_Wnd_IAP.Animating && Playing(energy.GeneratorSound));
        // The lock and generator sound last until about 6.5 s in; then both stop and the
        // Animator's show flag is cleared.
        EngineHost.Run(5.5f, 0.5f);
        Assert.False(UI_Wnd_IAP.Animating || Playing(energy.GeneratorSound) || energy.Anim.GetBool("show"));
        // Closing the window mid-effect releases the shop's lock.
        GameEnvironment.Energy = 40; GameEnvironment.Crystals = 15;
        energy.GetComponent<Button>().onClick.Invoke();
        Assert.True(UI_Wnd_IAP.Animating);
        wnd.gameObject.SetActive(false);
        wnd.gameObject.SetActive(true);
        Assert.False(UI_Wnd_IAP.Animating);
    }

    [Fact]
    public void PrizeBoxGrantsCoresAModNotOwnedTheShipAndItsMaxModsThenShowsSoldOut()
    {
        UI_Btn_IAP_Box box = null;
        UI_Core core = null;
        UI_Hungar_Pnl_Ship ship = null;
        Menu(() =>
        {
            box = Under<UI_Btn_IAP_Box>("Box", wnd);
            // With RareCore and FireFly on, the box adds a core, one of RandomMods, ship 2 and
            // MaxMods for 30 crystals.
            box.RareCore = box.FireFly = true;
            box.RandomMods = new[] { "LASER 1", "SHIELD 2" };
            box.MaxMods = new[] { "ARMOR+LASER" };
            box.CrystalPrice = 30;
            box.SoldOut = new GameObject("SoldOut");
            box.SoldOut.SetActive(false);
            box.PushPrefab = EngineHost.Prefab(Add<Animator>("Push").gameObject);
            core = Add<UI_Core>("Core");
            // The Core5 panel and CoreList[3] are checked together below; both read 10.
            core.Core = CoreType.Core5;
            core.Count = AddUi<Text>("Count");
            ship = Add<UI_Hungar_Pnl_Ship>("Ship");
            ship.idx = 2;
            // The status objects are in order Buy, Equip, Equiped, matching how the panel shows
            // ship 2.
            ship.Status = new[] { new GameObject("Buy"), new GameObject("Equip"), new GameObject("Equiped") };
        });
        Assert.False(box.SoldOut.activeSelf);
        // 29 crystals is one short of 30, so the box fails and opens the crystal tab from BoxShop.
        GameEnvironment.Crystals = 29;
        box.OnPointerClick(new PointerEventData());
        AssertRedThenCrystalShop(CrystalShopOpen.BoxShop);
        GameEnvironment.Crystals = 50;
        // LASER 1 is already owned, so SHIELD 2 is the only RandomMods entry not owned, which
        // makes the random pick certain.
        GameEnvironment.GetMod("LASER 1").Points = 1;
        box.OnPointerClick(new PointerEventData());
        // The price is taken at once: 50 minus 30 shows 20.
        Assert.Equal("20", gui.Crystals.text);
        EngineHost.Run(0.4f, 0.1f);
        // After 0.4 s the core count is 10, LASER 1 stays at 1, SHIELD 2 and ARMOR+LASER are at 5,
        // and ModSetPoints0 is saved as 5.
        Assert.Equal(new[] { 10, 1, 5, 5, 5, 5 }, new[] { GameEnvironment.DataBase.CoreList[3].Count, GameEnvironment.GetMod("LASER 1").Points,
            GameEnvironment.GetMod("SHIELD 2").Points, GameEnvironment.GetMod("SHIELD 2").SetPoints, GameEnvironment.GetMod("ARMOR+LASER").SetPoints, PlayerPrefs.GetInt("ModSetPoints0") });
        Assert.Equal(HangarShipStatus.Equip, GameEnvironment.HShipStatus[2]);
        // Ship 2 becomes Equip, its panel switches from Buy to Equip, and the box shows sold out.
        Assert.True(box.SoldOut.activeSelf && ship.Status[1].activeSelf && !ship.Status[0].activeSelf);
        Assert.Equal("10", core.Count.text);
    }

    [Fact]
    public void RewardEffectSpawnsOverRespTimePullsItsItemsToTheEndPointThenRemovesItselfAndUnlocksTheShop()
    {
        // DeleteAfterEnd makes the effect destroy its own object once every coin has arrived.
        EngineHost.Build(() => Fx(AddUi<Canvas>("Canvas")).GetComponent<UIRespawn>().DeleteAfterEnd = true);
        // The lock is set by hand, so clearing it can only come from the effect.
        UI_Wnd_IAP.Animating = true;
        EngineHost.Run(0.45f);
        // Two of the six coins exist at 0.45 s, and all six by 1.15 s, with no sparks while they
        // fly.
        Assert.Equal(2, Count("Coin(Clone)"));
        EngineHost.Run(0.7f);
        Assert.Equal(6, Count("Coin(Clone)"));
        Assert.Equal(0, Count("Spark(Clone)"));
        EngineHost.Run(5);
        // By about 6 s each coin has reached the end and left a spark: 0 coins, 6 sparks, and the
        // Fx object gone.
        Assert.Equal(new[] { 0, 6, 0 }, new[] { Count("Coin(Clone)"), Count("Spark(Clone)"), Count("Fx") });
        Assert.False(UI_Wnd_IAP.Animating);
    }

    [Fact]
    public void TopPanelFlashesGreenOrRedForOneUnscaledSecond()
    {
        Menu(() => { });
        // Time is stopped, yet the green flash shows at 0.7 s and is gone by 1.1 s, so it runs on
        // unscaled time.
        Time.timeScale = 0;
        top.GreenShow();
        EngineHost.Run(0.7f, 0.1f);
        Assert.True(top.Green.activeSelf);
        EngineHost.Run(0.4f, 0.1f);
        Assert.False(top.Green.activeSelf);
        // The static CrystalRedShow reaches the top splash that Menu set as CrystalSplash.
        UI_Pnl_Top.CrystalRedShow();
        Assert.True(top.Red.activeSelf && Playing(gui.ErrorSound));
        EngineHost.Run(1.2f, 0.1f);
        Assert.False(top.Red.activeSelf);
    }

    [Fact]
    public void MenuBackgroundPlaysTheSlideSoundWhenThePageTurnsAndSpinsThePlanetsWhileDragging()
    {
        UI_Menu_Stage stage = null;
        UIMainBack back = null;
        EngineHost.Build(() =>
        {
            stage = Add<UI_Menu_Stage>("Stage");
            // Two scroll states; the drag handler and the stage refer to each other.
            stage.MaxScrollState = 2;
            stage.UI = stage.gameObject.AddComponent<UI_Menu_Drag>();
            stage.UI.Stage = stage;
            back = Add<Animator>("Back").gameObject.AddComponent<UIMainBack>();
            back.KF = 2;
            back.Planet = new[] { new GameObject("Planet") };
            back.SlidePlanet = Sound("Slide");
        });
        // A 150-pixel drag to the left turns the planet to -30 degrees about y after two steps;
        // the slide sound waits until the drag ends.
        var drag = new PointerEventData { delta = new Vector2(-150, 0) };
        stage.UI.OnDrag(drag);
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Near(Quaternion.Euler(0, -30, 0) * Vector3.forward, back.Planet[0].transform.forward);
        Assert.False(Playing(back.SlidePlanet));
        // Ending the drag turns the page: the slide sound plays and the Animator's ScrollState
        // becomes 1.
        stage.UI.OnEndDrag(drag);
        EngineHost.Step(0.1f);
        Assert.True(Playing(back.SlidePlanet));
        Assert.Equal(1, back.GetComponent<Animator>().GetInteger("ScrollState"));
    }
}
