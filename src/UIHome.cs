using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scan screen. It reacts to AR tracking, shows the short details, and handles screenshots, clip
/// recording and sharing. The instance is set in Awake.
/// </summary>
public class UIHome : MonoBehaviour {

	private const string unlockedFormat = "{0} of {1}";

	public static UIHome instance;

	[SerializeField] private GameObject targetFrameGO;
	[SerializeField] private GameObject previewScreenGO;
	[SerializeField] private GameObject searchMessageGO;
	[SerializeField] private GameObject shortDetailsGO;
	[SerializeField] private GameObject helpButtonGO;
	[SerializeField] private GameObject backgroundGO;
	[SerializeField] private GameObject audioButton;
	[SerializeField] private GameObject hideableObjects;
	[SerializeField] private GameObject videoTimerGO;
	[SerializeField] private TextMeshProUGUI currentRecordingTime;
	[SerializeField] private Animator instructionsAnim;
	[SerializeField] private TextMeshProUGUI shortDetailsTitle;
	[SerializeField] private TextMeshProUGUI unlockedText;
	[SerializeField] private Animator previewAnim;
	[SerializeField] private Button paintingInfoButton;
	[SerializeField] private Button cameraButton;
	[SerializeField] private Button shareButton;
	[SerializeField] private TextMeshProUGUI shareText;
	[SerializeField] private TextMeshProUGUI recordText;
	[SerializeField] private TextMeshProUGUI searchingText;
	[SerializeField] private Button searchingButton;
	[SerializeField] private Color disabledColour;
	[SerializeField] private Image infoIcon;
	[SerializeField] private Image flashIcon;
	[SerializeField] private Button flashButton;

	[SerializeField] private Image statusBackground;
	[SerializeField] private Color statusErrorColour;

	[SerializeField] private Image videoProgressBar;
	[SerializeField] private Texture2D genericShareTexture;

	private Color statusOriginalColour;
	private UIPreviewPainting previewUI;

	[SerializeField] private int maxVideoTime = 10;

	private int currentRecordingTimer;
	private float startRecordTime;

	private bool isRecording;
	private bool didRecordVideo;

	public string[] excludedPaintings; //Used to add certain images that shouldnt have a movie-recorded on them, but rather a button that takes a screenshot

	public static Texture2D lastScreenshot;
	public static bool hasCameraPermission = true;
	public static bool isSharingVideo;

	/**
	 * On Awake, set the instance, keep the original status colour, get the preview UI screen,
	 * show the instructions, start checking if the flash light is available and subscribe to the AR events
	 * */
	private void Awake() {
		instance = this;

		statusOriginalColour = statusBackground.color;

		previewUI = previewScreenGO.GetComponent<UIPreviewPainting>();
		instructionsAnim.gameObject.SetActive(true);
		PeriodicallyCheckTorchAvailability();

		// Subscribed once per instance in Awake rather than in OnEnable, so these handlers stay
		// attached while the page is disabled.
		Director.OnVuforiaReady += OnVuforiaStarted;
		ARManager.OnStartedTracking += OnTrackingPainting;
		ARManager.OnStoppedTracking += OnStoppedTrackingPainting;
		VideoCapture.OnVideoComplete += OnRecordingComplete;
	}

	private void OnEnable() {
		// Each time the page is shown it starts in the searching state and clears recording flags.
		// Then Vuforia, which leaving Home turns off, is re-enabled and reset.
		OnStoppedTrackingPainting();
		ShowHelpTooltip(false);
		SetFlashButton();
		didRecordVideo = false;
		isSharingVideo = false;

		ARManager.EnableVuforia(true);
		ARManager.Reset();
	}

	private void Update() {
		if(isRecording) {
			// Progress is a fraction of the limit: 5 s into a 10 s clip gives 0.5. fillAmount
			// clamps anything past the limit to 1.
			videoProgressBar.fillAmount = (Time.time - startRecordTime) / maxVideoTime;
		}
	}

	#region Delegates

	private void OnVuforiaStarted() {
		SetFlashButton(); /* To set correct state for flash button without waiting */
	}

	private void OnTrackingPainting(string trackableName) {
		instructionsAnim.speed = 3;
		audioButton.SetActive(true);
		ShowHelpTooltip(false);
		//info drawler
		shortDetailsGO.SetActive(true);

		searchMessageGO.SetActive(false);

		paintingInfoButton.interactable = true;
		searchingButton.interactable = false;
		searchingText.gameObject.SetActive(false);

		// Trackable names listed in excludedPaintings get the share button instead of recording.
		// Matching is exact and case-sensitive.
		if(Array.IndexOf(excludedPaintings, trackableName) >= 0) {
			shareButton.interactable = true;
			shareButton.gameObject.SetActive(true);
			shareText.gameObject.SetActive(true);
		} else {
			cameraButton.interactable = true;
			recordText.gameObject.SetActive(true);
		}
		infoIcon.color = Color.white;

		targetFrameGO.SetActive(false);

		// UIManager.currentPainting must already be set for this trackable when this runs. The
		// name argument is used only for the exclusion check.
		shortDetailsTitle.text = UIManager.currentPainting.title.ToUpper();

		DataManager.RecordPaintingView(UIManager.currentPainting);

		// The total is fixed at 8, so three unlocked reads "3 of 8".
		unlockedText.text = string.Format(unlockedFormat, DataManager.GetUnlockedPaintingsCount(), 8);
	}

	/// <summary>
	/// Used as the tracking-lost handler and from OnEnable. It also clears the recording timer, the
	/// tick and the progress bar.
	/// </summary>
	private void OnStoppedTrackingPainting() {
		audioButton.SetActive(false);

		shortDetailsGO.SetActive(false);
		searchMessageGO.SetActive(true);
		previewScreenGO.SetActive(false);
		videoTimerGO.SetActive(false);
		hideableObjects.SetActive(true);

		paintingInfoButton.interactable = false;
		searchingButton.interactable = true;
		searchingText.gameObject.SetActive(true);

		shareButton.interactable = false;
		shareButton.gameObject.SetActive(false);
		shareText.gameObject.SetActive(false);

		cameraButton.interactable = false;
		recordText.gameObject.SetActive(false);

		infoIcon.color = disabledColour;

		targetFrameGO.SetActive(true);

		cameraButton.interactable = false;

		DoneRecordingVideo();
		currentRecordingTimer = 0;
		videoProgressBar.fillAmount = 0;
		CancelInvoke("TimerTick");
		isRecording = false;
	}

	#endregion

	#region Flash Light

	/**
	 * Set the colour of the flash icon and set it interactable
	 * */
	private void SetFlashButton() {
		flashIcon.color = ARManager.isFlashAvailable ? Color.white : disabledColour;
		flashButton.interactable = ARManager.isFlashAvailable;
	}

	#endregion

	#region Video Recording

	/**
	 * Update the recording time, check if the video has ended if it exceeds the max video record time (10 sec)
	 * */
	private void TimerTick() {
		// InvokeRepeating from StartRecording calls this once a second. A count of 7 shows
		// "00:07". Reaching maxVideoTime stops the recording.
		currentRecordingTimer++;
		currentRecordingTime.text = "00:"+currentRecordingTimer.ToString("00");

		if(currentRecordingTimer >= maxVideoTime) {
			DoneRecordingVideo();
		}
	}

	#endregion

	/**
	 * Disable the instructions animation
	 * */
	public void DisableInstructionsAnimation() {
		instructionsAnim.enabled = false;
	}

	/**
	 * Toggle showing the info drawer animator
	 * so that it comes up or goes off screen
	 * */
	public void ToggleShowInformationDrawer() {
		previewScreenGO.SetActive(true);
		previewUI.ToggleShowInformation();
	}

	public void ShowHelpTooltip(bool isActive) {
		statusBackground.color = isActive ? statusErrorColour : statusOriginalColour;
		helpButtonGO.SetActive(isActive);
	}

	public void OnHelpButtonPressed() {
		UIManager.instance.GoToHelp();
		AnalyticsManager.LogEvent("home", "scan", "help", 1);
	}

	/// <summary>
	/// Reschedules itself every second until flash is reported available, then stops for good in
	/// this instance.
	/// </summary>
	private void PeriodicallyCheckTorchAvailability() {
		SetFlashButton();
		if(!ARManager.isFlashAvailable) {
			ARManager.CheckTorchAvailable();
			Invoke("PeriodicallyCheckTorchAvailability", 1);
		}
	}

	/**
	 * Check if the video is not recording to take a screenshot.
	 * */
	public void CaptureScreenshot() {
		// Screenshots are blocked while recording, and after a clip until OnEnable clears
		// didRecordVideo.
		if(isRecording || didRecordVideo) {
			return;
		}
		StartCoroutine(TakeScreenShot());
		AnalyticsManager.LogEvent("home", "click", "screenshot", 1);
	}

	/**
	 * Capture the screenshot with the virtual overlay
	 * */
	private IEnumerator TakeScreenShot() {
		// The canvas stays hidden through the capture so the image holds the camera view and AR
		// overlay without the UI. It comes back a frame later.
		UIManager.instance.mainCanvas.enabled = false;
		yield return new WaitForEndOfFrame();

		 lastScreenshot = Util.CaptureScreenshot();

		AnalyticsManager.LogEvent("share", "save_screenshot", UIManager.currentPainting.ToString(), 1);

		yield return new WaitForEndOfFrame();

		UIManager.instance.mainCanvas.enabled = true;

		ARManager.instance.StopVideo();
		ARManager.DisableTorch();

		// Only mobile saves to the device. Elsewhere the capture is kept only in lastScreenshot.
		if (Application.isMobilePlatform) {
			string fileName = Util.CreateFileNameForPainting(UIManager.currentPainting, false);
			ScreenshotManager.SaveImage(lastScreenshot, fileName, "jpg");
		}

		UIManager.instance.GoToViewScreenshot();
	}

	/**
	 * Start capturing the video recording
	 * */
	public void StartRecording() {
		hideableObjects.SetActive(false);
		shortDetailsGO.SetActive(false);
		videoTimerGO.SetActive(true);
		currentRecordingTimer = 0;
		// The first tick comes after one second, so the label changes from "00:00" to "00:01" at 1
		// s.
		InvokeRepeating("TimerTick", 1f, 1f);

		startRecordTime = Time.time;
		currentRecordingTime.text = "00:00";
		isRecording = true;
		// Stays true until the next OnEnable.
		isSharingVideo = true;

		VideoCapture.StartRecording();
		AnalyticsManager.LogEvent("home", "click", "video", 1);
	}

	/**
	 * Update the isRecording variable, so that the camera can no longer take a screenshot or video.
	 * Invoke the video capture method
	 * */
	public void DoneRecordingVideo() {
		// The guard lets TimerTick and a manual stop both call this while StopRecording still runs
		// only once.
		if(!isRecording) {
			return;
		}
		isRecording = false;
		didRecordVideo = true;
		CancelInvoke("TimerTick");
		VideoCapture.StopRecording();
	}

	/**
	 * When the video completes, stop the video currently on virtual camera and load up the screenshot view-to-share page
	 * */
	private void OnRecordingComplete() {
		ARManager.instance.StopVideo();
		UIManager.instance.GoToViewScreenshot();
	}

	public void OnShareGeneric() {
		UniShare.ShareScreenshot(genericShareTexture, "generic.jpg", "Experience Lawren Harris’s art breathe new life with the https://app.example AR App. #wheretheuniversesings",
			"Lawren Harris - Where the Universe Sings", OnShareComplete);
		AnalyticsManager.LogEvent("home", "share", "generic " + UIManager.currentPainting.trackableName, 1);
	}

	public void OnShareComplete() {
	}
}
