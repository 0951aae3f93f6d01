// Stand-in for iTween (tweening asset): MoveTo/MoveBy/RotateTo/RotateBy add a tween component to the target that moves it over
// "time" seconds (after "delay") with the given easing, frame by frame with Time.deltaTime, and on the end sets the end value
// and sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" or the target. A "pingPong" loop goes back and forth
// and never completes. A new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these four easing types exist here; real iTween's EaseType has many more, such as
    /// linear and easeOutExpo.
    /// </summary>
    public enum EaseType
    {
        easeInQuad,
        easeOutQuint,
        easeInOutExpo,
        easeInOutBack
    }

    enum Kind { Move, Rotate }

    Kind kind;
    Hashtable args;
    bool isLocal;
    bool relative;
    bool pingPong;
    float duration;
    float delay;
    EaseType? ease;

    bool running;
    bool backward;
    float elapsed;
    bool movesPosition, movesRotation;
    Vector3 fromPosition, toPosition, fromRotation, toRotation;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd last argument is dropped silently here, whereas real iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move, false);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move, true);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate, false);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate, true);
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, bool relative)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind)
            {
                running.enabled = false;
                Destroy(running);
            }
        }
        // Keys are read without regard to case ("easeType", "easetype").
        Hashtable a = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.relative = relative;
        tween.args = a;
        tween.isLocal = a.ContainsKey("islocal") && (bool)a["islocal"];
        tween.pingPong = a.ContainsKey("looptype") && string.Equals(a["looptype"].ToString(), "pingPong", StringComparison.OrdinalIgnoreCase);
        tween.duration = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
        tween.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        if (a.ContainsKey("easetype"))
            tween.ease = a["easetype"] is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), a["easetype"].ToString(), true);
    }

    // The start and end values are taken when the tween starts, after its delay.
    void Begin()
    {
        running = true;
        fromPosition = isLocal ? transform.localPosition : transform.position;
        fromRotation = isLocal ? transform.localEulerAngles : transform.eulerAngles;
        if (kind == Kind.Move)
        {
            movesPosition = true;
            if (relative)
                toPosition = fromPosition + (isLocal ? transform.localRotation : transform.rotation) * Amount(Vector3.zero);
            else
                toPosition = Amount(args["position"] is Transform pt ? (isLocal ? pt.localPosition : pt.position)
                    : args["position"] is Vector3 pv ? pv : fromPosition);
        }
        if (kind == Kind.Rotate || args.ContainsKey("rotation"))
        {
            movesRotation = true;
            if (kind == Kind.Rotate && relative)
            {
                // RotateBy amounts are whole turns.
                toRotation = fromRotation + Amount(Vector3.zero) * 360f;
            }
            else
            {
                Vector3 end = args["rotation"] is Transform rt ? (isLocal ? rt.localEulerAngles : rt.eulerAngles)
                    : args["rotation"] is Vector3 rv ? rv : fromRotation;
                if (kind == Kind.Rotate)
                    end = Amount(end);
                // The shorter way round on each axis.
                toRotation = new Vector3(fromRotation.x + DeltaAngle(fromRotation.x, end.x),
                    fromRotation.y + DeltaAngle(fromRotation.y, end.y), fromRotation.z + DeltaAngle(fromRotation.z, end.z));
            }
        }
    }

    // The "x", "y", "z" values given, over v.
    Vector3 Amount(Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    static float DeltaAngle(float from, float to)
    {
        float d = ((to - from) % 360f + 360f) % 360f;
        return d > 180f ? d - 360f : d;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (!running)
        {
            if (elapsed < delay)
                return;
            elapsed -= delay;
            Begin();
        }
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(Ease(backward ? 1f - t : t));
        if (t < 1f)
            return;
        if (pingPong)
        {
            backward = !backward;
            elapsed = 0f;
            return;
        }
        enabled = false;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
            string method = args["oncomplete"].ToString();
            if (args.ContainsKey("oncompleteparams"))
                receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            else
                receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Apply(float k)
    {
        if (movesPosition)
        {
            Vector3 p = fromPosition + (toPosition - fromPosition) * k;
            if (isLocal) transform.localPosition = p; else transform.position = p;
        }
        if (movesRotation)
        {
            Vector3 r = fromRotation + (toRotation - fromRotation) * k;
            if (isLocal) transform.localEulerAngles = r; else transform.eulerAngles = r;
        }
    }

    // Share of the way at time share t (0..1); linear when no easing is given.
    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuint:
                return 1f - (float)Math.Pow(1f - t, 5f);
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f ? (float)Math.Pow(2f, 20f * t - 10f) / 2f : (2f - (float)Math.Pow(2f, -20f * t + 10f)) / 2f;
            case EaseType.easeInOutBack:
                const float s = 1.70158f * 1.525f;
                return t < 0.5f
                    ? (2f * t) * (2f * t) * ((s + 1f) * 2f * t - s) / 2f
                    : ((2f * t - 2f) * (2f * t - 2f) * ((s + 1f) * (2f * t - 2f) + s) + 2f) / 2f;
            default:
                // Real iTween falls back to easeOutExpo when no easetype is given, not to this
                // linear share.
                return t;
        }
    }
}
