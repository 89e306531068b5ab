/*
 * Lays out the documentary page and opens its three outside links. On tablets, Start moves the
 * content and copy blocks down together. Each link method routes its address through UIManager's
 * leave-the-app confirmation and then logs a "documentary" analytics click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDocumentary : MonoBehaviour {

	/// <summary>
	/// Added to the local y of both blocks on tablets, so each moves 42 units down; a positive
	/// value would move them up instead.
	/// </summary>
	private const float yShift = -42f;

	[SerializeField] private RectTransform content;
	[SerializeField] private RectTransform copy;

	private const string documentaryURL = "http://broadcaster.example/video/documentaries/where-the-universe-sings";
	private const string facebookURL = "https://www.facebook.com/ExampleProducer/";
	private const string twitterURL = "https://twitter.com/example_producer";

	/// <summary>
	/// Start runs once per component, so the shift is not repeated when the page is shown again.
	/// </summary>
	private void Start() {
		if (Util.IsTablet()) {
			Vector3 contentPos = content.localPosition;
			contentPos.y += yShift;
			content.localPosition = contentPos;

			Vector3 copyPos = copy.localPosition;
			copyPos.y += yShift;
			copy.localPosition = copyPos;
		}
	}

	public void OpenDocumentaryLink() {
		UIManager.OpenExternalLinkPopUp(documentaryURL);
		AnalyticsManager.LogEvent("documentary", "click", "website", 1);
	}

	public void OpenFacebookLink() {
		UIManager.OpenExternalLinkPopUp(facebookURL);
		AnalyticsManager.LogEvent("documentary", "click", "facebook", 1);
    }

	public void OpenTwitterLink() {
		UIManager.OpenExternalLinkPopUp(twitterURL);
		AnalyticsManager.LogEvent("documentary", "click", "twitter", 1);
    }
}
