using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop window: when it opens it asks the store for its packs and shows them on the coin pack
/// buttons. Animating locks the shop's buttons while an effect runs.
/// </summary>
public class UI_Wnd_IAP : MonoBehaviour
{
    public static UI_Wnd_IAP Instance;
    public static bool Animating;
    public static List<IAPObj> IAPList;

    public bool Connected;
    public bool InternetError;
    public GameObject[] Tabs;
    public GameObject CrystalTab;
    public GameObject RedPushPrefab;
    public CrystalShopOpen OpenFrom;

    private void OnEnable ()
    {
        Instance = this;
        IapManager.OnIapInit += IapInit;
        IapManager.Init();
    }

    private void OnDisable ()
    {
        IapManager.OnIapInit -= IapInit;
        // Closing stops Lock, so the lock is released here.
        Animating = false;
    }

    void IapInit (List<IAPObj> ios, bool ok)
    {
        IAPList = ios;
        Connected = ok;
        InternetError = !ok && !CheckInternet.getInternetConnect();
        foreach (UI_Btn_IAP_Buy btn in FindObjectsOfType<UI_Btn_IAP_Buy>())
            btn.OnEnable();
    }

    // The error sound, and the red push shown on the button for one unscaled second.
    public void RedPush (Transform button)
    {
        MainGUI.Instance.ErrorSound.Play();
        StartCoroutine(Flash(GameEnvironment.Instantiate_IAP_FX(RedPushPrefab, button)));
    }

    IEnumerator Flash (GameObject go)
    {
        yield return new WaitForUnscaledSeconds(1f);
        Destroy(go);
    }

    // Shows the crystal tab and keeps where it was opened from.
    public void OpenCrystalShop (CrystalShopOpen from)
    {
        OpenFrom = from;
        foreach (GameObject tab in Tabs)
            tab.SetActive(tab == CrystalTab);
    }

    public void AnimTime (float time)
    {
        StartCoroutine(Lock(time));
    }

    IEnumerator Lock (float time)
    {
        Animating = true;
        yield return new WaitForUnscaledSeconds(time);
        Animating = false;
    }
}
