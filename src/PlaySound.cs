using UnityEngine;

/// <summary>
/// A sound effect: plays and stops the AudioSource on its object.
/// </summary>
public class PlaySound : MonoBehaviour
{
    public void Play ()
    {
        GetComponent<AudioSource>().Play();
    }

    public void Stop ()
    {
        GetComponent<AudioSource>().Stop();
    }
}
