using UnityEngine;

/// <summary>
/// Destroys its object once DelayTime seconds have run out, in unscaled time if UnScaledTime.
/// </summary>
public class DestroyDelayed : MonoBehaviour
{
    public float DelayTime;
    public bool UnScaledTime;

    private void Update ()
    {
        DelayTime -= UnScaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (DelayTime <= 0)
            Destroy(gameObject);
    }
}
