// Stands in for iTween (Bob Berkebile's tweening library): MoveTo, RotateTo, ValueTo and ShakeRotation add a
// component to the object that advances each frame (scaled time) and, at the end, sends "oncomplete" to the object.
// A new tween of the same kind on the same object replaces the running one. Hash keys read: position, rotation,
// time, easetype, oncomplete, onupdate, from, to, x, y, z.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeInOutQuad }

    private enum Kind { Move, Rotate, Value, ShakeRotation }

    private Kind kind;
    private float time = 1f;
    private float elapsed;
    /// <summary>
    /// The default here is easeOutCubic, while iTween's default ease type is easeOutExpo.
    /// </summary>
    private EaseType ease = EaseType.easeOutCubic;
    private string onComplete, onUpdate;
    private Vector3 start, end;
    private float valueFrom, valueTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.Move, args);
        t.start = target.transform.position;
        // Only a Vector3 is accepted here, while iTween also accepts a Transform for "position".
        t.end = args.ContainsKey("position") ? (Vector3)args["position"] : AxesOf(args, t.start);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.Rotate, args);
        t.start = target.transform.eulerAngles;
        Vector3 goal = args.ContainsKey("rotation") ? (Vector3)args["rotation"] : AxesOf(args, t.start);
        for (int i = 0; i < 3; i++)
        {
            float d = Mathf.Repeat(goal[i] - t.start[i], 360f);
            goal[i] = t.start[i] + (d > 180f ? d - 360f : d);
        }
        t.end = goal;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.Value, args);
        t.valueFrom = Convert.ToSingle(args["from"]);
        t.valueTo = Convert.ToSingle(args["to"]);
    }

    // Shakes the rotation by up to x/y/z degrees, fading out over the time, then puts it back.
    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.ShakeRotation, args);
        t.start = target.transform.eulerAngles;
        t.end = AxesOf(args, Vector3.zero);
    }

    private static Vector3 AxesOf(Hashtable args, Vector3 v)
    {
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    private static iTween Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind && old.enabled)
            {
                old.enabled = false;
                Destroy(old);
            }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
        // Only an EaseType value is cast here, while iTween also accepts the ease type as a string
        // name. A string would throw at this cast.
        if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
        t.onComplete = args["oncomplete"] as string;
        t.onUpdate = args["onupdate"] as string;
        return t;
    }

    private float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.linear: return p;
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            default: return 1f - (1f - p) * (1f - p) * (1f - p);
        }
    }

    internal override void EngineUpdate()
    {
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float e = Ease(p);
        switch (kind)
        {
            case Kind.Move:
                transform.position = Vector3.Lerp(start, end, e);
                break;
            case Kind.Rotate:
                transform.eulerAngles = Vector3.Lerp(start, end, e);
                break;
            case Kind.Value:
                if (onUpdate != null)
                    gameObject.SendMessage(onUpdate, valueFrom + (valueTo - valueFrom) * e);
                break;
            case Kind.ShakeRotation:
                float fade = 1f - p;
                transform.eulerAngles = p < 1f
                    ? start + new Vector3(UnityEngine.Random.Range(-end.x, end.x), UnityEngine.Random.Range(-end.y, end.y), UnityEngine.Random.Range(-end.z, end.z)) * fade
                    : start;
                break;
        }
        if (p >= 1f)
        {
            enabled = false;
            if (onComplete != null)
                gameObject.SendMessage(onComplete);
            Destroy(this);
        }
    }
}
