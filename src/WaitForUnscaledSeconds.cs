using UnityEngine;

/// <summary>
/// Waits the given seconds of unscaled time, so it runs out while the timescale is zero.
/// </summary>
public class WaitForUnscaledSeconds : CustomYieldInstruction
{
    private float endTime;

    public WaitForUnscaledSeconds(float seconds)
    {
        endTime = Time.unscaledTime + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.unscaledTime < endTime; }
    }
}
