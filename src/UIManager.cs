using MSocial;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Page navigation: one active UIPage at a time, a back stack, shared header buttons, and the
/// leave-app prompt for external links.
/// </summary>
public class UIManager : MonoBehaviour {

	private const string appWebsite = "https://app.example";
	private const string sideBarHiddenName = "isHidden";

	private const string externalPopupTitle = "Leaving App";
	private const string externalPopupMessage = "Are you sure you want to leave the app?";

	public Canvas mainCanvas;

	public UIPage currentPage { get; private set; }

	public List<UIPage> pages;
	public List<SharedButton> sharedButtons;

	public Animator sideBarAnimator;

	private Stack<UIPage> pageHistory;

	private static string currentExternalLink;

	public static Painting currentPainting;
	public static string pathToLastScreenshot;
	public static SocialNetwork currentSocialNetwork;

	public static UIManager instance;

	void Awake() {
		instance = this;
		// This runs before pageHistory exists, and it only touches pages.
		DisableAllContent();
		pageHistory = new Stack<UIPage>();
	}

	private void Start() {
		if(DataManager.firstPlay) {
			GoToTutorials();
		}
		else {
			Director.CreateARCamera();
			GoToHome();
		}
	}

  #region Go To Pages

  private void GoToPage(Page newPage) {
	  GoToPage(newPage, false);
  }

  private void GoToPage(Page newPage, bool goingBack) {
	  /*
	  * Called when user navigates to a new UI page.
	  * Simultaneously disables the old page and shows the new one.
	  */
	  if(newPage == Page.Home) {
		  // Going Home clears the history, so Back never leads past Home.
		  pageHistory = new Stack<UIPage>();
	  }
	  else {
		  // Forward moves push the page being left. Going back pushes nothing, since Pop already
		  // removed it. For example, Home→Settings→Permissions leaves [Home, Settings], and Back
		  // returns to Settings with [Home] left.
		  ARManager.DisableLastTrackedTarget();
		  if(currentPage != null && !goingBack) {
			  pageHistory.Push(currentPage);
		  }
	  }

	  // Leaving Home stops the AR video and Vuforia and frees memory. UIHome.OnEnable turns
	  // Vuforia back on.
	  if(currentPage != null && currentPage.pageType == Page.Home && newPage != Page.Home) {
		  ARManager.instance.StopVideo();
		  ARManager.EnableVuforia(false);
		  StartCoroutine(ForceGarbageCollection());
	  }

	  if(currentPage != null) {
		  currentPage.gameObject.SetActive(false);
	  }

	  // Every Page value used needs a UIPage in pages, and the first match wins. If there is none,
	  // GetPage returns null and the next line throws.
	  currentPage = GetPage(newPage);
	  currentPage.gameObject.SetActive(true);

	  AnalyticsManager.LogScreen(newPage.ToString());

	  EnableSharedButtons();

	  // Navigating always ends with the sidebar hidden.
	  bool isHidden = sideBarAnimator.GetBool(sideBarHiddenName);
	  if(!isHidden) {
		  ToggleShowSideBar();
	  }

  }

  private void EnableSharedButtons() {
	  sharedButtons.ForEach(b => b.gameObject.SetActive(false));

	  foreach(SharedButton b in sharedButtons) {
		  // A shared button is shown only if the new page lists its ButtonType.
		  b.gameObject.SetActive(currentPage.buttons.Contains(b.buttonType));
	  }
  }

  private IEnumerator ForceGarbageCollection() {
	  // UnloadUnusedAssets only starts an asynchronous operation, so GC.Collect runs before the
	  // unload finishes.
	  Resources.UnloadUnusedAssets();
	  GC.Collect();
	  yield return new WaitForEndOfFrame();
  }

  #endregion

  #region Static Click Methods

  /**
	 * Open the app website
	 * */
  public void OpenAppWebsite() {
	  OpenExternalLinkPopUp(appWebsite);
  }

  /// <summary>
  /// On mobile the URL is stored and opens only on YES, and instance must already be set. A second
  /// prompt replaces the stored URL. Other platforms open the URL at once.
  /// </summary>
  public static void OpenExternalLinkPopUp(string url) {
	  if(Application.isMobilePlatform) {
		  currentExternalLink = url;

		  MobileNativeDialog dialog = new MobileNativeDialog(externalPopupTitle, externalPopupMessage);
		  dialog.OnComplete += instance.OnDialogClose;
	  }
	  else {
		  Application.OpenURL(url);
	  }
  }

  /// <summary>
  /// Any answer other than YES leaves the link unopened.
  /// </summary>
  private void OnDialogClose(MNDialogResult result) {
	  switch(result) {
		  case MNDialogResult.YES:
			  Application.OpenURL(currentExternalLink);
			  break;
		  case MNDialogResult.NO:
			  Debug.Log("No button pressed");
			  break;
	  }
  }
  public void OpenExternalLink() {
	  Application.OpenURL(currentExternalLink);
  }

  /**
	 * Check what the current page is
	 */
  public static bool OnPage(Page page) {
	  // Until the manager and a first page exist, Tutorials counts as the current page.
	  if(instance == null || instance.currentPage == null) {
		  return page == Page.Tutorials;
	  }
	  return instance.currentPage.pageType == page;
  }

  /**
   * Toggle the hidden variable in the sidebar animator so that
   * the canvas animates to either visible or hidden mode.
   * */
  public void ToggleShowSideBar() {
	  bool isHidden = sideBarAnimator.GetBool(sideBarHiddenName);
	  sideBarAnimator.SetBool(sideBarHiddenName, !isHidden);
  }

  public void GoBack() {
	  // The history must not be empty, or Pop throws. That is the case right after going Home.
	  UIPage prevPage = pageHistory.Pop();
	  GoToPage(prevPage.pageType, true);
  }

  /**
	 * Toggle the torch mode of the AR camera
	 * */
  public void ToggleLight() {
	  ARManager.ToggleTorchMode();
  }

  public void FocusCamera() {
	  Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
  }

  #region Go To Pages

  /**
	 * Called when the user has clicked on the 'what's this' button
	 * */
  public void GoToTutorials() {
	  GoToPage(Page.Tutorials);
	  // On first play there is no earlier page, so Back is hidden.
	  if(DataManager.firstPlay) {
		  ToggleSharedButton(ButtonType.Back, false);
	  }
  }

  /**
	 * Called when the user has clicked the 'info' button
	 * */
  public void GoToPainting(Painting painting) {
	  currentPainting = painting;
	  GoToPage(Page.Painting);
  }

  /**
	 * Called when the user has clicked the 'scan' button
	 * */
  public void GoToHome() {
	  // After a first play the AR camera is created here, the first time Home is reached.
	  if(!Director.createdARCam) {
		  Director.CreateARCamera();
	  }
	  GoToPage(Page.Home);
  }

  /**
	 * Called by the side Panel when they click on the 'settings' button
	 * */
  public void GoToSettings() {
	  GoToPage(Page.Settings);
  }

  public void GoToCollection() {
	  GoToPage(Page.Art);
  }

  public void GoToPrivacyPolicy() {
	  GoToPage(Page.Privacy_Policy);
  }

  public void GoToTermsOfUse() {
	  GoToPage(Page.Terms_of_Use);
  }

  public void GoToDeveloper() {
	  GoToPage(Page.Developer);
  }

  public void GoToHelp() {
	  GoToPage(Page.Help);
  }

  public void GoToGallery() {
	  GoToPage(Page.Galleries);
  }

  public void GoToDocumentary() {
	  GoToPage(Page.Documentary);
  }

  /**
	 * Called when the user has clicked the capture-screenshot button
	 * */
  public void GoToViewScreenshot() {
	  GoToPage(Page._Share);
  }

  /**
	 * Go to the share page
	 * */
  public void GoToShare(SocialNetwork socialNetwork) {
	  currentSocialNetwork = socialNetwork;
	  GoToPage(Page.Share);
  }

  public void GoToPermissions() {
	  GoToPage(Page.Permissions);
  }

  public void GoToCredits() {
	  GoToPage(Page.Credits);
  }
  #endregion

  /**
	 * Called when the user clicks on the about button in the side Panel.
	 * This will open the app website.
	 * */
  public void OpenAppWebsiteFromDrawer() {
	  AnalyticsManager.LogEvent("home", "click", "website", 1);
	  OpenAppWebsite();
  }

  public void ResetData() {
	  DataManager.EraseAllData();
  }

  #endregion

  #region Helpful Methods
  public SharedButton GetSharedButton(ButtonType buttonType) {
	  // Throws if no shared button has this type.
	  return sharedButtons.First(button => button.buttonType == buttonType);
  }

  private void ToggleSharedButton(ButtonType buttonType, bool isEnabled) {
	  GetSharedButton(buttonType).gameObject.SetActive(isEnabled);
  }



  private string GetCurrentTitle() {
	  return currentPage.pageType.ToString().Replace('_', ' ');
  }

  /**
	 * Get the UIPage associated with it
	 * */
  private UIPage GetPage(Page page) {
	  return pages.Find((UIPage p) => { return p.pageType == page; });
  }

  /**
	 * Disable all content except for the base canvas.
	 * This will apply to all internal pages.
	 * */
  private void DisableAllContent() {
	  foreach(UIPage p in pages) {
		  p.gameObject.SetActive(false);
	  }
  }
  #endregion
}
