/*
 * Drives AR scanning on the home page. Each frame it asks the Vuforia state manager for active
 * trackables and turns changes into start or stop transitions. A start stops the search timer,
 * scales the target's video once, sets the current painting, loads the video, raises
 * OnStartedTracking and logs analytics. A stop restarts the timer, unloads the video and raises
 * OnStoppedTracking. Tracking state lives in static fields, so other classes can use the static
 * helpers through the single instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vuforia;
using TMPro;

public class ARManager : MonoBehaviour {

    public delegate void OnStartedTrackingHandler(string trackableName);
    public static event OnStartedTrackingHandler OnStartedTracking;
    public delegate void OnStoppedTrackingHandler();
    public static event OnStoppedTrackingHandler OnStoppedTracking;

    private const string foundMessage = "AR EXPERIENCE ACTIVATING";
    private const string notFoundMessage = "SEARCHING FOR PAINTINGS...";
    private const string helpMessage = "SORRY, CAN'T FIND A PAINTING" ;
    private const string noCamMessage = "CAMERA PERMISSIONS ARE BLOCKED";

    [SerializeField] private iVidCapProVideo iOSRecordingVideo;
    [SerializeField] private iVidCapProAudio iOSRecordingAudio;
    [SerializeField] private iVidCapPro iOSRecording;

    public UIARVideo arVideo;

    [SerializeField]
    private float helpTimeLimit = 12f;
    public TextMeshProUGUI statusMessage;

    public GameObject vuforiaCam;
    public GameObject arTargets;

    /// <summary>
    /// Set once Vuforia is ready by probing the torch; ToggleTorchMode does nothing while it is
    /// false.
    /// </summary>
    public static bool isFlashAvailable { get; private set; }
    public static bool isFlashOn { get; private set; }

    /// <summary>
    /// Names of trackables whose video plane has been resized, so ScaleVideo resizes each at most
    /// once per ARManager instance.
    /// </summary>
    private List<string> scaledVideos;
    /// <summary>
    /// Tracking result from the previous Update, which Update compares against to detect
    /// transitions.
    /// </summary>
    public static bool hasActiveTarget;

    private static StateManager vuforiaStateManager;
    /// <summary>
    /// First active trackable from the latest check; it stays set after tracking is lost so the
    /// stop handler, video methods and Reset can still reach it.
    /// </summary>
    private static TrackableBehaviour lastTrackedTarget;

    private static float searchTimer;

    private static string lastPlayedTarget;
    /// <summary>
    /// Names of trackables whose video has started at least once; being static, the list outlives
    /// this component.
    /// </summary>
    private static List<string> playedVideos = new List<string>();

    public static ARManager instance;

    /// <summary>
    /// Restarts the search timer and clears tracking so the next Update that sees a target raises a
    /// fresh start. The previous target goes to a coroutine that re-enables it one second later,
    /// then the reference is dropped. Does nothing before Awake has set instance.
    /// </summary>
    public static void Reset()
    {
        if (instance != null)
        {
            instance.StartTimer();

            hasActiveTarget = false; //force a transition by setting reset values
            instance.StartCoroutine(instance.EnableTrackingAfterDelay(lastTrackedTarget));
            lastTrackedTarget = null;

            if(!UIHome.hasCameraPermission)
            {
                DisplayNoCameraError();
            }
        }
    }
    void Awake () {
        iOSRecordingVideo.enabled = false;
        iOSRecordingAudio.enabled = false;
        iOSRecording.enabled = false;

        instance = this;
        scaledVideos = new List<string>();
        vuforiaStateManager = TrackerManager.Instance.GetStateManager();
        // Director.CreateARCamera raises this after activating the Vuforia camera object.
        Director.OnVuforiaReady += OnVuforiaReady;
	}
    private void OnEnable()
    {
        Reset();
    }
    private void OnApplicationPause(bool isPaused)
    {
        // The camera is only stopped or restarted while the home page is shown; on other pages
        // pausing is ignored.
        if(UIManager.OnPage(Page.Home))
        {
            if (isPaused)
            {
                PauseVuforia();
            }
            else
            {
                ResumeVuforia();
            }
        }
    }

    // Update is called once per frame
    void Update () {
        
        if (UIManager.OnPage(Page.Home) && UIHome.hasCameraPermission)
        {
            // Example: false last frame and true now raises a start with the name
            // CheckForActiveTargets stored; true then false raises a stop.
            bool oldTarget = hasActiveTarget;
            hasActiveTarget = CheckForActiveTargets();

            //transitioned from scanning to tracking
            if (!oldTarget && hasActiveTarget)
            {
                OnStartedTrackingTarget(lastTrackedTarget.TrackableName);
            }
            //transitioned from tracking to scanning
            else if (oldTarget && !hasActiveTarget)
            {
                OnStoppedTrackingTarget();
            }
        }
        
	}

    void OnVuforiaReady()
    {
        arTargets.SetActive(true);
        CheckTorchAvailable();
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    void OnStartedTrackingTarget(string trackableName)
    {
        // Stopping the timer first keeps the help message from appearing while a target is in
        // view.
        StopTimer();
        ScaleVideo(lastTrackedTarget);

        statusMessage.text = foundMessage;
        UIManager.currentPainting = UICollection.GetPaintingByTrackableName(trackableName);
        
        StartVideo();

        if (OnStartedTracking != null)
            OnStartedTracking(trackableName);


        AnalyticsManager.LogEvent("ar", "found", trackableName.ToLower());
    }

    void OnStoppedTrackingTarget()
    {
        //ignore event is target has been forced off
        if (!lastTrackedTarget.enabled)
            return;

        statusMessage.text = notFoundMessage;
        StartTimer();
        StopVideo();

        if (OnStoppedTracking != null)
            OnStoppedTracking();


        AnalyticsManager.LogEvent("ar", "lost", lastTrackedTarget.TrackableName.ToLower());
    }

    public static void EnableVuforia(bool enableVuforia)
    {
        if (enableVuforia)
        {
            ResumeVuforia();
        } else
        {
            PauseVuforia();
        }
    }
    public static void DisableLastTrackedTarget()
    {
        if(lastTrackedTarget != null)
            lastTrackedTarget.enabled = false;
    }

    
    public static void PauseVuforia()
    {
        CameraDevice.Instance.Stop();
    }

    
    public static void ResumeVuforia()
    {
        CameraDevice.Instance.Start();
    }
    

    public IEnumerator EnableTrackingAfterDelay(TrackableBehaviour videoTarget)
    {
        // A null or already enabled target is left as it is after the one-second wait.
        yield return new WaitForSeconds(1);

        if(videoTarget != null && !videoTarget.enabled)
                    videoTarget.enabled = true;
    }

    bool CheckForActiveTargets()
    {
        // Only the first active trackable is kept when several are tracked; when none are,
        // lastTrackedTarget keeps its old value.
        List<TrackableBehaviour> activeTargets = vuforiaStateManager.GetActiveTrackableBehaviours().ToList<TrackableBehaviour>();

        bool trackingTarget = activeTargets.Count > 0;

        if (trackingTarget) //if at least one target as detected, store it
        {
            lastTrackedTarget = activeTargets[0];
        }
        
        return trackingTarget;
    }

    public static void StartVuforia()
    {
        instance.vuforiaCam.SetActive(true);
    }

    // VIDEO METHODS

    void StartVideo()
    {
        

        // Does nothing without a tracked target. A trackable's first showing hides its video plane
        // until OnVideoLoaded reveals it; a trackable seen before keeps its renderer state. Load
        // reports back through the OnReady and OnEnd callbacks set just above it.
        if (lastTrackedTarget == null)
            return;
        
        Debug.Log("------------ Starting video for: " + lastTrackedTarget.name);
        MediaPlayerCtrl targetVid = lastTrackedTarget.GetComponentInChildren<MediaPlayerCtrl>();

        //hide video if it hasnt been played before, otherwise show a static cover instead
        if (!playedVideos.Contains(lastTrackedTarget.TrackableName))
        {
            targetVid.GetComponent<MeshRenderer>().enabled = false;
            playedVideos.Add(lastTrackedTarget.TrackableName);
        }

        targetVid.enabled = true;
        targetVid.OnReady = OnVideoLoaded;
        targetVid.OnEnd = StopVideo;
        targetVid.Load(targetVid.m_strFileName);
    }

    /// <summary>
    /// Runs once the media player is ready; plays the video and shows its plane half a second
    /// later.
    /// </summary>
    void OnVideoLoaded()
    {
        MediaPlayerCtrl videoControl = lastTrackedTarget.GetComponentInChildren<MediaPlayerCtrl>();
        videoControl.Play();

        MeshRenderer videoMesh = videoControl.GetComponent<MeshRenderer>();
        StartCoroutine(ShowVideoAfterDelay(videoMesh, 0.5f));
    }

    /// <summary>
    /// Also the OnEnd callback, so a finished video is unloaded and hidden just as when tracking is
    /// lost.
    /// </summary>
    public void StopVideo()
    {
        if(lastTrackedTarget == null)
            return;
        
        MediaPlayerCtrl videoControl = lastTrackedTarget.GetComponentInChildren<MediaPlayerCtrl>();
        videoControl.Stop();
        videoControl.UnLoad();
        videoControl.GetComponent<MeshRenderer>().enabled = false;
    }
    
    IEnumerator ShowVideoAfterDelay(MeshRenderer videoRenderer, float delayInSeconds)
    {
        yield return new WaitForSeconds(delayInSeconds);

        videoRenderer.enabled = true;
    }

    //SEARCH TIMER
    void StartTimer()
    {
        // Cancelling first keeps a single repeating TimerTick alive when StartTimer is called
        // again.
        StopTimer();
        searchTimer = 0;
        // First tick after one second, then one per second, so searchTimer counts whole seconds.
        InvokeRepeating("TimerTick", 1, 1);
    }

    void StopTimer()
    {
        CancelInvoke("TimerTick");
    }

    /// <summary>
    /// Counting stops once the user leaves the home page or lacks camera permission. Example: with
    /// helpTimeLimit 12, the twelfth tick, about twelve seconds after StartTimer, shows the help
    /// message and tooltip, logs once and stops the timer.
    /// </summary>
    void TimerTick()
    {
        if(!UIManager.OnPage(Page.Home) || !UIHome.hasCameraPermission )
        {
            StopTimer();
            return;
        }

        searchTimer++;
        if(searchTimer >= helpTimeLimit)
        {
            statusMessage.text = helpMessage;
            UIHome.instance.ShowHelpTooltip(true);

            AnalyticsManager.LogEvent("home", "scan", "error");

            StopTimer();
        }        
    }

    //NO CAMERA

    public static void DisplayNoCameraError()
    {
        // Uses instance without a check, so a live ARManager is required; Reset only calls this
        // after that check.
        instance.statusMessage.text = noCamMessage;
        UIHome.instance.ShowHelpTooltip(true);

        AnalyticsManager.LogEvent("system", "permission", "no_camera_error");
    }

    //TORCH METHODS
    

    public static void DisableTorch()
    {
        CameraDevice.Instance.SetFlashTorchMode(false);
        isFlashOn = false;
    }


    public static void ToggleTorchMode()
    {

        if (isFlashAvailable)
        {
            isFlashOn = !isFlashOn;
            CameraDevice.Instance.SetFlashTorchMode(isFlashOn);

            int value = isFlashOn ? 1 : 0; //1 if on, 0 if off
            AnalyticsManager.LogEvent("home", "click", "flashlight", value);
        }
    }
    

    public static void CheckTorchAvailable()
    {
        //test if SetFlashTorchMode returns true, if false it means flash is not available on this device and button should be disabled/hidden
        isFlashAvailable = CameraDevice.Instance.SetFlashTorchMode(false);

        AnalyticsManager.LogEvent("system", "permission", isFlashAvailable? "flash_available" : "flash_not_available");
    }

    // PAINTING SCALING - make painting size match the displayed video, so to keep correct proportions

    void ScaleVideo(TrackableBehaviour target)
    {
        // A name is only marked once a ScaleVideoToPainting was found, so a target without one is
        // checked again on each find; the name check keeps the multiplying scale from compounding.
        if (!scaledVideos.Contains(target.TrackableName))
        {
            ScaleVideoToPainting scaler = target.GetComponent<ScaleVideoToPainting>();
            if (scaler != null)
            {
                scaler.ScaleToPainting();
                scaledVideos.Add(target.TrackableName);
            }
        }
    }
}
