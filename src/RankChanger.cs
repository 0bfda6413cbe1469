/*
 * Applies one rank preset to the NPCControl on the same object when it starts. The preset's stats
 * are copied into the NPC, and an optional turret is spawned as a child and shown or hidden with
 * the NPC's turret switch. The NPC is recoloured either by swapping skin and shield materials or
 * by writing vertex colours, and its particles are tinted to match.
 */
using UnityEngine;

/// <summary>
/// One preset per rank, serialized so that it can be edited in the inspector.
/// </summary>
[System.Serializable]
public class NPCRank
{
    public int MeleeDamage;
    public float Health;
    public float Speed;
    public int ColorIdx;
    public int Scores;

    public GameObject Turret;
}

public class RankChanger : MonoBehaviour
{
    public bool OldColorScheme;
    public NPCRank[] Rank;

    NPCControl Npc;
    GameObject turret;
    GameObject TurretPos;

    void Start()
    {
        Npc = GetComponent<NPCControl>();
        TurretPos = this.gameObject;

        // Rank 1 maps to entry 0, and a rank of 0 or below leaves the NPC untouched. Ranks above
        // the array's length clamp to the last entry: for example, rank 5 with three entries uses
        // entry 2.
        int id = Npc.Rank - 1;
        if (id < 0)
            return;
        id = Mathf.Clamp(id, 0, Rank.Length - 1);

        if (Rank[id].Turret)
        {
            turret = Instantiate(Rank[id].Turret, TurretPos.transform.position, TurretPos.transform.rotation) as GameObject;
            turret.transform.parent = TurretPos.transform;
            turret.transform.localScale = Vector3.one;
        }

        // The turret instance follows the NPC's activate and deactivate calls.
        Npc.OnActivateTurrets += activate;

        Npc.MeleeDamage = Rank[id].MeleeDamage;
        Npc.Health = Rank[id].Health;
        Npc.Scores = Rank[id].Scores;
        Npc.Speed = Rank[id].Speed;

        // In the material scheme, the colour index is clamped to SkinMat's length. The same index
        // is used for ShildMat and for the particle colours.
        int colorPos = Mathf.Clamp(Rank[id].ColorIdx, 0, Npc.SkinMat.Length-1);
        

        if (OldColorScheme)
        {
            foreach (MeshRenderer mr in Npc.SkinRender)
            {
                mr.sharedMaterial = Npc.SkinMat[colorPos];
            }

            foreach (MeshRenderer mr in Npc.ShildRender)
            {
                mr.sharedMaterial = Npc.ShildMat[colorPos];
            }
        }
        else
        {
            
            // In the vertex-colour scheme, the index is clamped against ColorSkin instead, and
            // that value also picks from ColorShild and ColorParts.
            colorPos = Mathf.Clamp(Rank[id].ColorIdx, 0, Npc.ColorSkin.Length - 1);

            foreach (MeshRenderer mr in Npc.SkinRender)
            {
                MeshFilter mf = mr.gameObject.GetComponent<MeshFilter>();
                // Reading MeshFilter.mesh gives this renderer its own mesh copy, so painting every
                // vertex one colour does not change the shared mesh asset.
                Mesh npcMesh = mf.mesh;
                Color[] colors = npcMesh.colors;

                for (int i = 0; i < colors.Length; i++)
                { 
                    colors[i] = Npc.ColorSkin[colorPos];    
                }
                npcMesh.colors = colors;        
            }

            foreach (MeshRenderer mr in Npc.ShildRender)
            {
                MeshFilter mf = mr.gameObject.GetComponent<MeshFilter>();
                Mesh npcMesh = mf.mesh;
                Color[] colors = npcMesh.colors;

                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i] = Npc.ColorShild[colorPos];
                }
                npcMesh.colors = colors;
            }            
        }

        // Each particle system's start colour uses the same clamped index as the skin colour.
        foreach (ParticleSystem ps in Npc.Parts)
        {
            ps.startColor = Npc.ColorParts[colorPos];
        }
    }

    void activate(bool activ)
    {
        if (turret)
        {
            turret.SetActive(activ);
        }
    }

    public void OnDestroy()
    {
        if (turret)
        {
            // The handler is removed only when a turret was spawned.
            Npc.OnActivateTurrets -= activate;
        }
    }
}
