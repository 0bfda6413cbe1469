using UnityEngine;

/// <summary>
/// A ship's panel in the hangar: of its Status objects, one for each HangarShipStatus, only the ship's
/// status is shown.
/// </summary>
public class UI_Hungar_Pnl_Ship : MonoBehaviour
{
    public int idx;
    public GameObject[] Status;

    private void OnEnable ()
    {
        SetStatus(GameEnvironment.HShipStatus[idx]);
    }

    public void SetStatus (HangarShipStatus status)
    {
        for (int i = 0; i < Status.Length; i++)
            Status[i].SetActive(i == (int)status);
    }
}
