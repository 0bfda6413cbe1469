/*
 * Controls a boss crate that slides toward the player and then holds its position. Start caches
 * the renderer and collider and sets GameOver.Wait. Update moves the crate along -z until StopZ
 * and enables its collider only after it passes StartZ. DoDamage either flashes it with Splash or
 * calls die, which flags a boss kill, spawns the death effect and drops every Loot component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Поведение босса
/// </summary>
public class FinalCrate : MonoBehaviour {
    public float CrateSpeed = 2;
    public float Health = 50;
    public int MeleeDamage = 100;
    public Material DmgMaterial;
    public PlaySound HitSound;
    public GameObject ArtOfDie;
    public float StartZ = 11;
    public float StopZ = 3;
    public bool isBoss = false;
    MeshRenderer mr;
    Collider coll;
    float dist;
	// Use this for initialization
	public void Start () {
		mr = GetComponentInChildren<MeshRenderer>();
        coll = GetComponent<Collider>();
        GameOver.Wait = true;
	}

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        Vector3 delta = Vector3.back * CrateSpeed * Time.deltaTime;
        transform.Translate(delta, Space.World);
        dist += delta.magnitude;
        // The collider stays off until the crate is nearer than StartZ, so it cannot be damaged
        // while approaching.
        coll.enabled = StartZ > transform.position.z;
        // Once at or past StopZ, speed is set to zero for good and the crate stays in place.
        if (StopZ >= transform.position.z) CrateSpeed = 0;
    }

    public virtual void DoDamage(DmgPar d)
    {
        Health -= d.dmg;
        if (Health <= 0)
        {
            die();
            return;
        }
        StartCoroutine(Splash());
    }
    protected void die()
    {
        if (isBoss) StageEnviroment.KillBoss = 1;
        
        // The random generator is reseeded from real time before the death effect and loot roll
        // their values.
        Random.seed = (int)(Time.realtimeSinceStartup * 10000);
        Destroy(gameObject);
        if (ArtOfDie)
        {
            GameObject go = Instantiate(ArtOfDie, transform.position, transform.rotation) as GameObject;
            RandomRotation rr = gameObject.GetComponent<RandomRotation>();
            if (rr)
            {
                RandomRotation rrr = go.AddComponent<RandomRotation>();
                rrr.Angle = rr.Angle;
                rrr.UseRandom = false;
            }
        }
        // All Loot components drop, including disabled ones.
        Loot[] lst = gameObject.GetComponents<Loot>();
        if (lst.Length > 0)
        {
            foreach (Loot _l in lst)
            {
               _l.DropLoot();
            }
        }
    }
    public IEnumerator Splash()
    {
        if (HitSound) HitSound.Play();
        // Adds DmgMaterial as an extra material slot for 0.1 seconds, then removes the last slot
        // if the renderer still exists.
        Material[] mats = new Material[mr.sharedMaterials.Length + 1];
        for (int i = 0; i < mr.sharedMaterials.Length; i++)
        {
            mats[i] = mr.sharedMaterials[i];
        }
        mats[mr.sharedMaterials.Length] = DmgMaterial;
        mr.sharedMaterials = mats;
        yield return new WaitForSeconds(0.1f);
        if (!mr)
            yield break;
        mats = new Material[mr.sharedMaterials.Length - 1];
        for (int i = 0; i < mr.sharedMaterials.Length - 1; i++)
        {
            mats[i] = mr.sharedMaterials[i];
        }

        mr.sharedMaterials = mats;
    }
}
