/*
 * In-game log viewer kept as one persistent instance. Every Unity log message is added to LogMsg
 * through the logMessageReceived hook, and the panel lists the messages when shown. A four-finger
 * touch opens the panel, and its buttons close, clear or refresh it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MyDebug : MonoBehaviour
{
    private static MyDebug instance;
    public List<string> LogMsg;
    public Text LogTxt;
    public GameObject Panel;

    public static MyDebug Instance
    {
        get
        {
            // On first access the getter creates an instance from the MyDebug resource prefab, so
            // the static calls work even when none was placed in the scene.
            if (!instance)
            {
                var go = Instantiate(Resources.Load<GameObject>("MyDebug"));
                instance = go.GetComponent<MyDebug>();
                instance.LogMsg = new List<string>();
                instance.Panel.SetActive(false);
            }
            return instance;
        }
    }

    public static void Log (string msg, string stackTrace = "", LogType type = LogType.Log)
    {
        // Чтоб не ломать другие классы, имплементиррую только этот метод
        Instance.LogMsg.Add(msg);
    }

    public static void Show ()
    {
        Instance.Panel.SetActive(true);
        Instance.LogTxt.text = string.Empty;
        foreach (string s in Instance.LogMsg)
        {
            // The panel text is rebuilt from the whole list each time it is shown.
            Instance.LogTxt.text += s + "\n";
        }
    }

    public static void Hide ()
    {
        Instance.Panel.SetActive(false);
    }

    public void CloseBtn ()
    {
        Hide();
    }

    public void ClearBtn ()
    {
        LogMsg.Clear();
        Show();
    }

    public void UpdateBtn ()
    {
        Show();
    }

    private void Update ()
    {
        if (Input.touchCount == 4)
            Show();
    }

    private void Start ()
    {
        // A duplicate destroys itself, so only one instance holds the list and the log hook.
        if (instance && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        Application.logMessageReceived += Log;
        if (LogMsg == null)
            LogMsg = new List<string>();
        Hide();
    }
}
