/*
 * Persistent bootstrap object that targets 60 fps and either starts the Android OBB download or
 * loads the Main scene asynchronously, setting mainSceneLoaded half a second after loading ends.
 * CreateARCamera activates the Vuforia camera through ARManager and raises OnVuforiaReady, which
 * ARManager handles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;

public class Director : MonoBehaviour {

    public delegate void OnVuforiaReadyHandler();
    public static event OnVuforiaReadyHandler OnVuforiaReady;

    const int fps = 60;
    const string mainMenuSceneName = "Main";
    const string arCameraPath = "ARCamera";
    public bool useAndroidOBB = true;
    public static bool createdARCam;
    public static bool mainSceneLoaded;
    public static Director instance;
    public static AsyncOperation asyncLoading;

    public static bool isMobile
    {
        get
        {
            // The editor counts as mobile too.
            return Application.isMobilePlatform || Application.isEditor;
        }
    }

    void Awake()
    {
        instance = this;
        Application.targetFrameRate = fps;
		DontDestroyOnLoad (gameObject);
    }

    void Start()
    {
        // When a download is needed, the main scene loads only once AndroidOBBComplete is called.
        if (RequiresAndroidOBB())
        {
            DownloadObb.Download();
        }
        else
        {
            AndroidOBBComplete();
        }
   }

    public static void CreateARCamera()
    {
        ARManager.StartVuforia();
        createdARCam = true;

        if (OnVuforiaReady != null)
            OnVuforiaReady();
    }

    static bool RequiresAndroidOBB()
    {
        // The download check is skipped entirely when useAndroidOBB is off.
        if (!instance.useAndroidOBB)
        {
            return false;
        }

        return DownloadObb.IsDownloadRequired();
    }

    public static void AndroidOBBComplete()
    {
        GoToMainMenu();
    }

    static void GoToMainMenu()
    {
        instance.StartCoroutine(instance.AsyncLoadScene()); 
    }

    IEnumerator AsyncLoadScene()
    {
        asyncLoading = SceneManager.LoadSceneAsync(mainMenuSceneName);
        yield return asyncLoading;

        yield return new WaitForSeconds(0.5f);
        mainSceneLoaded = true;
    }
}

/// <summary>
/// Axis and diagonal steps; the diagonals are not normalised, so their length is about 1.414.
/// </summary>
class CardinalDirection
{
    public static readonly Vector2 Up = new Vector2(0, 1);
    public static readonly Vector2 Down = new Vector2(0, -1);
    public static readonly Vector2 Right = new Vector2(1, 0);
    public static readonly Vector2 Left = new Vector2(-1, 0);
    public static readonly Vector2 UpRight = new Vector2(1, 1);
    public static readonly Vector2 UpLeft = new Vector2(-1, 1);
    public static readonly Vector2 DownRight = new Vector2(1, -1);
    public static readonly Vector2 DownLeft = new Vector2(-1, -1);
}
