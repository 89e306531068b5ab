using UnityEngine;

public class UIPrivacyPolicy : MonoBehaviour {

	[SerializeField] private RectTransform contentRect;

	private void Start() {
		if (Util.IsTablet()) {
			Vector2 anchor = contentRect.sizeDelta;
			// Tablets get a fixed 4300-unit content height, overriding the layout's.
			anchor.y = 4300;
			contentRect.sizeDelta = anchor;
		}
	}
}
