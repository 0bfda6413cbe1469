/*
 * Spawns count random picks from Obj, one every TimeDelay seconds, then optionally waits
 * SurvivalTime seconds before destroying its own object.
 */
using System;
using UnityEngine;

public class ObjectListRespawn : MonoBehaviour
{
    public GameObject[] Obj;
    public int count;
    public float TimeDelay;
    private float t;
    public float SurvivalTime = -1;

	void Start ()
	{
		StartCoroutine (resp ());
	}
	
    private System.Collections.IEnumerator resp()
    {
        while (count > 0)
        {
            // Integer Range excludes its upper bound, so the index stays within Obj.
            GameObject go = Instantiate(Obj[UnityEngine.Random.Range(0,Obj.Length)]) as GameObject;
            count--;
            yield return new WaitForSeconds(TimeDelay);
        }
        // The default of -1 skips this wait, so the object is destroyed right after the last
        // spawn.
        if (SurvivalTime > 0)
        {
            yield return new WaitForSeconds(SurvivalTime);
        }
        Destroy(gameObject);
    }
}
