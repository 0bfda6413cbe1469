using System.Collections;
using UnityEngine;

/// <summary>
/// The stage camera: resets the stage's state as the stage starts, then uses a bought distance
/// boost, keeps the borders of the ground (y = 0) that it sees, counts the stage time while the
/// stage runs, and ends a lost stage.
/// </summary>
public class CameraSlider : MonoBehaviour
{
    public static CameraSlider Instance;
    public static bool isRevive;
    public static bool isGameOver;

    [HideInInspector] public float ScreenBorderLeft;
    [HideInInspector] public float ScreenBorderRight;
    [HideInInspector] public float ScreenBorderUp;
    [HideInInspector] public float ScreenBorderDown;

    Camera cam;

    private void Awake ()
    {
        Instance = this;
        isRevive = false;
        isGameOver = false;
        StageEnviroment.Reset();
        cam = GetComponent<Camera>();
        UpdateBorders();
    }

    private void Start ()
    {
        if (DistanceBoost.Instance)
            DistanceBoost.Instance.GoDistance();
    }

    private void Update ()
    {
        UpdateBorders();
        if (!StageEnviroment.Win && !StageEnviroment.Lose && !isGameOver)
            StageEnviroment.Time += Time.deltaTime;
    }

    void UpdateBorders ()
    {
        ScreenBorderLeft = OnGround(0, Screen.height / 2f).x;
        ScreenBorderRight = OnGround(Screen.width, Screen.height / 2f).x;
        ScreenBorderDown = OnGround(Screen.width / 2f, 0).z;
        ScreenBorderUp = OnGround(Screen.width / 2f, Screen.height).z;
    }

    // Where the ray through this screen point meets the ground.
    Vector3 OnGround (float x, float y)
    {
        Ray ray = cam.ScreenPointToRay(new Vector3(x, y, 0));
        return ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
    }

    public bool InRect (Vector3 point)
    {
        return point.x >= ScreenBorderLeft && point.x <= ScreenBorderRight && point.z >= ScreenBorderDown && point.z <= ScreenBorderUp;
    }

    public void GameOver (float delay)
    {
        StartCoroutine(Lose(delay));
    }

    IEnumerator Lose (float delay)
    {
        yield return new WaitForSeconds(delay);
        StageEnviroment.Lose = true;
    }
}
