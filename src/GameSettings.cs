using UnityEngine;

/// <summary>
/// The boot scene's settings, kept across levels: the loading screen and the main menu level's name.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;

    public GameObject Loading;
    public string MainMenuName;

    private void Awake ()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
