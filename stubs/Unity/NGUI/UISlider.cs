// Stand-in for UISlider (NGUI store asset): holds its value, 0 to 1. Pressed, it takes the value where the finger is along it, as
// NGUI's slider does: the touch seen through the UI camera, in the slider's own space, from the left to the right end of its
// collider (the thumb's track).
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    void OnPress(bool pressed)
    {
        Camera camera = UICamera.mainCamera;
        BoxCollider track = GetComponent<BoxCollider>();
        if (!pressed || camera == null || track == null || !track.enabled)
            return;
        Vector3 local = transform.InverseTransformPoint(camera.ScreenToWorldPoint(Input.mousePosition));
        value = (local.x - track.center.x) / track.size.x + 0.5f;
    }
}
