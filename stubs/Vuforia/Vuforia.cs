// Stand-in for the Vuforia (QCAR) camera API the game names. The camera is a device that is not
// here: focus requests are accepted and do nothing.
using UnityEngine;

public class CameraDevice
{
    public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO }

    public static readonly CameraDevice Instance = new CameraDevice();

    public bool SetFocusMode(FocusMode mode) { return true; }
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED }
}

public class VirtualButtonBehaviour : MonoBehaviour
{
}
