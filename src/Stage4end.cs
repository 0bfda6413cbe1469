/*
 * Plays an ending sequence: on start, it marks the brain as finished and turns the coin fountain
 * on. Each time it is enabled, it glides the brain toward Target for 3 seconds, then destroys
 * itself and hides the brain. Disabling it stops the glide early.
 */
using UnityEngine;
using System.Collections;

public class Stage4end : MonoBehaviour {

    public Brain BrainObj;
    public GameObject Target;
    public float Speed;

    void Start()
    {
        BrainObj.Finish = true;
        FontainOfCoins.isWork = true;
    }

	void OnDisable () {
        StopAllCoroutines();
	}
	
	void OnEnable()
    {
        StartCoroutine(MoveBrain());
    }

    IEnumerator MoveBrain()
    {
        float tm = 3;
        while (tm > 0)
        {
            // Each frame covers deltaTime*Speed of the remaining gap, so the brain slows as it
            // approaches and may not reach Target within 3 seconds.
            BrainObj.transform.position = Vector3.Lerp(BrainObj.transform.position, Target.transform.position, Time.deltaTime * Speed);
            tm -= Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
        BrainObj.gameObject.SetActive(false);
    }
}
