/*
 * Asteroid hazard that inherits its health, loot, score and speed settings from CrateBonus and
 * drifts across the play area until it is shot, hits something or leaves the screen. Start picks a
 * random Speed and at once switches to rigidbody motion through TurnOnPhysics, so the manual
 * translation branch in Update runs only while PhysicsOn is false. DoDamage takes health only
 * while the asteroid is on camera and calls Die at zero. Die scatters loot in a fan, can push
 * nearby rigidbodies, spawns a death effect and shows a floating score label.
 */
using UnityEngine;

public class Asteroid : CrateBonus
{
    public float BlastRadius = 3;
    public float BlastForce = 1;
    public Vector3 Dir;
    public bool PhysicsOn = false;
    public bool PhysicBlast = false;
    public PlaySound SoundCollision;
    private bool isDie = false;
    private Rigidbody rb;
    private Vector3 lpos;
    private bool DistCount;

    public override void Start ()
    {
        base.Start();
        // An asteroid whose Dir was never set moves toward negative z by default.
        if (Dir == Vector3.zero)
            Dir = Vector3.back;
        Speed = Random.Range(MinCrateSpeed, MaxCrateSpeed);
        TurnOnPhysics();
    }

    public override void DoDamage (DmgPar d)
    {
        // Hits outside the camera rectangle are ignored, so an off-screen asteroid cannot be
        // destroyed or drop loot.
        if (!CameraSlider.Instance.InRect(transform.position))
            return;
        Health -= d.dmg;
        if (Health <= 0)
        {
            Die();
        } else {
            StartCoroutine(Splash());
        }
    }

    public void SetSpeed (float spd)
    {
        Speed = spd;
    }

    void Die ()
    {
        // Destroy only takes effect at the end of the frame, and several hits can arrive before
        // then, so this flag stops loot, score and effects from being produced twice.
        if (isDie)
            return;
        isDie = true;
        if (Count > 0 && loot)
        {
            // The fan is split into Count equal steps. With MinAngle 0, MaxAngle 180 and Count 3,
            // ach is 60, so pieces go out at 0, 60 and 120 degrees plus one shared random offset
            // of 0 to 59.
            float ach = (MaxAngle - MinAngle) / Count;
            float deg = Random.Range(0, 60);
            for (float a = MinAngle; a < MaxAngle; a += ach)
            {
                var ls = Instantiate(loot, transform.position, Quaternion.identity) as GameObject;
                var cb = ls.GetComponent<CoinBonus>();
                // The spawned loot is turned so that its forward vector gives the launch
                // direction, then turned back afterwards so the object keeps its identity
                // rotation.
                ls.transform.Rotate(Vector3.up, deg + a);
                if (cb)
                {
                    cb.Drag = Drag;
                    cb.Force = Force;
                    cb.Velosity = ls.transform.forward * Random.Range(MinSpeed, MaxSpeed);
                }
                ls.transform.Rotate(Vector3.up, -(deg + a));
            }
        }
        // Destroy is deferred, so the transform is still valid for the blast, effect and score
        // steps that follow.
        Destroy(gameObject);
        if (PhysicBlast)
        {
            var cols = Physics.SphereCastAll(transform.position, BlastRadius, Vector3.up);
            foreach (var c in cols)
            {
                if (!c.rigidbody)
                    continue;
                var lpos = c.transform.position - transform.position;
                // The impulse is the offset vector times a factor that falls linearly from
                // BlastForce at the centre to zero at BlastRadius. With BlastForce 1, a body at
                // half the radius gets a factor of 0.5.
                c.rigidbody.AddForce(lpos * Mathf.Lerp(BlastForce, 0, lpos.magnitude / BlastRadius), ForceMode.Impulse);
            }
        }
        if (ArtOfDie)
        {
            GameObject go = Instantiate(ArtOfDie, transform.position, transform.rotation) as GameObject;
            AsteroidBlast ab = go.GetComponent<AsteroidBlast>();
            if (ab)
            {
                // The spawned AsteroidBlast receives a third of this asteroid's Speed and passes
                // it on to its child asteroids.
                ab.Speed = Speed / 3;
            }
        }
        if (Scores != 0)
        {
            StageEnviroment.Scores += Scores;
            var sg = GameGUI.Instance.MainCanvas.gameObject.GetComponent<RectTransform>();
            var sc = Instantiate(GameGUI.Instance.ScoresGUI);
            sc.rectTransform.SetParent(sg);
            // Viewport coordinates run from 0 to 1 starting at the bottom-left. Scaling by the
            // canvas size and subtracting half gives a position relative to the canvas centre:
            // viewport x 0.75 on an 800-wide canvas gives 600 − 400 = 200.
            var sp = Camera.main.WorldToViewportPoint(transform.position);
            sp.x *= sg.rect.width;
            sp.x -= sg.rect.width / 2;
            sp.y *= sg.rect.height;
            sp.y -= sg.rect.height / 2;
            sc.rectTransform.localPosition = sp;
            sc.transform.localScale = Vector3.one;
            // Positive scores get an explicit plus sign, while negative values already print with
            // their minus.
            sc.text = ((Scores > 0) ? "+" : string.Empty) + Scores;
        }
    }

    void Update ()
    {
        // The despawn margins are uneven. There are 10 units of slack beyond the top border and 5
        // on every other side, so an asteroid spawned just above the screen survives until it
        // enters.
        if (transform.position.z + 5 < CameraSlider.Instance.ScreenBorderDown ||
            transform.position.z - 10 > CameraSlider.Instance.ScreenBorderUp ||
            transform.position.x + 5 < CameraSlider.Instance.ScreenBorderLeft ||
            transform.position.x - 5 > CameraSlider.Instance.ScreenBorderRight)
        {
            Destroy(gameObject);
        }
        // With physics on, distance is measured from the real displacement since the last frame.
        // Otherwise the asteroid moves itself and is pulled back to y 0. The Lerp factor is
        // Time.timeScale, so y snaps straight to 0 at scale 1 and is left unchanged while the time
        // scale is 0.
        if (PhysicsOn)
        {
            dist += (transform.position - lpos).magnitude;
            lpos = transform.position;
        } else
        {
            Vector3 lenght = Dir * Speed * Time.deltaTime;
            transform.Translate(lenght, Space.World);
            dist += lenght.magnitude;
            Vector3 pos = transform.position;
            pos.y = Mathf.Lerp(pos.y, 0, Time.timeScale);
            transform.position = pos;
        }
    }

    public void TurnOnPhysics ()
    {
        if (PhysicsOn)
            return;
        PhysicsOn = true;
        rb = GetComponent<Rigidbody>();
        // Freezing Y keeps the rigidbody on the play plane. Setting velocity to Dir * Speed
        // carries on the same motion the manual branch would have produced.
        rb.constraints = RigidbodyConstraints.FreezePositionY;
        rb.velocity = Dir * Speed;
        RandomRotation rr = gameObject.GetComponent<RandomRotation>();
        // аномал что с вращением отключаем RandomRotation
        if (rr)
        {
            // The rigidbody takes over the spin from the values RandomRotation held.
            rb.angularVelocity = rr.Angle * rr.RotationSpeed;
            rr.enabled = false;
        }
        // lpos is reset here so the first physics-mode distance step is measured from the switch
        // point rather than from an old position.
        lpos = transform.position;
    }

    public void SetVelocity (Vector3 dir)
    {
        // The asteroid keeps 70 percent of its current speed in the new direction. A speed of 10
        // becomes dir * 7, so dir should be unit length. Without a rigidbody nothing changes.
        float spd = rb ? rb.velocity.magnitude * 0.7f : 0f;
        if (rb)
            rb.velocity = dir * spd;
    }

    public void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.layer == gameObject.layer)
        {
            // Contacts only count between objects on the same layer. Two objects grouped under the
            // same non-null parent are excluded.
            if ((collision.transform.parent != transform.parent) || (gameObject.transform.parent == null) || (collision.transform.parent == null))
            {
                var ast = collision.gameObject.GetComponent<Asteroid>();
                if (ast)
                {
                    if (SoundCollision)
                        SoundCollision.Play();	// play sfx audio clip
                    // rb is assigned only by TurnOnPhysics, so this manual deflection applies only
                    // to an asteroid that has not yet switched to physics. The contact normal
                    // bends Dir, and Speed becomes the average of both asteroids, e.g. 4 and 6
                    // give 5.
                    if (!rb)
                    {
                        Dir = Dir + collision.contacts[0].normal;
                        Dir.Normalize();
                        Speed = (Speed + ast.Speed) / 2;
                    }
                }
            }
        }
    }
}
