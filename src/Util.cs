using System;
using UnityEngine;

public class Util {

	/// <summary>
	/// Screens with a diagonal of 6.5 inches or more count as tablets.
	/// </summary>
	private const float tabletDiagonalInches = 6.5f;

	public static bool IsTablet() {
		float width = Screen.width / Screen.dpi;
		float height = Screen.height / Screen.dpi;
		return Math.Sqrt(width * width + height * height) >= tabletDiagonalInches;
	}

	/// <summary>
	/// Reads the whole screen into a new texture. Call it after the frame is drawn.
	/// </summary>
	public static Texture2D CaptureScreenshot() {
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		return texture;
	}

	/// <summary>
	/// A name without extension, such as "A_photo_20260101_120000"; the caller adds the extension.
	/// </summary>
	public static string CreateFileNameForPainting(Painting painting, bool isVideo) {
		string kind = isVideo ? "video" : "photo";
		return string.Format("{0}_{1}_{2}", painting.trackableName, kind, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
	}
}
