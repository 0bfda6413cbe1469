/*
 * Crystal-priced energy refill button. It refuses when energy is exactly 100, sends the player to
 * the crystal shop when crystals are short, and otherwise runs a generator animation for AnimTime
 * seconds during which energy is filled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Btn_IAP_Energy : MonoBehaviour
{
    public Animator Anim;
    public Text Price;
    public float AnimTime = 6;
    RecEnergyObj iap;
	// Use this for initialization
	void Start () 
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
	}

    public void OnEnable()
    {
        if (UI_Wnd_IAP.Instance)
        {
            iap = SKConst.rec_energy_obj;
            Price.text = iap.crystals.ToString();
        }
    }

    void OnClick()
    {
        if (UI_Wnd_IAP.Animating)
            return;

        if (GameEnvironment.Energy == 100)
        {
            UI_Wnd_IAP.Instance.RedPush(transform);
            return;
        }

        if (GameEnvironment.Crystals < iap.crystals)
        {
            UI_Pnl_Top.CrystalRedShow();
            UI_Wnd_IAP.Instance.OpenCrystalShop(CrystalShopOpen.EnergyBuy);
            return;
        }

        StartCoroutine(Energize());
        UI_Wnd_IAP.Instance.AnimTime(AnimTime);
    }

    public PlaySound GeneratorSound;
    IEnumerator Energize()
    {
        GeneratorSound.Play();
        Anim.SetBool("show", true);
        float t = 0;
        bool adEnergy = true;
        while (t < AnimTime)
        {
            t += Time.unscaledDeltaTime;
            // Energy and crystals change only once, one second into the animation. If the object
            // is deactivated before then, the coroutine stops and nothing is charged.
            if (adEnergy && t > 1f)
            {
                GameEnvironment.Energy = 100;
                GameEnvironment.Crystals -= iap.crystals;
                GameEnvironment.Save();
                MainGUI.Instance.UpdateData();
                adEnergy = false;
            }
            yield return null;
        }
        GeneratorSound.Stop();
        Anim.SetBool("show", false);
    }
}
