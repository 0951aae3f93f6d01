// Stand-in for UIWidget (NGUI store asset): a drawn UI element holding its colour (alpha is the colour's) and size. Nothing is
// rendered, so no draw call is ever assigned.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;

    int mWidth = 100;
    int mHeight = 100;

    public UIDrawCall drawCall { get; internal set; }

    public override float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    public int width
    {
        get { return mWidth; }
    }

    public int height
    {
        get { return mHeight; }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
    }
}
