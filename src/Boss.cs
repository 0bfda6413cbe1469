/*
 * Runs a boss fight on an NPCControl. Start stops the stage music, flags the boss as present,
 * shows the boss HP panel and records the starting health as the full-bar value. It also
 * subscribes Die to the NPC's death and queues dialog d04. Update keeps the bar at current over
 * starting health. The Start/End method pairs switch the main animator flag and the three turret
 * objects on and off.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/Boss1")]
public class Boss : MonoBehaviour
{
	public Animator MainShoot;
	public GameObject	MainTurret;
	public GameObject SecondTurret;
	public GameObject ThirdTurret;
	
	private Image _HP;
	private NPCControl _npc;
	private float _health;
	// Use this for initialization
	void Start ()
	{
		GameGUI.Instance.StageMusic.Stop();
		StageEnviroment.isBossAppear = true;
		_npc = gameObject.GetComponent<NPCControl>();
		_npc.isBoss = true;
		_HP = GameGUI.Instance.UI_BossHP;
		// The image's grandparent holds the whole HP panel, so that object is toggled rather than
		// the image.
		_HP.rectTransform.parent.parent.gameObject.SetActive(true); 
		_HP.fillAmount = 1.0f;
		// Health is sampled once as the full bar; 50 left of 200 later shows a fillAmount of 0.5.
		_health = _npc.Health;
		_npc.OnDie += Die;

		ShowDialog sd = gameObject.AddComponent<ShowDialog>();
		sd.ReplicaId = "d04";

	}
	
	void	Die(GameObject go)
	{
		// A win is recorded only if the player hasn't already lost.
		if (!StageEnviroment.Lose) {
			StageEnviroment.Win = true;
		}
		StageEnviroment.KillBoss = 1;
		FontainOfCoins.isWork = true;
		_HP.rectTransform.parent.parent.gameObject.SetActive(false);
	}
	
	void	StartShootMain()
	{
		MainShoot.SetBool("ShootMainWeapon", true);
		
		if (MainTurret)
			MainTurret.SetActive(true);
	}
	
	
	void	EndShootMain()
	{
		MainShoot.SetBool("ShootMainWeapon", false);
		
		if (MainTurret)
			MainTurret.SetActive(false);
	}
	
	
	void	StartShootSecond()
	{
		
		if (SecondTurret)
			SecondTurret.SetActive(true);
	}
	
	
	void	EndShootSecond()
	{
		
		if (SecondTurret)
			SecondTurret.SetActive(false);
	}
	
	
	void	StartShootThird()
	{
		
		if (ThirdTurret)
			ThirdTurret.SetActive(true);
	}
	
	
	void	EndShootThird()
	{
		
		if (ThirdTurret)
			ThirdTurret.SetActive(false);
	}
	
	void Update()
	{
		_HP.fillAmount = _npc.Health / _health;
	}

	void OnDestroy()
	{
		// GameGUI may already be destroyed during scene teardown, and Unity's bool check is false
		// for destroyed objects.
		if (GameGUI.Instance)
			GameGUI.Instance.UI_BossHP.fillAmount = 0;
	}

	public void StopMove()
	{
		_npc.StopMoveNPC();
	}

	public void StartMove()
	{
		_npc.StartMoveNPC();
	}
}
