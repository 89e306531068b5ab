/*
 * Holds a TextMesh plus a default message and a one-argument format message.
 */
using UnityEngine;
using Vuforia;

public class OnTargetDetected : MonoBehaviour {
    private const string defaultMessage = "Looking for target image...";
    private const string foundMessage = "Detected {0}";

    public TextMesh message;
}
