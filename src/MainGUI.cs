using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's HUD: the coin, crystal and energy counters, and the error sound.
/// </summary>
public class MainGUI : MonoBehaviour
{
    public static MainGUI Instance;

    public Text Coins;
    public Text Crystals;
    public Text Energy;
    public PlaySound ErrorSound;

    private void Awake ()
    {
        Instance = this;
    }

    private void Start ()
    {
        UpdateData();
    }

    public void UpdateData ()
    {
        Coins.text = GameEnvironment.Coins.ToString();
        Crystals.text = GameEnvironment.Crystals.ToString();
        Energy.text = GameEnvironment.Energy.ToString();
    }
}
