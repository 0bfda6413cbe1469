/*
 * Sets up a train wagon. Start clones the turret prefabs onto the mount points and adds
 * connectors. Update trails ForwardWagon and, while the wagon is current, plays TimeLine to switch
 * turrets on and off in turn. Train assigns ForwardWagon and IsCurent.
 */
using UnityEngine;

public class Wagon : MonoBehaviour {
	
	public Turret[] TurretList;
	public Transform[] PositionList;
	public Transform ForwardPoint;
	public Transform BackPoint;
	public Wagon ForwardWagon;
	public WagonActionElmnt[] TimeLine;
	
	public Transform BackConnect;
	public Transform[] ForwardConnect;
	public GameObject Connector;
	
	public float MoveSmoosh = 2.5f;
	public float RotateSmoosh = 5f;
	
	public bool IsCurent;
	
	private int CurrentAction;
	private float timer;
	
	void Start () {
		// Only as many turrets as there are mount points are cloned; any extra entries keep their
		// prefab references.
		for (int i = 0; i < Mathf.Min(TurretList.Length,PositionList.Length); i++)
		{
			TurretList[i] = Instantiate(TurretList[i].gameObject).GetComponent<Turret>();
			TurretList[i].transform.parent = PositionList[i];
			TurretList[i].transform.localScale = Vector3.one;
			TurretList[i].transform.localPosition = Vector3.zero;
			TurretList[i].transform.localRotation = Quaternion.identity;
			// Turrets start enabled only if IsCurent is already set when this Start runs.
			TurretList[i].enabled = IsCurent;
		}
		
		foreach(Transform tr in ForwardConnect){
			GameObject g = Instantiate(Connector)as GameObject;
			g.transform.parent = tr;
			g.transform.localPosition = Vector3.zero;
			g.transform.localScale = Vector3.one;
			WagonConnect wc = g.GetComponent<WagonConnect>();
			wc.wagon = this;
		}
	}
	
	void Update () {
		if (ForwardWagon){
			// The target sits behind the forward wagon along its facing, at the sum of the two
			// connection-point distances, so spacing holds while turning.
			Vector3 Pos = ForwardWagon.transform.position - ForwardWagon.transform.forward * (ForwardWagon.BackPoint.localPosition.magnitude+ForwardPoint.localPosition.magnitude);
			transform.position = Vector3.Lerp(transform.position,Pos,MoveSmoosh*Time.deltaTime);
			transform.LookAt(Vector3.Lerp(ForwardPoint.position, ForwardWagon.BackPoint.position, RotateSmoosh*Time.deltaTime));
		}
		
		if (IsCurent) timer+=Time.deltaTime;
		// Each step waits its time after the previous one, then switches one turret, and the list
		// loops; for example, entries of 2 and 1 seconds fire at 2 and 3 seconds of current time.
		if (TimeLine.Length > 0 && TimeLine[CurrentAction].time <=timer){
			TurretList[TimeLine[CurrentAction].Idx].enabled = TimeLine[CurrentAction].Action == WagonAction.Activate;
			CurrentAction++;
			timer = 0;
			if (CurrentAction == TimeLine.Length){
				CurrentAction = 0;
			}
		}
		
	}
}
