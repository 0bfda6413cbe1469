using UnityEngine;

/// <summary>
/// Steps the particle system by hand with unscaled time so it animates while Time.timeScale is
/// zero.
/// </summary>
public class UIParticleUnscaledTime : MonoBehaviour
{
    private ParticleSystem P;
	// Use this for initialization
    void Start()
    {
	
	}
    public void OnEnable()
    {
        P = GetComponent<ParticleSystem>();
        // Without a ParticleSystem, Update would throw every frame, so this component removes
        // itself.
        if (!P)
        {
            Destroy(this);
            return;
        }
        P.Play(true);
    }
	// Update is called once per frame
	void Update () 
    {
        P.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
