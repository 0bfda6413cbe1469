using UnityEngine;

/// <summary>
/// The main menu's pages: ScrollState is the page on show, and UI the area dragged to turn them.
/// </summary>
public class UI_Menu_Stage : MonoBehaviour
{
    public int ScrollState;
    public int MaxScrollState;
    public UI_Menu_Drag UI;

    private void OnEnable ()
    {
        GameEnvironment.MenuActiveStage = this;
    }

    private void OnDisable ()
    {
        if (GameEnvironment.MenuActiveStage == this)
            GameEnvironment.MenuActiveStage = null;
    }
}
