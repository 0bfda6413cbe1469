/*
 * Instantiates Obj count times, TimeDelay seconds apart, then destroys its own object; with count
 * zero or less it destroys itself at once.
 */
using UnityEngine;
using System.Collections;

public class ObjectRespawn : MonoBehaviour {

	public GameObject Obj;
	public int count;
	public float TimeDelay;
	private	float t;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(resp());
	}
	
	private IEnumerator resp(){
		while (count > 0){
			GameObject go = Instantiate(Obj) as GameObject;
			count--;
			yield return new WaitForSeconds(TimeDelay);
		}
		Destroy(gameObject);
	}
}
