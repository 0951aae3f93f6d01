// Stand-in for TweenPosition (NGUI store asset): tweens its object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}
