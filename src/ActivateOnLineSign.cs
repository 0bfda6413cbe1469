/*
 * Re-enables a finished Turret once the target lies within Angle degrees either side of this
 * object's forward axis, defaulting the target to the player ship.
 */
using UnityEngine;

public class ActivateOnLineSign : MonoBehaviour {
	public Turret		Script;
	public GameObject	Target;
	public float		Angle;

	private float tg;


	// Use this for initialization
	void Start () {

		if (!Target)
			Target = ShipContol.Instance.gameObject;
		tg = Mathf.Tan(Angle * Mathf.Deg2Rad);
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if (Target) {
			Vector3 p = transform.InverseTransformPoint(Target.transform.position);

			if (p.z > 0) {
				// Sideways over forward distance is the tangent of the bearing; only points ahead
				// (z > 0) count, and an Angle of 30 gives a limit of about ±0.577.
				float x = p.x/p.z;
				if (-tg < x && x < tg && Script._state == TurretState.End) {
					Script.enabled = true;
					Script.OnEnable();
				}
			}

		}
	}
}
