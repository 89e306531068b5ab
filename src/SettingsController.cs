using UnityEngine;

public class SettingsController : MonoBehaviour
{
    public void OpenOSSettings()
    {
        // Logged before the platform check, so clicks count on every platform.
        AnalyticsManager.LogEvent("permissions", "click", "setting", 1L);

        if (!Application.isMobilePlatform)
        {
            return;
        }
        // Opens the app's page of the OS settings.
        Application.OpenURL("app-settings:");
    }
}
