// Stand-in for UIPanel (NGUI store asset): the area widgets are drawn in; holds its alpha and clipping. The clip offset is the
// centre of the visible region in the panel's space; changing it reports onClipMove, as scrolling does.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

    float mAlpha = 1f;
    Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value)
                return;
            mClipOffset = value;
            if (onClipMove != null)
                onClipMove(this);
        }
    }
}
