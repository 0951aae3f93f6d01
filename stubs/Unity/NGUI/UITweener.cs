// Stand-in for UITweener (NGUI store asset): base of the tweens. While enabled it moves its factor 0..1 forwards or backwards
// over duration seconds and applies the value for it; at the end it disables itself and runs its finished callbacks. A tween
// plays once when it is enabled, as a freshly added one does.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    readonly List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor;
    float mDirection = 1f;

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float step = duration > 0f ? delta / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + step * mDirection);
        Sample(mFactor);
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    // Restarts forwards from the from value.
    public void Begin()
    {
        mFactor = 0f;
        mDirection = 1f;
        Sample(0f);
        enabled = true;
    }

    // Plays on from where it is, towards to (forward) or back towards from.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        EventDelegate.Add(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    protected abstract void Sample(float factor);
}
