/*
 * Each frame, places GO where the main camera's ray through this object meets the plane y = 0,
 * optionally copying this object's rotation and keeping only its yaw.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ObjectSlider : MonoBehaviour
{
    public GameObject GO;
    public bool UseRotation;
	public bool UseYRotation = true;
    void Start()
    {

    }

    public void LateUpdate()
    {
        var ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(transform.position));

        // Stepping back along the ray by origin.y / direction.y lands at y = 0; for example,
        // origin y 10 and direction y -0.5 give a factor of -20, which is 20 units forward.
        var groundPoint = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
        GO.transform.position = groundPoint;
        if (UseRotation)
        {
            GO.transform.rotation = transform.rotation;
        }
		// Applied after UseRotation, this drops pitch and roll from whichever rotation GO holds.
		if (UseYRotation){
			GO.transform.rotation = Quaternion.Euler(0,GO.transform.rotation.eulerAngles.y,0);	
		}
    }
}
