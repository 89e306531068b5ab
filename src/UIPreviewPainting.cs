using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class UIPreviewPainting : MonoBehaviour {

	private const string yearFormat = "{0}";
	private const string sizeFormat = "{0} x {1} cm";

	private const string slideBoolName = "is_hidden";
	private const string arBoolName = "viewing_ar";

	[SerializeField] private TextMeshProUGUI title;
	[SerializeField] private TextMeshProUGUI year;
	[SerializeField] private TextMeshProUGUI medium;
	[SerializeField] private TextMeshProUGUI size;
	[SerializeField] private TextMeshProUGUI collection;

	[SerializeField] private Animator slideAnim;

	/// <summary>
	/// Refilled on every enable from UIManager.currentPainting, which must be set beforehand.
	/// </summary>
	private void OnEnable() {
		SetData(UIManager.currentPainting);
		SetDisplay();
	}

	/**
	 * Set the text of the title, year, medium, size and collection
	 * */
	private void SetData(Painting painting) {
		title.text = painting.title.ToUpper();
		year.text = string.Format(yearFormat, painting.year);
		medium.text = painting.medium;
		// Width comes first: 80 by 100 reads "80 x 100 cm".
		size.text = string.Format(sizeFormat, painting.width, painting.height);
		// Unescape turns escape sequences stored in the data, such as "\n", into real characters.
		collection.text = Regex.Unescape(painting.collection);
	}

	private void SetDisplay() {
		slideAnim.SetBool(arBoolName, true);
	}

	/**
	 * Toggle the is_hidden variable in the slide animator so
	 * that the view can animate to either visible or hidden.
	 * */
	public void ToggleShowInformation() {
		bool isHidden = slideAnim.GetBool(slideBoolName);
		slideAnim.SetBool(slideBoolName, !isHidden);

		// The logged label is the uppercased title lowered again.
		AnalyticsManager.LogEvent("home", "info", title.text.ToLower(), 1);
	}
}
