/*
 * Exit ends the running application by calling Application.Quit.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {
    public GameObject ExitPref;
    public void Exit()
    {
        Application.Quit();
    }
}
