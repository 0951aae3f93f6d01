// Stand-in for UIBasicSprite (NGUI store asset): base of sprites and textures; how the image is drawn and how much of it is filled.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
    }

    public Type type = Type.Simple;

    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
