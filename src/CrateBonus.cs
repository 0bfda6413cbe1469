/*
 * Runs a floating crate that drifts toward the player, flashes when hit and bursts into loot, a
 * death effect and a score popup when its health runs out. Start sizes a collision radius, picks a
 * speed and places the crate, retrying until the spot is clear. Update moves it and removes it
 * once it has left the play area. DoDamage either plays the flash coroutine Splash or calls
 * DropLoot, which spawns the loot, destroys the crate and adds its Scores to the stage total. A
 * crate that starts with Health at or below zero drops its loot at once in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ящик с бонусом
/// </summary>
[AddComponentMenu("Game/Container for bonus")]
public class CrateBonus : MonoBehaviour {
    public float MinCrateSpeed = 2;
    public float MaxCrateSpeed = 2;
    public float Health = 50;
    public float MeleeDamage = 100;
    public int Scores = 0;
    public Material DmgMaterial;
    public PlaySound HitSound;
    public GameObject ArtOfDie;

    public Vector3 RespCenter = new Vector3(0, 0, 15); //центр респавна 
    public float RespLenght = 7;                        //Респаун в ширине
    public bool NotUseRespOnStart = false;              //Без респауна
    public float Radius = 0.5f;                       
    public bool AimToPlayer = false;
    //тока дует
    public GameObject loot;
    public int Count = 5;
    public float MinAngle = -45;
    public float MaxAngle = 45;
    public float MinSpeed = 2;
    public float MaxSpeed = 3;
    public float Drag = 0.99f;
    public float Force = 5;
    public Vector3 LootDir;
    protected float Speed;
    bool LootOnStart = false;
    MeshRenderer mr;
    protected Collider coll;
    protected float dist;
    // Use this for initialization
    public virtual void Start() {
        MeshCollider col = GetComponent<MeshCollider>();
        if (col)
            Radius = col.bounds.extents.magnitude / 2;
        SphereCollider scol = GetComponent<SphereCollider>();
        if (scol)
            Radius = scol.radius;
        // The 0.1 margin makes the overlap test reject spots where the crate would just touch a
        // neighbour.
        Radius += 0.1f;
        mr = GetComponentInChildren<MeshRenderer>();
        coll = GetComponent<Collider>();
        Speed = Random.Range(MinCrateSpeed, MaxCrateSpeed);
        if (!NotUseRespOnStart) {
            Vector3 rnd = RespCenter;
            // Aimed crates take the player's x and y but keep RespCenter.z. The early return skips
            // the random rotation and the zero-health check below.
            if (AimToPlayer) {
                rnd.x = ShipContol.Player.transform.position.x;
                rnd.y = ShipContol.Player.transform.position.y;
                transform.position = rnd;
                return;
            }
            else if (RespLenght != 0) {
                // Up to 5 random x positions are tried across RespCenter.x ± RespLenght. Only the
                // first one is clamped inside the screen borders with a 0.1 margin.
                int Counter = 5;
                rnd.x = RespCenter.x + Random.Range(-RespLenght, RespLenght);
                rnd.x = Mathf.Clamp(rnd.x, CameraSlider.Instance.ScreenBorderLeft + 0.1f, CameraSlider.Instance.ScreenBorderRight - 0.1f);
                while (Physics.CheckSphere(rnd, Radius) && Counter > 0) {
                    Counter--;
                    rnd.x = RespCenter.x + Random.Range(-RespLenght, RespLenght);
                }
                // When all 5 tries overlap something, the row is pushed Radius further along z and
                // 5 more x positions are tried.
                if (Counter <= 0) {
                    Counter = 5;
                    rnd.z += Radius;
                    while (Physics.CheckSphere(rnd, Radius) && Counter > 0) {
                        Counter--;
                        rnd.x = RespCenter.x + Random.Range(-RespLenght, RespLenght);
                    }
                }
            }
            // y is forced to 0, so every spawned crate sits on the same plane whatever
            // RespCenter.y holds.
            rnd.y = 0;
            transform.position = rnd;
            transform.rotation = Quaternion.Euler(Random.Range(0f, 180f), Random.Range(0f, 180f), Random.Range(0f, 180f));
        }
        if (Health <= 0) {
            Collider ccol = GetComponent<Collider>();
            if (ccol)
                ccol.enabled = false;
            DropLoot();
        }
    }
    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update() {
        // The crate moves along world -z at Speed units per second, and dist adds up the distance
        // covered.
        Vector3 delta = Vector3.back * Speed * Time.deltaTime;
        transform.Translate(delta, Space.World);
        dist += delta.magnitude;
        // The crate is removed once it is 3 units past the bottom screen border, or after 40 units
        // of travel, whichever comes first.
        if (transform.position.z + 3 < CameraSlider.Instance.ScreenBorderDown || dist >= 40)
            Destroy(gameObject);
        // The collider is only active while the crate is inside the camera rect, so it cannot be
        // hit off screen.
        if (coll)
            coll.enabled = CameraSlider.Instance.InRect(transform.position);
    }

    public virtual void DoDamage(DmgPar d) {
        Health -= d.dmg;
        if (Health <= 0) {
            DropLoot();
            return;
        }
        StartCoroutine(Splash());
    }
    protected void DropLoot() {
        // This flag makes DropLoot run once, even if damage arrives after a drop already made in
        // Start.
        if (LootOnStart) return;
        LootOnStart = true;
     
        if (Count > 0 && loot) {
            // The loot is fanned evenly from MinAngle up to MaxAngle. With -45, 45 and Count 5 the
            // step is 18, giving angles -45, -27, -9, 9 and 27. The whole fan is then turned by a
            // random int from 0 to 59.
            float step = (MaxAngle - MinAngle) / Count;
            float rnd = Random.Range(0, 60);
            for (float i = MinAngle; i < MaxAngle; i += step) {
                GameObject go = Instantiate(loot, transform.position, Quaternion.identity);
                CoinBonus cb = go.GetComponent<CoinBonus>();
               
                // The loot is turned so that its forward axis gives the coin velocity, then turned
                // back, so it keeps an unrotated pose.
                go.transform.Rotate(Vector3.up, rnd + i);
                if (cb) {
                  
                        cb.Drag = Drag;
                    cb.Force = Force;
                    cb.Velosity = go.transform.forward * Random.Range(MinSpeed, MaxSpeed);
                }
                go.transform.Rotate(Vector3.up, -(rnd + i));

                Bullet p = go.GetComponent<Bullet>();
                if (p) {
                    p.transform.rotation = Quaternion.Euler(LootDir);
                }
            }
        }

        // Extra Loot components on the crate drop their own items as well, but only the enabled
        // ones.
        Loot[] lst = gameObject.GetComponents<Loot>();
        if (lst.Length > 0) {
            foreach (Loot _l in lst) {
                if (_l.enabled) {
                    _l.DropLoot();
                }
            }
        }

        // Destroy takes effect at the end of the frame, so transform and components are still
        // readable below.
        Destroy(gameObject);
        if (ArtOfDie) {
            GameObject go = Instantiate(ArtOfDie, transform.position, transform.rotation);
            // The death effect inherits the crate's fixed rotation angle instead of rolling a
            // random one.
            RandomRotation rr = gameObject.GetComponent<RandomRotation>();
            if (rr) {
                RandomRotation rrr = go.AddComponent<RandomRotation>();
                rrr.Angle = rr.Angle;
                rrr.UseRandom = false;
            }
        }
        if (Scores != 0) {
            StageEnviroment.Scores += Scores;
            var tr = GameGUI.Instance.MainCanvas.gameObject.GetComponent<RectTransform>();
            UnityEngine.UI.Text txt = Instantiate(GameGUI.Instance.ScoresGUI) as UnityEngine.UI.Text;
            txt.rectTransform.SetParent(tr);

            // Viewport coordinates from 0 to 1 are turned into canvas-local coordinates centred on
            // 0. For example, x 0.75 on an 800-wide canvas gives 600 - 400 = 200.
            Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
            p.x *= tr.rect.width;
            p.x -= tr.rect.width / 2;
            p.y *= tr.rect.height;
            p.y -= tr.rect.height / 2;
            txt.rectTransform.localPosition = p;
            txt.transform.localScale = Vector3.one;

            // A plus sign is added only for positive scores; negative values already print their
            // own minus.
            txt.text = (Scores > 0 ? "+" : string.Empty) + Scores.ToString();
        }
    }

    public IEnumerator Splash() {
        if (HitSound) HitSound.Play();
        // The hit flash appends DmgMaterial as an extra material slot for 0.1 seconds, then drops
        // the last slot again.
        Material[] mats = new Material[mr.sharedMaterials.Length + 1];
        for (int i = 0; i < mr.sharedMaterials.Length; i++) {
            mats[i] = mr.sharedMaterials[i];
        }
        mats[mr.sharedMaterials.Length] = DmgMaterial;
        mr.sharedMaterials = mats;
        yield return new WaitForSeconds(0.1f);
        // The renderer may have been destroyed during the wait, in which case the materials are
        // left alone.
        if (!mr)
            yield break;
        mats = new Material[mr.sharedMaterials.Length - 1];
        for (int i = 0; i < mr.sharedMaterials.Length - 1; i++) {
            mats[i] = mr.sharedMaterials[i];
        }

        mr.sharedMaterials = mats;
    }
}
