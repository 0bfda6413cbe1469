/*
 * One TimeLine step: after time seconds, it activates or deactivates the turret at Idx.
 */
using UnityEngine;

[System.Serializable]
public class WagonActionElmnt  {
	
	public float time;
	public WagonAction Action;
	public int Idx;
}
