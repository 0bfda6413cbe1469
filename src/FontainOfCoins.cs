/*
 * Plays a reward fountain that throws coins, crystals and an optional box from Source onto a disk
 * around Destination, then pulls them into the player ship. Start runs three coroutines after any
 * revive ends. Fontain and FontainCry fill lst, Update flies each entry to its landing point, and
 * Magnit moves landed entries into mag, where Update draws them to the ship and destroys them.
 * When both lists are empty the object destroys itself, and OnDestroy sets the stage totals to the
 * starting values plus the full amounts. isWork is true while a fountain runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resp coustom bonus
/// </summary>
public class FontainOfCoins : MonoBehaviour {

	public float TimeStream = 2;
    public Transform Source;
    public float SourceRadius;
    public Transform Destination;
    public float Radius;
    public int Count;
    public float SpeedUp = 1;
    public GameObject[] Coin;
    public GameObject[] Crystal;
    public GameObject Box;
    public int CoinsAmound = 1000;
    public int CrystalAmound = 10;
    public bool IsWin;

    public static bool isWork = false;

    public float timeBerfoMagnit = 0.5f;
    public float timeForMagnit = 1f;

    List<coin_move> lst;
    List<coin_move> mag;
    /// <summary>
    /// Holds one flying item with its start, target, elapsed time and a rate factor. The
    /// constructor zeroes CoinsCount and Speed, disables the CoinBonus and places it at the start
    /// point, so the fountain drives its motion.
    /// </summary>
    class coin_move {
        public CoinBonus coin;
        public Vector3 start, end;
        public float tm;
        public float kf;
        public coin_move(CoinBonus c, Vector3 s, Vector3 e) {
            coin = c; start = s; end = e;
            coin.CoinsCount = 0;
            coin.Speed = 0;
            coin.enabled = false;
            coin.transform.position = s;
            tm = 0;
            kf = 1;
        }
    }
    int state = 0;
    float tm = 0f;

	// Use this for initialization
	void Start () {
        isWork = true;
        lst = new List<coin_move>();
        mag = new List<coin_move>();
        StartCoroutine(Fontain());
        StartCoroutine(FontainCry()); 
        StartCoroutine(Magnit());
        tm = 0;
        // Integer division: 1000 coins over Count 30 gives 33 each.
        Coins = CoinsAmound / Count;
	    startCoins = StageEnviroment.Coins;
        startCrystal = StageEnviroment.Crystals;
    }
    float Coins;
    int startCoins;
    int startCrystal;

    public float MagnitTime = 1f;
    IEnumerator FontainCry() {
        while (CameraSlider.isRevive) {
            yield return null;
        }

        float dt = TimeStream / CrystalAmound;

        for (int i = 0; i < CrystalAmound; i++) {
            // A random direction in the square is normalised and scaled by a random length up to
            // Radius, giving a point within the disk.
            Vector3 rnd = new Vector3(Random.Range(-Radius, Radius), 0, Random.Range(-Radius, Radius));
            rnd.Normalize();
            rnd *= Random.Range(0, Radius);

            Vector3 Srnd = new Vector3(Random.Range(-SourceRadius, SourceRadius), 0, Random.Range(-SourceRadius, SourceRadius));
            Srnd.Normalize();
            Srnd *= Random.Range(0, SourceRadius);

            GameObject go = Instantiate(Crystal[Random.Range(0, Crystal.Length)]) as GameObject;
            CoinBonus c = go.GetComponent<CoinBonus>();
            c.CrystalsCount = 1;
            lst.Add(new coin_move(c,
                Source.position + Srnd,
                Destination.position + rnd));

            yield return new WaitForSeconds(dt);
        }
    }

    IEnumerator Fontain()
    {
        while(CameraSlider.isRevive)
        {
            yield return null;
        }
        if (Box)
        {
            // When the box's linked mod is enabled and an alternative is set, that alternative
            // spawns instead.
            GameObject BoxSpawn = Box;
            SpecialLoot sl = Box.GetComponent<SpecialLoot>();
            Modificator mod = null;
            if (sl.Mod != ModsType.None) mod = GameEnvironment.DataBase.ModList[(int)sl.Mod];
            if (mod != null && mod.Enabled && sl.DropIfModEnabled)
            {
                BoxSpawn = sl.DropIfModEnabled;
            }
            GameObject go = Instantiate(BoxSpawn) as GameObject;
            CoinBonus c = go.GetComponent<CoinBonus>();
            coin_move cm = new coin_move(c, Source.position, Destination.position);
            // kf 0.1 makes the box's pull toward the ship ten times slower than a coin's.
            cm.kf = 0.1f;
            lst.Add(cm);
        }
        float dt = TimeStream / Count;
        for (int i = 0; i < Count; )
        {
            // Extra coins are spawned in one step when the interval is shorter than a frame. For
            // example, 2 seconds over 100 coins gives 0.02. With a 0.05 frame time, dcnt is 2 + 1
            // = 3.
            int dcnt = (int)(Time.deltaTime / dt) + 1;
            for (int dd = 0; dd < dcnt && i < Count; dd++)
            {
                Vector3 rnd = new Vector3(Random.Range(-Radius, Radius), 0, Random.Range(-Radius, Radius));
                rnd.Normalize();
                rnd *= Random.Range(0, Radius);

                Vector3 Srnd = new Vector3(Random.Range(-SourceRadius, SourceRadius), 0, Random.Range(-SourceRadius, SourceRadius));
                Srnd.Normalize();
                Srnd *= Random.Range(0, SourceRadius);

                GameObject go = Instantiate(Coin[Random.Range(0, Coin.Length)]) as GameObject;
                CoinBonus c = go.GetComponent<CoinBonus>();
                c.CoinsCount = (int)Coins;
                lst.Add(new coin_move(c,
                     Source.position + Srnd,
                     Destination.position + rnd));
                i++;
            }
            yield return new WaitForSeconds(dt);
        }
    }

	// Update is called once per frame
	void Update () {
        foreach (coin_move cm in lst) {
            if (!cm.coin) continue;
            // An enabled CoinBonus marks an item that has already landed, so only items still in
            // flight are moved here.
            if (cm.coin.enabled) continue;
            cm.coin.gameObject.SetActive(true);
            cm.tm += Time.deltaTime;
            cm.coin.transform.position =
                Vector3.Lerp(cm.coin.transform.position, cm.end, Time.deltaTime * SpeedUp);
            if ((cm.coin.transform.position - cm.end).magnitude < 0.1f) 
                cm.coin.enabled = true;
        }
        foreach (coin_move cm in mag) {
            if (!cm.coin) continue;
            cm.coin.gameObject.SetActive(true);
            cm.tm += Time.deltaTime * cm.kf;
            // Progress is tm / MagnitTime, scaled by kf and clamped to 1. The item is destroyed
            // once tm reaches MagnitTime.
            cm.coin.transform.position = Vector3.Lerp(cm.coin.transform.position, ShipContol.Instance.transform.position, Mathf.Clamp01(cm.tm / MagnitTime));
            if (cm.tm >= MagnitTime) Destroy(cm.coin.gameObject);
        }
	}

    IEnumerator Magnit() {
        while (CameraSlider.isRevive) {
            yield return null;
        }

        yield return new WaitForSeconds(timeBerfoMagnit);
        float dt = timeForMagnit / Count;
        // Each step moves up to cnt landed items, worked out from frame time as in Fontain, with
        // steps timeForMagnit / Count apart.
        int cnt = (int)(Time.deltaTime / dt) + 1;
        while (lst.Count > 0) {
            int i = 0;
            while (i < lst.Count && !lst[i].coin) lst.Remove(lst[i]);
            for (int k = 0; k < cnt; k++) {
                if (lst.Count > i && lst[i].coin && lst[i].coin.enabled) {
                    // A fresh coin_move disables the CoinBonus again and restarts tm, which the
                    // ship pull in Update needs. Its end point is not used there.
                    coin_move cm = new coin_move(lst[i].coin, lst[i].coin.transform.position, Vector3.zero);
                    cm.kf = lst[i].kf;
                    mag.Add(cm);
                    lst.Remove(lst[i]);
                }
                else i++;
                if (i >= lst.Count) break;
            }
            yield return new WaitForSeconds(dt);
        }
        // The fountain waits until every pulled item has been destroyed before removing itself.
        while (mag.Count > 0) {
            while (mag.Count > 0 && !mag[0].coin)
                mag.Remove(mag[0]);
            yield return null;
        }
        Destroy(gameObject, 0);
    }
    public void OnDestroy()
    {
        // The totals are set from the saved starting values, whatever was picked up, so each
        // fountain adds exactly CoinsAmound and CrystalAmound.
        StageEnviroment.Coins = startCoins + CoinsAmound;
        StageEnviroment.Crystals = startCrystal + CrystalAmound;
        if (IsWin && !StageEnviroment.Lose) StageEnviroment.Win = true;
        isWork = false;
    }
}
