using UnityEngine;

/// <summary>
/// A coin or crystal on the stage: flies by Velosity slowed by Drag, is pulled to the ship by
/// Force and flows down at Speed; the ship picks it up within PickupRadius and the stage gets its
/// CoinsCount and CrystalsCount.
/// </summary>
public class CoinBonus : MonoBehaviour
{
    public Vector3 Velosity;
    public float Drag = 0.99f;
    public float Force = 5;
    public float Speed = 2;
    public int CoinsCount = 1;
    public int CrystalsCount;
    public float PickupRadius = 1;

    private void Update ()
    {
        Vector3 toShip = ShipContol.Instance.transform.position - transform.position;
        toShip.y = 0;
        if (toShip.magnitude <= PickupRadius)
        {
            StageEnviroment.Coins += CoinsCount;
            StageEnviroment.Crystals += CrystalsCount;
            Destroy(gameObject);
            return;
        }
        Velosity *= Drag;
        Velosity += toShip.normalized * Force * Time.deltaTime;
        transform.Translate((Velosity + Vector3.back * Speed) * Time.deltaTime, Space.World);
        if (transform.position.z + 3 < CameraSlider.Instance.ScreenBorderDown)
            Destroy(gameObject);
    }
}
