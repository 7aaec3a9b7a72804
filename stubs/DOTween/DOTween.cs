// Small replacement for DOTween (DG.Tweening): the tweens the games call. Each tween moves its target frame
// by frame over the engine stand-in's simulated time, with its ease and loops, then calls OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutBack }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal float duration;
        /// <summary>
        /// The stub starts every tween as Linear; DOTween itself defaults to OutQuad unless its
        /// settings change that.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;
        internal Func<bool> targetAlive;
        internal float elapsed;
        internal bool started;

        internal abstract void Begin();
        internal abstract void Apply(float t);

        // false once done
        internal bool Advance(float dt)
        {
            if (!targetAlive()) return false;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            int loop = duration <= 0 ? loops : (int)(elapsed / duration);
            if (loops >= 0 && loop >= loops)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                onComplete?.Invoke();
                return false;
            }
            float t = elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(Eased(t));
            return true;
        }

        private float Eased(float t)
        {
            if (ease == Ease.Linear) return t;
            const float s = 1.70158f * 1.525f;
            return t < 0.5f
                ? 2 * t * 2 * t * ((s + 1) * 2 * t - s) / 2
                : ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Func<float, object>> from;
        private readonly Action<object> set;
        private Func<float, object> at;

        internal Tweener(UnityEngine.Object target, float duration, Func<Func<float, object>> from, Action<object> set)
        {
            this.duration = duration;
            this.from = from;
            this.set = set;
            targetAlive = () => target;
            DOTweenRunner.Add(this);
        }

        internal override void Begin() { at = from(); }
        internal override void Apply(float t) { set(at(t)); }
    }

    // runs the tweens each frame, as DOTween's own component does
    public class DOTweenRunner : MonoBehaviour
    {
        private static DOTweenRunner runner;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            // The runner object is not kept across scene loads, unlike DOTween's own, which
            // survives them; if it is destroyed, its tweens are dropped and the next tween makes a
            // new runner.
            if (!runner) runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            runner.tweens.Add(tween);
        }

        internal static void Remove(Tween tween) { if (runner) runner.tweens.Remove(tween); }

        private void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (tweens.Contains(t) && !t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Move(target, duration, start => t => Vector3.Lerp(start, endValue, t));

        /// <summary>
        /// This stub pins x and z to their start values each frame, unlike DOTween's DOMoveY, which
        /// changes only y and leaves x and z free.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Move(target, duration, start => t => Vector3.Lerp(start, new Vector3(start.x, endValue, start.z), t));

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution) =>
            Move(target, duration, start => t => PointOnPath(path.Prepend(start).ToArray(), t));

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => { Vector3 start = target.localScale; return t => Vector3.Lerp(start, Vector3.one * endValue, t); },
                v => target.localScale = (Vector3)v);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            target.DOColor(new Color(target.color.r, target.color.g, target.color.b, endValue), duration);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            new Tweener(target, duration, () => { Color start = target.color; return t => Color.Lerp(start, endValue, t); },
                v => target.color = (Color)v);

        private static Tweener Move(Transform target, float duration, Func<Vector3, Func<float, Vector3>> path) =>
            new Tweener(target, duration, () => { Func<float, Vector3> at = path(target.position); return t => at(t); },
                v => target.position = (Vector3)v);

        // linear path through the points, at constant speed
        private static Vector3 PointOnPath(Vector3[] points, float t)
        {
            float total = 0;
            for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
            float left = t * total;
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (left <= segment && segment > 0) return Vector3.Lerp(points[i - 1], points[i], left / segment);
                left -= segment;
            }
            return points[points.Length - 1];
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // a tween that was never set is accepted, as DOTween does
        public static void Kill(this Tween t)
        {
            // There is no complete argument here, so a killed tween never jumps to its end;
            // DOTween's Kill(true) completes it first.
            if (t != null) DOTweenRunner.Remove(t);
        }
    }
}
