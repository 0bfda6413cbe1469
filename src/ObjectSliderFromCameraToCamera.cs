/*
 * Takes this object's screen position in the CamFrom camera, casts it through the CamTo camera,
 * and places GO where that ray meets the plane y = 0, copying this object's rotation and
 * optionally keeping only its yaw. Cameras are found by tag in Start, and the component disables
 * itself if either lacks a Camera or GO is gone.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ObjectSliderFromCameraToCamera : MonoBehaviour
{
    public string CamFromTag;
    public string CamToTag;

    public GameObject GO;

    private Camera CamFrom;
    private Camera CamTo;

    public bool UseYRotation = true;
    void Start()
    {
        CamFrom = GameObject.FindGameObjectWithTag(CamFromTag).GetComponent<Camera>();
        CamTo = GameObject.FindGameObjectWithTag(CamToTag).GetComponent<Camera>();
        if (!CamFrom || !CamTo)
        {
            enabled = false;
        }
    }

    void LateUpdate()
    {
        if (GO == null)
        {
            enabled = false;
            return;
        }

        var p = CamFrom.WorldToScreenPoint(transform.position);

        var ray = CamTo.ScreenPointToRay(p);

        // This is the same ground intersection as in ObjectSlider: stepping origin.y / direction.y
        // back along the ray brings y to 0.
        var groundPoint = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);

        GO.transform.position = groundPoint;
        GO.transform.rotation = transform.rotation;

        if (UseYRotation)
        {
            GO.transform.rotation = Quaternion.Euler(0, GO.transform.rotation.eulerAngles.y, 0);
        }

    }
}
