using UnityEngine;

/// <summary>
/// Runs the testCoinsFlight_move graph on its object: the engine's calls are handed on to the graph.
/// </summary>
public class testCoinsFlight_move_Component : MonoBehaviour
{
    public testCoinsFlight_move ExposedVariables = new testCoinsFlight_move();

    private void Awake ()
    {
        ExposedVariables.SetParent(gameObject);
    }

    private void Start ()
    {
        ExposedVariables.Start();
    }

    private void OnEnable ()
    {
        ExposedVariables.OnEnable();
    }

    private void OnDisable ()
    {
        ExposedVariables.OnDisable();
    }

    private void Update ()
    {
        ExposedVariables.Update();
    }
}
