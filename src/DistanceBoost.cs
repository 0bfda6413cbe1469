/*
 * Skips a stretch of the stage when a distance boost is stored. GoDistance consumes
 * GameEnvironment.DistanceBoost, advances StageEnviroment.Time by the field Time, and
 * fast-forwards the timelines, delayed destroys and moving objects by the same amount. It records
 * the skipped seconds in UsedBoostTime for other scripts such as the fog fader. Inside this class,
 * Time means the float field and not UnityEngine.Time.
 */
using UnityEngine;

/// <summary>
/// Boost that calculate scene to distance
/// And update trigger component on time
/// </summary>
public class DistanceBoost : MonoBehaviour {
    public static DistanceBoost Instance =null;
    public float Time;
    public GameObject IfDist; //задетка
    public GameObject FlySnake; //пылевые хвосты корабля
    public static float UsedBoostTime;
    private void OnDestroy () 
    {
	    Instance = null;
	}

    public void OnEnable()
    {
        Instance = this;
    }

    internal void GoDistance()
    {
        // UsedBoostTime is reset on every call, so it reads 0 when no boost was stored.
        UsedBoostTime = 0;
        if (GameEnvironment.DistanceBoost)
        {
            UsedBoostTime = Time;
            if (IfDist)
            {
                IfDist.SetActive(true);
                // The IfDist object is shown and removed 40 seconds later.
                Destroy(IfDist, 40);
            }
            if (FlySnake)
            {
                FlySnake.SetActive(false);
            }
            GameEnvironment.DistanceBoost = false;
            StageEnviroment.DistanceBoostOnStage++;
            StageEnviroment.Time += Time;

            TimeLine[] TLLst = FindObjectsOfType<TimeLine>();

            foreach (TimeLine TL in TLLst)
            {
                // A positive DistanceBustStart drops exactly that many leading events from the
                // timeline.
                if (TL.DistanceBustStart > 0)
                {
                    TL.EventList.RemoveRange(0, TL.DistanceBustStart);
                }

                // With -1, events are dropped while their cumulative timers fit in Time, and the
                // first one that overshoots keeps the remainder. For example, Time 10 with timers
                // 4, 5 and 3 gives 6, 1 and then -2. Two events are removed and the third waits 2.
                if (TL.DistanceBustStart == -1)
                {
                    float tm = Time;
                    int dc = 0;
                    foreach (GameEvent gm in TL.EventList)
                    {
                        tm -= gm.timer;
                        if (tm<0)
                        {
                            gm.timer = -tm;
                            break;
                        }
                        dc++;
                    }
                    if (dc>0)
                    {
                        TL.EventList.RemoveRange(0, dc);
                    }
                }
            }
            DestroyDelayed[] DDLst = FindObjectsOfType<DestroyDelayed>();
            foreach (DestroyDelayed DD in DDLst)
            {
                // Only scaled-time delays are shortened; if a delay runs out, the object is
                // destroyed at once.
                if (DD.UnScaledTime)
                    continue;
                DD.DelayTime -= Time;
                if (DD.DelayTime <= 0)
                {
                    DestroyImmediate(DD.gameObject);
                }
            }

            SimpleMove[] SMLst = FindObjectsOfType<SimpleMove>();
            foreach (SimpleMove SM in SMLst)
            {
                if (!SM.enabled) continue;
                // Each enabled SimpleMove is moved as far as it would travel in Time seconds along
                // its back direction.
                Vector3 delta = Vector3.back * SM.Speed * Time;
                if (SM.WorldSpace)
                {
                    SM.transform.Translate(delta, Space.World);
                }
                else
                {
                    SM.transform.Translate(delta);
                }
            }
        }        
    }
}
/// <summary>
/// Serializable pairing of an object with a distance value.
/// </summary>
[System.Serializable]
public class DistBoostData
{
   public GameObject go;
   public float Distance;
}
