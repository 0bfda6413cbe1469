using UnityEngine;

/// <summary>
/// Moves its object back at Speed, along the world's back if WorldSpace, else along its own.
/// </summary>
public class SimpleMove : MonoBehaviour
{
    public float Speed;
    public bool WorldSpace;

    private void Update ()
    {
        transform.Translate(Vector3.back * Speed * Time.deltaTime, WorldSpace ? Space.World : Space.Self);
    }
}
