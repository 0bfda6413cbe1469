using UnityEngine;

public class AccelMove : MonoBehaviour
{
	public float	Sens;
	public float	Min;
	public float	Max;

	public bool		Invert;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void LateUpdate()
	{

		float x = transform.localPosition.x;
		float z = AccelOnMenu.D_inp.x * (Invert ? -1 : 1);

		z = Mathf.Clamp(z, Min, Max);
		// Eases from the current x toward the clamped tilt; a larger Sens or Spd moves faster.
		z  = Mathf.Lerp(x, z, Time.deltaTime * Sens * AccelOnMenu.Spd);


		Vector3 s = transform.localPosition;
		s.x = z;
		transform.localPosition = s;

	}
}
