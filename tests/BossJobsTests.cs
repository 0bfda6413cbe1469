/*
 * Runs the bosses, the train and the stage timeline scripts through whole stages and checks what
 * happens. Each test builds its objects inside Stage and then moves the host forward.
 * EngineHost.Step advances one frame and EngineHost.Run advances a span of seconds. The asserts
 * then check the scene, the HUD and the static StageEnviroment flags. The numbers they expect
 * follow from the health, speeds, positions and times set up in that test. Car and TrainStage
 * build the wagons and the train that the three train tests share, and Event builds timeline
 * entries. Statics such as Random.seed, GameEnvironment.DistanceBoost and the RenderSettings fog
 * are set before Stage, so the scene sees them from its start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>The bosses, the train and the stage's timeline, on a stage built as its scene holds it.</summary>
public class BossJobsTests : StageTests
{
    [Fact]
    public void BossStopsTheMusicShowsItsHealthSwitchesItsTurretsAndOnDeathWinsTheStage()
    {
        Boss boss = null;
        Stage(() =>
        {
            boss = Npc("Boss", 200).gameObject.AddComponent<Boss>();
            boss.MainShoot = boss.gameObject.AddComponent<Animator>();
            boss.MainTurret = new GameObject("Main");
            boss.SecondTurret = new GameObject("Second");
        });
        // Right after the stage starts the boss has already appeared: the stage music is stopped
        // and the boss health bar is shown.
        Assert.True(!Playing(gui.StageMusic) && StageEnviroment.isBossAppear && bar.activeSelf);
        // The turret switches arrive as messages by name: the main turret is turned on and the
        // second turned off.
        boss.SendMessage("StartShootMain");
        boss.SendMessage("EndShootSecond");
        Assert.True(boss.MainShoot.GetBool("ShootMainWeapon") && boss.MainTurret.activeSelf && !boss.SecondTurret.activeSelf);
        Hit(boss, 150);
        EngineHost.Step(0.02f);
        // 200 health less 150 leaves 50, so the bar reads 50 / 200 = 0.25, checked one frame after
        // the hit.
        Assert.Equal(0.25f, gui.UI_BossHP.fillAmount);
        // Cleared first, so the assert below shows that the boss's death turned the fountain on.
        FontainOfCoins.isWork = false;
        Hit(boss, 50);
        Assert.True(StageEnviroment.Win && StageEnviroment.KillBoss == 1 && FontainOfCoins.isWork && !bar.activeSelf);
        // A lost stage stays lost when a boss dies.
        StageEnviroment.Win = false;
        StageEnviroment.Lose = true;
        NPCControl late = Npc("Late", 10);
        late.gameObject.AddComponent<Boss>();
        // One frame passes so the added Boss is running before it is hit.
        EngineHost.Step(0.02f);
        Hit(late, 10);
        Assert.False(StageEnviroment.Win);
    }

    [Fact]
    public void SecondBossStartsOnScreenTurnsItsRingsFiringTheirTurretsInTurnAndDiesWithItsCentre()
    {
        Boss2 boss = null;
        NPCControl[] cores = null;
        // Each gun goes under its core or ring with worldPositionStays false, so it keeps its
        // local placement under that parent.
        Turret Gun(string name, Transform on)
        {
            var gun = Add<Turret>(name);
            gun.transform.SetParent(on, false);
            gun.TimePumping = 100;
            gun.TimeForShooting = 1.5f;
            return gun;
        }
        Stage(() =>
        {
            // Placed at z 15 the boss has not yet appeared, as the first assert checks.
            boss = At(Npc("Boss", 10), 0, 15).gameObject.AddComponent<Boss2>();
            boss.Center = new GameObject("Center");
            boss.SmallGun = new GameObject("Guns");
            cores = new[] { Npc("Core0", 100), Npc("Core1", 100) };
            boss.CenterTurret = cores.Select(c => Gun("Centre", c.transform)).ToArray();
            boss.SmallGunTurret = Enumerable.Range(0, 6).Select(i => Gun("Small" + i, boss.SmallGun.transform)).ToArray();
            boss.CenterLive = new GameObject("Live");
            boss.CenterDie = new GameObject("Dead");
            boss.CenterDie.SetActive(false);
            boss.SoundCenter = Sound("Turn");
            boss.SoundOuter = Sound("Outer");
            boss.SoundMusic = Sound("BossMusic");
            boss.SmallRotSpeed = boss.CenterRotSpeed = 60;
            boss.SmallTime = boss.CenterTime = 2;
        });
        Assert.True(Playing(gui.StageMusic) && !StageEnviroment.isBossAppear);
        // Moving it to z 10 makes it appear within one frame: the music stops and the boss flag is
        // set.
        At(boss, 0, 10);
        EngineHost.Step(0.02f);
        Assert.True(!Playing(gui.StageMusic) && StageEnviroment.isBossAppear);
        boss.GetComponent<NPCControl>().ActivateTurrets();
        EngineHost.Run(1.2f);
        Assert.True(bar.activeSelf);
        // After 1.2 s the centre has turned to +60 degrees and the small-gun ring to -60, which
        // reads back as 300.
        Assert.Equal(60, boss.Center.transform.localEulerAngles.z, 1);
        Assert.Equal(300, boss.SmallGun.transform.localEulerAngles.z, 1);
        // Only the first centre turret fires at first, and the small guns wait their turn.
        Assert.Equal(new[] { true, false }, boss.CenterTurret.Select(t => t.gameObject.activeSelf));
        Assert.DoesNotContain(boss.SmallGunTurret, t => t.gameObject.activeSelf);
        EngineHost.Run(2);
        // By 3.2 s in all the ring has switched to the second three of its six turrets.
        Assert.Equal(new[] { false, false, false, true, true, true }, boss.SmallGunTurret.Select(t => t.gameObject.activeSelf));
        int died = 0;
        boss.GetComponent<NPCControl>().OnDie += go => died++;
        Hit(cores[0], 100);
        EngineHost.Step(0.02f);
        // One of two 100-health cores gone leaves 100 of 200, so the bar shows 0.5.
        Assert.Equal(0.5f, gui.UI_BossHP.fillAmount);
        Hit(cores[1], 100);
        EngineHost.Run(0.1f);
        // Killing the last core is what kills the boss, though the boss's own 10 health was never
        // hit.
        Assert.True(StageEnviroment.Win && StageEnviroment.KillBoss == 1 && died == 1 && boss.CenterDie.activeSelf && !bar.activeSelf);
        Assert.DoesNotContain(boss.SmallGunTurret.Concat(boss.CenterTurret), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void BrainGrabsTheShipIsTowedBreaksAwayIsLostWithItsDialogAndTheEndTakesItAway()
    {
        Brain brain = null;
        Stage4end end = null;
        Stage(() =>
        {
            // The brain starts at z -6.5 and holds the ship from the first frame, as the Grab and
            // Conected asserts show.
            brain = At(Add<Animator>("Brain"), 0, -6.5f).gameObject.AddComponent<Brain>();
            brain.Glou = new GameObject("Glou");
            brain.Grab = new GameObject("Grab");
            brain.Rope = new GameObject("Rope");
            brain.BreakSound = Sound("Break");
            brain.DownSpeed = 4;
            end = Add<Stage4end>("End");
            end.gameObject.SetActive(false);
            end.BrainObj = brain;
            end.Target = At(Add<Transform>("Target"), 0, 10).gameObject;
            end.Speed = 5;
            // The timeline turns the ending on at stage time 9, which the later runs reach.
            Add<TimeLine>("Script").EventList = new[] { Event(9, GameEventStart.Activate, end.gameObject) }.ToList();
        });
        Assert.True(brain.Grab.activeSelf && brain.GetComponent<Animator>().GetBool("Conected"));
        EngineHost.Run(2);
        // After 2 s of towing the brain has gone from z -6.5 to -10.
        Assert.Equal(-10, brain.transform.position.z, 1);
        Near(new Vector3(0.44f, 1, 0), brain.Rope.transform.localScale, 0.01f);
        // Moving the ship sideways to x 6 breaks the hold within one frame.
        At(ship, 6, -8);
        EngineHost.Step(0.02f);
        Assert.True(!brain.Grab.activeSelf && Playing(brain.BreakSound));
        // A dead ship does not grab it again, even close by.
        ship._health = 0;
        At(ship, 0, brain.transform.position.z + 1);
        EngineHost.Step(0.02f);
        Assert.False(brain.Grab.activeSelf);
        ship._health = 100;
        At(ship, 6, -8);
        // Once released the brain goes down: it is below z -14 after 2.2 s more, and its dialog
        // with text d14 is open.
        EngineHost.Run(2.2f);
        Assert.True(brain.transform.position.z < -14 && gui.Dialog.activeSelf && gui.DialogText.text == "d14");
        EngineHost.Run(4.5f);
        Assert.True(!gui.Dialog.activeSelf && StageEnviroment.Lose);
        // Over 12 s have now passed, beyond the timeline's 9, so the ending has run. The brain has
        // been carried past z 9 toward the target at 10, and the End object is gone.
        EngineHost.Run(3.5f);
        Assert.True(brain.Finish && !brain.Rope.activeSelf && !brain.gameObject.activeSelf && Count("End") == 0);
        Assert.True(brain.transform.position.z > 9);
    }

    // A wagon prefab 4 long: two gun slots, its couplings 1.5 from its centre and its turret timeline.
    static Wagon Car(string name, params WagonActionElmnt[] timeLine)
    {
        var car = Npc(name, 100).gameObject.AddComponent<Wagon>();
        Transform Point(string point, float z)
        {
            var t = Add<Transform>(point);
            t.SetParent(car.transform, false);
            t.localPosition = new Vector3(0, 0, z);
            return t;
        }
        car.ForwardPoint = Point("Front", 2);
        car.BackPoint = Point("Back", -2);
        car.BackConnect = Point("Hook", -1.5f);
        car.ForwardConnect = new[] { Point("Coupling", 1.5f) };
        car.Connector = Prefab(Add<WagonConnect>("Connector")).gameObject;
        // Both gun slots are at the centre; the tests only check which slot the enabled gun is
        // parented to.
        car.PositionList = new[] { Point("Slot0", 0), Point("Slot1", 0) };
        var gun = Prefab(Add<Turret>("Gun"));
        gun.TimePumping = 100;
        car.TurretList = new[] { gun, gun };
        car.TimeLine = timeLine;
        return Prefab(car);
    }

    // The train from three wagons, five long, locked with its back at z 4, and its boss; the countdown on the HUD. Change alters the train before it starts.
    void TrainStage(float timeCount, System.Action<Train> change = null)
    {
        Stage(() =>
        {
            var train = Add<Train>("Train");
            // Every ordinary wagon gets this two-step turret timeline, a DeActivate and an
            // Activate, both at time 1.
            var blink = new[] { new WagonActionElmnt { time = 1, Action = WagonAction.DeActivate }, new WagonActionElmnt { time = 1, Action = WagonAction.Activate } };
            train.WagonPrefab = new[] { "A", "B", "C" }.Select(n => Car(n, blink).gameObject).ToArray();
            // Five wagons pass before the boss wagon, as the first train test counts.
            train.length = 5;
            Wagon boss = Car("Boss");
            boss.gameObject.AddComponent<Boss8>();
            train.BossPrefab = new[] { boss.gameObject };
            // StartPos z 20, LockPosition z 4 and BossPosition z 0 are the points the asserts
            // measure wagons against.
            train.StartPos = At(Add<Transform>("Start"), 0, 20);
            train.LockPosition = At(Add<Transform>("Lock"), 0, 4);
            train.BossPosition = At(Add<Transform>("BossAt"), 0, 0);
            train.SpeedDown = 20;
            train.MinSpeed = train.MaxSpeed = 0;
            var timer = Prefab(AddUi<UI_Pnl_Timer>("Timer"));
            timer.CounterText = timer.gameObject.AddComponent<Text>();
            timer.FinalCountDown = new GameObject("Final");
            timer.FinalCountDown.transform.SetParent(timer.transform);
            train.Timer = timer.gameObject;
            train.TimeCount = timeCount;
            train.FinalCountDown = 1;
            train.HyperIn = Prefab("In");
            train.HyperMove = Prefab("Warp");
            // The pointer joins the canvas here, ahead of the timer, which is why the timer is
            // checked as the canvas's second child.
            gui.TouchPointer = new GameObject("Pointer");
            gui.TouchPointer.transform.SetParent(canvas.transform);
            change?.Invoke(train);
        });
    }

    /// <summary>
    /// Single throws unless exactly one wagon is current, so every call also checks that.
    /// </summary>
    static Wagon Current() { return Object.FindObjectsOfType<Wagon>().Single(w => w.IsCurent); }

    [Fact]
    public void TrainCouplesRandomWagonsBringsEachToItsLockSwapsOnADeathAndEndsWithTheBoss()
    {
        // A draw that would pick a wagon a third time without the rule.
        Random.seed = 4;
        TrainStage(100);
        UI_Pnl_Timer timer = Object.FindObjectsOfType<UI_Pnl_Timer>().Single();
        Assert.Same(timer.transform, canvas.transform.GetChild(1));
        // 1.5 s is past the wagon timeline's time 1: the first gun is disabled and the second is
        // enabled, seated in slot 1.
        EngineHost.Run(1.5f);
        Wagon car = Current();
        Assert.True(!car.TurretList[0].enabled && car.TurretList[1].enabled && car.TurretList[1].transform.parent == car.PositionList[1]);
        EngineHost.Run(1.5f);
        Wagon ahead = Object.FindObjectsOfType<Wagon>().Single(w => !w.IsCurent);
        // The wagon ahead is locked with its back end at LockPosition z 4, and the coupling
        // between the two is at unit length.
        Assert.Equal(4, ahead.BackPoint.position.z, 0);
        Assert.Equal(1, car.GetComponentInChildren<WagonConnect>().transform.localScale.z, 0);
        // 100 s of TimeCount less the 3 s run leaves 97 s, shown as 1:37.
        Assert.Equal("1:37", timer.CounterText.text);
        var order = new System.Collections.Generic.List<string>();
        while (!car.GetComponent<Boss8>())
        {
            order.Add(car.name);
            Hit(car, 100);
            EngineHost.Run(3);
            car = Current();
            // The wagon that moved up sits behind the locked one, the boss at its position; only the current one takes damage.
            Assert.Equal(0, car.BackPoint.position.z, 0);
            Assert.All(Object.FindObjectsOfType<Wagon>(), w => Assert.NotEqual(w.IsCurent, w.GetComponent<NPCControl>().Indestructible));
        }
        // Five wagons come before the boss, the train's length, with no wagon twice in a row and
        // none more than twice, which seed 4 would break without the rule.
        Assert.Equal(5, order.Count);
        Assert.All(order.Zip(order.Skip(1)), p => Assert.NotEqual(p.First, p.Second));
        Assert.All(order.GroupBy(n => n), g => Assert.True(g.Count() <= 2));
        Assert.True(bar.activeSelf);
        Hit(car, 100);
        EngineHost.Run(0.1f);
        Assert.True(StageEnviroment.Win && !bar.activeSelf && Train.Instance == null && Count("Timer(Clone)") == 0);
    }

    [Fact]
    public void TrainOfASingleOneGunWagonRepeatsItArmed()
    {
        TrainStage(100, train =>
        {
            Wagon car = Car("A");
            car.TurretList = new[] { car.TurretList[0] };
            train.WagonPrefab = new[] { car.gameObject };
            // Two wagons from one prefab: no second prefab exists to avoid a repeat, so the same
            // wagon comes again.
            train.length = 2;
        });
        EngineHost.Run(1.5f);
        Assert.True(Current().TurretList[0].enabled && Count("Timer(Clone)") == 1);
        Hit(Current(), 100);
        EngineHost.Run(3);
        Assert.Equal("A(Clone)", Current().name);
    }

    [Fact]
    public void TrainOnTimeOutGoesToHyperspaceAndEndsTheStage()
    {
        // TimeCount 2 with FinalCountDown 1: at 1.5 s half a second is left, inside the final
        // second, so the final countdown shows.
        TrainStage(2);
        UI_Pnl_Timer timer = Object.FindObjectsOfType<UI_Pnl_Timer>().Single();
        EngineHost.Run(1.5f);
        Assert.True(timer.FinalCountDown.activeSelf && Count("In(Clone)") == 0);
        // 2.1 s is past the 2 s count, so the jump to hyperspace has started.
        EngineHost.Run(0.6f);
        Assert.True(CameraSlider.isGameOver && Count("In(Clone)") == 2 && FontainOfCoins.isWork);
        EngineHost.Run(1);
        Assert.Empty(Object.FindObjectsOfType<Wagon>());
        GameObject warp = GameObject.Find("Warp(Clone)");
        float z = warp.transform.position.z;
        EngineHost.Run(3);
        Assert.InRange(warp.transform.position.z - z, 20, 30);
        Assert.False(StageEnviroment.Lose || CameraSlider.isGameOver);
        // The loss comes only later, within 5 s more.
        EngineHost.Run(5);
        Assert.True(StageEnviroment.Lose);
    }

    /// <summary>
    /// Builds a timeline entry that applies action to go at stage time timer.
    /// </summary>
    static GameEvent Event(float timer, GameEventStart action, GameObject go) { return new GameEvent { timer = timer, Action = action, go = go }; }

    [Fact]
    public void DistanceBoostSkipsTheStageAheadByItsTime()
    {
        GameObject shown = null, doomed = null;
        DistanceBoost boost = null;
        DestroyDelayed far = null;
        SimpleMove mover = null, still = null;
        // Set before Stage so the boost is used as the stage starts; the first assert shows it was
        // consumed.
        GameEnvironment.DistanceBoost = true;
        Stage(() =>
        {
            boost = Add<DistanceBoost>("Boost");
            boost.Time = 10;
            boost.IfDist = new GameObject("Dust");
            boost.IfDist.SetActive(false);
            boost.FlySnake = new GameObject("Tails");
            shown = new GameObject("Shown");
            var byTime = Add<TimeLine>("ByTime");
            byTime.DistanceBustStart = -1;
            byTime.EventList = new[] { Event(4, GameEventStart.DeActivate, shown), Event(4, GameEventStart.DeActivate, shown), Event(5, GameEventStart.Instantiate, Prefab("Wave")) }.ToList();
            doomed = new GameObject("Doomed");
            var byCount = Add<TimeLine>("ByCount");
            byCount.DistanceBustStart = 1;
            byCount.EventList = new[] { Event(1, GameEventStart.DeActivate, shown), Event(1, GameEventStart.Finish, doomed) }.ToList();
            // Near's 5 s lies inside the 10 s skip and Far's 15 s beyond it. Menu counts unscaled
            // time, which the skip does not advance.
            Add<DestroyDelayed>("Near").DelayTime = 5;
            far = Add<DestroyDelayed>("Far");
            far.DelayTime = 15;
            var menu = Add<DestroyDelayed>("Menu");
            menu.DelayTime = 5;
            menu.UnScaledTime = true;
            mover = Add<SimpleMove>("Mover");
            mover.Speed = 1;
            mover.WorldSpace = true;
            still = Add<SimpleMove>("Still");
            still.enabled = false;
        });
        Assert.True(!GameEnvironment.DistanceBoost && StageEnviroment.DistanceBoostOnStage == 1 && DistanceBoost.UsedBoostTime == 10);
        Assert.True(StageEnviroment.Time > 10 && boost.IfDist.activeSelf && !boost.FlySnake.activeSelf);
        // Far's DelayTime has been cut by the skipped 10 s and the frame since, to under 5.
        Assert.True(Count("Near") == 0 && Count("Menu") == 1 && far.DelayTime < 5 && Count("Wave(Clone)") == 0);
        // Mover at speed 1 was carried through the 10 skipped seconds to z -10, while the disabled
        // Still was not moved.
        Assert.Equal(-10, mover.transform.position.z, 1);
        Assert.Equal(Vector3.zero, still.transform.position);
        EngineHost.Run(3.1f);
        Assert.True(shown.activeSelf && Count("Wave(Clone)") == 1 && Count("Doomed") == 0);
        EngineHost.Run(2);
        // 3.1 + 2 = 5.1 s of frames passes Menu's 5 unscaled seconds and what was left of Far's
        // delay.
        Assert.True(Count("Far") == 0 && Count("Menu") == 0);
    }

    [Fact]
    public void FogTurnsToItsColourAtItsStageTimeShiftedByTheBoostAndBackUnlessOneWay()
    {
        FogColorTranslate fog = null;
        GameEnvironment.DistanceBoost = true;
        // Set before Stage so the fog has a white colour and a 10 to 100 range to return to.
        RenderSettings.fogColor = Color.white;
        RenderSettings.fogStartDistance = 10;
        RenderSettings.fogEndDistance = 100;
        FogColorTranslate Fog(float startTime, bool oneWay)
        {
            var f = Add<FogColorTranslate>("Fog");
            f.Fog = Color.red;
            f.start = 1;
            f.end = 20;
            f.StartTime = startTime;
            f.DTime = 1;
            f.TimeCount = 4;
            f.OneWay = oneWay;
            return f;
        }
        Stage(() =>
        {
            Add<DistanceBoost>("Boost").Time = 3;
            fog = Fog(1, false);
        });
        EngineHost.Run(1.1f);
        Assert.True(RenderSettings.fogColor == Color.red && RenderSettings.fogStartDistance == 1 && RenderSettings.fogEndDistance == 20);
        // The boost ran 2 s past its start time, so the fog goes back 2 s early.
        EngineHost.Run(3);
        // The fog is back to white and the FogColorTranslate has destroyed itself, as !fog shows.
        Assert.True(RenderSettings.fogColor == Color.white && RenderSettings.fogStartDistance == 10 && !fog);
        // A one-way fog starting 1 s from now: it is not red 0.9 s in, turns red within the next
        // 10 s and does not return to white.
        Fog(StageEnviroment.Time + 1, true);
        EngineHost.Run(0.9f);
        Assert.Equal(Color.white, RenderSettings.fogColor);
        EngineHost.Run(10);
        Assert.Equal(Color.red, RenderSettings.fogColor);
    }
}
