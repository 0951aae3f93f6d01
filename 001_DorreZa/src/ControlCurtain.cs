/*
 * Drives a curtain model by tweening its scale with TweenScale components created in Awake: one
 * for the single X or Y variants, two for the double variant. TweenPlay takes an open percentage
 * and turns it into a target scale and duration for the configured type. It then restarts the
 * tween from the current scale, so repeated updates continue from wherever the curtain is.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Utils;

public class ControlCurtain : MonoBehaviour
{
    [SerializeField]
    Type type;
    [SerializeField]
    TweenScale ts;
    [SerializeField]
    GameObject tsObj;
    [SerializeField]
    GameObject[] tssObj;
    [SerializeField]
    TweenScale[] tss = new TweenScale[2];
    private void Awake()
    {
        // The tweens are only created here, so TweenPlay must not run before Awake, and Double
        // needs tssObj to hold at least two objects.
        switch (type)
        {
            case Type.SingleX:
                ts = tsObj.AddComponent<TweenScale>();
                ts.ignoreTimeScale = false;
                break;
            case Type.SingleY:
                //创建从下到上推动组件
                ts = tsObj.AddComponent<TweenScale>();
                ts.ignoreTimeScale = false;
                break;
            case Type.Double:
                //创建组件
                tss[0] = tssObj[0].AddComponent<TweenScale>();
                tss[0].ignoreTimeScale = false;
                tss[1] = tssObj[1].AddComponent<TweenScale>();
                tss[1].ignoreTimeScale = false;
                break;
        }




    }
    // Use this for initialization
    void Start()
    {
        
        
    }

    public void TweenPlay(float percent)
    {
        
        if (percent == 255)
        {
            //状态未更新的话，不做改变
            return;
        }
        switch (type)
        {
            case Type.SingleX:
                //x轴的窗帘从中间到两侧的变化
                EndTweenScaleX(ts.gameObject.transform.localScale.x, (100 - percent) / 100);
                break;
            case Type.SingleY:
                EndTweenScaleY(ts.gameObject.transform.localScale.y, (100 - percent) / 100);
                break;
            case Type.Double:
                // Double uses (300 - percent) / 200 as scale and percent / 100 as seconds. Percent
                // 100 gives scale 1 over 1 s, and percent 50 gives 1.25 over 0.5 s. Percent 0
                // gives 1.5 with zero time, which is then raised to 1 s.
                EndTweenScaleDouble(tss[0].gameObject.transform.localScale.x, (300 - percent) / 200, percent / 100);
                break;
        }

    }

    /// <summary>
    /// 窗帘在x轴上缩放，从中间到两侧
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="callback"></param>
    void EndTweenScaleX(float from, float to, EventDelegate.Callback callback = null)
    {
        ts.from = new Vector3(from, 1, 1);
        ts.to = new Vector3(to, 1, 1);
        // Duration shrinks as the target grows: a target of 0.7 takes 0.3 s. A target of 1 or more
        // would give zero or less, so it falls back to 1 s.
        ts.duration = 1 - to;
        if (ts.duration <= 0)
        {
            ts.duration = 1;
        }
        ts.Begin();
        if (callback != null)
        {
            ts.AddOnFinished(callback);
        }
    }

    void EndTweenScaleY(float from, float to, EventDelegate.Callback callback = null)
    {
        ts.from = new Vector3(1, from, 1);
        ts.to = new Vector3(1, to, 1);
        ts.duration = 1 - to;
        if (ts.duration <= 0)
        {
            ts.duration = 1;
        }
        ts.Begin();
        if (callback != null)
        {
            ts.AddOnFinished(callback);
        }
    }

    void EndTweenScaleDouble(float from, float to, float time, EventDelegate.Callback callback = null, EventDelegate.Callback callback1 = null)
    {
        tss[0].from = new Vector3(from, 1, 1);
        tss[1].from = new Vector3(from, 1, 1);
        tss[0].to = new Vector3(to, 1, 1);
        tss[1].to = new Vector3(to, 1, 1);
        tss[0].duration = time;
        tss[1].duration = time;
        // Both tweens were given the same duration, so checking the first one is enough.
        if (tss[0].duration <= 0)
        {
            tss[0].duration = 1;
            tss[1].duration = 1;
        }
        tss[0].Begin();
        tss[1].Begin();
        if (callback != null)
        {
            tss[0].AddOnFinished(callback);
        }
        if (callback1 != null)
        {
            tss[1].AddOnFinished(callback1);
        }
    }

    private enum Type
    {
        SingleX = 1,
        SingleY = 2,
        Double = 3,
    }
}
