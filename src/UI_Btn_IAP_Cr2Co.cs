/*
 * Crystal-to-coin exchange button. OnEnable reads the offer at Idx from SKConst.k2m_list. A click
 * either flashes red and opens the coin shop, or takes the shared Animating lock, plays the coin
 * effect and moves both counters over FxTime before saving. The lock is released when the effect
 * object destroys itself or this button is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Btn_IAP_Cr2Co : MonoBehaviour
{
    public int Idx;
    public Text Value;
    public Text Price;
    public Text Comment;
    public Text NoADS;
    public GameObject FxPrefab;
    public int FxCount;
    public int FxTime;
    public RectTransform FxEndPoint;
    Button btn;
    private K2MObj iap;

    // Use this for initialization
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(Buy);
    }


    public void OnDisable()
    {
        UI_Wnd_IAP.Animating = false;
    }

    public void OnEnable()
    {
        if ((SKConst.k2m_list != null) && SKConst.k2m_list.Count > Idx)
        {
            iap = SKConst.k2m_list[Idx];

            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android the amounts are derived from Idx: Idx 2 gives 3000 coins for 30
                // crystals.
                iap.coins = 1000 + 1000 * Idx;
                iap.crystals = 10 + 10*Idx;
            }

            Value.text = iap.coins.ToString();
            Price.text = iap.crystals.ToString();
            Comment.text = string.Empty;
            NoADS.text = string.Empty;
        }
    }

    public void Buy()
    {
        if (UI_Wnd_IAP.Animating)
            return;

        if (iap.crystals > GameEnvironment.Crystals)
        {
            UI_Pnl_Top.CrystalRedShow();
            StartCoroutine(RedPush());
            return;
        }
        
        UI_Wnd_IAP.Animating = true;

        Fx();
        
        StartCoroutine(ChangeRes(iap.coins, iap.crystals));
    }

    IEnumerator RedPush()
    {
        UI_Wnd_IAP.Instance.RedPush(transform);
        float t = 0;
        while (t < 1f)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }

        UI_Wnd_IAP.Instance.OpenCrystalShop(CrystalShopOpen.CoinsShop);
    }

    IEnumerator ChangeRes(int CoinsVal, int CrystalsVal)
    {
        float t = 0;
        int co = GameEnvironment.Coins;
        int cr = GameEnvironment.Crystals;

        while (t < FxTime)
        {
            t += Time.unscaledDeltaTime;
            // Both counters move from their starting values, so at t/FxTime 0.5 with 2000 coins
            // and a 1000-coin offer, Coins reads 2500. Lerp clamps, so the final frame writes the
            // full amounts before Save.
            GameEnvironment.Coins = (int)Mathf.Lerp(co, co + CoinsVal, t / FxTime);
            GameEnvironment.Crystals = (int)Mathf.Lerp(cr, cr - CrystalsVal, t / FxTime);
            MainGUI.Instance.UpdateData();
            yield return null;
        }

        GameEnvironment.Save();
    }

    void Fx()
    {
        GameObject go = GameEnvironment.Instantiate_IAP_FX(FxPrefab, transform);
        UIRespawn respawn = go.GetComponent<UIRespawn>();
        // DeleteAfterEnd makes the effect destroy itself, which clears Animating.
        respawn.RespTime = FxTime;
        respawn.Count = FxCount;
        respawn.EndPoint = FxEndPoint;
        respawn.DeleteAfterEnd = true;

    }
}
