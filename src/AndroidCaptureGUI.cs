/*
 * Draws an on-screen toggle that starts or stops AndroidCapture recording, with red text while
 * recording and green while idle.
 */
using UnityEngine;

public class AndroidCaptureGUI : MonoBehaviour
{
    GUIStyle style = new GUIStyle();

    void Start()
    {
        style.fontSize = 48;
        style.alignment = TextAnchor.MiddleCenter;
    }

    void OnGUI()
    {
        // set color:
        style.normal.textColor = AndroidCapture.isRunning ? Color.red : Color.green;

        // draw button and call start or stop recording:
        if (GUI.Button(new Rect(10, 200, 350, 100), AndroidCapture.isRunning ? "[Stop Recording]" : "[Start Recording]", style))
        {
            if (AndroidCapture.isRunning)
            {
                AndroidCapture.StopCapturing();
            }
            else
            {
                AndroidCapture.StartCapturing();
            }
        }
    }
}
