/*
 * On tablets, Start sets the scrolling content's height to 5400 units and leaves its width
 * unchanged.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITermsOfUse : MonoBehaviour {

	[SerializeField] private RectTransform contentRect;

	private void Start() {
		if (Util.IsTablet()) {
			Vector2 size = contentRect.sizeDelta;
			size.y = 5400;
			contentRect.sizeDelta = size;
		}
	}
}
