// Stand-in for TweenAlpha (NGUI store asset): tweens the alpha of the widget or panel on its object (else the first one below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect == null)
            rect = GetComponentInChildren<UIRect>();
        if (rect != null)
            rect.alpha = from + (to - from) * factor;
    }
}
