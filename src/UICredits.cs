/*
 * Backs the credits page's link buttons. Each public method passes one fixed address to
 * UIManager.OpenExternalLinkPopUp, which on a mobile platform asks the user to confirm leaving the
 * app and elsewhere opens the link at once. It then records a "credits"/"click" analytics event
 * whose label names the link.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICredits : MonoBehaviour {

	private const string bralatiaURL = "http://broadcaster.example";
	private const string alsaDexURL = "http://studio.example";
	private const string dorroTixsURL = "http://www.producer.example";
	private const string symeLiaURL = "http://fund.example";
	private const string yesTVURL = "http://www.network.example";
	private const string mmURL = "https://www.gallery.example/";

	/// <summary>
	/// The event is logged as soon as the pop-up is requested, so on mobile it counts the tap
	/// whether or not the user then confirms leaving the app.
	/// </summary>
	public void OpenBRALATIALink() {
		UIManager.OpenExternalLinkPopUp(bralatiaURL);
		AnalyticsManager.LogEvent("credits", "click", "link-bralatia", 1);
	}

	public void OpenAlsaDexLink() {
		UIManager.OpenExternalLinkPopUp(alsaDexURL);
		AnalyticsManager.LogEvent("credits", "click", "link-sl", 1);
    }

	public void OpenDorroTixsLink() {
		UIManager.OpenExternalLinkPopUp(dorroTixsURL);
		AnalyticsManager.LogEvent("credits", "click", "link-dorrotix", 1);
    }

	public void OpenSymeLiaLink() {
		UIManager.OpenExternalLinkPopUp(symeLiaURL);
		AnalyticsManager.LogEvent("credits", "click", "link-symelia", 1);
     }

	public void OpenPelviDorLink() {
		UIManager.OpenExternalLinkPopUp(yesTVURL);
		AnalyticsManager.LogEvent("credits", "click", "link-pelvidor", 1);
     }

	public void OpenMMLink() {
		UIManager.OpenExternalLinkPopUp(mmURL);
		AnalyticsManager.LogEvent("credits", "click", "link-mm", 1);
     }
}
