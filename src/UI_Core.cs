using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A core's panel in the menu: shows how many of its core the player has.
/// </summary>
public class UI_Core : MonoBehaviour
{
    public CoreType Core;
    public Text Count;

    private void OnEnable ()
    {
        UpdateData();
    }

    public void UpdateData ()
    {
        Count.text = GameEnvironment.DataBase.CoreList[(int)Core].Count.ToString();
    }
}
