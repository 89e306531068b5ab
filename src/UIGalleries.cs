using UnityEngine;
using UnityEngine.UI;

public class UIGalleries : MonoBehaviour {

	private const float startX = -15f;
	private const float startY = 660f;
	/// <summary>
	/// Each row sits 350 units below the one before: row 0 at y 660, row 1 at 310, row 2 at -40.
	/// </summary>
	private const float marginY = -350f;

	private const string openMapsURL = "http://www.openstreetmap.org/copyright";

	[SerializeField] private GameObject galleryPrefab;
	[SerializeField] private GameObject copyrightGO;

	[SerializeField] private Transform contentGO;

	[SerializeField] private Gallery[] galleries;

	private RectTransform prefabTrans;

	private void Start() {
		prefabTrans = galleryPrefab.GetComponent<RectTransform>();
		CreateGalleries();
	}

	private void CreateGalleries() {
		int arrayPos = 0;
		foreach (Gallery g in galleries) {
			CreateGallery(arrayPos, g);
			arrayPos++;
		}

		RectTransform rect = copyrightGO.GetComponent<RectTransform>();
		Vector2 anchor = rect.anchoredPosition;
		anchor.y = startY + marginY * arrayPos;
		rect.anchoredPosition = anchor;
	}

	private void CreateGallery(int row, Gallery gallery) {
		GameObject go = Instantiate(galleryPrefab);
		UIGallery galleryScript = go.GetComponent<UIGallery>();
		galleryScript.SetGallery(gallery);

		go.transform.SetParent(contentGO);
		RectTransform rect = go.GetComponent<RectTransform>();
		Vector2 anchor = rect.anchoredPosition;
		anchor.x = startX;
		anchor.y = startY + marginY * row;
		rect.anchoredPosition = anchor;
		// SetParent keeps world scale by default, which can alter local scale, so the prefab's
		// local scale is applied again.
		rect.localScale = prefabTrans.localScale;
		go.name = gallery.name;
	}

	public void OpenMapsCreditsLink() {
		UIManager.OpenExternalLinkPopUp(openMapsURL);
	}
}
