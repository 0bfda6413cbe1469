/*
 * Runs a train encounter in which wagons are spawned one at a time: length regular wagons from
 * WagonPrefab, followed by one from BossPrefab. Start builds the first two wagons and a UI
 * countdown. Update drives them through TrainAction states, sliding the incoming wagon to
 * LockPosition (or the boss to BossPosition) and weaving the front wagon from side to side.
 * WagonDie, hooked to each wagon's NPCControl death event, promotes the next wagon and spawns
 * another. If the timer runs out before StageEnviroment.Win, GoHyper flies the wagons away and
 * ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class Train : MonoBehaviour {
	
	public static Train Instance;
	
	public GameObject[] WagonPrefab;
	public int length;
	public GameObject[] BossPrefab;

	public Transform StartPos;
	public Transform LockPosition;
	public Transform BossPosition;
	
	/// <summary>
	/// Current approach speed, eased toward SpeedDown and reset to zero whenever a wagon is
	/// spawned.
	/// </summary>
	private float TekSpeedDown;
	
	public GameObject Timer;
	public float TimeCount;
	public float FinalCountDown;
	
	public float SpeedDown = 3;
	
	public float MinTimeSpeedChange = 1;
	public float MaxTimeSpeedChange = 3;
	public float MinSpeed = -2;
	public float MaxSpeed = 2;
	public float LeftPos = -6f;
	public float RightPos = 6f;

	public GameObject HyperIn;
	public GameObject HyperMove;
	
	public float TimeToHide = 0.3f;
	public float TimeToMove = 0.5f;
	public float MoveSpd = 10f;
	public float MoveTime = 3f;
	
	/// <summary>
	/// Sideways speed of the front wagon, eased toward NewSpeed; t counts the time since the last
	/// pick, and dt is the wait until the next one.
	/// </summary>
	private float Speed;
	private float NewSpeed;
	private float t;
	private float dt;
	
	/// <summary>
	/// Indices of the regular wagons accepted so far, consulted by NextIdx to limit repeats.
	/// </summary>
	private List<int> train;

	public TrainAction Action;
	/// <summary>
	/// Number of wagons spawned; reaching length switches GetNextWagon to a boss prefab.
	/// </summary>
	private int count;

	private Wagon CurrentWagon;
	private Wagon NextWagon;

	/// <summary>
	/// Static, so OnDestroy destroys and clears the timer made by the latest Start.
	/// </summary>
	public static UI_Pnl_Timer _timer;
	
	public void OnDestroy()
	{
		if(Instance==this)Instance=null;
		Destroy(_timer.gameObject);
		_timer=null;
	}
	
	/// <summary>
	/// Raised by the timer's Done event; FontainOfCoins.isWork is set whether or not the stage is
	/// won.
	/// </summary>
	private void TimeDown(){
		FontainOfCoins.isWork=true;
		
		if (!StageEnviroment.Win){
			if (Boss8.Instance) {
				Boss8.Instance.HideHP();
			}
			StartCoroutine(GoHyper());
		}
		
	}
	
	/// <summary>
	/// Plays HyperIn at the wagons and hides them after TimeToHide. After a further TimeToMove, it
	/// spawns HyperMove copies that fly forward at MoveSpd for MoveTime seconds, then calls
	/// GameOver(5).
	/// </summary>
	private IEnumerator GoHyper(){
		CameraSlider.isGameOver = true;
		GameObject go1 = GameObject.Instantiate(HyperIn,CurrentWagon.transform.position,Quaternion.identity) as GameObject;
		GameObject go2 = null;
		
		if (NextWagon){
			go2 = GameObject.Instantiate(HyperIn,NextWagon.transform.position,Quaternion.identity) as GameObject;
		}
		
		yield return new WaitForSeconds(TimeToHide);
		CurrentWagon.gameObject.SetActive(false);
		
		if (NextWagon){
			NextWagon.gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(TimeToMove);
		// CurrentWagon is inactive by now, but its transform still gives the spawn pose.
		go1 = GameObject.Instantiate(HyperMove,CurrentWagon.transform.position,CurrentWagon.transform.rotation) as GameObject;
		
		if (NextWagon){
			go2 = GameObject.Instantiate(HyperMove,NextWagon.transform.position,NextWagon.transform.rotation) as GameObject;
		}
		
		float t = 0f;
		
		while(t<MoveTime){
			t+=Time.deltaTime;
			
			go1.transform.Translate(Vector3.forward*MoveSpd*Time.deltaTime,Space.Self);
			
			if (NextWagon){
				go2.transform.Translate(Vector3.forward*MoveSpd*Time.deltaTime,Space.Self);
			}
			yield return null;
		}
		
		CameraSlider.isGameOver = false;
		CameraSlider.Instance.GameOver(5);
		
	}

	void Start () {
		Instance = this;
		train = new List<int>();
		// Both wagons are spawned at height 1000 and are placed afterwards.
		CurrentWagon = GetNextWagon();
		NextWagon = GetNextWagon();
		CurrentWagon.ForwardWagon = NextWagon;
		Wagon wagon = CurrentWagon.GetComponent<Wagon>();
		wagon.IsCurent = true;
		// Every turret of the first wagon starts enabled.
		for (int i = 0; i < wagon.TurretList.Length; i++)
		{
			wagon.TurretList[i].enabled = true;
		}
		NextWagon.transform.position = StartPos.position;
		// With identity rotation and unit scale, this puts the current wagon's ForwardPoint on the
		// next wagon's BackPoint.
		CurrentWagon.transform.position = NextWagon.BackPoint.position - CurrentWagon.ForwardPoint.localPosition;
		Action = TrainAction.Start;
		GameObject tg = Instantiate(Timer) as GameObject;
		_timer = tg.GetComponent<UI_Pnl_Timer>();
		_timer.Counter = TimeCount;
		_timer.FinalCounter = FinalCountDown;
		_timer.Done.AddListener(new UnityAction(TimeDown));
		// The timer sits beside the touch pointer under the same GUI parent; a zero sizeDelta
		// makes it match its anchor rectangle.
		_timer.transform.parent = GameGUI.Instance.TouchPointer.transform.parent;
		_timer.transform.SetSiblingIndex(1);
		_timer.transform.localPosition = Vector3.zero;
		((RectTransform)_timer.transform).sizeDelta = Vector2.zero;
		_timer.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Returns null once count exceeds length, so length 3 yields regular wagons at count 0, 1 and
	/// 2, the boss at 3, and nothing after that.
	/// </summary>
	private Wagon GetNextWagon(){
		
		if (count > length)
			return null;
		
		Vector3 StartPos = Vector3.up * 1000;
		GameObject Object = null;
		if (count < length)
			Object = Instantiate(WagonPrefab[RandomWagon()],StartPos,Quaternion.identity) as GameObject;
		else
			Object = Instantiate(BossPrefab[UnityEngine.Random.Range(0,BossPrefab.Length)],StartPos,Quaternion.identity) as GameObject;
		
		// Every spawned wagon reports its death to WagonDie.
		Object.GetComponent<NPCControl>().OnDie+=new OnDie(WagonDie);
		count++;
		TekSpeedDown = 0;
		return Object.GetComponent<Wagon>();
	}
	
	/// <summary>
	/// Rerolls until NextIdx accepts the index, ten times per prefab at most. If none is accepted
	/// by then, for example with a single WagonPrefab entry once it has been used, the last roll
	/// is taken.
	/// </summary>
	private int RandomWagon(){
		int rnd = UnityEngine.Random.Range(0,WagonPrefab.Length);
		for (int tries = 1; NextIdx(rnd) && tries < WagonPrefab.Length * 10; tries++) rnd = UnityEngine.Random.Range(0,WagonPrefab.Length);
		return rnd;
	}
	
	/// <summary>
	/// Returns true to reject idx when it repeats the previous wagon or has already been accepted
	/// twice; accepted indices are recorded, and the first call always accepts.
	/// </summary>
	private bool NextIdx(int idx){
		
		if (train.Count==0){
			train.Add(idx);
			return false;
		}
		
		if  (train[train.Count-1]==idx)
			return true;
		
		int count = 0;
		
		foreach (int i in train){
			if (i==idx)count++;
		}
		
		if (count==2)
			return true;

		train.Add(idx);
		return false;
	}
	
	private void Update(){
		
		if (Action==TrainAction.Start){
			// The approach ends once the incoming wagon's BackPoint is within 0.1 of LockPosition
			// along z, and it slows toward zero over the last 2 units.
			float dif = NextWagon.BackPoint.position.z - LockPosition.position.z;
			if (dif < 0.1f) Action=TrainAction.Battle;
			if (dif > 2){
				// Easing by Time.deltaTime closes about that fraction of the gap per frame; for
				// example, at 60 fps it moves 0.016 of the way toward SpeedDown.
				TekSpeedDown = Mathf.Lerp(TekSpeedDown,SpeedDown,Time.deltaTime);
			}else{
				TekSpeedDown = Mathf.Lerp(TekSpeedDown,0f,Time.deltaTime);
			}
			NextWagon.transform.Translate(0,0,-TekSpeedDown*Time.deltaTime);
			// Speed is zeroed before MoveWagon runs, so the wagon does not move sideways during
			// the approach.
			Speed = 0;
			NewSpeed = 0;
			t = 0;
			dt = 0;
		}
		
		// When no NextWagon is left, the boss wagon slides back to BossPosition in the same way.
		if (Action == TrainAction.Boss){
			float dif = CurrentWagon.BackPoint.position.z - BossPosition.position.z;
			if (dif < 0.1f) Action=TrainAction.Battle;
			if (dif > 2){
				TekSpeedDown = Mathf.Lerp(TekSpeedDown,SpeedDown,Time.deltaTime);
			}else{
				TekSpeedDown = Mathf.Lerp(TekSpeedDown,0f,Time.deltaTime);
			}
			CurrentWagon.transform.Translate(0,0,-TekSpeedDown*Time.deltaTime);
		}
				
		// Only the front wagon is steered, since Wagon.Update makes the others trail their
		// ForwardWagon; the boss is moved without turning, so its yaw eases back to 0.
		if (NextWagon){
			MoveWagon(NextWagon,true);
		}else{
			MoveWagon(CurrentWagon,false);
		}
	}
	
	private void MoveWagon(Wagon wagon, bool rotate){
		Vector3 Pos = wagon.transform.position;
		Pos.x += Speed*Time.deltaTime;
		// Crossing LeftPos or RightPos zeroes dt, which forces a new speed pick this frame.
		if (Pos.x < LeftPos || Pos.x > RightPos) dt = 0;
		wagon.transform.position = Pos;
		float RotY = wagon.transform.eulerAngles.y;
		// eulerAngles.y runs from 0 to 360; mapping values above 180 to negative ones keeps the
		// Lerp going the short way, so 350 becomes -10.
		if (RotY > 180) RotY-=360;
		if (rotate){
			// The yaw target is Speed × 10, capped at 20 degrees on the positive side only; Speed
			// 1.5 targets 15, while Speed -3 targets -30.
			RotY = Mathf.Lerp(RotY,Mathf.Min(Speed*10,20),Time.deltaTime);
		}else{
			RotY = Mathf.Lerp(RotY,0,Time.deltaTime);
		}
		
		wagon.transform.eulerAngles = new Vector3(0,RotY,0);
		
		t+=Time.deltaTime;
		
		if (t>=dt){
			NewSpeed = UnityEngine.Random.Range(-MaxSpeed,MaxSpeed);
			// Keeps the sign and clamps the magnitude between MinSpeed and MaxSpeed; with the
			// default MinSpeed of -2, a roll of 0.5 stays 0.5.
			NewSpeed = Mathf.Sign(NewSpeed) * Mathf.Clamp(Mathf.Abs(NewSpeed),MinSpeed, MaxSpeed);
			// A pick that would push further past an edge is reversed.
			if ((Pos.x >= RightPos && NewSpeed > 0)||(Pos.x <= LeftPos && NewSpeed < 0)){
				NewSpeed = -NewSpeed;
			}
			dt = UnityEngine.Random.Range(MinTimeSpeedChange,MaxTimeSpeedChange);	
			t = 0;
		}
		Speed = Mathf.Lerp(Speed,NewSpeed,Time.deltaTime);
	}
	
	/// <summary>
	/// When there is no NextWagon, the dead wagon was the last one; Destroy takes effect at the end
	/// of the frame, so the lines after it still run.
	/// </summary>
	private void WagonDie(GameObject go){
		if (!NextWagon) {
			Destroy(gameObject);
			Action = TrainAction.End;
			_timer.Stop();
			return;
		}
		CurrentWagon = NextWagon;
		// The promoted wagon becomes vulnerable, while the newly spawned one is shielded until its
		// turn.
		CurrentWagon.GetComponent<NPCControl>().Indestructible = false;
		Wagon wagon = CurrentWagon.GetComponent<Wagon>();
		wagon.IsCurent = true;
		
		// Wagons with a TimeLine switch their own turrets; all others get every turret enabled at
		// once.
		if (wagon.TimeLine.Length == 0){
			foreach (Turret t in wagon.TurretList){
				t.enabled = true;
			}
		}
		NextWagon = GetNextWagon();
		CurrentWagon.ForwardWagon = NextWagon;
		if (NextWagon != null){
			NextWagon.GetComponent<NPCControl>().Indestructible = true;
			// The new wagon is attached ahead of the current one, with its BackPoint at the
			// current wagon's ForwardPoint.
			NextWagon.transform.position = CurrentWagon.ForwardPoint.position - NextWagon.BackPoint.localPosition;
			Action = TrainAction.Start;
		}else{
			Action = TrainAction.Boss;
		}
	}

}
