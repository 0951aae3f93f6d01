// Stand-in for UIScrollView (NGUI store asset): drags the panel it sits on along its movement axes, moving the clip offset the
// other way so the content slides under a fixed window. No momentum: a drag stops where it is released. ResetPosition scrolls
// back to where the view started.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    internal UICenterOnChild centerOnChild;

    bool mInit;
    Vector3 mStartPosition;
    bool mPressed;
    bool mDragStarted;

    public bool canMoveHorizontally
    {
        get { return movement != Movement.Vertical; }
    }

    public bool canMoveVertically
    {
        get { return movement != Movement.Horizontal; }
    }

    internal UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    // A scroll view clips its panel's content.
    void Awake()
    {
        Init();
        if (panel.clipping == UIDrawCall.Clipping.None)
            panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
    }

    void Init()
    {
        if (mInit)
            return;
        mInit = true;
        mStartPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        Init();
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null)
            spring.enabled = false;
        MoveRelative(mStartPosition - transform.localPosition);
    }

    internal void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        Vector2 offset = panel.clipOffset;
        offset.x -= relative.x;
        offset.y -= relative.y;
        panel.clipOffset = offset;
    }

    void OnPress(bool pressed)
    {
        Init();
        mPressed = pressed;
        if (pressed)
        {
            mDragStarted = false;
            SpringPanel spring = GetComponent<SpringPanel>();
            if (spring != null)
                spring.enabled = false;
            return;
        }
        if (!mDragStarted)
            return;
        mDragStarted = false;
        if (onDragFinished != null)
            onDragFinished();
        if (centerOnChild != null)
            centerOnChild.Recenter();
        if (onStoppedMoving != null)
            onStoppedMoving();
    }

    // delta in the panel's units.
    void OnDrag(Vector2 delta)
    {
        if (!mPressed)
            return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null)
                onDragStarted();
        }
        if (!canMoveHorizontally)
            delta.x = 0f;
        if (!canMoveVertically)
            delta.y = 0f;
        MoveRelative(delta);
    }
}
