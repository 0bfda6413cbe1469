/*
 * Types out a Text's original content a few characters at a time in unscaled time. It restarts
 * each time the component is enabled after Start has captured that content.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITextPrinting : MonoBehaviour
{
    public int CharSec;
    public Text text;
    string val;

    public void Start()
    {
        if (val == null)
            val = text.text;

        StartCoroutine(PrintText());
    }

    public void OnEnable()
    {
        if(val != null)
            StartCoroutine(PrintText());
    }

    IEnumerator PrintText()
    {
        while (!enabled)
            yield return null;

        text.text = string.Empty;
        float t = 0;
        // The duration is length / CharSec seconds: 20 characters at CharSec 10 take 2 s, and at t
        // 1 the count is Lerp(1, 20, 0.5), which truncates to 10.
        float dt = (float)val.Length / (float)CharSec;

        while (t <= dt)
        {
            t += Time.unscaledDeltaTime;
            int count = (int)Mathf.Lerp(1, val.Length, t / dt);
            if(text.text.Length < count)
                text.text = val.Substring(0, count);
            yield return null;
        }

        text.text = val;
    }
}
