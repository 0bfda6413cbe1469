/*
 * Shakes the object found by ObjectTag with a random offset for ShakeTime seconds and then puts it
 * back. The coroutine sets a new target every DeltaTime seconds, while LateUpdate eases the
 * position toward it and accumulates _tm. The coroutine reads _tm to fade the offset and to decide
 * when to stop, and afterwards it disables this component.
 */
using System;
using UnityEngine;
using System.Collections;

public class ObjectShakerLine: MonoBehaviour
{
    public Vector3 MinPos;
    public Vector3 MaxPos;
    public float Speed;
    public float DeltaTime;
    public float ShakeTime;
    public bool LocalSpace;

    private Vector3 pos;
    private Vector3 StartPos;
    private float _tm;

    public GameObject Obj;
    public Vector3 DestPos;

    public string ObjectTag = "CameraCont";


	public bool UnscaledTime;
	public bool UseVibra;

    void Start()
    {
        // Obj is public, but the tag lookup overwrites any inspector value here.
        Obj = GameObject.FindGameObjectWithTag(ObjectTag);

        //если в холостую, то уничтожаем
        if (!Obj)
        {
            // Only this component is removed; its GameObject stays.
            Destroy(this);
            return;
        }

        if (LocalSpace)
        {
            StartPos = Obj.transform.localPosition;
        }
        else
        {
            StartPos = Obj.transform.position;
        }

        pos = StartPos;
        StartCoroutine(this.RandomPos());
    }

    public void LateUpdate()
    {
        if (!Obj)
            return;

        pos = Vector3.Lerp(pos, DestPos, Speed * (UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime));

        if (LocalSpace)
        {
            Obj.transform.localPosition = pos;
        }
        else
        {
            Obj.transform.position = pos;
        }

        _tm += UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    private System.Collections.IEnumerator RandomPos()
    {
        _tm = 0.0f;
        // The loop ends once _tm, advanced in LateUpdate, exceeds ShakeTime; a DeltaTime of zero
        // or less skips the shake and goes straight to restoring StartPos.
        while (DeltaTime > 0 && _tm <= ShakeTime)
        {
            // The offset fades linearly from full to none over ShakeTime; for example, at _tm =
            // ShakeTime / 2 the random offset is halved.
            DestPos = StartPos + 
				new Vector3(UnityEngine.Random.Range(MinPos.x, MaxPos.x), UnityEngine.Random.Range(MinPos.y, MaxPos.y), UnityEngine.Random.Range(MinPos.z, MaxPos.z)) * Mathf.Lerp(1,0,_tm / ShakeTime);

			if (UnscaledTime)
			{
				yield return new WaitForUnscaledSeconds(DeltaTime);
			}
			else
			{
				yield return new WaitForSeconds(DeltaTime);
			}
        }

        // Snaps back to the exact start position so smoothing leaves no drift, and stops holding the
        // object there.
        pos = DestPos = StartPos;
        if (LocalSpace)
        {
            Obj.transform.localPosition = StartPos;
        }
        else
        {
            Obj.transform.position = StartPos;
        }
        enabled = false;
    }
}
