/*
 * Wraps Unity IAP. Init builds a product catalogue from IapList and starts store initialisation
 * with this object as the listener; OnInitialized keeps the controller and reports the purchasable
 * products through OnIapInit. BuyProduct sets StartBuy and asks the controller to buy, after which
 * the store calls ProcessPurchase or OnPurchaseFailed; both clear StartBuy and raise OnPurchase.
 * Every static member goes through Instance, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;


public delegate void IapPurchase (bool ok);

public delegate void IapInit (List<IAPObj> ios, bool ok);

/// <summary>
/// Describes one product: its ids, store type, the coin Count granted, the no-ads flag and a
/// Special event run on purchase.
/// </summary>
[Serializable]
public class IAPObj
{
    public string Id;
    public string GoogleId;
    public ProductType type;
    public int Count;
    /// <summary>
    /// Iap holds store metadata and is filled only on the copies built by ReturtIapList; it is
    /// excluded from serialisation.
    /// </summary>
    [NonSerialized]
    public ProductMetadata Iap;
    internal int price_int;
    internal string price;
    internal int valval;
    internal string title;
    internal string desc_label;
    internal string idid;
    public bool NoADS;
    public UnityEvent Special;
}

public class IapManager : MonoBehaviour, IStoreListener
{
    public static IapManager Instance;

    public IAPObj[] IapList;
    public static bool StartBuy;
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;

    public static event IapInit OnIapInit;

    public static event IapPurchase OnPurchase;


    // Use this for initialization
    public void Awake ()
    {
        // A second IapManager leaves Instance unchanged and skips the id rewrite, so its entries
        // keep their original Id.
        if (Instance)
            return;
        Instance = this;
        foreach (IAPObj t in IapList)
        {
            // только для андроида
            t.Id = t.GoogleId;

        }
    }

    public static void Init (bool forceInit = false)
    {
        Debug.Log("IapManager.Init()");
        // Once a controller exists, the current list is reported again through OnIapInit instead
        // of reinitialising, unless forceInit asks for a fresh store setup.
        if (Instance.m_Controller != null && !forceInit)
        {
            Instance.ReturtIapList(Instance.m_Controller);
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (IAPObj item in Instance.IapList)
        {
            // Имя товара, Тип товара
            builder.AddProduct(item.Id, item.type);
        }
        // Initialisation completes asynchronously by calling OnInitialized or OnInitializeFailed
        // on the instance.
        UnityPurchasing.Initialize(Instance, builder);
    }

    #region IStoreListener implementation

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        // Клиент подключился к библиотеки, returtIapList - 
        // возвращает список товаров доступных для покупки, 
        // возвращаем вызывающему методу
        ReturtIapList(controller);
    }

    void ReturtIapList (IStoreController controller)
    {
        Debug.Log("IapManager.ReturtIapList()");
        var l = new List<IAPObj>();
        foreach (IAPObj o in IapList)
        {
            Debug.LogFormat("IAP ID = {0}", o.Id);
            Product prod = controller.products.WithID(o.Id);
            // The reported list holds new IAPObj copies with only Iap, Id and Count set, so the
            // originals' NoADS and Special are not carried over. Products not available to
            // purchase are left out.
            if (prod.availableToPurchase)
            {
                var obj = new IAPObj();
                obj.Iap = prod.metadata;
                obj.Id = o.Id;
                obj.Count = o.Count;
                l.Add(obj);
            }
        }
        // The flag is true even when no product was available and the list is empty.
        if (OnIapInit != null)
            OnIapInit(l, true);
    }

    internal static void BuyProduct (string Id)
    {
        StartBuy = true;
        // m_Controller stays null until initialisation succeeds, so a purchase can only follow a
        // successful Init.
        Instance.m_Controller.InitiatePurchase(Id);
    }

    void OnDeferred (Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }


    public void OnInitializeFailed (InitializationFailureReason error)
    {
        Debug.Log(error.ToString());
        if (OnIapInit != null)
            OnIapInit(new List<IAPObj>(), false);
    }


    public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
    {
        if (OnPurchase != null)
            OnPurchase(false);
        StartBuy = false;
    }

    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
    {
        StartBuy = false;
        string purchasedID = e.purchasedProduct.definition.id;
        string storeSpecificId = e.purchasedProduct.definition.storeSpecificId;

        foreach (IAPObj o in IapList)
        {
            // A purchase matches either the catalogue id or the store-specific id, and the break
            // applies only the first matching entry.
            if (o.Id == purchasedID || o.Id == storeSpecificId)
            {
                GameEnvironment.Coins += o.Count;
                if (o.NoADS)
                {
                    PlayerPrefs.SetInt("NoADS",1);
                }
                // Special runs after the coins are added and before Save, so anything it changes
                // in GameEnvironment is saved together with the coins.
                o.Special.Invoke();
                GameEnvironment.Save();
                break;
            }
        }
        if (OnPurchase != null)
        {
            OnPurchase(true);
        }

        // OnPurchase(true) is raised even when no entry matched. Returning Complete tells Unity
        // IAP the purchase is finished.
        return PurchaseProcessingResult.Complete;
    }

    public void RestorePurchase () {
    }


    #endregion

}
