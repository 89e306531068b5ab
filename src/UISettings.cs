/*
 * Fills in the settings page at start. It shows the app version and hides the permissions entry on
 * every platform except the iPhone player. On tablets it also moves the about text 80 units down
 * once.
 */
using TMPro;
using UnityEngine;

public class UISettings : MonoBehaviour {

	private const string versionLabel = "App Version: (v{0})";

	[SerializeField] private GameObject permissionsGO;
	[SerializeField] private TextMeshProUGUI versionText;
	[SerializeField] private RectTransform aboutText;

	/// <summary>
	/// Guards the tablet shift so the 80-unit move is never applied twice.
	/// </summary>
	private bool didShift;

	private void Start() {
		versionText.text = string.Format(versionLabel, Application.version);
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			permissionsGO.SetActive(false);
		}


		if (Util.IsTablet() && !didShift) {
			Vector3 pos = aboutText.localPosition;
			pos.y -= 80;
			aboutText.localPosition = pos;
			didShift = true;
		}
	}
}
