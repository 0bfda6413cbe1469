/*
 * Every frame, turns this object so its forward axis points at the LookAt object.
 */
using UnityEngine;

public class LookAtObject : MonoBehaviour
{
    public GameObject LookAt;

    // Use this for initialization
    private void Start ()
    {
    }

    // Update is called once per frame
    private void Update ()
    {
        transform.LookAt(LookAt.transform);
    }
}
