/*
 * Crystal-priced box button. A click deducts CrystalPrice and plays a short push effect, then
 * grants the configured prizes, saves and refreshes the related UI panels. Without enough crystals
 * it flashes red and opens the crystal shop at the box page one second later. Start marks the box
 * sold out when its ship is no longer buyable or every random mod is enabled, and GetPrize calls
 * Start again to recheck that after a purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Btn_IAP_Box : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public Text Price;
    public Text Title;
    public Text Description;
    public bool RareCore;
    public bool FireFly;
    public string[] MaxMods;
    public string[] RandomMods;
    public GameObject SoldOut;
    public int CrystalPrice;
    public GameObject PushPrefab;
    GameObject Push;
    // Use this for initialization
    void Start()
    {
        if (FireFly)
        {
            // Ship slot 2 is the one this box grants, so it is sold out once that ship is no
            // longer Buy.
            if (GameEnvironment.HShipStatus[2] != HangarShipStatus.Buy)
            {
                if (SoldOut) SoldOut.SetActive(true);
            }
        }

        if (HasRandomMods())
        {
            if (SoldOut) SoldOut.SetActive(true);
        }
    }

    /// <summary>
    /// Returns true only when the list is non-empty and every listed mod is already enabled,
    /// meaning nothing is left to draw. An empty list returns false.
    /// </summary>
    bool HasRandomMods()
    {
        if (RandomMods.Length == 0)
            return false;

        foreach (string m in RandomMods)
        {
            Modificator mod = GameEnvironment.GetMod(m);
            if (!mod.Enabled)
                return false;
        }

        return true;
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (GameEnvironment.Crystals < CrystalPrice)
        {
            UI_Pnl_Top.CrystalRedShow();
            StartCoroutine(RedPush());
            return;
        }

        // Crystals are taken here, before the effect and the prize, and the counter is refreshed
        // at once.
        GameEnvironment.Crystals -= CrystalPrice;
        MainGUI.Instance.UpdateData();

        StartCoroutine(StartBuy());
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

        UI_Wnd_IAP.Instance.OpenCrystalShop(CrystalShopOpen.BoxShop);
    }

    IEnumerator StartBuy()
    {
        Push = GameEnvironment.Instantiate_IAP_FX(PushPrefab, transform);
        Animator Anim = Push.GetComponent<Animator>();

        float t = 0;

        while (t < .3f)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }


        // The effect is faded after 0.3 s, the prize is granted at that moment, and the effect is
        // destroyed 0.3 s later.
        Anim.SetBool("show", false);

        GetPrize();

        t = 0;
        while (t < .3f)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }

        Destroy(Push);
    }

    void GetPrize()
    {
        if (RareCore)
        {
            // A rare core box adds 10 cores of type Core5.
            GameEnvironment.DataBase.CoreList[(int)CoreType.Core5].Count += 10;
        }

        if (RandomMods.Length > 0)
        {
            List<Modificator> mods = new List<Modificator>();
            foreach (string m in RandomMods)
            {
                Modificator mod = GameEnvironment.GetMod(m);
                // Only mods not yet enabled are candidates. Random.Range with int bounds excludes
                // the upper bound, so any index from 0 to Count-1 may be picked.
                if (mod.Enabled)
                    continue;

                mods.Add(mod);
            }


            if (mods.Count > 0)
            {
                Modificator mod = mods[Random.Range(0, mods.Count)];
                BoxTrophy.SetupModeOnShip(mod);
            }
        }

        if (FireFly)
        {
            GameEnvironment.HShipStatus[2] = HangarShipStatus.Equip;
        }

        if (MaxMods.Length > 0)
        {

            // Every max mod is installed, whether or not it is already enabled.
            foreach (string m in MaxMods)
            {
                Modificator mod = GameEnvironment.GetMod(m);
                BoxTrophy.SetupModeOnShip(mod);
            }
        }

        GameEnvironment.Save();
        MainGUI.Instance.UpdateData();

        // Refreshes the core counters, hangar ship slots and hangar info panel so the new prize
        // shows without reopening the screen.
        UI_Core[] UI = FindObjectsOfType<UI_Core>();
        if (UI != null)
        {
            foreach (UI_Core core in UI)
            {
                core.UpdateData();
            }
        }

        UI_Hungar_Pnl_Ship[] IS = FindObjectsOfType<UI_Hungar_Pnl_Ship>();
        if (IS != null)
        {
            foreach (UI_Hungar_Pnl_Ship ship in IS)
            {
                ship.SetStatus(GameEnvironment.HShipStatus[ship.idx]);
            }
        }

        if (UI_Hungar_slider.Instance)
        {
            UI_Hungar_slider.Instance.UpdateInfoPanel(true);
        }

        Start();
    }
}
