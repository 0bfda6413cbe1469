using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static TestScene;
using Random = UnityEngine.Random;

/// <summary>The stage as its scene holds it, and the helpers that build what fights on it.</summary>
public abstract class StageTests
{
    protected ShipContol ship;
    protected GameGUI gui;
    protected Canvas canvas;
    // The boss HP bar, two parents above the HP image, hidden until a boss shows it.
    protected GameObject bar;

    protected StageTests()
    {
        EngineHost.Reset();
        Random.seed = 1;
    }

    // The stage: the camera 20 over the ground looking down (it sees x ±6.5, z ±11.5), the ship at z -8 and the HUD.
    protected void Stage(Action build)
    {
        EngineHost.Build(() =>
        {
            var cam = Add<Camera>("Camera");
            cam.gameObject.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 20, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            cam.gameObject.AddComponent<CameraSlider>();
            ship = At(Add<ShipContol>("Ship"), 0, -8);
            gui = Add<GameGUI>("HUD");
            gui.MainCanvas = canvas = AddUi<Canvas>("Canvas");
            gui.ScoresGUI = Prefab(AddUi<Text>("Score"));
            gui.StageMusic = Sound("Music");
            gui.StageMusic.Play();
            bar = new GameObject("Bar");
            bar.SetActive(false);
            gui.UI_BossHP = AddUi<Image>("HP");
            gui.UI_BossHP.transform.SetParent(new GameObject("Frame").transform);
            gui.UI_BossHP.transform.parent.SetParent(bar.transform);
            gui.Dialog = new GameObject("Dialog");
            gui.Dialog.SetActive(false);
            gui.DialogText = AddUi<Text>("Line");
            build();
        });
        EngineHost.Step(0.02f);
    }

    protected static T Prefab<T>(T c) where T : Component { EngineHost.Prefab(c.gameObject); return c; }

    protected static T At<T>(T c, float x, float z) where T : Component { c.transform.position = new Vector3(x, 0, z); return c; }

    protected static GameObject Prefab(string name) { return EngineHost.Prefab(new GameObject(name)); }

    // An enemy with its mover and one material that flashes.
    protected static NPCControl Npc(string name, float health)
    {
        var npc = Add<hoMove>(name).gameObject.AddComponent<NPCControl>();
        npc.Health = health;
        npc.DmgList = new List<GameObject>();
        npc.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        return npc;
    }

    protected static void Hit(Component target, float dmg) { target.SendMessage("DoDamage", new DmgPar(dmg, Vector3.zero)); }
}
