// Not DOTween: a small working replacement of the part of DG.Tweening that the game calls, written from
// its callers. Tweens run on game time, ticked every frame by a hidden MonoBehaviour; a tween takes its
// start value when it starts, after its delay. The stand-in has no parent maths, so local values are the
// world ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutQuad, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal bool alive = true, nested;
        float waited;
        int loop;
        bool started;

        protected Tween()
        {
            Ticker.Add(this);
        }

        public void Kill() => alive = false;

        // Plays one loop on by dt seconds; returns what is left of dt once the loop ends, else -1.
        internal abstract float Play(float dt, bool backwards);
        internal virtual void Begin() { }
        internal abstract void Rewind();

        // Runs the tween dt seconds on; returns what is left of dt once it has completed, else -1.
        internal float Step(float dt)
        {
            if (waited < delay - Time.Epsilon)
            {
                waited += dt;
                if (waited < delay - Time.Epsilon)
                {
                    return -1;
                }
                dt = Math.Max(0, waited - delay);
            }
            if (!started)
            {
                started = true;
                Begin();
                onStart?.Invoke();
            }
            float left = Play(dt, loopType == LoopType.Yoyo && loop % 2 == 1);
            while (left >= 0 && (loops < 0 || loop + 1 < loops))
            {
                loop++;
                Rewind();
                left = Play(left, loopType == LoopType.Yoyo && loop % 2 == 1);
            }
            onUpdate?.Invoke();
            if (left >= 0)
            {
                alive = false;
                onComplete?.Invoke();
            }
            return left;
        }

        internal void Restart()
        {
            waited = 0;
            loop = 0;
            started = false;
            alive = true;
            Rewind();
        }
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed;
        internal Ease ease;
        internal AnimationCurve curve;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Begin() => begin();
        internal override void Rewind() => elapsed = 0;

        internal override float Play(float dt, bool backwards)
        {
            elapsed += dt;
            bool ended = elapsed >= duration - Time.Epsilon;
            float p = ended ? 1 : elapsed / duration;
            apply(Eased(backwards ? 1 - p : p));
            return ended ? Math.Max(0, elapsed - duration) : -1;
        }

        float Eased(float p)
        {
            if (curve != null)
            {
                return curve.Evaluate(p);
            }
            switch (ease)
            {
                case Ease.InOutQuad:
                    return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (p < 1 / d) return n * p * p;
                    if (p < 2 / d) return n * (p -= 1.5f / d) * p + 0.75f;
                    if (p < 2.5f / d) return n * (p -= 2.25f / d) * p + 0.9375f;
                    return n * (p -= 2.625f / d) * p + 0.984375f;
                default:
                    return p;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int current;

        public Sequence Append(Tween tween)
        {
            tween.nested = true;
            tweens.Add(tween);
            return this;
        }

        internal override float Play(float dt, bool backwards)
        {
            for (; current < tweens.Count; current++)
            {
                dt = tweens[current].Step(dt);
                if (dt < 0)
                {
                    return -1;
                }
            }
            return dt;
        }

        internal override void Rewind()
        {
            current = 0;
            tweens.ForEach(t => t.Restart());
        }
    }

    class Ticker : MonoBehaviour
    {
        static Ticker ins;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (ins == null)
            {
                ins = new GameObject("[DOTween]", false).AddComponent<Ticker>();
            }
            ins.tweens.Add(tween);
        }

        internal static void Kill(object target)
        {
            if (ins != null)
            {
                ins.tweens.ForEach(t => t.alive &= t.target != target);
            }
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.alive && !tween.nested)
                {
                    tween.Step(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.alive || t.nested);
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration);
        }

        public static Sequence Sequence() => new Sequence();

        internal static Tweener To(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = getter(), p => setter(from + (endValue - from) * p));
        }

        internal static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return new Tweener(target, duration, () => from = getter(), p => setter(from + (endValue - from) * p));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tweener
        {
            t.curve = curve;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(t, () => t.position.y, y => t.position.y = y, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast turns each angle the short way round; FastBeyond360 turns by the whole difference.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, by = Vector3.zero;
            Func<float, float> turn = d => mode == RotateMode.Fast ? d - 360 * MathF.Round(d / 360) : d;
            return new Tweener(t, duration, () =>
            {
                from = t.eulerAngles;
                by = endValue - from;
                by = new Vector3(turn(by.x), turn(by.y), turn(by.z));
            }, p => t.eulerAngles = from + by * p);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return t.DORotate(endValue, duration, mode);
        }

        // Shakes around the start position, less and less, and ends there.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness)
        {
            var from = Vector3.zero;
            // vibrato and randomness are not read here, and each frame jumps in a fresh random
            // direction in the x–y plane, unlike DOTween, where vibrato sets how much it shakes
            // and randomness bounds each change of direction.
            var random = new Random();
            return new Tweener(t, duration, () => from = t.position, p =>
            {
                double angle = random.NextDouble() * 2 * Math.PI;
                float size = strength * (1 - p);
                t.position = from + new Vector3(size * (float)Math.Cos(angle), size * (float)Math.Sin(angle), 0);
            });
        }

        // Runs from the start position through the points, linearly, at one speed along the whole path.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            var points = new List<Vector3>();
            float length = 0;
            return new Tweener(t, duration, () =>
            {
                points.Add(t.position);
                points.AddRange(path);
                for (int i = 1; i < points.Count; i++)
                {
                    length += Vector3.Distance(points[i - 1], points[i]);
                }
            }, p =>
            {
                float along = Math.Clamp(p, 0, 1) * length;
                for (int i = 1; i < points.Count; i++)
                {
                    float segment = Vector3.Distance(points[i - 1], points[i]);
                    if (along <= segment && segment > 0)
                    {
                        t.position = points[i - 1] + (points[i] - points[i - 1]) * (along / segment);
                        return;
                    }
                    along -= segment;
                }
                t.position = points[points.Count - 1];
            });
        }

        public static void DOKill(this Transform target) => Ticker.Kill(target);
    }
}
