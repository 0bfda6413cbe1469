using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage's script: runs EventList in order, each event timer seconds after the one before
/// it. DistanceBustStart is read by DistanceBoost: how many events a boost skips, or -1 to skip
/// by the boost's time.
/// </summary>
public class TimeLine : MonoBehaviour
{
    public List<GameEvent> EventList;
    public int DistanceBustStart;

    float _time;

    private void Update ()
    {
        if (EventList.Count == 0)
            return;
        _time += Time.deltaTime;
        GameEvent ev = EventList[0];
        if (_time < ev.timer)
            return;
        _time = 0;
        EventList.RemoveAt(0);
        switch (ev.Action)
        {
            case GameEventStart.Instantiate:
                Instantiate(ev.go);
                break;
            case GameEventStart.Activate:
                ev.go.SetActive(true);
                break;
            case GameEventStart.Finish:
                Destroy(ev.go);
                break;
            case GameEventStart.DeActivate:
                ev.go.SetActive(false);
                break;
        }
    }
}

/// <summary>
/// One step of a TimeLine: the delay in seconds, what it does, and the object it does it to.
/// </summary>
[System.Serializable]
public class GameEvent
{
    public float timer;
    public GameEventStart Action;
    public GameObject go;
}
