using UnityEngine;

/// <summary>
/// One hit: its damage and where it landed, sent with DoDamage.
/// </summary>
public class DmgPar
{
    public float dmg;
    public Vector3 point;

    public DmgPar (float dmg, Vector3 point)
    {
        this.dmg = dmg;
        this.point = point;
    }
}
