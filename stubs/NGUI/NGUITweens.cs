// Stands in for NGUI tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenColor, TweenTransform): while
// enabled, a tween moves linearly from "from" to "to" over "duration" (in unscaled time unless ignoreTimeScale is off).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    private float factor;
    private int direction = 1;

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    private void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        enabled = true;
    }

    internal override void EngineUpdate()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        factor += duration > 0f ? direction * dt / duration : direction;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (factor > 1f || factor < 0f) factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = 2f - factor; direction = -1; }
            else if (factor < 0f) { factor = -factor; direction = 1; }
        }
        else if (factor >= 1f || factor <= 0f)
        {
            factor = Mathf.Clamp01(factor);
            finished = true;
        }
        OnUpdate(factor);
        // A finished tween in this stub only disables itself; NGUI's UITweener also calls its
        // onFinished delegates.
        if (finished)
            enabled = false;
    }

    protected abstract void OnUpdate(float f);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.style = Style.Once;
        tween.duration = duration;
        tween.factor = 0f;
        tween.direction = 1;
        return tween;
    }

    // Begin's last step: a zero duration jumps to the end at once.
    protected void Launch()
    {
        if (duration <= 0f)
        {
            factor = 1f;
            OnUpdate(1f);
            enabled = false;
        }
        else
            enabled = true;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = go.transform.localPosition;
        t.to = pos;
        t.Launch();
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale;
        t.to = scale;
        t.Launch();
        return t;
    }
}

/// <summary>
/// This stub has no Begin for TweenRotation, unlike NGUI, which provides TweenRotation.Begin.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        // Only a UIWidget is coloured in this stub; NGUI's TweenColor also drives a Light, a
        // SpriteRenderer or a renderer's material.
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
            w.color = Color.Lerp(from, to, f);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor t = Begin<TweenColor>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        t.from = w != null ? w.color : Color.white;
        t.to = color;
        t.Launch();
        return t;
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    private bool started;
    private Vector3 startPos, startScale;
    private Quaternion startRot;

    // Moves from where "from" (or this object) was when the tween started to where "to" is now.
    protected override void OnUpdate(float f)
    {
        if (to == null)
            return;
        // This stub samples "from" once at the start, while NGUI's TweenTransform reads the
        // current transform of "from" on every frame.
        if (!started)
        {
            Transform a = from != null ? from : transform;
            startPos = a.position;
            startRot = a.rotation;
            startScale = a.localScale;
            started = true;
        }
        transform.position = Vector3.Lerp(startPos, to.position, f);
        transform.rotation = Quaternion.Slerp(startRot, to.rotation, f);
        transform.localScale = Vector3.Lerp(startScale, to.localScale, f);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform t = Begin<TweenTransform>(go, duration);
        t.from = from;
        t.to = to;
        t.started = false;
        t.Launch();
        return t;
    }
}
