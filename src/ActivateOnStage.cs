/*
 * Activates Go at start only when the loaded scene's name equals StageName.
 */
using UnityEngine;

public class ActivateOnStage : MonoBehaviour
{
	public string StageName;
	public GameObject Go;
	// Use this for initialization
	void Start ()
	{
		if (Application.loadedLevelName == StageName)
			Go.SetActive(true);
	}
	
}
