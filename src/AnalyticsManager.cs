using UnityEngine;

/// <summary>
/// Analytics events and screens. Each is written as one log line.
/// </summary>
public class AnalyticsManager {

	public static void LogEvent(string category, string action, string label, long value = 0) {
		Debug.Log(string.Format("Analytics event: {0} / {1} / {2} / {3}", category, action, label, value));
	}

	public static void LogScreen(string name) {
		Debug.Log("Analytics screen: " + name);
	}
}
