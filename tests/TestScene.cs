using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Helpers that build a scene's objects in code and check where they are.</summary>
public static class TestScene
{
    public static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    public static T AddUi<T>(string name) where T : Component { return Add<RectTransform>(name).gameObject.AddComponent<T>(); }

    public static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude < tolerance, expected + " expected, was " + actual);
    }
}
