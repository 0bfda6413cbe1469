using UnityEngine;

/// <summary>
/// Moves the rect by Dir units per second in world space; scaled time, so it stops when paused.
/// </summary>
public class UIRectMove : MonoBehaviour
{

    private RectTransform rect;
    public Vector3 Dir;
	// Use this for initialization
	void Start ()
    {
	    rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 tPos = rect.position;
        tPos += Dir * Time.deltaTime;
        rect.position = tPos;
	}
}
