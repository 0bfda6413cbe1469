/*
 * Grants a bundle: it marks the third hangar ship as Equip and fills three named mods to their
 * full points. It then re-runs Init on every IapSoldOut in the scene so their sold markers match
 * the new ship status.
 */
using UnityEngine;

public class IapItemBuy : MonoBehaviour
{
    public void BuySpecial ()
    {
        //Buy ARMOR+LASER
        GameEnvironment.HShipStatus[2] = HangarShipStatus.Equip;
        var mod = GameEnvironment.GetMod("ARMOR+LASER");
        mod.Points = mod.AllPoints;
        mod.SetPoints = mod.Points;
        mod = GameEnvironment.GetMod("LASER 1");
        mod.Points = mod.AllPoints;
        mod.SetPoints = mod.Points;
        mod = GameEnvironment.GetMod("SHIELD 2");
        mod.Points = mod.AllPoints;
        mod.SetPoints = mod.Points;

        var iapSOs = FindObjectsOfType<IapSoldOut>();
        foreach (var x in iapSOs)
        {
            x.Init();
        }
    }

}
