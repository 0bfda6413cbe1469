using System;
using UnityEngine;

/// <summary>
/// The game's tables, set up in the boot scene and kept across levels: the rewarded ads timeline, the cores
/// (indexed by CoreType) and the mods (indexed by ModsType).
/// </summary>
public class DataBase : MonoBehaviour
{
    public AdsTimeLine AdsTime;
    public CoreObj[] CoreList;
    public Modificator[] ModList;

    private void Awake ()
    {
        GameEnvironment.DataBase = this;
        DontDestroyOnLoad(gameObject);
    }
}

[Serializable]
public class CoreObj
{
    public int Count;
}

[Serializable]
public class Modificator
{
    public string Name;
    // Points bought out of AllPoints; SetPoints of them are set on the ship.
    public int Points;
    public int AllPoints;
    public int SetPoints;

    // Owned once a point is bought.
    public bool Enabled
    {
        get { return Points > 0; }
    }
}
