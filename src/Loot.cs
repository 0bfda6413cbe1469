/*
 * Drops one randomly chosen item the first time DropLoot is called, with each entry's Percent used
 * as a weight. Start totals the weights and sorts the entries from highest to lowest Percent.
 * DropLoot then walks the list, subtracting weights until the roll fits an entry.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class LootType
{
    public GameObject Drop;
    public int Percent;
}

[AddComponentMenu("Game/loot")]
public class Loot : MonoBehaviour
{
    public int Rank;

    public List<LootType> LootList;
    public Transform DropPoint = null;
    public Vector3 Offset;
    private int pr;
    private bool dropped;

    // Use this for initialization
    private void Start ()
    {
        foreach (LootType l in LootList)
        {
            // pr is the sum of all weights, so the Percent values need not add up to 100.
            pr += l.Percent;
        }
        LootList.Sort(delegate (LootType a, LootType b)
        {
            if (a.Percent > b.Percent)
                return -1;
            if (a.Percent < b.Percent)
                return 1;
            return 0;
        });
    }

    public void DropLoot ()
    {
        if (dropped)
            return;
        dropped = true;
        // Integer Random.Range excludes the upper bound, so the roll runs from 0 to pr inclusive.
        // With weights 50 and 30, pr is 80: a roll of 65 passes the first entry, becomes 15 and
        // picks the second.
        var i = UnityEngine.Random.Range(0, pr + 1);
        foreach (LootType l in LootList)
        {
            if (i <= l.Percent)
            {
                // An entry with no Drop can still win the roll and then drops nothing, which acts
                // as an empty share.
                if (l.Drop != null)
                {
                    GameObject go = Instantiate(l.Drop, transform.position, Quaternion.identity) as GameObject;
                    if (DropPoint)
                        go.transform.position = DropPoint.position;
                    go.transform.position = go.transform.position + Offset;
                    if (go.layer == 15)
                    { // Бонусы
                        var bonus = go.GetComponent<CrateBonus>();
                        if (bonus)
                        {
                            // The bonus's respawn centre is set to the drop position and its
                            // RespLenght to zero.
                            bonus.RespCenter = (DropPoint) ? DropPoint.position : transform.position;
                            bonus.RespLenght = 0;
                        }
                    }
                }
                break;
            }
            i -= l.Percent;
        }
    }


    // Update is called once per frame
    private void Update ()
    {
    }
}
