/*
 * Short-lived explosion group that aims each child Asteroid outward from its own centre on the
 * horizontal plane and sets both that child's MinSpeed and MaxSpeed to this object's Speed. After
 * a tenth of a second it releases the children into the scene and destroys itself.
 */
using System.Collections;

using UnityEngine;

public class AsteroidBlast : MonoBehaviour {
    public float Speed;

    // Use this for initialization
    private void Start ()
    {
        for (var i = 0; i < transform.childCount; i++)
        {
            var go = transform.GetChild(i).gameObject;
            var a = go.GetComponent<Asteroid>();
            if (a)
            {
                a.Dir = go.transform.localPosition;
                a.Dir.Normalize();
                // Normalising before and after zeroing y leaves a horizontal unit vector. A child
                // at local position (1, 1, 0) ends up with Dir (1, 0, 0).
                a.Dir.y = 0;
                a.Dir.Normalize();
                a.MinSpeed = Speed;
                a.MaxSpeed = Speed;
            }
        }
        StartCoroutine(die());
    }

    private IEnumerator die ()
    {
        yield return new WaitForSeconds(0.1f);
        transform.DetachChildren();
        Destroy(gameObject);
    }
}
