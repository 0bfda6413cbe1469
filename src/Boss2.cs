/*
 * Drives a two-ring boss whose health is the combined health of the NPCs that carry its center
 * turrets. Start sums that health and hides every turret. A coroutine then waits until
 * CameraSlider reports the boss on screen, stops the stage music and flags the boss fight. When
 * the NPC's turretOn flag turns true, Update starts two rotation coroutines. TurnCenter steps
 * Center by 60 degrees and TurnSmallGun steps SmallGun by -60, each firing on alternate steps, and
 * Desable hides each fired turret after its TimeForShooting. Update also drives the HP bar and
 * hands over to GameOver once the summed health reaches zero.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class Boss2 : MonoBehaviour
{
	public Turret[] CenterTurret;
	public GameObject Center;	//Скобка
	public Turret[] SmallGunTurret;
	public GameObject SmallGun;	//Базы мелких пушек
	public GameObject CenterLive;
	public GameObject CenterDie;
	public PlaySound SoundCenter;
	public PlaySound SoundOuter;
	public PlaySound SoundMusic;
	public float CenterRotSpeed = 10;
	public float CenterTime = 10;
	public float SmallRotSpeed = 20;
	public float SmallTime = 10;
	public float TimeForGameOver = 4;
	
	
	/// <summary>
	/// -1 means no center turret has been chosen yet; TurnCenter advances it before first use.
	/// </summary>
	private	int	TekTurret = -1;
	/// <summary>
	/// Index of the current group of three small turrets; TurnSmallGun resets it to 0.
	/// </summary>
	private int TekSmallTurret = -1;
	
	private CenterStatus _cStat;
	private float _tm;
	private NPCControl _npc;
	private Image _HP;
	private enum CenterStatus
	{
		Start,
		Turn,
		NextTuret,
		Shoot
	}
	private enum SmallGunStatus
	{
		Start,
		Turn,
		NextTuret,
		Shoot
	}
	
	private float _health;
	private NPCControl[] _npcCenter;
	// Use this for initialization
	bool	m_bRealStart;
	void Start ()
	{
		StartCoroutine(ScreenOnCheck());
		_npc = gameObject.GetComponent<NPCControl>();
		_npc.isBoss = true;
		_cStat = CenterStatus.Start;
		_tm = 0;
		_HP = GameGUI.Instance.UI_BossHP;
		_HP.fillAmount = 1.0f;
		// _health becomes the full-bar value: center NPCs with 100 and 150 health give 250.
		_health = 0;
		_npcCenter = new NPCControl[CenterTurret.Length];
		for(int i = 0; i < CenterTurret.Length;i++)
		{
			_npcCenter[i] = CenterTurret[i].transform.parent.gameObject.GetComponent<NPCControl>();
			_npcCenter[i].isBoss = true;
			_health += _npcCenter[i].Health;
		}
		// All turrets start hidden; only the rotation coroutines switch them on.
		foreach(Turret t in SmallGunTurret)
			t.gameObject.SetActive(false);
		foreach(Turret t in CenterTurret)
			t.gameObject.SetActive(false);

		ShowDialog sd = gameObject.AddComponent<ShowDialog>();
		sd.ReplicaId = "d07";
		sd.DelayTimer = 26;
	}

	private	IEnumerator	ScreenOnCheck()
	{
		bool	wait = true;
		// CameraSlider may be created after this boss, so its instance is awaited before the rect
		// is tested.
		while (!CameraSlider.Instance) {
			yield return null;
		}
		while (wait) {
			if (CameraSlider.Instance.InRect(transform.position)) {
				RealStart();
				m_bRealStart = true;
				wait = false;
			}
			yield return null;
		}
	}

	void		RealStart()
	{
		GameGUI.Instance.StageMusic.Stop();
		Debug.LogError("Boss 2 appeared:devuser");
		StageEnviroment.isBossAppear = true;
	}

	/// <summary>
	/// Plays the blue light's animation for one second, then deactivates the object.
	/// </summary>
	IEnumerator BlueLight(GameObject obj)
	{
		Animator ani = obj.GetComponent<Animator>();
		ani.enabled = true;
		yield return new WaitForSeconds(1);
		obj.SetActive(false);
	}

	void Update ()
	{
		// turretOn is cleared here so the rotations and the blue light start only once.
		if ( _npc.turretOn)
		{
			
			_HP.transform.parent.parent.gameObject.SetActive(true); 
			
			
			_npc.turretOn = false;
			StartCoroutine(TurnCenter());

			StartCoroutine(TurnSmallGun());
			GameObject obj = GameObject.Find("BueLight");
			if (obj)
				StartCoroutine(BlueLight(obj));
		}
		float healt = 0;
		// Destroyed center NPCs compare equal to null and add nothing, so 100 left of 250 shows
		// 0.4.
		for(int i = 0; i < _npcCenter.Length;i++)
		{
			if (_npcCenter[i]!= null)
			healt += _npcCenter[i].Health;
		}
		
		_HP.fillAmount = healt / _health;
		// GameOver can be started on more than one frame, and its isover guard makes every later
		// start return at once.
		if(healt <= 0)
		{
			CenterLive.SetActive(false);
			CenterDie.SetActive(true);
			StartCoroutine(GameOver());
		}
	}

	bool isover;
	
	IEnumerator GameOver()
	{
		if (isover) yield break;
		isover=true;
		SoundMusic.Stop();
		if(!StageEnviroment.Lose)
		{
			StageEnviroment.Win = true;
		}
		
		StageEnviroment.KillBoss = 1;
		_HP.transform.parent.parent.gameObject.SetActive(false);
		foreach(Turret t in SmallGunTurret)
			t.gameObject.SetActive(false);
		foreach(Turret t in CenterTurret)
			t.gameObject.SetActive(false);
		// Stops both rotation loops and any pending Desable timers; the turrets were already
		// hidden above.
		StopAllCoroutines();
		_npc.SendDieMessage();
		enabled = false;
		
		yield return new WaitForSeconds(TimeForGameOver);
	}
	
	
	
	IEnumerator TurnCenter()
	{
		bool isActive = false;
		float angle = 60;
		// Seconds for one 60-degree step; a CenterRotSpeed of 20 gives 3.
		float dt = angle/CenterRotSpeed;
		TekTurret = -1;
		bool NextTurret = false;
		bool isWork = true;
		bool strt = true; //начало
		while(true)
		{
			// The previous step's turret is hidden before the ring turns again.
			if (TekTurret>=0)
				CenterTurret[TekTurret].gameObject.SetActive(false);
			// isActive flips once per step, so the index advances only after an idle step: turret
			// 0 fires on step 1, nothing fires on step 2, and turret 1 fires on step 3.
			if (!isActive) {
				TekTurret++;
				if (TekTurret == CenterTurret.Length) {
					TekTurret = 0;
				}
				// An inactive parent NPC skips both the firing and the CenterTime wait.
				isWork = CenterTurret[TekTurret].transform.parent.gameObject.activeSelf;
			}
			SoundCenter.Play();
			float tt = 0;
			// Lerp restarts from the current angle each frame with t = tt/dt, and since t is
			// clamped at 1 the angle is set to DestAngle once tt reaches dt.
			float DestAngle = Center.transform.localRotation.eulerAngles.z + angle;
			while(DestAngle-Center.transform.localRotation.eulerAngles.z>0.1f)
			{
				tt += Time.deltaTime;
				Center.transform.localRotation = Quaternion.Euler(Center.transform.localRotation.eulerAngles.x,
				                                                  Center.transform.localRotation.eulerAngles.y,
				                                                  Mathf.Lerp(Center.transform.localRotation.eulerAngles.z,
				           DestAngle, tt/dt));
				// strt allows the toggle once per step, when the ring is within 5 degrees of its
				// target.
				if (strt) {
					if (DestAngle-Center.transform.localRotation.eulerAngles.z < 5) {
						strt=false;
						isActive = !isActive;
						if (isActive && isWork) {
							CenterTurret[TekTurret].gameObject.SetActive(true);
							StartCoroutine(Desable(CenterTurret[TekTurret], CenterTurret[TekTurret].TimeForShooting));
						}
					}
				}
				yield return null;
			}
			strt=true;
			// Snaps to the exact target so rounding in the euler read-back doesn't carry into the
			// next step.
			Center.transform.localRotation = Quaternion.Euler(Center.transform.localRotation.eulerAngles.x,
			                                                  Center.transform.localRotation.eulerAngles.y,
			                                                  DestAngle);
			SoundCenter.Stop();
			// When the turret's NPC is inactive, the ring moves on the next frame instead of
			// pausing for CenterTime.
			if ( !isWork) {
				NextTurret = true;
				yield return null;
			} else {
				NextTurret = false;
				yield return new WaitForSeconds(CenterTime);
			}
		}
		
	}
	
	IEnumerator TurnSmallGun()
	{
		// Starts active, so the first step toggles it off and nothing fires; group 1 then fires on
		// the second step.
		bool isActive = true;
		float angle = -60;
		float dt = Mathf.Abs(angle)/SmallRotSpeed;
		TekSmallTurret = 0;
		bool strt = true; //начало
		while(true)
		{
			if (!isActive) {
				TekSmallTurret++;
				// The group index wraps at CenterTurret.Length, so SmallGunTurret needs three
				// entries per center turret; group k uses indices 3k to 3k+2.
				if (TekSmallTurret == CenterTurret.Length) {
					TekSmallTurret = 0;
				}
			}
			// The current group is hidden before each turn, so turrets fired on an earlier step
			// are switched off here.
			for (int i=0; i<3; i++) {
				Turret t = SmallGunTurret[i + TekSmallTurret*3];
				t.gameObject.SetActive(false);
			}
			SoundOuter.Play();
			float tt = 0;
			// Rounding removes drift in the euler read; from 0 the target -60 becomes 300 and the
			// start becomes 360, so the lerp runs from 360 down to 300.
			float SAngle = Mathf.Round(SmallGun.transform.localRotation.eulerAngles.z);
			float DestAngle = SAngle + angle;
			if (DestAngle<0) {
				DestAngle = 360+DestAngle;
				SAngle = 360-SAngle;
			}
			while(Mathf.Abs(DestAngle-SAngle)>0.1f)
			{
				tt += Time.deltaTime;
				SmallGun.transform.localRotation = Quaternion.Euler(SmallGun.transform.localRotation.eulerAngles.x,
				                                                    SmallGun.transform.localRotation.eulerAngles.y,
				                                                    Mathf.Lerp(SAngle,
				           DestAngle, tt/dt));
				// SAngle follows the live angle, so the loop ends once the ring is within 0.1
				// degrees of DestAngle.
				SAngle = SmallGun.transform.localRotation.eulerAngles.z;
				if (strt && Mathf.Abs(DestAngle-SAngle) < 5) {
					strt=false;
					isActive = !isActive;
					if (isActive) {
						for (int i=0; i<3; i++) {
							Turret t = SmallGunTurret[i + TekSmallTurret*3];
							t.gameObject.SetActive(isActive);
							StartCoroutine(Desable(t, t.TimeForShooting));
						}
					}
				}
				yield return null;
			}
			strt=true;
			SmallGun.transform.localRotation = Quaternion.Euler(SmallGun.transform.localRotation.eulerAngles.x,
			                                                    SmallGun.transform.localRotation.eulerAngles.y,
			                                                    DestAngle);
			SoundOuter.Stop();
			yield return new WaitForSeconds(SmallTime);
		}
		
	}

	/// <summary>
	/// Hides a turret after tm seconds; each firing step starts one timer per turret it activates.
	/// </summary>
	IEnumerator Desable(Turret t, float tm)
	{
		yield return new WaitForSeconds(tm);
		t.gameObject.SetActive(false);
	}
}
