using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Named delay timers on game time; a new timer replaces a pending one of the same name.
/// </summary>
public static class TimerManager
{
    static readonly Dictionary<string, Tween> timers = new Dictionary<string, Tween>();

    public static void AddDelayTimer(string name, float delay, Action<object[]> action)
    {
        Destroy(name);
        timers[name] = DOTween.To(() => 0, x => { }, 1, delay).OnComplete(() =>
        {
            timers.Remove(name);
            action(new object[0]);
        });
    }

    public static void Destroy(string name)
    {
        if (timers.TryGetValue(name, out var timer))
        {
            timer.Kill();
            timers.Remove(name);
        }
    }
}
