using UnityEngine;

/// <summary>
/// Proxy on a child part that forwards damage and collisions to its NPC and mirrors its active
/// state.
/// </summary>
public class NPCRemote : MonoBehaviour
{
    public NPCControl NPC;

    // Use this for initialization
    void Start()
    {
        if (!NPC)
        {
            NPC = transform.parent.gameObject.GetComponent<NPCControl>();
        }

		// Subscribes to the owner's death so this part drops its own loot and removes itself.
		NPC.OnDie += this.OnDie;
    }

	void OnEnable()
	{
		// Before Start has found an unassigned NPC there is nothing to mirror yet.
		if (NPC)
			gameObject.SetActive(NPC.gameObject.activeSelf);
	}

    // Update is called once per frame
    void Update()
    {
        if (!NPC)
        {
            Destroy(this.gameObject);
        }
        else if (!NPC.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void DoDamage(DmgPar d)
    {
        NPC.DoDamage(d);
    }

    void OnCollisionEnter(Collision collision)
    {
        NPC.OnCollisionEnter(collision);
    }

    public void OnDie(GameObject go)
    {
        // Every Loot here drops, with no rank filter unlike the main NPC.
        Loot[] loot = gameObject.GetComponents<Loot>();
        if (loot.Length > 0)
        {
            foreach (Loot l in loot)
            {
              l.DropLoot();
            }
        }
        Destroy(gameObject);
    }
}
