/*
 * Boot-scene loader. The first time in a run it adds a camera, spawns the loading screen and waits
 * one real-time second. It then loads saved data if that has not happened yet, and opens the story
 * scene on a first start or the main menu otherwise.
 */
using System.Collections;

using UnityEngine;

public class LoadMainMenu : MonoBehaviour
{
    /// <summary>
    /// The flag is static, so it survives scene loads and the splash shows only once per run.
    /// </summary>
    private static bool NeedSplash = true;

    // Use this for initialization
    private void Start ()
    {
        StartCoroutine(StartNextLevel2());
    }

    protected IEnumerator StartNextLevel2 ()
    {
        Debug.Log("StartNextLevel2");

        if (NeedSplash)
        {
            NeedSplash = false;
            gameObject.AddComponent<Camera>();
            Instantiate(GameSettings.Instance.Loading);
            yield return new WaitForUnscaledSeconds(1f);
        }

        Debug.Log("GameEnvironment.loaded:" + GameEnvironment.loaded);
        if (!GameEnvironment.loaded)
        {
            Debug.Log("Load game data");
            GameEnvironment.Load();
        }
        Debug.Log("GameEnvironment.isFirstStart:" + GameEnvironment.isFirstStart);
        if (GameEnvironment.isFirstStart)
        {
            DontDestroyOnLoad(gameObject);
            Application.LoadLevel("StoryLine");
            Destroy(gameObject);
        } else
        {
            Application.LoadLevel(GameSettings.Instance.MainMenuName);
        }
        yield return null;
    }


}
