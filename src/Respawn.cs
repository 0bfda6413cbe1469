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
/// one frame after their own Start. They change pace by MoveSpeedLine: with AplayForUnits each NPC
/// on its own clock, else the wave on its clock for all its movers (_MTarget).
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
        if (!AplayForUnits)
            StartCoroutine(SpeedLine());
    }

    // Each entry comes its time after the one before, as in NPCControl, and gives each mover a draw.
    IEnumerator SpeedLine ()
    {
        for (int i = 0; i < MoveSpeedLine.Count; i++)
        {
            yield return new WaitForSeconds(MoveSpeedLine[i].time);
            foreach (hoMove move in _MTarget)
                if (move)
                    move.tween.timeScale = 1 + UnityEngine.Random.Range(MoveSpeedLine[i].MinSpeed, MoveSpeedLine[i].MaxSpeed) / move.speed;
            if (i == MoveSpeedLine.Count - 1 && LoopSpeed)
                i = -1;
        }
    }
}
