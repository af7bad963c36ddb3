// Stand-in for LeanTween: tweens advance with game time each frame (UnityHost.OnFrame), interpolate linearly (eases are not applied), then call setOnComplete's action.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    easeInBack
}

public class LTDescr
{
    public GameObject gameObject;               // the target
    public float time;                          // duration in seconds
    public float passed;                        // time into the run
    public Vector3 from, to;
    internal Func<Vector3> getter;              // reads the current value (when the tween starts)
    internal Action<Vector3> setter;            // writes the value each frame
    internal bool started;
    Action onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType easeType) { return this; }

    // Advances by dt; true when finished (the caller then calls Finish).
    internal bool Step(float dt)
    {
        if (!started) from = getter();
        started = true;
        passed += dt;
        float t = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        setter(Vector3.Lerp(from, to, t));
        return t >= 1;
    }

    internal void Finish() { onComplete?.Invoke(); }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    // Hooked on UnityHost.OnFrame with each new tween; unhooked first, so it is hooked once.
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
            if (d.Step(Time.deltaTime))
            {
                tweens.Remove(d);
                d.Finish();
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
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { var t = gameObject.transform; return Axis(gameObject, time, () => t.localPosition, v => t.localPosition = v, 1, to); }
    // The RectTransform overload moves the anchored position, as LeanTween does.
    public static LTDescr moveY(RectTransform rectTrans, float to, float time) { return Axis(rectTrans.gameObject, time, () => (Vector3)rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, 1, to); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { var t = gameObject.transform; return Tween(gameObject, time, () => t.localScale, v => t.localScale = v, to); }
}
