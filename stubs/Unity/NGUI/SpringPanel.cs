// Stand-in for SpringPanel (NGUI store asset): eases a panel's position to a target, closing the same share of the remaining
// distance per second of real time (set by the strength), and moves the clip offset the other way as the scroll view does. Stops on arrival.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    Vector3 target;
    float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        float t = 1f - (float)Math.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 after = before + (target - before) * t;
        if ((target - after).sqrMagnitude < 0.0001f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            offset.x -= after.x - before.x;
            offset.y -= after.y - before.y;
            panel.clipOffset = offset;
        }
    }
}
