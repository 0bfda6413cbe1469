// Stand-in for the Android expansion file (OBB) downloader plugin: the device's OBB folder, which the host may set.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    // The device's expansion folder, where main.*.obb and patch.*.obb are looked for; null when there is no external storage.
    public static string ExpansionFolder = Path.Combine(Path.GetTempPath(), "obb-stand-in");
    // Set when the game asks for the download; nothing is fetched here, the host may put the files in the folder.
    public static bool FetchRequested;

    public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

    public static string GetExpansionFilePath() { return ExpansionFolder; }

    public static string GetMainOBBPath(string expansionFilePath) { return Find(expansionFilePath, "main.*.obb"); }

    public static string GetPatchOBBPath(string expansionFilePath) { return Find(expansionFilePath, "patch.*.obb"); }

    public static void FetchOBB() { FetchRequested = true; }

    static string Find(string folder, string pattern)
    {
        string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, pattern) : new string[0];
        return files.Length > 0 ? files[0] : null;
    }
}
