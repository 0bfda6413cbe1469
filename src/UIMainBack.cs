/*
 * Mirrors the active menu stage onto this background each frame: the stage's scroll state drives
 * the Animator's "ScrollState" integer and plays a slide sound when it changes, and its horizontal
 * drag spins the planets. Start must run first to cache the Animator and its starting state.
 */
using UnityEngine;

public class UIMainBack : MonoBehaviour
{
	private Animator AnimScrollState;

    public float KF;
    public GameObject[] Planet;

	private Vector3 startAngle;
    public PlaySound SlidePlanet;
	int ScrollState;

    // Use this for initialization
    void Start()
    {
        AnimScrollState = GetComponent<Animator>();
        ScrollState = AnimScrollState.GetInteger("ScrollState");
    }
	
    // Update is called once per frame
    void Update()
    {
        if (GameEnvironment.MenuActiveStage == null)
            return;

        if (ScrollState != GameEnvironment.MenuActiveStage.ScrollState)
        {
            SlidePlanet.Play();
        }

        ScrollState = GameEnvironment.MenuActiveStage.ScrollState;
        AnimScrollState.SetInteger("ScrollState", GameEnvironment.MenuActiveStage.ScrollState);

        // The spin is in degrees per second of unscaled time, so it keeps going while the game is
        // paused: a DeltaPos.x of 10 with KF 2 turns each planet 20 degrees per second.
        if (GameEnvironment.MenuActiveStage.UI.DeltaPos.x != 0)
            foreach (GameObject go in Planet)
                go.transform.Rotate(Vector3.up, GameEnvironment.MenuActiveStage.UI.DeltaPos.x * KF * Time.unscaledDeltaTime);
    }

    public void LateUpdate ()
    {
    }
}
