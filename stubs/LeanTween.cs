// A small working replacement of the LeanTween tweening library, written from the calls the game's
// scripts make: a tween moves a value from where it is to a target in scaled time, shaped by its ease,
// calls its onComplete once at the end, and is dropped when its object is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time;
    internal Func<Vector3> read;
    internal Action<Vector3> write;
    internal Func<Vector3, Vector3> destination;
    float delay;
    float passed;
    Vector3? from;
    Func<float, float> ease = t => t;
    Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEaseInOutSine()
    {
        ease = t => (1f - MathF.Cos(MathF.PI * t)) / 2f;
        return this;
    }

    public LTDescr setEaseOutSine()
    {
        ease = t => MathF.Sin(t * MathF.PI / 2f);
        return this;
    }

    public LTDescr setEaseOutBounce()
    {
        ease = Bounce;
        return this;
    }

    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d)
        {
            return n * t * t;
        }
        if (t < 2f / d)
        {
            t -= 1.5f / d;
            return n * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return n * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }

    // Returns true once the tween has finished.
    internal bool Tick(float deltaTime)
    {
        passed += deltaTime;
        if (passed < delay)
        {
            return false;
        }
        Vector3 start = from ??= read();
        float progress = time > 0f ? Math.Min(1f, (passed - delay) / time) : 1f;
        Vector3 end = destination(start);
        write(progress < 1f ? start + (end - start) * ease(progress) : end);
        if (progress < 1f)
        {
            return false;
        }
        onComplete?.Invoke();
        return true;
    }
}

/// <summary>
/// Only moveX, moveY, moveLocal and scaleX exist here, with a delay, onComplete and three eases as
/// the only settings, whereas LeanTween also offers rotate, alpha, value and other tweens, plus
/// settings such as loops and setIgnoreTimeScale.
/// </summary>
public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Func<Vector3> read, Action<Vector3> write, Func<Vector3, Vector3> destination)
    {
        var tween = new LTDescr { target = target, time = time, read = read, write = write, destination = destination };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr moveX(GameObject target, float x, float time)
    {
        return Add(target, time, () => target.transform.position, v => target.transform.position = v, v => new Vector3(x, v.y, v.z));
    }

    public static LTDescr moveY(RectTransform target, float y, float time)
    {
        return Add(target.gameObject, time, () => target.anchoredPosition, v => target.anchoredPosition = v, v => new Vector3(v.x, y, 0f));
    }

    public static LTDescr moveLocal(GameObject target, Vector3 to, float time)
    {
        return Add(target, time, () => target.transform.localPosition, v => target.transform.localPosition = v, v => to);
    }

    public static LTDescr scaleX(GameObject target, float x, float time)
    {
        return Add(target, time, () => target.transform.localScale, v => target.transform.localScale = v, v => new Vector3(x, v.y, v.z));
    }

    internal static void Tick()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tween.target || tween.Tick(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}
