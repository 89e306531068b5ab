// Stand-in for the in-app log window plug-in: shows or hides the window, which here is standard output.
public class Console
{
    public static void ToggleConsoleWindow(bool show)
    {
        UnityEngine.Debug.Log("Console: window " + (show ? "shown" : "hidden"));
    }
}
