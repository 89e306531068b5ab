/*
 * Static front for screen recording: StartRecording opens the console window and starts Android
 * capture, while StopRecording stops capture and raises OnVideoComplete for any subscribers.
 */
using UnityEngine;

public class VideoCapture : MonoBehaviour
{
    [SerializeField]
    private iVidCapPro iosVideoCapture;

    public delegate void OnVideoCompleteHandler();
    public static event OnVideoCompleteHandler OnVideoComplete;

    public static string videoFilePath;

    private static VideoCapture instance;
    private static int framesRecorded;

    private void Awake()
    {
        instance = this;
    }

    public static void StartRecording()
    {
        Console.ToggleConsoleWindow(true);
        Debug.Log("------------- starting to record");
        AndroidCapture.StartCapturing();
    }

    public static void StopRecording()
    {
        Debug.Log("------------- stopping, saving recording");
        AndroidCapture.StopCapturing();

        // The event is null when nothing has subscribed, and invoking it then would throw.
        if (OnVideoComplete != null)
            OnVideoComplete();
    }
}
