/*
 * Eases the local yaw toward the shared AccelOnMenu offset, clamped to Min..Max, on every late
 * frame.
 */
using UnityEngine;

public class AccelRotate : MonoBehaviour {
	public float	Sens;
	public float	Min;
	public float	Max;

	public bool		Invert;

	// Use this for initialization
	public void Start () {

	}
	
	// Update is called once per frame
	public void LateUpdate () {
		
		float x = transform.localRotation.eulerAngles.y;
		
		// Maps the 0..360 euler reading to -180..180, so 350 becomes -10 and the lerp toward a
		// negative target doesn't sweep the long way round.
		if (x > 180) {
			x -= 360;
		}
		if (x < -180) {
			x += 360;
		}
		
		float z = AccelOnMenu.D_inp.x * (Invert ? -1 : 1);
		
		z = Mathf.Clamp(z, Min, Max);
		z  = Mathf.Lerp(x, z, Time.deltaTime * Sens * AccelOnMenu.Spd);
		
		transform.localRotation = Quaternion.Euler(0, z, 0);
		
	}
}
