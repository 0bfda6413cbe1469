/*
 * Lets a keyboard key press a UI Button. Buttons that share a key register in a static per-key
 * list and unregister in OnDestroy. On key release, each registered button walks that list from
 * the last entry back, skipping inactive objects, and only the last-registered active one invokes
 * its click. Listed platforms switch the object off, and a missing Button removes the component
 * before registering.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DeviceButton : MonoBehaviour {
    public KeyCode Key;
    public RuntimePlatform[] DisablePlatform;
    private Button btn;

    static Dictionary<KeyCode, List<DeviceButton>> lst;
    void OnDestroy() {
        if (lst != null && lst.ContainsKey(Key))
            lst[Key].Remove(this);
    }
    void _OnEnable() {
        if (lst == null) lst = new Dictionary<KeyCode, List<DeviceButton>>();
        if (!lst.ContainsKey(Key)) lst.Add(Key, new List<DeviceButton>());
        lst[Key].Add(this);
    }
    int lvl(Transform tr, int l = 0) {
        if (!tr.parent)
            return l;
        return lvl(tr.parent, l + 1);
    }
    // Use this for initialization
    void Start ()
    {
        btn = GetComponent<Button>();

        foreach (var i in DisablePlatform) {
            if (i == Application.platform) {
                gameObject.SetActive(false);
                return;
            }
        }
        if (!btn) {
            Destroy(this);
            return;
        }
        _OnEnable();
    }
	
	

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyUp(Key)) {

            // Every button runs this scan, but both branches return at the first active entry, so
            // one key release fires one click.
            for (int i = lst[Key].Count - 1; i >= 0; i--) {
                if (!lst[Key][i].gameObject.activeInHierarchy) {
                    continue;
                } 
                if (lst[Key][i] == this) {
                    btn.onClick.Invoke();
                    return;
                } else {
                    return;
                }
            }
        }
    }
}
