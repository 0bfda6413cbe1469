/*
 * Spins a RectTransform by Speed degrees per second in scaled or unscaled time. With PingPong, the
 * Pong coroutine keeps rewriting Speed so the spin eases in, holds for RotateTime, eases into the
 * opposite direction and repeats. OnEnable only acts after Start has captured the start rotation
 * and the base speed.
 */
using UnityEngine;
using System.Collections;

public class UIRotateTransform : MonoBehaviour
{

    public RectTransform Transform;
    public Vector3 Speed = new Vector3(0, 20, 0);
    public bool PingPong;
    public float RotateTime = 1f;
    public float SlowAccelTime = 1f;

    public bool UnscaledTime;
    Quaternion StartAngle;
    Vector3 RSpeed;
    bool start;
    void Start()
    {
        StartAngle = transform.localRotation;
        if (!Transform)
            Transform = GetComponent<RectTransform>();

        RSpeed = Speed;
        start = true;
        OnEnable();
    }

    public void OnEnable()
    {
        // Before Start, StartAngle and RSpeed are unset, so enabling does nothing until Start
        // calls OnEnable itself.
        if (start)
        {
            Transform.localRotation = StartAngle;

            if (PingPong)
            {
                StopAllCoroutines();
                StartCoroutine(Pong());
            }
        }
    }
    public void OnDisable()
    {
        transform.localRotation = StartAngle;
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update()
    {
        float dt = UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

        Quaternion dQ = Quaternion.Euler(Speed * dt);
        Transform.localRotation = Transform.localRotation * dQ;
    }

    /// <summary>
    /// Trace with Speed (0,20,0): ramp from 0 to 20 over SlowAccelTime, hold, ramp from 20 to -20,
    /// then flip td. The next pass ramps from -20 to -20, so after the first cycle the first ramp
    /// only holds the speed.
    /// </summary>
    IEnumerator Pong()
    {
        Vector3 tSpeed = Vector3.zero;

        float td = 1;
        while (true)
        {
            float t = 0;
            while (t < SlowAccelTime)
            {
                t += UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                Speed = Vector3.Lerp(tSpeed, RSpeed * td, t / SlowAccelTime);

                yield return null;
            }
            Speed = RSpeed * td;

            t = 0;
            while (t < RotateTime)
            {
                t += UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

                yield return null;
            }

            tSpeed = Speed;
            t = 0;
            while (t < SlowAccelTime)
            {
                t += UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
                Speed = Vector3.Lerp(tSpeed, RSpeed * -td, t / SlowAccelTime);

                yield return null;
            }
            td = -td;
            tSpeed = Speed;
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Resuming re-runs OnEnable, which resets rotation and restarts the one Pong coroutine.
            OnEnable();
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            OnEnable();
        }
    }
}
