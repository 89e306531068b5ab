/*
 * On tablets, Start fixes the scrolling content's height at 4300 units and keeps its width.
 */
using UnityEngine;

public class UIPrivacyPolicy : MonoBehaviour {

	[SerializeField] private RectTransform contentRect;

	private void Start() {
		if (Util.IsTablet()) {
			Vector2 size = contentRect.sizeDelta;
			size.y = 4300;
			contentRect.sizeDelta = size;
		}
	}
}
