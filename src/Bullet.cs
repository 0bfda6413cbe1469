using UnityEngine;

/// <summary>
/// A shot: flies along its forward, sends DoDamage to what it hits and goes; after LifeTime it
/// goes anyway.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float Speed = 10;
    public float Damage = 10;
    public float LifeTime = 5;

    private void Start ()
    {
        Destroy(gameObject, LifeTime);
    }

    private void Update ()
    {
        transform.Translate(transform.forward * Speed * Time.deltaTime, Space.World);
    }

    private void OnCollisionEnter (Collision collision)
    {
        collision.gameObject.SendMessage("DoDamage", new DmgPar(Damage, collision.contacts[0].point), SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }
}
