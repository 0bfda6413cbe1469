using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpeedLineElmnt
{
    public float time;
    public float MinSpeed;
    public float MaxSpeed;
}

/// <summary>
/// A wave: the NPCs under its holders (children named by their path index) start on their paths
/// one frame after their own Start. With AplayForUnits they change pace by MoveSpeedLine.
/// </summary>
public class Respawn : MonoBehaviour
{
    public List<PathManager> AttackPath;
    public bool AplayForUnits;
    public bool DebugTime;
    public List<SpeedLineElmnt> MoveSpeedLine;
    public bool LoopSpeed;
    [HideInInspector] public List<hoMove> _MTarget = new List<hoMove>();

    private void Start ()
    {
        StartCoroutine(StartWave());
    }

    IEnumerator StartWave ()
    {
        yield return null;
        var npcs = new List<NPCControl>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform holder = transform.GetChild(i);
            for (int k = 0; k < holder.childCount; k++)
            {
                NPCControl npc = holder.GetChild(k).GetComponent<NPCControl>();
                if (npc)
                    npcs.Add(npc);
            }
        }
        foreach (NPCControl npc in npcs)
            npc.StartNPC(this);
    }
}
