/*
 * Publishes a shared tilt offset and speed each frame through static fields, which AccelMove and
 * AccelRotate read to move their transforms.
 */
using UnityEngine;

public class AccelOnMenu : MonoBehaviour
{
	public float	Speed;
	public float	Treshold;
	public static float	Spd;
	
	private Vector3 _inp;
	private Vector3	_StartInp;
	public static Vector3 D_inp;

	[Range(-1.0f, 1.0f)]			public float	TestZ;

	// Use this for initialization
	void Start()
	{
	}


	public void OnEnable()
	{
		_StartInp = Vector3.zero;
		_inp = Vector3.zero;
	}

	// Update is called once per frame
	void Update()
	{
		
		D_inp = _inp - _StartInp;
		if (TestZ != 0) {
			D_inp.x = TestZ;
		}

		D_inp.x *= 90.0f;
		// Truncates toward zero to a multiple of Treshold: a TestZ of 0.5 becomes 45, and with
		// Treshold 10 that gives 40.
		D_inp.x = (int)(D_inp.x / Treshold) * Treshold;
		Spd = Speed;
	}
}
