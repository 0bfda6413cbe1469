using UnityEngine;

/// <summary>
/// Spins its object with the angular velocity Angle × RotationSpeed, in radians a second as an
/// Asteroid hands it to its rigidbody; with UseRandom the axis is picked at random at start.
/// </summary>
public class RandomRotation : MonoBehaviour
{
    public Vector3 Angle = Vector3.up;
    public float RotationSpeed = 1;
    public bool UseRandom = true;

    private void Start ()
    {
        if (UseRandom)
            Angle = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
    }

    private void Update ()
    {
        Vector3 w = Angle * RotationSpeed;
        transform.Rotate(w, w.magnitude * Mathf.Rad2Deg * Time.deltaTime, Space.World);
    }
}
