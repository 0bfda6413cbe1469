using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A countdown on the HUD: shows the Counter seconds left, shows FinalCountDown for the last
/// FinalCounter seconds, and raises Done when the time is out unless stopped first.
/// </summary>
public class UI_Pnl_Timer : MonoBehaviour
{
    public Text CounterText;
    public GameObject FinalCountDown;
    public UnityEvent Done = new UnityEvent();
    [HideInInspector] public float Counter;
    [HideInInspector] public float FinalCounter;

    bool _stopped;

    private void Update ()
    {
        if (_stopped)
            return;
        Counter = Mathf.Max(Counter - Time.deltaTime, 0);
        int seconds = (int)System.Math.Ceiling(Counter);
        CounterText.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
        FinalCountDown.SetActive(Counter <= FinalCounter);
        if (Counter == 0)
        {
            _stopped = true;
            Done.Invoke();
        }
    }

    public void Stop ()
    {
        _stopped = true;
    }
}
