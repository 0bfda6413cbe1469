using System;
using UnityEngine;

/// <summary>
/// The host's part for the start: it builds the boot scene and registers the levels that a build holds,
/// then runs frames until the boot has led to the story (first start) or the main menu (saved game).
/// </summary>
public static class Program
{
    public static void Main()
    {
        EngineHost.RegisterScene(0, "Boot", BuildBoot);
        EngineHost.RegisterScene(1, "LoadMainMenu", () => new GameObject("LoadMainMenu").AddComponent<LoadMainMenu>());
        EngineHost.RegisterScene(2, "StoryLine", () => { });
        EngineHost.RegisterScene(3, "MainMenu", () => { });
        EngineHost.LoadLevel(0);
        for (float t = 0; t < 10 && Application.loadedLevel < 2; t += 0.1f)
            EngineHost.Step(0.1f);
        Console.WriteLine("Loaded level: " + Application.loadedLevelName);
    }

    static void BuildBoot()
    {
        GameObject loading = EngineHost.Prefab(new GameObject("Loading"));
        ObbCheck obb = new GameObject("ObbCheck").AddComponent<ObbCheck>();
        obb.Loading = loading;
        obb.Permission = new GameObject("Permission");
        GameSettings settings = new GameObject("GameSettings").AddComponent<GameSettings>();
        settings.Loading = loading;
        settings.MainMenuName = "MainMenu";
        DataBase data = new GameObject("DataBase").AddComponent<DataBase>();
        data.AdsTime = data.gameObject.AddComponent<AdsTimeLine>();
        data.AdsTime.TimeLine = new[] { new AdsTime { Coins = 100 } };
        data.CoreList = new CoreObj[4];
        data.ModList = new Modificator[(int)ModsType.None];
        for (int i = 0; i < data.CoreList.Length; i++)
            data.CoreList[i] = new CoreObj();
        for (int i = 0; i < data.ModList.Length; i++)
            data.ModList[i] = new Modificator { Name = ((ModsType)i).ToString(), AllPoints = 5 };
    }
}
