using System;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// The player's game for the whole run: the counters, ships, mods and cores, saved in PlayerPrefs, with the
/// boot scene's DataBase and the menu stage on show.
/// </summary>
public static class GameEnvironment
{
    public static int Coins;
    public static int Crystals;
    public static int Energy = 100;
    public static int Rank;
    // Ship 0 is the one the player starts with; the others are for sale.
    public static HangarShipStatus[] HShipStatus = { HangarShipStatus.Equiped, HangarShipStatus.Buy, HangarShipStatus.Buy };
    // DateTime ticks until which the sale is offered.
    public static long SaleTimer;
    public static bool DistanceBoost;
    public static bool loaded;
    public static DataBase DataBase;
    public static UI_Menu_Stage MenuActiveStage;

    // True while nothing is saved yet.
    public static bool isFirstStart
    {
        get { return !PlayerPrefs.HasKey("Coins"); }
    }

    public static LanguageManager Translator
    {
        get { return LanguageManager.Instance; }
    }

    public static string GetTextValue (string key)
    {
        return Translator.GetTextValue(key);
    }

    public static Modificator GetMod (string name)
    {
        return Array.Find(DataBase.ModList, m => m.Name == name);
    }

    // The effect is placed under the UI parent at scale one; no prefab gives null.
    public static GameObject Instantiate_IAP_FX (GameObject prefab, Transform parent)
    {
        if (prefab == null)
            return null;
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.SetParent(parent, false);
        go.transform.localScale = Vector3.one;
        return go;
    }

    // What was never saved keeps the value it has.
    public static void Load ()
    {
        loaded = true;
        Coins = PlayerPrefs.GetInt("Coins", Coins);
        Crystals = PlayerPrefs.GetInt("Crystals", Crystals);
        Energy = PlayerPrefs.GetInt("Energy", Energy);
        Rank = PlayerPrefs.GetInt("Rank", Rank);
        DistanceBoost = PlayerPrefs.GetInt("DistanceBoost", DistanceBoost ? 1 : 0) == 1;
        SaleTimer = long.Parse(PlayerPrefs.GetString("SaleTimer", SaleTimer.ToString()));
        for (int i = 0; i < HShipStatus.Length; i++)
            HShipStatus[i] = (HangarShipStatus)PlayerPrefs.GetInt("Ship" + i, (int)HShipStatus[i]);
        for (int i = 0; i < DataBase.ModList.Length; i++)
        {
            DataBase.ModList[i].Points = PlayerPrefs.GetInt("ModPoints" + i, DataBase.ModList[i].Points);
            DataBase.ModList[i].SetPoints = PlayerPrefs.GetInt("ModSetPoints" + i, DataBase.ModList[i].SetPoints);
        }
        for (int i = 0; i < DataBase.CoreList.Length; i++)
            DataBase.CoreList[i].Count = PlayerPrefs.GetInt("Core" + i, DataBase.CoreList[i].Count);
        AdsTimeLine ads = DataBase.AdsTime;
        ads.Current = PlayerPrefs.GetInt("AdsCurrent", ads.Current);
        ads.LastShow = new DateTime(long.Parse(PlayerPrefs.GetString("AdsLastShow", ads.LastShow.Ticks.ToString())));
    }

    public static void Save ()
    {
        PlayerPrefs.SetInt("Coins", Coins);
        PlayerPrefs.SetInt("Crystals", Crystals);
        PlayerPrefs.SetInt("Energy", Energy);
        PlayerPrefs.SetInt("Rank", Rank);
        PlayerPrefs.SetInt("DistanceBoost", DistanceBoost ? 1 : 0);
        PlayerPrefs.SetString("SaleTimer", SaleTimer.ToString());
        for (int i = 0; i < HShipStatus.Length; i++)
            PlayerPrefs.SetInt("Ship" + i, (int)HShipStatus[i]);
        for (int i = 0; i < DataBase.ModList.Length; i++)
        {
            PlayerPrefs.SetInt("ModPoints" + i, DataBase.ModList[i].Points);
            PlayerPrefs.SetInt("ModSetPoints" + i, DataBase.ModList[i].SetPoints);
        }
        for (int i = 0; i < DataBase.CoreList.Length; i++)
            PlayerPrefs.SetInt("Core" + i, DataBase.CoreList[i].Count);
        PlayerPrefs.SetInt("AdsCurrent", DataBase.AdsTime.Current);
        PlayerPrefs.SetString("AdsLastShow", DataBase.AdsTime.LastShow.Ticks.ToString());
        PlayerPrefs.Save();
    }
}
