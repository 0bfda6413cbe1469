/*
 * Delegate signatures for value, volume, GUI, death, turret-activation and show callbacks.
 */
using UnityEngine;


public delegate void OnChange (int val);
public delegate void OnGroupSoundVolumeChange(float vol);
public delegate void OnGUIEvent();
public delegate void OnDie(GameObject GO);
public delegate void OnActivateTurrets(bool Acivate);
public delegate void ToShow();
