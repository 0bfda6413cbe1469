/*
 * Destroys every GameObject found in the scene on start, including the one holding it.
 */
using UnityEngine;

/// <summary>
/// DELETE OBJECTS FROM SECEN ON START
/// </summary>

public class DelScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
        GameObject[] objs = FindObjectsOfType<GameObject>();
        foreach (GameObject go in objs) {
            Destroy(go);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
