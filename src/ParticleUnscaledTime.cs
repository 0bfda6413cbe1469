using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Steps every particle system below this object by unscaled time, so the effects keep playing
/// while the timescale is zero.
/// </summary>
public class ParticleUnscaledTime:MonoBehaviour
{

    public ParticleSystem[] list;

    void Start()
    {
        GetParticleSystemInAllChildren();
    }

    /// <summary>
    /// The list is gathered once in Start, so particle systems added later are not stepped.
    /// </summary>
    private void GetParticleSystemInAllChildren()
    {
        var temp = new List<ParticleSystem>();
        getParticleSystem(transform, temp);
        list = new ParticleSystem[temp.Count];        
        temp.CopyTo(list);
    }

    private void getParticleSystem(Transform _transform, List<ParticleSystem> lst)
    {       
        var ps = _transform.gameObject.GetComponent<ParticleSystem>();
        if (ps)
        {
            lst.Add(ps);
        }        

        for (int i = 0; i < _transform.childCount; i++) {
            getParticleSystem(_transform.GetChild(i), lst);
        }  
    }

    public void OnEnable()
    {
    }

    void Update()
    {
		foreach(ParticleSystem ps in list)
		{
			if (ps)
			{
				// The list holds the nested systems too, so each is stepped without its children; restart
				// false advances it by a single frame's time.
				ps.Simulate(Time.unscaledDeltaTime, false, false);
			}
		}
    }
}
