/*
 * After Delay seconds this destroys the Targets, spawns the Instance prefab at this object's
 * position and rotation, and optionally destroys itself. It then moves Childs under Parent.
 * Destroy is deferred to the end of the frame, so children reparented here leave before this
 * object goes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DelayDestroyControler : MonoBehaviour {
    public bool DestroyThis = false;
    public GameObject[] Targets;
    public float Delay = 0;
    public GameObject Instance;
    public Transform[] Childs;
    public Transform Parent;
    public void OnDestroy() {
        if (Instance == this) Instance = null;
    }
    void Start() {
        StartCoroutine(Upd());
    }
    IEnumerator Upd() {

        yield return new WaitForSeconds(Delay);
        foreach (var i in Targets) {
            Destroy(i);
        }
        if (Instance) {
            Instantiate(Instance, transform.position, transform.rotation);
        }
        if (DestroyThis) {
            Destroy(gameObject);
        }
        foreach (Transform trs in Childs) {
            trs.parent = Parent;
        }
    }
}
