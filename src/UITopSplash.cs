/*
 * Flashes a green or red splash object for one second of unscaled time; the red one also plays the
 * error sound.
 */
using UnityEngine;
using System.Collections;

public class UITopSplash : MonoBehaviour
{
    public GameObject Green;
    public GameObject Red;

    public void GreenShow(bool show = false)
    {
        // && binds before ||, so passing show true skips both the MainGUI check and the active
        // check.
        if (MainGUI.Instance != null && gameObject.activeInHierarchy || show)
        {
            try
            {
                // The coroutine runs on MainGUI, so it keeps running after this object is
                // disabled; OnDisable hides both splashes directly instead.
                MainGUI.Instance.StartCoroutine(Show(Green));
            }
            catch
            {
                // ignored
            }
        }
    }

    public void RedShow()
    {
        if (MainGUI.Instance != null && gameObject.activeInHierarchy)
        {
            try
            {
                MainGUI.Instance.ErrorSound.Play();
                MainGUI.Instance.StartCoroutine(Show(Red));
            }
            catch
            {
                // ignored
            }
        }
    }

    IEnumerator Show(GameObject go)
    {
        if (!go)
            yield break;

        go.SetActive(true);
        float t = 0;
        while (t < 1f)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        if (go)
        {
            go.SetActive(false);
        }
    }

    public void OnDisable()
    {
        StopAllCoroutines();
        if (Green) Green.SetActive(false);
        if (Red) Red.SetActive(false);
    }
}
