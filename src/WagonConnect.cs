using UnityEngine;

/// <summary>
/// A coupling of wagon: stretched from its place to the forward wagon's BackConnect, and
/// hidden while there is no forward wagon.
/// </summary>
public class WagonConnect : MonoBehaviour
{
    public Wagon wagon;

    private void LateUpdate ()
    {
        Wagon forward = wagon.ForwardWagon;
        if (!forward)
        {
            transform.localScale = Vector3.zero;
            return;
        }
        transform.LookAt(forward.BackConnect);
        transform.localScale = new Vector3(1, 1, (forward.BackConnect.position - transform.position).magnitude);
    }
}
