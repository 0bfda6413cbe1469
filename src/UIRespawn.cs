/*
 * Spawns a burst of prefab copies across this RectTransform and pulls each one toward EndPoint
 * until it arrives, then removes it and optionally leaves a PrefabDie effect. The Resp coroutine
 * adds items gradually over RespTime while Update moves them. Once spawning time has passed and
 * every item has arrived, the object destroys or deactivates itself. Its destruction clears the
 * shared UI_Wnd_IAP.Animating flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRespawn : MonoBehaviour
{

    /// <summary>
    /// One flying item: its object, a decaying initial push (StartSpeed), the current unit
    /// direction to the target (TekSpeed) and the growing pull speed.
    /// </summary>
    public class move
    {
        public GameObject go;
        public Vector3 StartSpeed;
        public Vector3 TekSpeed;
        public float speed;

        public move(GameObject gameObject, Transform strt)
        {
            go = gameObject;
            go.transform.SetParent(strt);
            go.transform.localScale = Vector3.one;
        }
    }

    public Canvas _canvas;
    public GameObject Prefab;
    public GameObject PrefabDie;
    public int Count = 100;
    public float RespTime = 1f;
    public float RespRadius = 100f;
    public float StartSpeedRadius = 100f;
    public float StartSpeedKf = 1f;
    public float MaxSpeed = 50f;
    public float Accel = 5f;
    public float Drag = 0.99f;
    public RectTransform EndPoint;
    public bool DeleteAfterEnd;
    System.Collections.Generic.List<move> list;
    System.Collections.Generic.List<move> dieList;
    float t;

    // Use this for initialization
    void Start()
    {
        _canvas = FindCanvas(transform);
        list = new List<move>();
        dieList = new List<move>();
        // OnEnable already ran before the lists existed and skipped, so the first burst is started
        // here.
        OnEnable();
    }

    /// <summary>
    /// Walks up through the parents until it finds a Canvas.
    /// </summary>
    Canvas FindCanvas(Transform tr)
    {
        Canvas c = tr.GetComponent<Canvas>();
        if (c)
            return c;
        return FindCanvas(tr.parent);
    }

    public void OnEnable()
    {
        if (list != null)
        {
            StartCoroutine(Resp());
        }
    }

    public void OnDisable()
    {
        if (DeleteAfterEnd)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;

        foreach (move itm in list)
        {
            if (!itm.go)
                continue;

            // Distance is measured before this frame's move, so an item is removed one frame after
            // it comes within 1 unit.
            float d = (itm.go.transform.position - EndPoint.position).magnitude;

            // The pull grows by Accel per frame rather than per second and is capped at MaxSpeed.
            // The initial push shrinks by Drag per frame, so with Drag 0.99 it halves after about
            // 69 frames.
            itm.speed += Accel;
            itm.speed = Mathf.Clamp(itm.speed, 0, MaxSpeed);
            itm.StartSpeed *= Drag;

            itm.TekSpeed = EndPoint.position - itm.go.transform.position;
            itm.TekSpeed.Normalize();

            Vector3 speed = itm.TekSpeed * itm.speed + itm.StartSpeed;
            speed *= dt;
            itm.go.transform.Translate(speed);

            if (d <= 1f)
            {
                // Destroy takes effect at the end of the frame, so the position is still readable
                // below.
                Destroy(itm.go);

                if (PrefabDie)
                {
                    Instantiate(PrefabDie, itm.go.transform.position, itm.go.transform.rotation);
                }
                dieList.Add(itm);
            }
        }

        // Arrived items are removed after the loop, because removing from list inside its own
        // foreach would throw.
        foreach (move itm in dieList)
            list.Remove(itm);

        dieList.Clear();

        // t only exceeds RespTime after Resp has finished, so the burst does not end while the
        // list is briefly empty between spawns.
        if (list.Count == 0 && t > RespTime)
        {
            if (DeleteAfterEnd)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnDestroy()
    {
        // Clears the purchase lock set by the IAP buttons, whose effect objects are created with
        // DeleteAfterEnd.
        UI_Wnd_IAP.Animating = false;
    }

    IEnumerator Resp()
    {
        t = 0f;
        int i = 1;
        while (t <= RespTime)
        {
            yield return null;
            t += Time.unscaledDeltaTime;

            // The spawn count follows elapsed time: with Count 100 and RespTime 1, tC is 25 at t
            // 0.25, and items for c from i up to 24 are added. Lerp clamps, so tC stops at Count.
            int tC = (int)Mathf.Lerp(0, Count, t / RespTime);
            for (int c = i; c < tC; c++)
                AddItm();

            i = tC;
        }
    }

    void AddItm()
    {
        move m = new move(Instantiate(Prefab), transform);
        m.go.transform.SetParent(transform);
        m.go.transform.localScale = Vector3.one;

        // The spawn point is random inside this rect in local x and y, with depth between
        // -RespRadius and 0.
        Rect rect = RectTransformUtility.PixelAdjustRect(transform as RectTransform, _canvas);
        Vector3 Min = new Vector3(rect.x, rect.y, 0);
        Vector3 Max = new Vector3(rect.x + rect.width, rect.y + rect.height, 0);

        Vector3 newP = new Vector3(
            Random.Range(Min.x, Max.x),
            Random.Range(Min.y, Max.y),
            Random.Range(-RespRadius, 0));

        m.go.transform.localPosition = newP;
        // The push points along the item's world-position direction with a random signed magnitude
        // up to StartSpeedRadius. Its z is forced non-positive, and then the whole push is scaled
        // by StartSpeedKf.
        m.StartSpeed = m.go.transform.position;
        m.StartSpeed.Normalize();
        m.StartSpeed *= Random.Range(-StartSpeedRadius, StartSpeedRadius);
        m.StartSpeed.z = m.StartSpeed.z > 0 ? -m.StartSpeed.z : m.StartSpeed.z;
        m.StartSpeed *= StartSpeedKf;

        list.Add(m);
    }
}
