/*
 * Runs the general-purpose components on a bare engine host, without a stage, and checks their
 * effect over simulated frames. It covers tilt-driven menu motion, ground followers, shakers,
 * respawners and delayed destroyers, look-at and per-stage activation, UI motion and text on
 * scaled or unscaled time, device keys, the debug console, the connection check and quitting. Each
 * test builds its objects through EngineHost.Build or a registered scene and drives time with Step
 * and Run. Time.timeScale, pause, focus, touches, keys and reachability are all changed through
 * the host. The host is static and shared, so every test starts from a reset and tests run one at
 * a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the components that need nothing but the engine.</summary>
public class EngineJobsTests
{
    /// <summary>
    /// xUnit constructs the class anew for every test, so this resets the shared host before each
    /// one; with parallel runs disabled, no two tests touch it at once.
    /// </summary>
    public EngineJobsTests() { EngineHost.Reset(); }

    [Fact]
    public void MenuTiltMovesAndTurnsInTresholdStepsWithinLimits()
    {
        AccelMove move = null;
        AccelRotate turn = null;
        EngineHost.Build(() =>
        {
            var accel = Add<AccelOnMenu>("Accel");
            accel.Speed = 1; accel.Treshold = 10; accel.TestZ = 0.5f;
            move = Add<AccelMove>("Move");
            move.Sens = 1; move.Min = -30; move.Max = 30;
            turn = Add<AccelRotate>("Turn");
            turn.Sens = 1; turn.Min = -50; turn.Max = 50; turn.Invert = true;
        });
        EngineHost.Step(0.1f);
        // After one 0.1 s frame the menu input reads 40 on x.
        Assert.Equal(40f, AccelOnMenu.D_inp.x);
        EngineHost.Run(20);
        // Over 20 s the movement stops at its Max of 30.
        Assert.Equal(30f, move.transform.localPosition.x, 0.01f);
        // Inverted, the turn settles at -40 degrees, which reads back as 320 because euler angles
        // wrap into 0 to 360.
        Assert.Equal(320f, turn.transform.localRotation.eulerAngles.y, 0.1f);
    }

    [Fact]
    public void GroundFollowersStandUnderTheObjectAsTheCamerasSeeIt()
    {
        GameObject obj = null, shadow = null, mirrored = null;
        EngineHost.Build(() =>
        {
            foreach (var cam in new[] { "MainCamera", "Other" })
            {
                var c = Add<Camera>(cam);
                c.gameObject.tag = cam;
                // Both cameras sit 10 up and 10 back, pitched 45 degrees; Other is shifted 5 along
                // x.
                c.transform.position = new Vector3(cam == "Other" ? 5 : 0, 10, -10);
                c.transform.rotation = Quaternion.Euler(45, 0, 0);
            }
            obj = new GameObject("Ship");
            obj.transform.position = new Vector3(2, 5, 3);
            obj.transform.rotation = Quaternion.Euler(30, 60, 0);
            shadow = new GameObject("Shadow");
            mirrored = new GameObject("Mirrored");
            var slider = obj.AddComponent<ObjectSlider>();
            slider.GO = shadow; slider.UseRotation = true;
            var map = obj.AddComponent<ObjectSliderFromCameraToCamera>();
            map.CamFromTag = "MainCamera"; map.CamToTag = "Other"; map.GO = mirrored;
        });
        EngineHost.Step(0.1f);
        // The ray from the main camera at (0, 10, -10) through the ship at (2, 5, 3) has the step
        // (2, -5, 13). Two such steps from the camera bring it down to y 0, at (4, 0, 16).
        Near(new Vector3(4, 0, 16), shadow.transform.position);
        // Mapped to the Other camera, 5 units to the right, the same ground point shifts to (9, 0,
        // 16).
        Near(new Vector3(9, 0, 16), mirrored.transform.position);
        // With UseRotation only the ship's yaw of 60 is kept, and its pitch of 30 is dropped.
        Near(new Vector3(0, 60, 0), shadow.transform.eulerAngles, 0.1f);
    }

    [Fact]
    public void ShakersTurnTowardOffsetsAndShakeTheTaggedObjectBackToItsStart()
    {
        ObjectShaker scaled = null, unscaled = null;
        GameObject cam = null;
        EngineHost.Build(() =>
        {
            foreach (bool u in new[] { false, true })
            {
                var s = Add<ObjectShaker>("Shaker");
                // Both shakers swing yaw between 10 and 20 degrees; only the second uses unscaled
                // time.
                s.MinAngle = new Vector3(0, 10, 0); s.MaxAngle = new Vector3(0, 20, 0); s.Speed = 5;
                s.DeltaTime = 0.5f; s.UnscaledTime = u;
                if (u) unscaled = s; else scaled = s;
            }
            cam = new GameObject("CameraCont") { tag = "CameraCont" };
            cam.transform.position = new Vector3(1, 2, 3);
            var line = Add<ObjectShakerLine>("Line");
            line.MinPos = -Vector3.one; line.MaxPos = Vector3.one; line.Speed = 10;
            line.DeltaTime = 0.1f; line.ShakeTime = 1;
        });
        // With time stopped, the scaled shaker stays at 0 and the tagged camera container does not
        // shake, while the unscaled shaker moves into its range.
        Time.timeScale = 0;
        EngineHost.Run(2);
        Assert.Equal(0f, scaled.transform.eulerAngles.y, 0.01f);
        Assert.InRange(unscaled.transform.eulerAngles.y, 9f, 20f);
        Assert.Equal(new Vector3(1, 2, 3), cam.transform.position);

        Time.timeScale = 1;
        EngineHost.Run(0.5f);
        // Once time runs again, the shake moves the tagged object away from its start.
        Assert.NotEqual(new Vector3(1, 2, 3), cam.transform.position);
        EngineHost.Run(0.3f);
        // Midway through the shake the object stays within 0.9 of its start.
        Assert.InRange((cam.transform.position - new Vector3(1, 2, 3)).magnitude, 0f, 0.9f);
        EngineHost.Run(1);
        // After ShakeTime 1 has passed, the object is put back exactly at its start.
        Assert.Equal(new Vector3(1, 2, 3), cam.transform.position);
        // The shake over, the object is free to move again.
        cam.transform.position = Vector3.zero;
        EngineHost.Step(0.1f);
        Assert.Equal(Vector3.zero, cam.transform.position);
    }

    [Fact]
    public void RespawnersSpawnApartThenGoAndControllersDestroyAfterTheirDelay()
    {
        GameObject respawner = null, listRespawner = null, target = null, child = null, parent = null;
        EngineHost.Build(() =>
        {
            var one = Add<ObjectRespawn>("Respawn");
            // Coins come one at a time, 3 in all, 1 s apart.
            one.Obj = EngineHost.Prefab(new GameObject("Coin")); one.count = 3; one.TimeDelay = 1;
            respawner = one.gameObject;
            var list = Add<ObjectListRespawn>("ListRespawn");
            list.Obj = new[] { EngineHost.Prefab(new GameObject("Gem")), EngineHost.Prefab(new GameObject("Gem")) };
            // Two Gems, 0.5 s apart, after which the list respawner lives on for SurvivalTime 1.
            list.count = 2; list.TimeDelay = 0.5f; list.SurvivalTime = 1;
            listRespawner = list.gameObject;
            var delay = Add<DelayDestroyControler>("Delay");
            delay.transform.position = new Vector3(0, 0, 7);
            // After 1.5 s it destroys the targets, spawns Blast at its own position, moves the
            // listed child to Parent and removes itself.
            delay.Delay = 1.5f; delay.DestroyThis = true;
            delay.Targets = new[] { target = new GameObject("Target") };
            delay.Instance = EngineHost.Prefab(new GameObject("Blast"));
            child = new GameObject("Child");
            child.transform.parent = delay.transform;
            delay.Childs = new[] { child.transform };
            delay.Parent = (parent = new GameObject("Parent")).transform;
        });
        EngineHost.Run(1.2f);
        // At 1.2 s two coins and both gems exist, and the target is still there.
        Assert.Equal(2, Count("Coin(Clone)"));
        Assert.Equal(2, Count("Gem(Clone)"));
        Assert.True(target);
        EngineHost.Run(0.6f);
        // At 1.8 s the list respawner still exists, while the delay controller has done all its
        // work.
        Assert.True(listRespawner);
        Assert.False(target);
        Assert.Equal(new Vector3(0, 0, 7), GameObject.Find("Blast(Clone)").transform.position);
        Assert.Same(parent.transform, child.transform.parent);
        Assert.Equal(0, Count("Delay"));
        EngineHost.Run(1.5f);
        // By 3.3 s the third coin is out and both respawners have removed themselves.
        Assert.Equal(3, Count("Coin(Clone)"));
        Assert.False(respawner);
        Assert.False(listRespawner);

        EngineHost.Build(() => Add<DelScene>("DelScene"));
        EngineHost.Step(0.1f);
        // DelScene clears every object in the scene within one frame.
        Assert.Empty(Object.FindObjectsOfType<GameObject>());
    }

    [Fact]
    public void LookAtTurnsToItsTargetAndActivateOnStageOnlyInItsLevel()
    {
        LookAtObject look = null;
        GameObject here = null, elsewhere = null;
        // Registered as level 1 under the name Stage1, which each ActivateOnStage compares with
        // its StageName.
        EngineHost.RegisterScene(1, "Stage1", () =>
        {
            look = Add<LookAtObject>("Look");
            look.LookAt = new GameObject("Target");
            look.LookAt.transform.position = new Vector3(10, 0, 0);
            foreach (var stage in new[] { "Stage1", "Stage2" })
            {
                var go = new GameObject(stage);
                go.SetActive(false);
                var a = Add<ActivateOnStage>("Activate");
                a.StageName = stage; a.Go = go;
                if (stage == "Stage1") here = go; else elsewhere = go;
            }
        });
        EngineHost.LoadLevel(1);
        EngineHost.Step(0.1f);
        // The target lies at x 10 from the origin, so the forward axis turns to +x.
        Near(Vector3.right, look.transform.forward);
        Assert.True(here.activeSelf);
        Assert.False(elsewhere.activeSelf);
    }

    [Fact]
    public void UiMovesSpinsTypesAndPlaysParticlesOnItsClock()
    {
        UIRectMove move = null;
        UIRotateTransform spin = null, pong = null, remote = null;
        Text text = null;
        ParticleSystem own = null, child = null, nested = null;
        EngineHost.Build(() =>
        {
            move = AddUi<UIRectMove>("Move");
            // 10 units per second along x for 1 s reaches x 10.
            move.Dir = new Vector3(10, 0, 0);
            spin = AddUi<UIRotateTransform>("Spin");
            // 90 degrees per second about z.
            spin.Speed = new Vector3(0, 0, 90);
            remote = AddUi<UIRotateTransform>("Remote");
            remote.Speed = spin.Speed;
            // Remote spins another transform instead of its own.
            remote.Transform = Add<RectTransform>("Icon");
            pong = AddUi<UIRotateTransform>("Pong");
            // A ping-pong swing at 100 degrees per second with a 0.5 s ramp, on unscaled time.
            pong.Speed = new Vector3(0, 0, 100); pong.PingPong = true; pong.SlowAccelTime = 0.5f;
            pong.UnscaledTime = true;
            text = Add<Text>("Text");
            text.text = "Hello world!";
            var printer = text.gameObject.AddComponent<UITextPrinting>();
            // 6 characters per second prints "Hello " within the first second.
            printer.text = text; printer.CharSec = 6;
            own = Add<ParticleSystem>("Particles");
            own.gameObject.AddComponent<UIParticleUnscaledTime>();
            var holder = new GameObject("Effects").AddComponent<ParticleUnscaledTime>();
            child = Add<ParticleSystem>("Sparks");
            child.transform.parent = holder.transform;
            nested = Add<ParticleSystem>("Embers");
            nested.transform.parent = child.transform;
        });
        EngineHost.Run(1);
        Near(new Vector3(10, 0, 0), move.transform.position, 0.01f);
        Assert.Equal(90f, spin.transform.localEulerAngles.z, 0.1f);
        Assert.Equal(90f, remote.Transform.localEulerAngles.z, 0.1f);
        Assert.Equal(100f, pong.Speed.z, 0.01f);
        Assert.Equal("Hello ", text.text.Substring(0, 6));

        // Stopping time freezes the scaled move, while the text, the pong and the unscaled
        // particles keep going. The particle time reaches 1 + 1.5 = 2.5 s, including the child and
        // its nested child under ParticleUnscaledTime.
        Time.timeScale = 0;
        EngineHost.Run(1.5f);
        Near(new Vector3(10, 0, 0), move.transform.position, 0.01f);
        Assert.Equal("Hello world!", text.text);
        Assert.Equal(2.5f, own.time, 0.05f);
        Assert.Equal(2.5f, child.time, 0.05f);
        Assert.Equal(2.5f, nested.time, 0.05f);
        // By now the swing has reversed to -100.
        Assert.Equal(-100f, pong.Speed.z, 0.01f);

        // Resumed as the swing turns, it swings afresh; a second Pong would turn it again within 0.75 s.
        EngineHost.Run(3);
        // Pause and focus events arrive after 3 more seconds; 0.75 s later the speed reads +100
        // again.
        EngineHost.SendPause(false);
        EngineHost.SendFocus(true);
        EngineHost.Run(0.75f);
        Assert.Equal(100f, pong.Speed.z, 0.01f);
    }

    [Fact]
    public void DeviceKeyClicksOnlyTheLastActiveButtonAndDisabledPlatformsHideIt()
    {
        int first = 0, second = 0;
        GameObject hidden = null, last = null;
        EngineHost.Build(() =>
        {
            foreach (var name in new[] { "First", "Second", "Hidden" })
            {
                var btn = Add<Button>(name);
                var device = btn.gameObject.AddComponent<DeviceButton>();
                device.Key = KeyCode.Escape;
                // Only Hidden lists Android among its disabled platforms, and the test expects
                // that button to be deactivated.
                device.DisablePlatform = name == "Hidden" ? new[] { RuntimePlatform.Android } : new RuntimePlatform[0];
                if (name == "First") btn.onClick.AddListener(() => first++);
                if (name == "Second") btn.onClick.AddListener(() => second++);
                if (name == "Hidden") hidden = btn.gameObject; else last = btn.gameObject;
            }
        });
        EngineHost.Step(0.1f);
        Assert.False(hidden.activeSelf);
        // Escape clicks only the last active button, Second.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step(0.1f);
        Assert.Equal((0, 1), (first, second));
        // With Second deactivated, Escape goes to First instead.
        last.SetActive(false);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step(0.1f);
        Assert.Equal((1, 1), (first, second));
    }

    /// <summary>
    /// Builds a console with a Panel holding the Log text. When prefab is true it is also
    /// registered as the MyDebug resource, which is how the second half of the debug test gets its
    /// console.
    /// </summary>
    static MyDebug DebugConsole(bool prefab)
    {
        var console = Add<MyDebug>("MyDebug");
        console.Panel = new GameObject("Panel");
        console.Panel.transform.parent = console.transform;
        console.LogTxt = Add<Text>("Log");
        console.LogTxt.transform.parent = console.Panel.transform;
        if (prefab)
            EngineHost.RegisterResource("MyDebug", console.gameObject);
        return console;
    }

    [Fact]
    public void DebugConsoleKeepsItselfCollectsShowsClearsAndHides()
    {
        MyDebug placed = null;
        EngineHost.Build(() => placed = DebugConsole(false));
        EngineHost.Step(0.1f);
        Debug.Log("placed");
        // The placed console survives loading level 2, stays the Instance and still holds the line
        // logged before the load.
        EngineHost.LoadLevel(2);
        MyDebug.Show();
        Assert.Same(placed, MyDebug.Instance);
        // Each logged line ends with a newline.
        Assert.Equal("placed\n", placed.LogTxt.text);

        // After the reset, the console built as a registered resource is the Instance right after
        // building and still is after a frame.
        EngineHost.Reset();
        EngineHost.Build(() => DebugConsole(true));
        var made = MyDebug.Instance;
        EngineHost.Step(0.1f);
        Debug.Log("made");
        Assert.Same(made, MyDebug.Instance);
        Assert.False(made.Panel.activeSelf);
        // Four touches open the panel, which starts out hidden.
        EngineHost.TouchCount = 4;
        EngineHost.Step(0.1f);
        Assert.True(made.Panel.activeSelf);
        Assert.Equal("made\n", made.LogTxt.text);
        // Clear empties the log text, and Close hides the panel again.
        made.ClearBtn();
        Assert.Equal("", made.LogTxt.text);
        made.CloseBtn();
        Assert.False(made.Panel.activeSelf);
    }

    [Fact]
    public void NoInternetButtonFollowsTheConnectionOnResume()
    {
        // The connection is unreachable at start, so the button is made non-interactive.
        EngineHost.InternetReachability = NetworkReachability.NotReachable;
        Button btn = null;
        EngineHost.Build(() => btn = Add<Button>("Play").gameObject.AddComponent<NoInternet>().GetComponent<Button>());
        EngineHost.Step(0.1f);
        Assert.False(btn.interactable);
        EngineHost.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // A resume event checks reachability again, now via carrier data, and makes the button
        // interactive.
        EngineHost.SendPause(false);
        Assert.True(btn.interactable);
    }

    [Fact]
    public void ExitAsksTheApplicationToQuit()
    {
        // Exit is called directly on a newly added component, with no build and no frame.
        Add<ExitGame>("Exit").Exit();
        Assert.True(EngineHost.QuitRequested);
    }
}
