using UnityEngine;

/// <summary>
/// The hangar's ship slider: its info panel shows the status of the ship at Current.
/// </summary>
public class UI_Hungar_slider : MonoBehaviour
{
    public static UI_Hungar_slider Instance;

    public int Current;
    public UI_Hungar_Pnl_Ship InfoPanel;
    private int shown = -1;

    private void Awake ()
    {
        Instance = this;
    }

    private void Update ()
    {
        UpdateInfoPanel(false);
    }

    // Unless forced, the panel is redrawn only when another ship is at Current.
    public void UpdateInfoPanel (bool force)
    {
        if (!force && shown == Current)
            return;
        shown = Current;
        InfoPanel.idx = Current;
        InfoPanel.SetStatus(GameEnvironment.HShipStatus[Current]);
    }
}
