/*
 * Towed object that latches onto the player ship once the ship comes within GrabRadius. While
 * towed, each frame it eases toward the ship's x and toward MaxZ, and a rope is scaled to the gap.
 * If the ship goes beyond DragRadius or has no health left, the tow breaks, a break sound plays
 * once and the object sinks along negative z at DownSpeed. Falling below MinZ marks it lost, which
 * also blocks any new latch, and a dialog is shown before the game ends. Setting Finish hides
 * Glou, Grab and Rope and stops all of this.
 */
using UnityEngine;
using System.Collections;

public class Brain : MonoBehaviour {


    public GameObject Glou, Grab, Rope;
    public float GrabRadius = 2;
    public float DragRadius = 5;
    public float DragSpeed = 3;
    public float DownSpeed = 1;
    public float MaxZ = -10,MinZ = -14;
    public float MinWidth = 0.2f, MaxWidth = 0.6f;
    public int Coins = 5000;
    public int CoinsForHit = 1000;
    public bool Finish = false;
    public PlaySound BreakSound;
	
    bool Tow;
    Animator anim;
    bool Lost;
    NPCControl _npc;
    float _health;
    bool dwn;

	// Use this for initialization
	void Start () {
        Tow = false;
        anim = GetComponent<Animator>();
        anim.SetBool("Conected", Tow);
        Finish = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (!ShipContol.Player)
            return;
        if (Finish)
        {
            Glou.SetActive(false);
            Grab.SetActive(false);
            Rope.SetActive(false);
            return;
        }
        Grab.transform.LookAt(ShipContol.Player.transform);
        Glou.transform.position = ShipContol.Player.transform.position;
        float dist = (ShipContol.Player.transform.position - this.transform.position).magnitude;
        if ((dist > this.DragRadius) || (ShipContol.Instance._health <= 0))
        {
            Glou.SetActive(false);
            Grab.SetActive(false);
            this.Tow = false;
            anim.SetBool("Conected", Tow);
        }
        else if ((Tow == false) && (dist <= this.GrabRadius) && !Lost)
        {
            Glou.SetActive(true);
            Grab.SetActive(true);
            Tow = true;
            anim.SetBool("Conected", Tow);
        }
        if (Tow) {
            Vector3 pos = this.transform.position;
            // Using deltaTime * DragSpeed as the Lerp factor closes a fraction of the gap each
            // frame. At 60 fps with DragSpeed 3 that is about 5 percent of the remaining distance.
            pos.x = Mathf.Lerp(pos.x, ShipContol.Player.transform.position.x, Time.deltaTime * DragSpeed);
            pos.z = Mathf.Lerp(pos.z, MaxZ, Time.deltaTime * DragSpeed);
            this.transform.position = pos;
            // The rope thins as the ship pulls away: at dist 2.5 with DragRadius 5 the width is
            // midway between MaxWidth and MinWidth. The rope length is dist minus 2, clamped to
            // the range 0 to 100.
            float ms = Mathf.Lerp(MaxWidth, MinWidth, dist / DragRadius);
            Rope.transform.localScale = new Vector3(ms, 1, Mathf.Clamp(dist - 2, 0, 100));
            dwn = false;
        } else {
            // dwn goes true only on the first untowed frame, so the break sound plays once per
            // break; towing resets it.
            if (!dwn) { dwn = true; BreakSound.Play(); }
        }
        if (dwn) this.transform.Translate(0, 0, -DownSpeed * Time.deltaTime, Space.World);
        if ((this.transform.position.z < MinZ) && (!Lost))
        {
            // Lost is set before the coroutine starts, so the coroutine runs only once.
            Lost = true;
            StartCoroutine(LostBrain());
        }
    }

    IEnumerator LostBrain()
    {
        // When the ship is already dead, neither the dialog nor the game over is triggered here.
        if (ShipContol.Instance._health <= 0)
            yield break;
        var sd = this.gameObject.AddComponent<ShowDialog>();
        sd.ReplicaId = "d14";
        sd.DelayTimer = 1;
        // The loop waits until the added ShowDialog component no longer exists before ending the
        // game.
        while (sd)
            yield return null;

        CameraSlider.Instance.GameOver(1f);
    }
}
