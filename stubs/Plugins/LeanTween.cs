// Stand-in for LeanTween: tweens advance with game time each frame (UnityHost.OnFrame), interpolate linearly (eases are kept, not applied), then call setOnComplete's action.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
    easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
    easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic,
    easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
    static int lastId;

    public readonly int id = ++lastId;
    public GameObject gameObject;               // the target; null for a delayedCall
    public float time;                          // duration in seconds
    public float delay;
    public float passed;                        // time into the current run
    public LeanTweenType tweenType = LeanTweenType.linear;
    public LeanTweenType loopType = LeanTweenType.once;
    public int loopCount;                       // runs left after this one; -1 for ever
    public bool useEstimatedTime;
    public Vector3 from, to;
    internal Func<Vector3> getter;              // reads the current value (when the tween starts)
    internal Action<Vector3> setter;            // writes the value each frame
    internal bool started, hasFrom, reversed;
    Action onComplete;
    Action<float> onUpdateFloat;
    Action<Vector3> onUpdateVector3;

    public int uniqueId { get { return id; } }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }
    public LTDescr setEase(LeanTweenType easeType) { tweenType = easeType; return this; }
    public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
    public LTDescr setFrom(float from) { return setFrom(new Vector3(from, 0, 0)); }
    public LTDescr setLoopPingPong() { return setLoopPingPong(-1); }
    // n round trips: out and back n times.
    public LTDescr setLoopPingPong(int loops) { loopType = LeanTweenType.pingPong; loopCount = loops < 0 ? -1 : Math.Max(loops * 2 - 1, 1); return this; }

    // Advances by dt; true when finished (the caller then calls Finish).
    internal bool Step(float dt)
    {
        if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
        if (!started && getter != null && !hasFrom) from = getter();
        started = true;
        passed += dt;
        float t = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        Apply(reversed ? 1 - t : t);
        if (t < 1) return false;
        if (loopCount == 0) return true;
        if (loopCount > 0) loopCount--;
        passed = 0;
        if (loopType == LeanTweenType.pingPong) reversed = !reversed;
        return false;
    }

    void Apply(float t)
    {
        var v = Vector3.Lerp(from, to, t);
        setter?.Invoke(v);
        onUpdateFloat?.Invoke(v.x);
        onUpdateVector3?.Invoke(v);
    }

    internal void Finish(bool callComplete) { if (callComplete) onComplete?.Invoke(); }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    // Hooked (again) on every new tween, so the runner survives a host reset clearing OnFrame.
    static LTDescr Add(LTDescr d)
    {
        UnityHost.OnFrame -= Update;
        UnityHost.OnFrame += Update;
        tweens.Add(d);
        return d;
    }

    static void Update()
    {
        foreach (var d in tweens.ToList())
        {
            if (!tweens.Contains(d)) continue;
            // A tween whose object was destroyed stops without completing.
            if (!ReferenceEquals(d.gameObject, null) && d.gameObject == null) { tweens.Remove(d); continue; }
            if (d.Step(d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime))
            {
                tweens.Remove(d);
                d.Finish(true);
            }
        }
    }

    static LTDescr Tween(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        return Add(new LTDescr { gameObject = go, time = time, getter = get, setter = set, to = to });
    }

    // One axis of a vector: the tween runs on x of a Vector3 and writes back only that axis.
    static LTDescr Axis(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, int axis, float to)
    {
        return Tween(go, time, () => new Vector3(axis == 0 ? get().x : axis == 1 ? get().y : get().z, 0, 0), v =>
        {
            var c = get();
            if (axis == 0) c.x = v.x; else if (axis == 1) c.y = v.x; else c.z = v.x;
            set(c);
        }, new Vector3(to, 0, 0));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { var t = gameObject.transform; return Tween(gameObject, time, () => t.position, v => t.position = v, to); }
    public static LTDescr move(GameObject gameObject, Vector2 to, float time) { return move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time); }
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) { return Tween(rectTrans.gameObject, time, () => (Vector3)rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, to); }
    public static LTDescr moveX(GameObject gameObject, float to, float time) { var t = gameObject.transform; return Axis(gameObject, time, () => t.position, v => t.position = v, 0, to); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { var t = gameObject.transform; return Axis(gameObject, time, () => t.position, v => t.position = v, 1, to); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { var t = gameObject.transform; return Axis(gameObject, time, () => t.localPosition, v => t.localPosition = v, 1, to); }
    // RectTransform overloads move the anchored position, as LeanTween does.
    public static LTDescr moveX(RectTransform rectTrans, float to, float time) { return Axis(rectTrans.gameObject, time, () => (Vector3)rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, 0, to); }
    public static LTDescr moveY(RectTransform rectTrans, float to, float time) { return Axis(rectTrans.gameObject, time, () => (Vector3)rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, 1, to); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { var t = gameObject.transform; return Tween(gameObject, time, () => t.localScale, v => t.localScale = v, to); }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }


    public static LTDescr alpha(GameObject gameObject, float to, float time) { return Tween(gameObject, time, () => new Vector3(GetAlpha(gameObject), 0, 0), v => SetAlpha(gameObject, v.x), new Vector3(to, 0, 0)); }
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(rectTrans.gameObject, to, time); }

    // Alpha of the UI graphics and sprites on the object and its children.
    static float GetAlpha(GameObject go)
    {
        var g = go.GetComponentInChildren<UnityEngine.UI.Graphic>(true);
        var s = go.GetComponentInChildren<SpriteRenderer>(true);
        return g != null ? g.color.a : s != null ? s.color.a : 1f;
    }

    static void SetAlpha(GameObject go, float a)
    {
        foreach (var g in go.GetComponentsInChildren<UnityEngine.UI.Graphic>(true)) { var c = g.color; c.a = a; g.color = c; }
        foreach (var s in go.GetComponentsInChildren<SpriteRenderer>(true)) { var c = s.color; c.a = a; s.color = c; }
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) { return Tween(gameObject, time, null, null, new Vector3(to, 0, 0)).setFrom(from); }
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) { return value(gameObject, from, to, time).setOnUpdate(callOnUpdate); }
    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time) { return Tween(gameObject, time, null, null, to).setFrom(from); }

    public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) { return Tween(gameObject, delayTime, null, null, Vector3.zero).setOnComplete(callback); }

    public static void cancel(GameObject gameObject) { cancel(gameObject, false); }
    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (var d in tweens.Where(d => d.gameObject == gameObject && !ReferenceEquals(gameObject, null)).ToList()) { tweens.Remove(d); d.Finish(callOnComplete); }
    }
    public static void cancel(RectTransform rectTrans) { cancel(rectTrans.gameObject); }
    public static void cancel(int uniqueId) { tweens.RemoveAll(d => d.id == uniqueId); }
    public static bool isTweening(GameObject gameObject) { return tweens.Any(d => d.gameObject == gameObject && !ReferenceEquals(gameObject, null)); }
    public static bool isTweening(RectTransform rectTrans) { return isTweening(rectTrans.gameObject); }
    public static bool isTweening(int uniqueId) { return tweens.Any(d => d.id == uniqueId); }
}
