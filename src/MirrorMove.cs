/*
 * After the normal updates, copies a target's position and rotation onto this object, each axis
 * optionally scaled. The target defaults to the CameraSlider object. Position axes that are turned
 * off keep this object's own value. Rotation axes that are turned off keep the current Euler
 * angle, while enabled ones are mapped into a signed range and then scaled.
 */
using UnityEngine;

[AddComponentMenu("Game/Other/MirrorMove")]
public class MirrorMove : MonoBehaviour
{
    public GameObject Target;
    public bool x = true;
    public bool y = false;
    public bool z = false;
    public float Kf = 1;
    public float KfY = 1;
    public float KfZ = 1;
    public bool xRot = true;
    public float KfRot = 1;
    public bool yRot = true;
    public float KfRotY = 1;
    public bool zRot = true;
    public float KfRotZ = 1;
    private Vector3 DPos;

    // Use this for initialization
    private void Start ()
    {
        if (!Target)
            Target = CameraSlider.Instance.gameObject;
    }

    /// <summary>
    /// LateUpdate runs after the target has moved in its own Update this frame.
    /// </summary>
    private void LateUpdate ()
    {
        if (!Target)
            return;
        Vector3 tpos = transform.position;
        Vector3 trot = Target.transform.rotation.eulerAngles;
        if (x)
            tpos.x = Target.transform.position.x * Kf;
        if (y)
            tpos.y = Target.transform.position.y * KfY;
        if (z)
            tpos.z = Target.transform.position.z * KfZ;
        if (xRot)
        {
            trot.x = NormAngle(trot.x);
            trot.x *= KfRot;
        } else
        {
            trot.x = transform.eulerAngles.x;
        }
        if (yRot) {
            trot.y = NormAngle(trot.y);
            trot.y *= KfRotY;
        } else {
            trot.y = transform.eulerAngles.y;
        }
        if (zRot)
        {
            trot.z = NormAngle(trot.z);
            trot.z *= KfRotZ;
        } else
        {
            trot.z = transform.eulerAngles.z;
        }
        if (xRot || yRot || zRot)
            transform.rotation = Quaternion.Euler(trot);
        if (x || y || z)
            transform.position = tpos;
    }

    /// <summary>
    /// Maps Euler angles above 180 into the negative range so that scaling treats small negative
    /// tilts correctly: 350 becomes -10, which KfRot 0.5 turns into -5 rather than 175.
    /// </summary>
    private float NormAngle (float a)
    {
        if (a <= 180f)
            return a;
        return a - 360f;
    }
}
