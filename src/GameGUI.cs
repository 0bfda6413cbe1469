using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage HUD: the stage music, the boss HP bar, the canvas that score texts fly on, the touch
/// pointer, and the dialog window that ShowDialog fills.
/// </summary>
public class GameGUI : MonoBehaviour
{
    public static GameGUI Instance;

    public PlaySound StageMusic;
    public Image UI_BossHP;
    public Canvas MainCanvas;
    public Text ScoresGUI;
    public GameObject TouchPointer;
    public GameObject Dialog;
    public Text DialogText;

    private void Awake ()
    {
        Instance = this;
    }
}
