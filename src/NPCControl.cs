/*
 * Runs an enemy unit. It follows a hoMove tween path, banks into turns, retimes its tween from a
 * Respawn's speed timeline, flashes a damage material when hit, and on death awards score, drops
 * loot, spawns effects and raises OnDie. A Respawn calls StartNPC after Start has cached
 * MoveScript: it picks a path by the parent object's numeric name, registers the mover and
 * reparents the unit. Turrets stay disabled until a path is started. OnActivateTurrets lets
 * components such as RankChanger follow that switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("Game/NPC/Controller")]
public class NPCControl : MonoBehaviour
{
    public int Rank;
    public float Health;
    public bool Indestructible;
    public bool NotDieOnColision;
    public bool isBoss;
    public int Scores;
	public Camera CamForScores;
	public bool DeactivateOnDie;
	public bool ParentDie;
    public GameObject ArtOfDie;

    public Material DmgMaterial;
    public List<GameObject> DmgList;
    public PlaySound HitSound;
    public GameObject ArtOfHit;

    public event OnDie OnDie;
    public event OnActivateTurrets OnActivateTurrets;

    public float Speed;
    public bool OrientToPath = true;
    public PathManager AttackPath;
    public float MaxAngle=45;
    public float SensAngle=100;
    public int MeleeDamage;
    public GameObject Alert;

    Vector3 _forward;
    float _angle;
    float TekAngle;

    Turret[] _turret;
    public bool turretOn;

    [HideInInspector] public Collision LastHit;
    public List<MeshRenderer> mrList;
    public bool isSplash;
    public bool isChangeMat;

    public Material[] SkinMat;
    public MeshRenderer[] SkinRender;
    public Material[] ShildMat;
    public MeshRenderer[] ShildRender;
    public Color[] ColorParts;
    public ParticleSystem[] Parts;
    public Color[] ColorSkin;
    public Color[] ColorShild;

    hoMove MoveScript;
    float _time;
    int TekMSL;
    Respawn _resp;
    bool isDie;  
    float stopMoveScale;

    public void StopMoveNPC()
    {
        // The current time scale is saved so StartMoveNPC restores it; calling Stop again while
        // stopped keeps the saved scale.
        if (MoveScript.tween.timeScale != 0)
            stopMoveScale = MoveScript.tween.timeScale;
        MoveScript.tween.timeScale = 0;
    }

    public void StartMoveNPC()
    {
        MoveScript.tween.timeScale = stopMoveScale;
    }

    void Start()
    {
        MoveScript = gameObject.GetComponent<hoMove>();
        mrList = new List<MeshRenderer>();
        // With an empty DmgList, only the first MeshRenderer found in the children will flash.
        // Otherwise each listed object's renderer is used, and any missing renderer is skipped
        // later in Splash.
        if (DmgList.Count == 0)
        {
            mrList.Add(GetComponentInChildren<MeshRenderer>());
        }
        else
        {
            
            foreach (var item in DmgList)
            {
                mrList.Add(item.GetComponent<MeshRenderer>());
            }
                
        }

        // Turrets are gathered from this object only and start disabled.
        _turret = GetComponents<Turret>();
        DeActivateTurrets();

        if (Alert != null)
        {
            hoMove ho = GetComponentInParent<hoMove>();
            // The alert is placed at the last waypoint of the parent's path plus that path's
            // offset, keeping only x. The Alert field is then replaced by the spawned instance, so
            // ActivateTurrets animates the copy.
            Vector3 pos = ho.pathContainer.waypoints[ho.pathContainer.waypoints.Length-1].position + ho.sizeToAdd;
            pos.y = 0;
            pos.z = 0;
            Alert= Instantiate(Alert, pos, Quaternion.identity) as GameObject;
        }

        if (!CamForScores)
        {
            CamForScores = Camera.main;
        }

    }

    public void StartNPC(Respawn Resp)
    {
        PathManager NewPath=null;
        int id;

        // The parent's name must parse as an integer. For example, a parent named "2" picks
        // Resp.AttackPath[2], and an out-of-range id falls back to this unit's own AttackPath. A
        // non-numeric name returns at once, so the unit is neither registered nor reparented.
        if (!int.TryParse(transform.parent.gameObject.name, out id))
            return;
        if (id < Resp.AttackPath.Count)
            NewPath = Resp.AttackPath[id];

        PathManager path;

        if (NewPath)
            path = NewPath;
        else
            path = AttackPath;



        Resp._MTarget.Add(this.MoveScript);
        // _resp is kept only when the respawn applies its settings to units. It enables both the
        // speed timeline in Update and the debug label in OnGUI.
        if (Resp.AplayForUnits)
        {
            _resp = Resp;
        }

        if (path)
        {
            MoveScript.orientToPath = OrientToPath;

            Vector3 pos = transform.position;
            pos.y = 0;
            this.transform.position = pos;

            // The offset shifts the whole path so that it begins at the unit's flattened position.
            // For example, a position of (5,0,10) with the first waypoint at the origin moves
            // every waypoint by (5,0,10).
            MoveScript.sizeToAdd = transform.position - path.waypoints[0].position;
            MoveScript.SetPath(path);
            MoveScript.initMassage();

            // The path's last message slot is rewritten into a "Free" call with this gameObject as
            // its argument, which matches Free(GameObject) below.
            MoveScript._messages[MoveScript._messages.Count - 1].message[0] = "Free";
            MoveScript._messages[MoveScript._messages.Count - 1].type[0] = MessageOptions.ValueType.Object;
            MoveScript._messages[MoveScript._messages.Count - 1].obj[0] = this.gameObject;

            ActivateTurrets();
        }
        else if ((MoveScript && MoveScript.pathContainer != null))
        {
  
            // Without a new path, the mover's existing container is re-offset and restarted, and
            // turrets are not activated on this branch.
            MoveScript.sizeToAdd = transform.position - MoveScript.pathContainer.waypoints[0].position;
            MoveScript.StartMove();
        }

        // Reparenting happens last, because the parent's name was read above.
        transform.parent = Resp.transform;
    }

    public void Free(GameObject go)
    {
        // Unity defers Destroy to the end of the frame, so OnDie handlers still receive a live
        // object.
        Destroy(go);
        if (OnDie != null)
        {
            OnDie(go);
        }
    }

    public void SendDieMessage()
    {
        if (OnDie != null)
        {
            OnDie(gameObject);
        }
    }

    public void ActivateTurrets()
    {
        turretOn = true;
        if (_turret != null && _turret.Length > 0)
        {
            foreach (Turret t in _turret)
            {
                t.enabled = true;
            }
        }

        if (Alert != null)
        {
            Animator anim = Alert.GetComponentInChildren<Animator>();
            // The spawned alert must have an Animator in its children, which is told to hide.
            anim.SetBool("HideAlert", true);
        }

        if (OnActivateTurrets != null)
        {
            OnActivateTurrets(true);
        }
    }

    public void DeActivateTurrets()
    {
        turretOn = false;
        if (_turret != null && _turret.Length > 0)
        {
            foreach (Turret t in _turret)
            {
                t.enabled = false;
            }
        }

        if (OnActivateTurrets != null)
        {
            OnActivateTurrets(false);
        }

    }

    void OnGUI()
    {
        if (_resp && _resp.DebugTime)
        {
            Rect GRP_rect = new Rect(Camera.main.WorldToScreenPoint(this.gameObject.transform.position), new Vector2(30, 18));
            // Screen points count y from the bottom, but GUI rectangles count it from the top, so
            // y is flipped.
            GRP_rect.y = Screen.height - GRP_rect.y;
            GUI.Label(GRP_rect, _time.ToString());
        }
    }

	// Update is called once per frame while ALIVE
	void Update () {

        if (_resp)
        {
            _time += Time.deltaTime;
            // Each timeline entry fires after its own time has passed since the previous change.
            // The new timeScale is 1 plus a random speed divided by the mover's speed: with
            // MinSpeed 2, MaxSpeed 4 and speed 10, it lands between 1.2 and 1.4. Without
            // LoopSpeed, the scale stays at the last entry's value.
            if (_resp.MoveSpeedLine.Count > TekMSL)
            {
                if (_resp.MoveSpeedLine[TekMSL].time <= _time)
                {
                    MoveScript.tween.timeScale = 1 + Random.Range(_resp.MoveSpeedLine[TekMSL].MinSpeed , _resp.MoveSpeedLine[TekMSL].MaxSpeed) / MoveScript.speed;
                    _time = 0;
                    TekMSL++;
                    if (TekMSL == _resp.MoveSpeedLine.Count && _resp.LoopSpeed)
                        TekMSL = 0;
                }
            }
        }

        if (MaxAngle != 0)
        {
            // Roll is driven by how much the heading turned since last frame, signed by the side it
            // turned to, giving a bank into turns limited to ±MaxAngle.
            float antiAngle = Vector3.Angle(_forward, transform.forward) * -Mathf.Sign(Vector3.Cross(_forward, transform.forward).y);
            _forward = transform.forward;

            Vector3 newRot = transform.rotation.eulerAngles;
            // eulerAngles reports roll in 0..360, so values above 180 are made negative before the
            // clamp. For example, 350 becomes -10.
            newRot.z = (newRot.z > 180) ? (newRot.z - 360) : newRot.z;
            newRot.z = Mathf.Lerp(newRot.z, antiAngle * SensAngle, Time.deltaTime);
            newRot.z = Mathf.Clamp(newRot.z, -MaxAngle, MaxAngle);
            transform.rotation = Quaternion.Euler(newRot);
        }

        if (CameraSlider.Instance)
        {
            // The unit is freed once it drops 3 units below the camera's lower border.
            if (transform.position.z < CameraSlider.Instance.ScreenBorderDown-3)
                Free(gameObject);
        }
	}

    public void DoDamage(DmgPar d)
    {
        // Zero or negative damage, indestructible units and units that are already dead are
        // ignored. Any other hit either kills the unit or, when a DmgMaterial is set, flashes it.
        if (Indestructible || d.dmg <= 0 || Health <= 0) return;

        Health -= d.dmg;

        // is npc dead?
        if (Health <= 0)
        {
            KillNPC();
        }
        else if(DmgMaterial != null)
        {
            StartCoroutine(Splash());
        }
    }

    void KillNPC()
    {
        // isDie makes sure the kill counter, score, loot and OnDie happen only once per unit.
        if (isDie) return;
        isDie = true;

        Health = 0;
        StageEnviroment.DestroyEnemy++;

        if (Scores != 0)
        {
            StageEnviroment.Scores += Scores;

            RectTransform canvasRect = GameGUI.Instance.MainCanvas.gameObject.GetComponent<RectTransform>();
            UnityEngine.UI.Text TextObj = Instantiate(GameGUI.Instance.ScoresGUI) as UnityEngine.UI.Text;
            TextObj.rectTransform.SetParent(canvasRect);
            Vector3 pos = CamForScores.WorldToViewportPoint(transform.position);
            // Viewport coordinates 0..1 are mapped to canvas-local coordinates centred on the
            // canvas. For example, (0.75, 0.5) on an 800x600 canvas gives (200, 0).
            pos.x *= canvasRect.rect.width;
            pos.x -= (canvasRect.rect.width/2);
            pos.y *= canvasRect.rect.height;
            pos.y -= (canvasRect.rect.height/2);
            TextObj.rectTransform.localPosition = pos;
            TextObj.transform.localScale = Vector3.one;
            // Positive scores get a "+" prefix, and negative ones keep their own minus sign.
            TextObj.text = (Scores > 0 ? "+" : string.Empty ) + Scores.ToString();          
        }

        Loot[] loot = gameObject.GetComponents<Loot>();
        if (loot != null && loot.Length > 0)
        {
            foreach (Loot l in loot)
            {
                // Loot with Rank 0 drops at any unit rank; other loot drops only when its rank
                // matches this unit's.
                if (l.Rank == Rank || l.Rank == 0)
                {
                    l.DropLoot();
                }
            }
        }

        // Because Destroy is deferred, the effect spawning and OnDie below still run on this
        // object.
        if (DeactivateOnDie)
            gameObject.SetActive(false);
        else 
            Destroy(gameObject);

        if (ArtOfDie)
		{
			if (!DeactivateOnDie)
			{
				GameObject go = Instantiate(ArtOfDie, transform.position, transform.rotation) as GameObject;
				if (ParentDie)
				{
					go.transform.parent = transform.parent;
				}
			}
			else
			{
				// When the NPC is deactivated rather than destroyed, ArtOfDie is treated as a
				// child object and just switched on; as a direct child it first moves up to the
				// NPC's parent, so it does not stay hidden with the NPC.
				if (ArtOfDie.transform.parent == transform)
					ArtOfDie.transform.parent = transform.parent;
				ArtOfDie.SetActive(true);
			}
		}


        // OnDie is raised after loot and effects, with this gameObject as the argument.
        if (OnDie != null)
        {
            OnDie(gameObject);
        }
    }

    /// <summary>
    /// An extra material slot holding DmgMaterial is appended to each renderer for 0.1 seconds,
    /// then the last slot is removed. isSplash stops overlapping flashes, and the coroutine waits
    /// while isChangeMat is set. The hit sound plays even when a flash is already running.
    /// </summary>
    IEnumerator Splash()
    {
        if (isSplash) yield break;
        if (HitSound)
            HitSound.Play();

        while (isChangeMat)
        {
            yield return null;
        }
        isSplash = true;
        
        Material[] mat = null;
        foreach (MeshRenderer mr in mrList)
        {
            if (!mr) continue;
            mat = new Material[mr.sharedMaterials.Length + 1];

            for (int i = 0; i < mr.sharedMaterials.Length; i++)
            {
                mat[i] = mr.sharedMaterials[i];
            }

            mat[mr.sharedMaterials.Length] = DmgMaterial;
            mr.sharedMaterials = mat;
        }


        yield return new WaitForSeconds(0.1f);

        foreach (MeshRenderer mr in mrList)
        {
            if (!mr) continue;
            // A renderer with a single material has no flash slot to remove, so it is skipped.
            if (mr.sharedMaterials.Length == 1) continue;

            mat = new Material[mr.sharedMaterials.Length - 1];
            for (int i = 0; i < mr.sharedMaterials.Length - 1; i++)
            {
                mat[i] = mr.sharedMaterials[i];
            }

            mr.sharedMaterials = mat;
        }

        isSplash = false;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // The most recent collision is kept for other code to read.
        LastHit = collision;

        // Crates on layer 15 trade damage as they do with the meteor: this unit takes the crate's
        // melee damage, and the crate takes damage equal to its full health.
        if (collision.gameObject.layer == 15)
        {
            CrateBonus cb = collision.gameObject.GetComponent<CrateBonus>();
            if (cb)
            {
                DoDamage(new DmgPar(cb.MeleeDamage, collision.contacts[0].point));
                cb.DoDamage(new DmgPar(cb.Health, collision.contacts[0].point));
            }
        }

        // Contacts on layer 13 only spawn the hit effect at the first contact point.
        if (collision.gameObject.layer == 13 && ArtOfHit)
        {
            Instantiate(ArtOfHit, collision.contacts[0].point, Quaternion.identity);
        }
    }
}
