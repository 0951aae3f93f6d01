// Stand-in for UICamera (NGUI store asset): marks the camera that sees the UI. mainCamera is the camera of the first live,
// enabled UICamera (null when there is none).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera uc in FindObjectsOfType<UICamera>())
            {
                if (!uc.enabled)
                    continue;
                Camera cam = uc.GetComponent<Camera>();
                if (cam != null)
                    return cam;
            }
            return null;
        }
    }
}
