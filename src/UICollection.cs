using System;
using UnityEngine;

/// <summary>
/// The collection's paintings. It sits on the canvas, so it is awake while the Art page is hidden.
/// </summary>
public class UICollection : MonoBehaviour {

	public static UICollection instance;

	public Painting[] paintings;

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Null when no painting has that trackable name.
	/// </summary>
	public static Painting GetPaintingByTrackableName(string trackableName) {
		return Array.Find(instance.paintings, p => p.trackableName == trackableName);
	}
}
