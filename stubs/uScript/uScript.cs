// Stand-in for the uScript visual-script runtime: the graph base class, its attributes and the components that raise the start and update events.
using System;
using UnityEngine;

[Serializable]
public abstract class uScriptLogic
{
    public abstract void SetParent(GameObject g);
}

public interface uScript_IComponentMethods
{
}

public class NodePath : Attribute
{
    public NodePath(string path) { }
}

public class FriendlyNameAttribute : Attribute
{
    public FriendlyNameAttribute(string name, string description) { }
}

public class uScript_GUI : MonoBehaviour
{
}

// Raises uScriptStart on its Start and uScriptLateStart once in its first Update.
public class uScript_Global : MonoBehaviour
{
    public event EventHandler uScriptStart;
    public event EventHandler uScriptLateStart;

    bool lateStarted;

    void Start()
    {
        if (uScriptStart != null)
            uScriptStart(this, EventArgs.Empty);
    }

    void Update()
    {
        if (lateStarted)
            return;
        lateStarted = true;
        if (uScriptLateStart != null)
            uScriptLateStart(this, EventArgs.Empty);
    }
}

// The scene's uScript master object: the last one awoken.
public class uScript_MasterComponent : MonoBehaviour
{
    public static GameObject LatestMaster { get; private set; }

    void Awake() { LatestMaster = gameObject; }
}

public class uScript_Update : MonoBehaviour
{
    public event EventHandler OnUpdate;
    public event EventHandler OnLateUpdate;
    public event EventHandler OnFixedUpdate;

    void Update()
    {
        if (OnUpdate != null)
            OnUpdate(this, EventArgs.Empty);
    }

    void LateUpdate()
    {
        if (OnLateUpdate != null)
            OnLateUpdate(this, EventArgs.Empty);
    }
}
