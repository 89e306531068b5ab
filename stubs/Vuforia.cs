// Stand-in for the Vuforia AR SDK and the phone's camera. The camera sees what the player's `see`
// command says; a started camera reports the enabled, active targets of that name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public class TrackerManager
    {
        private readonly StateManager stateManager = new StateManager();
        public static TrackerManager Instance { get; } = new TrackerManager();
        public StateManager GetStateManager() { return stateManager; }
    }

    public class StateManager
    {
        public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours()
        {
            CameraDevice camera = CameraDevice.Instance;
            return Engine.behaviours.OfType<TrackableBehaviour>()
                .Where(t => camera.started && t.enabled && t.gameObject.activeInHierarchy && t.TrackableName == camera.sees).ToList();
        }
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public string TrackableName { get; set; }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
        /// <summary>The printed image's width and height.</summary>
        public Vector2 size;
        public Vector2 GetSize() { return size; }
    }

    public class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        /// <summary>The device has a torch (the player's --no-torch clears it).</summary>
        public bool hasTorch = true;
        /// <summary>The name of the image in front of the camera, or null.</summary>
        public string sees;
        public bool started { get; private set; }
        public bool torchOn { get; private set; }

        public bool Start()
        {
            started = true;
            Debug.Log("Vuforia: camera started");
            return true;
        }

        public bool Stop()
        {
            started = false;
            Debug.Log("Vuforia: camera stopped");
            return true;
        }

        public bool SetFocusMode(FocusMode mode)
        {
            Debug.Log("Vuforia: focus mode " + mode);
            return true;
        }

        /// <summary>False when the device has no torch.</summary>
        public bool SetFlashTorchMode(bool on)
        {
            if (!hasTorch)
                return false;
            if (torchOn != on)
                Debug.Log("Vuforia: torch " + (on ? "on" : "off"));
            torchOn = on;
            return true;
        }
    }
}
