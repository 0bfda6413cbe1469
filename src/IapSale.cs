/*
 * On start, when the stored sale timer is later than the current time in ticks, the SaleIAP object
 * is shown and this object is hidden.
 */
using System;

using UnityEngine;

public class IapSale : MonoBehaviour
{
    public GameObject SaleIAP;
    public int[] ShowRank;


    private void Start ()
    {
        if (GameEnvironment.SaleTimer > DateTime.Now.Ticks)
        {
            SaleIAP.SetActive(true);
            gameObject.SetActive(false);
        }
    }

}
