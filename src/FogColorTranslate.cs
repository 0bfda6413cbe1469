/*
 * Fades the scene fog toward the colour and distances set here once stage time reaches StartTime,
 * and can fade it back later. Start saves the current fog settings and checks how far a distance
 * boost skipped past StartTime. Update starts the ChangeFog coroutine, which blends over DTime
 * seconds, holds for TimeCount, blends back over DTime and then removes this component. With
 * OneWay set, it keeps the new fog instead.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// On Time translate currnt fogColor into Fog
/// </summary>
public class FogColorTranslate : MonoBehaviour {
    public Color Fog;
    
    public float start;
    public float end;
    public float StartTime;
    public float DTime;
    public float TimeCount;
    public bool OneWay;
    
    private Color _fog;
    private float _start;
    private float _end;


    float t;
    float dt;
    // Use this for initialization
    void Start () {
	    _fog = RenderSettings.fogColor;
        _start = RenderSettings.fogStartDistance;
        _end = RenderSettings.fogEndDistance;
        t = 0;
        // A negative dt means a boost jumped past StartTime. For example, StartTime 20 and
        // UsedBoostTime 30 give -10.
        dt = StartTime - DistanceBoost.UsedBoostTime;
    }
	
	// Update is called once per frame
	void Update () {
	    if (StageEnviroment.Time<StartTime)
        {
            return;
        }
        if (t == 0)
        {
            StartCoroutine(ChangeFog());
        }
	}

    IEnumerator ChangeFog()
    {
        // The hold is shortened by that overshoot. With the numbers above, a TimeCount of 15
        // becomes 5.
        if (dt<0) TimeCount += dt;
        while (t<DTime)
        {
            t += Time.deltaTime;
            // val climbs from 0 to 1 across DTime seconds and drives all three blends together.
            float val = t / DTime;
            RenderSettings.fogColor = Color.Lerp(_fog, Fog, val);
            RenderSettings.fogStartDistance = Mathf.Lerp(_start, start, val);
            RenderSettings.fogEndDistance = Mathf.Lerp(_end, end, val);
            yield return null;
        }

        if (OneWay)
        {
            yield break;
        }
        yield return new WaitForSeconds(TimeCount);
        t = 0;
        while (t < DTime)
        {
            t += Time.deltaTime;
            float val = t / DTime;
            RenderSettings.fogColor = Color.Lerp(Fog, _fog, val);
            RenderSettings.fogStartDistance = Mathf.Lerp(start, _start, val);
            RenderSettings.fogEndDistance = Mathf.Lerp(end, _end, val);
            yield return null;
        }
        Destroy(this);
    }
}
