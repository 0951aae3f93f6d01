// Stand-in for UIEventListener (NGUI store asset): per-object delegates called when the object receives NGUI's input
// messages (OnClick, OnDoubleClick, OnPress) from the camera's event dispatch, plus a free parameter slot.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public object parameter;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;

    void OnClick()
    {
        if (onClick != null && NGUITools.TakesInput(gameObject))
            onClick(gameObject);
    }

    void OnDoubleClick()
    {
        if (onDoubleClick != null && NGUITools.TakesInput(gameObject))
            onDoubleClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null && NGUITools.TakesInput(gameObject))
            onPress(gameObject, isPressed);
    }

    // The object's listener, added on first use.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
