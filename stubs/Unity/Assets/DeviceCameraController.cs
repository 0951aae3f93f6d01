// Stand-in for DeviceCameraController (camera QR code asset): opens and closes the device camera. There is no camera: CamCon
// waits a frame, as for the camera to start, and then the camera is on until StopWork.
using System.Collections;
using UnityEngine;

public class DeviceCameraController : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    public IEnumerator CamCon()
    {
        yield return null;
        isPlaying = true;
    }

    public void StopWork()
    {
        isPlaying = false;
    }
}
