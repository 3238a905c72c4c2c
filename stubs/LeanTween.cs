// Stand-in for the LeanTween library, not the real one: the tweens the game's scripts start, run on game
// time (Time.timeScale pauses them) with real ease curves, delays, start/update/complete callbacks and cancel.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal bool started;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal Func<float, float> ease = t => t;
    internal Action onStart, onComplete;
    internal Action<float> onUpdate;
    public float delay;

    public LTDescr setEaseOutExpo() { ease = t => t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t); return this; }
    public LTDescr setEaseInExpo() { ease = t => t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10); return this; }
    public LTDescr setEaseInOutSine() { ease = t => -((float)Math.Cos(Math.PI * t) - 1) / 2; return this; }
    public LTDescr setEaseInOutCubic() { ease = t => t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    // The start value is read when the tween starts, after its delay.
    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        LTDescr tween = new LTDescr { target = target, time = time, begin = begin };
        tweens.Add(tween);
        return tween;
    }

    static Action<float> Lerp(float from, float to, Action<float> set) { return e => set(from + (to - from) * e); }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Add(canvasGroup.gameObject, time, () => Lerp(canvasGroup.alpha, to, v => canvasGroup.alpha = v));
    }

    /// <summary>
    /// These RectTransform overloads tween localPosition in this stub, whereas LeanTween's moveX,
    /// moveY and move for a RectTransform tween its anchoredPosition3D.
    /// </summary>
    public static LTDescr moveX(RectTransform rect, float to, float time)
    {
        return Add(rect.gameObject, time, () => Lerp(rect.localPosition.x, to, v => rect.localPosition.x = v));
    }

    public static LTDescr moveY(RectTransform rect, float to, float time)
    {
        return Add(rect.gameObject, time, () => Lerp(rect.localPosition.y, to, v => rect.localPosition.y = v));
    }

    public static LTDescr move(RectTransform rect, Vector3 to, float time)
    {
        return Add(rect.gameObject, time, () =>
        {
            Vector3 from = rect.localPosition;
            return e => rect.localPosition = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        });
    }

    public static LTDescr scale(RectTransform rect, Vector3 to, float time)
    {
        return Add(rect.gameObject, time, () =>
        {
            Vector3 from = rect.localScale;
            return e => rect.localScale = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        });
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = null;
        tween = Add(gameObject, time, () => Lerp(from, to, v => tween.onUpdate?.Invoke(v)));
        return tween;
    }

    public static LTDescr value(float from, float to, float time) { return value(null, from, to, time); }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, 0, () => e => { }).setDelay(delayTime).setOnComplete(callback);
    }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject && t.target is object); }
    public static void cancel(RectTransform rect) { cancel(rect.gameObject); }

    public static bool isTweening(GameObject gameObject) { return tweens.Any(t => t.target == gameObject && t.target is object); }

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween))
                continue;
            if (tween.target is object && tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            float step = deltaTime;
            if (!tween.started)
            {
                tween.delay -= step;
                if (tween.delay > 0)
                    continue;
                step = -tween.delay;
                tween.started = true;
                tween.onStart?.Invoke();
                tween.apply = tween.begin();
            }
            tween.passed += step;
            float ratio = tween.time <= 0 ? 1 : Math.Min(1, tween.passed / tween.time);
            tween.apply(tween.ease(ratio));
            if (ratio >= 1 && tweens.Remove(tween))
                tween.onComplete?.Invoke();
        }
    }
}
