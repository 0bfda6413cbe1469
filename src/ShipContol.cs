using UnityEngine;

/// <summary>
/// The player's ship on a stage: its health, lowered by what hits it; at none the stage is lost.
/// </summary>
public class ShipContol : MonoBehaviour
{
    public static ShipContol Instance;
    public static GameObject Player;

    public float _health = 100;

    private void Awake ()
    {
        Instance = this;
        Player = gameObject;
    }

    public void DoDamage (DmgPar d)
    {
        if (_health <= 0)
            return;
        _health -= d.dmg;
        if (_health <= 0)
            CameraSlider.Instance.GameOver(1f);
    }
}
