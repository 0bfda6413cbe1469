/*
 * Flies a meteor along -z at a fixed speed and lets it latch onto the player ship when the ship
 * stays close long enough. Once latched, the meteor is pulled toward the ship by a spring force
 * that adds to its velocity, and a rope is scaled to the distance between them. The tether breaks
 * when the distance grows too quickly in a single frame. Collisions with NPC or crate objects cost
 * the meteor their melee damage and deal their full health back.
 */
using UnityEngine;

public class MeteorController : MonoBehaviour
{
    public GameObject Grab;
    public GameObject Rope;
    public GameObject Glou;
    public GameObject ArtOfDie;
    public float GrabRadius = 2;
    public float GrabTime = 1;
    public float OutRadius = 7;
    public float DownSpeed = 1;
    public float ElasticForce = 50;
    public float MaxPullForce = 100;
    public float Health = 1000;

    bool IsGrabed;
    float _time;
    float _lastDist;
    float Impulse;
    Vector3 _velosity;

    // Use this for initialization
    void Start()
    {
        _velosity = Vector3.back * DownSpeed;
    }

    /// <summary>
    /// Health can go below zero; once it reaches zero or less, the meteor is destroyed and the
    /// optional death effect spawns at its current position and rotation.
    /// </summary>
    void DoDamage(DmgPar d)
    {
        Health -= d.dmg;

        if (Health <= 0)
        {
            Destroy(gameObject);

            if (ArtOfDie)
                Instantiate(ArtOfDie, transform.position, transform.rotation);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 distPlayer = ShipContol.Instance.gameObject.transform.position - transform.position;
        float dist = distPlayer.magnitude;
        if (dist > 30 ) Destroy(gameObject);
        _time += Time.deltaTime;

        if (dist > GrabRadius)
            _time = 0;
        // _time only keeps growing while the ship stays inside GrabRadius, because it resets every
        // frame the ship is farther away. For as long as the ship stays in range past GrabTime,
        // the grab is re-set each frame and _lastDist is refreshed, so Impulse is zero on those
        // frames.
        if (_time > GrabTime)
        {
            IsGrabed = true;
            Glou.SetActive(true);
            _lastDist = dist;
        }

        // Lerp clamps its factor to 0..1. At distance 0 this gives 2, at OutRadius (7) it gives
        // 0.1, and at 3.5 it gives 1.05. The value is used as the rope's x scale.
        float movForce = Mathf.Lerp(2, .1f, dist / OutRadius);

        Vector3 scale = Vector3.zero;
        Vector3 vecForPlayer = Vector3.zero;

        if (IsGrabed)
        {
            // Impulse is how far the distance grew since the last frame. With MaxPullForce 100 at
            // 60 fps, a jump of more than about 1.67 units in one frame releases the grab.
            Impulse = dist - _lastDist;
            _lastDist = dist;

            if (MaxPullForce * Time.deltaTime < Impulse)
            {
                IsGrabed = false;
                Glou.SetActive(false);
            }

            else if (dist > OutRadius)      //При отдалении от игрока
            {
                // Moves the meteor toward the ship by exactly the amount beyond OutRadius. At
                // distance 9 with OutRadius 7, it moves 2/9 of the gap, which is 2 units.
                // _lastDist is then set to the tether length so that the next frame's Impulse is
                // measured from there.
                transform.Translate(distPlayer * ((dist - OutRadius) / dist), Space.World);
                _lastDist = OutRadius;
            }
            vecForPlayer = distPlayer;
            vecForPlayer.Normalize();                           //Сила от метеорита к игроку
            // The spring stretch is measured beyond GrabRadius, and the result accumulates into
            // _velosity. Nothing in this method reduces that velocity.
            float elasticForce = (dist - GrabRadius) * ElasticForce;  
            vecForPlayer *= Mathf.Clamp(elasticForce, 0, 10000);
            vecForPlayer *= elasticForce;

            // The rope length follows the distance minus 2, clamped to 0..100.
            scale = new Vector3(movForce, 1, Mathf.Clamp(dist - 2, 0, 100));

            _velosity += vecForPlayer * Time.deltaTime;         
        }
        else
        {
            scale = new Vector3(movForce/3, 1, GrabRadius - 2);
        }

        transform.Translate(_velosity * Time.deltaTime, Space.World);

        Grab.transform.LookAt(ShipContol.Instance.transform);

        Rope.transform.localScale = scale;
        Glou.transform.position = ShipContol.Instance.transform.position;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Layers 9 and 16 are checked for an NPCControl. The meteor takes that NPC's MeleeDamage
        // and hands the NPC damage equal to its whole Health.
        if (collision.gameObject.layer == 9 || collision.gameObject.layer == 16)
        {
            NPCControl npc = collision.gameObject.GetComponent<NPCControl>();
            if (npc)
            {
                DoDamage(new DmgPar(npc.MeleeDamage, collision.contacts[0].point));
                npc.DoDamage(new DmgPar(npc.Health, collision.contacts[0].point));
            }
        }

        if (collision.gameObject.layer == 15)
        {
            CrateBonus cb = collision.gameObject.GetComponent<CrateBonus>();
            if (cb)
            {
                DoDamage(new DmgPar(cb.MeleeDamage, collision.contacts[0].point));
                cb.DoDamage(new DmgPar(cb.Health, collision.contacts[0].point));
            }
        }
    }
}
