/*
 * Grows Art from MinScale toward MaxScale while the linked Turret is pumping, and spawns ArtOfDie
 * at this position when pumping stops.
 */
using UnityEngine;

public class ObjectScale : MonoBehaviour {

	public GameObject Art;
	public Vector3 MinScale;
	public Vector3 MaxScale;
	public GameObject ArtOfDie;
	public Turret Turret;
	
	private float _time;

	void Start () {	
	}
	
	public void OnEnable() {
		Art.transform.localScale = MinScale;
		_time = 0;
	}
	
	void Update () {
		if (Turret._state == TurretState.Pump){
			_time+=Time.deltaTime;
		}else if (_time!=0){
			_time = 0;
			GameObject go = Instantiate(ArtOfDie)as GameObject;
			go.transform.position = transform.position;
		}
		// Lerp clamps the fraction to 0..1, so Art holds MaxScale once _time passes TimePumping
		// and returns to MinScale after the reset.
		Art.transform.localScale = Vector3.Lerp(MinScale,MaxScale,_time/Turret.TimePumping);
	}
}
