using UnityEngine;

/// <summary>
/// A prize box that stands for a mod: once the mod is owned, DropIfModEnabled drops instead.
/// </summary>
public class SpecialLoot : MonoBehaviour
{
    public ModsType Mod = ModsType.None;
    public GameObject DropIfModEnabled;
}
