// Stand-in for uScript's action nodes: vector products and a force added to a target's Rigidbody.
using UnityEngine;

public abstract class uScriptAction : uScriptLogic
{
    public bool Out { get { return true; } }

    public override void SetParent(GameObject g) { }
}

public class uScriptAct_MultiplyVector3WithFloat : uScriptAction
{
    public void In(Vector3 targetVector3, float targetFloat, out Vector3 Result) { Result = targetVector3 * targetFloat; }
}

// The component-wise product of every vector of both arrays.
public class uScriptAct_MultiplyVector3 : uScriptAction
{
    public void In(Vector3[] A, Vector3[] B, out Vector3 Result)
    {
        Result = Vector3.one;
        foreach (Vector3 v in A)
            Result = Vector3.Scale(Result, v);
        foreach (Vector3 v in B)
            Result = Vector3.Scale(Result, v);
    }
}

// A Scale of 0 leaves the force as it is; without UseForceMode the force acts as ForceMode.Force.
public class uScriptAct_AddForce : uScriptAction
{
    public void In(GameObject Target, Vector3 Force, float Scale, bool UseForceMode, ForceMode ForceModeType)
    {
        Rigidbody body = Target ? Target.GetComponent<Rigidbody>() : null;
        if (body)
            body.AddForce(Scale == 0 ? Force : Force * Scale, UseForceMode ? ForceModeType : ForceMode.Force);
    }
}
