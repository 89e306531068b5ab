/*
 * Holds the permissions page's display pieces: status words, colour names and labels for camera,
 * photos and microphone access, plus references to two copy blocks and three text fields.
 */
using TMPro;
using UnityEngine;

public class UIPermissions : MonoBehaviour {

	private const string disabledText = "OFF";
	private const string enabledText = "ON";

	private const string disabledColor = "red";
	private const string enabledColor = "green";

	/// <summary>
	/// TextMeshPro rich-text tag. Formatting it with enabledColor and enabledText gives
	/// &lt;color=green&gt;ON&lt;/color&gt;, which can fill the {0} of a label such as cameraFormat.
	/// </summary>
	private const string enabledFormat = "<color={0}>{1}</color>";
	private const string cameraFormat = "Camera Access: {0}";
	private const string photosFormat = "Photos Access: {0}";
	private const string micFormat = "Microphone Access: {0}";

	[SerializeField] private GameObject noPermissionCopy;
	[SerializeField] private GameObject hasPermissionCopy;
	[SerializeField] private TextMeshProUGUI cameraPermission;
	[SerializeField] private TextMeshProUGUI photosPermission;
	[SerializeField] private TextMeshProUGUI micPermission;

}
