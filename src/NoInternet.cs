/*
 * Enables the attached button only while CheckInternet reports a connection, rechecking each time
 * the app resumes from pause.
 */
using UnityEngine;

public class NoInternet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UnityEngine.UI.Button btn = GetComponent<UnityEngine.UI.Button>();
		btn.interactable = CheckInternet.getInternetConnect ();
	}
	
	void OnApplicationPause(bool pause){
		if (!pause)
			Start();
	}
}
