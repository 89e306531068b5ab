/*
 * Records the rendered screen to a video through an Android Java class named after the app's
 * bundle identifier. Start builds that Java object with the current activity and screen size.
 * StartCapturing initialises a recording under a fresh GUID name and sets isRunning; OnRenderImage
 * then passes the native texture ID of each due frame to Java until StopCapturing clears the flag.
 * In the editor no Java object is made, so start and frame calls return early.
 */
using UnityEngine;

// attach this script to the main camera
[RequireComponent(typeof(Camera))]
public class AndroidCapture : MonoBehaviour
{
    static string fileName = "game_capturing-";
    const string initCapturingMethodID = "initCapturing";
    const string startCapturingMethodID = "startCapturing";
    const string captureFrameMethodID = "captureFrame";
    const string stopCapturingMethodID = "stopCapturing";
    const string getDirectoryDCIMMethodID = "getDirectoryDCIM";

    public int videoFrameRate = 15;
    public int videoBitRate = 3000;

    public static bool isRunning { get; private set; }
    static int videoWidth;
    static int videoHeight;
    static string videoDir;

    static float startTime;
    static float nextCaptureTime;

    static AndroidJavaObject playerActivityContext;
    static AndroidJavaObject capturingObject;

    static string capturePackage
    {
        get
        {
            return Application.bundleIdentifier + ".Capturing";
        }
    }

    /// <summary>
    /// Set in Awake so the static StartCapturing can read this component's frame and bit rates.
    /// </summary>
    static AndroidCapture instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // get a reference to the current Android activity
        if (!Application.isEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            capturingObject = new AndroidJavaObject(capturePackage, playerActivityContext, Screen.width, Screen.height);
            videoDir = capturingObject.CallStatic<string>(getDirectoryDCIMMethodID);
        }
        // The clip has the screen's size.
        videoWidth = Screen.width;
        videoHeight = Screen.height;
        isRunning = false;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Blitting first keeps the displayed image intact whether or not a frame is recorded.
        Graphics.Blit(src, dest);
        if (isRunning)
        {
            float curTime = Time.time - startTime;
            if (curTime >= nextCaptureTime)
            {
                CaptureFrame(src.GetNativeTexturePtr().ToInt32());
                // The step is fixed: 15 fps gives capture times 0, 0.067, 0.133 s; when rendering
                // falls behind, consecutive renders keep capturing until the schedule catches up.
                nextCaptureTime += 1.0f / videoFrameRate;
            }
        }
    }

    public static void StartCapturing()
    {
        if (capturingObject == null)
        {
            Debug.Log("------------ capturing object not set, aborting start recording video");
            return;
        }

        string recordingName = System.Guid.NewGuid().ToString();

        bool engineInited = capturingObject.CallStatic<bool>(initCapturingMethodID, recordingName,
                                                          200, videoWidth, videoHeight, instance.videoFrameRate, instance.videoBitRate);
        // When initialisation fails, isRunning stays false and no frames are sent.
        if (engineInited)
        {
            startTime = Time.time;
            nextCaptureTime = 0;
            isRunning = true;
            capturingObject.CallStatic(startCapturingMethodID);
        }
    }

    void CaptureFrame(int textureID)
    {
        if (capturingObject == null)
        {
            Debug.Log("------------ capturing object not set, capture frame");
            return;
        }
        capturingObject.CallStatic(captureFrameMethodID, textureID);
    }

    public static void StopCapturing()
    {
        // Clearing the flag before the null check stops frame capture even without a Java object.
        isRunning = false;
        if (capturingObject == null)
        {
            return;
        }
        capturingObject.Call(stopCapturingMethodID);
    }
}
