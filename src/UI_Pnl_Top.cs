using UnityEngine;

/// <summary>
/// The menu's top panel, whose crystal counter flashes red when crystals are short.
/// </summary>
public class UI_Pnl_Top : MonoBehaviour
{
    public static UI_Pnl_Top Instance;

    public UITopSplash CrystalSplash;

    private void Awake ()
    {
        Instance = this;
    }

    public static void CrystalRedShow ()
    {
        Instance.CrystalSplash.RedShow();
    }
}
