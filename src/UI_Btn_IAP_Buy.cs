/*
 * Real-money purchase button for the IAP product at Idx. OnEnable fills in the amount and price
 * from the window's product list. A click runs StartBuy on MainGUI, which holds the shared
 * Animating lock and waits for the store's OnPurchase callback. It then either plays the coin
 * effect and animates the counter, or fades the push effect and releases the lock.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Stores;


public class UI_Btn_IAP_Buy : MonoBehaviour
{
    public int Idx;
    public string ID;
    public Text Value;
    public Text Price;
    public Text Comment;
    public Text NoADS;
    public GameObject FxPrefab;
    public int FxCount;
    public int FxTime;
    public RectTransform FxEndPoint;
    public GameObject PushPrefab;
    GameObject Push;
    Button btn;
    bool TryBuy, BuySuccess;

    IAPObj iap;

    // Use this for initialization
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(Buy);
    }

    public void OnEnable()
    {
        if (UI_Wnd_IAP.Instance && (UI_Wnd_IAP.IAPList != null) && UI_Wnd_IAP.IAPList.Count > Idx)
        {
            iap = UI_Wnd_IAP.IAPList[Idx];

            // On Android, a null window entry falls back to IapManager's own list at the same
            // index.
            if(Application.platform == RuntimePlatform.Android && iap == null)
                iap = IapManager.Instance.IapList[Idx];

            ID = iap.Id;
            if (Value)
                Value.text = iap.Count.ToString();

            var s = iap.Iap.localizedPriceString;
            // A price starting with a digit is shown as is; otherwise a space is inserted after
            // its first character, so "$0.99" becomes "$ 0.99".
            if ("0123456789".IndexOf(s.Substring(0, 1)) >= 0)
			{
				Price.text =  s;
            }
            else
            {
                Price.text =  s.Substring(0, 1) + " " + s.Substring(1);
            }
			
            if (Comment)
                Comment.text = string.Empty;
            if (NoADS)
                NoADS.text = "+No ADS";
        }
    }

    public void Buy()
    {
        // Refuses while another purchase animation runs, while the window is closed, or while the
        // store is already buying.
        if (UI_Wnd_IAP.Animating || !UI_Wnd_IAP.Instance || IapManager.StartBuy)
            return;
        
        MainGUI.Instance.StartCoroutine(StartBuy());
    }

    IEnumerator StartBuy()
    {
        UI_Wnd_IAP.Animating = true;
        Push = GameEnvironment.Instantiate_IAP_FX(PushPrefab, transform);

        // Coins before the purchase, used as the starting value of the counter animation.
        int co = GameEnvironment.Coins;
        IapManager.OnPurchase += IAPPurchase;
        TryBuy = true;
        
        IapManager.BuyProduct(ID);

        // Waits frame by frame until IAPPurchase clears TryBuy.
        while (TryBuy)
        {
            yield return null;
        }

        if (BuySuccess)
        {
            if (Push)
                Destroy(Push);

            BuyFx();
            // On success the lock stays set; the effect's UIRespawn, when present, clears it on
            // destruction.
            StartCoroutine(ChangeRes(co));
        }
        else
        {
            if (Push)
            {
                Animator Anim = Push.GetComponent<Animator>();
                if (Anim)
                    Anim.SetBool("show", false);

                float t = 0;
                while (t < .3f)
                {
                    t += Time.unscaledDeltaTime;
                    yield return null;
                }

                Destroy(Push);
            }

            UI_Wnd_IAP.Animating = false;
        }
    }

    /// <summary>
    /// Counts from cr up to the coins already credited. With cr 500, 1500 now and FxTime 2, the
    /// counter shows 1000 at t 1; Lerp clamps, so the last frame writes 1500.
    /// </summary>
    IEnumerator ChangeRes(int cr)
    {
        int EndCr = GameEnvironment.Coins;

        float t = 0;

        while (t < FxTime)
        {
            t += Time.unscaledDeltaTime;
            GameEnvironment.Coins = (int)Mathf.Lerp(cr, EndCr, t / FxTime);
            MainGUI.Instance.UpdateData();
            yield return null;
        }

    }


    void IAPPurchase(bool ok)
    {
        if (!ok)
        {
            UI_Wnd_IAP.Instance.Connected = false;
            UI_Wnd_IAP.Instance.InternetError = !CheckInternet.getInternetConnect();
        }

        BuySuccess = ok;
        TryBuy = false;

        // Unsubscribing limits the handler to one call per attempt.
        IapManager.OnPurchase -= IAPPurchase;
    }

    void BuyFx()
    {
        GameObject go = GameEnvironment.Instantiate_IAP_FX(FxPrefab, transform);
        if (!go)
            return;

        UIRespawn respawn = go.GetComponent<UIRespawn>();
        if (respawn)
        {
            respawn.RespTime = FxTime;
            respawn.Count = FxCount;
            respawn.EndPoint = FxEndPoint;
            respawn.DeleteAfterEnd = true;
        }
    }
}
