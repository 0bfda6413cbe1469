/*
 * Wobbles the object's rotation around its starting angles. A coroutine picks a random offset
 * target every DeltaTime seconds, and LateUpdate eases the current angle toward it, in local or
 * world space and in scaled or unscaled time.
 */
using System;
using UnityEngine;
using System.Collections;

public class ObjectShaker: MonoBehaviour
{
    public Vector3 MinAngle;
    public Vector3 MaxAngle;
    public float Speed;
    public float DeltaTime;
    public bool LocalSpace;

    private Vector3 angle;
    private Vector3 StartAngle;
    public Vector3 DestAngle;

    public bool UnscaledTime;
    void Start()
    {
        if (LocalSpace)
        {
            StartAngle = transform.localEulerAngles;
        }
        else
        {
            StartAngle = transform.eulerAngles;

        }
        angle = StartAngle;
        StartCoroutine(RandomAngle());
    }

    public void LateUpdate()
    {
        // Lerping by Speed times the frame time covers that share of the remaining gap each frame;
        // for example, Speed 5 at 0.02 s moves 10 percent of the way, and a product above 1
        // reaches the target.
        angle = Vector3.Lerp(angle, DestAngle, Speed * (UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime));

        if (LocalSpace)
        {
            transform.localRotation = Quaternion.Euler(angle);
        }
        else
        { 
            transform.rotation = Quaternion.Euler(angle);
        }
    }

    private System.Collections.IEnumerator RandomAngle()
    {
        // With DeltaTime zero or less, no target is picked, and DestAngle keeps its inspector
        // value.
        while (DeltaTime > 0)
        {
            DestAngle = StartAngle + new Vector3(UnityEngine.Random.Range(MinAngle.x, MaxAngle.x), UnityEngine.Random.Range(MinAngle.y, MaxAngle.y), UnityEngine.Random.Range(MinAngle.z, MaxAngle.z));

			if (UnscaledTime)
			{
				yield return new WaitForUnscaledSeconds(DeltaTime);
			}
			else
			{
				yield return new WaitForSeconds(DeltaTime);
			}
        }
    }
}
