using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Helpers that build a scene's objects in code and check where they are.</summary>
public static class TestScene
{
    public static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    public static T AddUi<T>(string name) where T : Component { return Add<RectTransform>(name).gameObject.AddComponent<T>(); }

    public static PlaySound Sound(string name) { return Add<AudioSource>(name).gameObject.AddComponent<PlaySound>(); }

    public static bool Playing(PlaySound sound) { return sound.GetComponent<AudioSource>().isPlaying; }

    // The boot scene's tables: three ad slots, the four cores and the mods that the special offer names.
    public static DataBase Data()
    {
        var data = Add<DataBase>("DataBase");
        data.AdsTime = data.gameObject.AddComponent<AdsTimeLine>();
        data.AdsTime.TimeLine = new[] { new AdsTime { Coins = 10 }, new AdsTime { Coins = 20 }, new AdsTime { Coins = 30 } };
        data.CoreList = Enumerable.Range(0, 4).Select(i => new CoreObj()).ToArray();
        data.ModList = new[] { "ARMOR+LASER", "LASER 1", "SHIELD 2" }.Select(n => new Modificator { Name = n, AllPoints = 5 }).ToArray();
        return data;
    }

    public static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude < tolerance, expected + " expected, was " + actual);
    }
}
