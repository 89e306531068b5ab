/*
 * Fills one gallery card from a Gallery record and opens its links. SetGallery writes the name,
 * map sprite, address, phone and description into the card's fields and keeps the record for the
 * two click handlers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGallery : MonoBehaviour {

	private const string addressFormat = "{0}";
	private const string phoneFormat = "T: {0}";
	private const string hoursFormat = "Open {0}";
	private const string descriptionFormat = "{0}";

	[SerializeField] private Image image;
	[SerializeField] private TextMeshProUGUI galleryNameText;
	[SerializeField] private TextMeshProUGUI addressText;
	[SerializeField] private TextMeshProUGUI phoneText;
	[SerializeField] private TextMeshProUGUI descriptionText;

	private Gallery gallery;

	public void SetGallery(Gallery gallery) {
		this.gallery = gallery;
		galleryNameText.text = gallery.name.ToUpper();
		image.overrideSprite = gallery.map;
		addressText.text = string.Format(addressFormat, gallery.address);
		phoneText.text = string.Format(phoneFormat, gallery.phoneNumber);
		
		// Semicolons in the description become line breaks, so "a;b" shows as two lines.
		string description = gallery.description.Replace(";", "\n");
		descriptionText.text = string.Format(descriptionFormat, description);
	}

	/// <summary>
	/// Needs SetGallery to have run first, since gallery is unset until then; the label is the
	/// lower-cased name followed by " website".
	/// </summary>
	public void OpenWebsite() {
		AnalyticsManager.LogEvent("gallery", "click", gallery.name.ToLower() + " website", 1);
		UIManager.OpenExternalLinkPopUp(gallery.website);
	}

	public void OpenMap() {
		AnalyticsManager.LogEvent("gallery", "click", "map", 1);
		UIManager.OpenExternalLinkPopUp(gallery.mapURL);
	}
}
