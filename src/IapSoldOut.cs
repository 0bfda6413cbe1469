/*
 * Shows SoldObj whenever the third hangar ship's status is anything but Buy; Init is re-run after
 * a purchase changes that status.
 */
using UnityEngine;

public class IapSoldOut : MonoBehaviour
{
    public GameObject SoldObj;

    private void Start ()
    {
        Init();
    }

    public void Init ()
    {
        SoldObj.SetActive(!(GameEnvironment.HShipStatus[2] == HangarShipStatus.Buy));
    }
}
