// Stand-in for DOTween (DG.Tweening): tweens that really interpolate on the engine's frames (scaled time), with delay, ease, completion and kill.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(Action<float> apply, float duration) : base(apply, duration) { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct StringOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack, InBack }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public abstract class Tween
    {
        internal readonly Action<float> apply;
        internal readonly float duration;
        internal float delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onUpdate;
        internal object target;
        internal bool killed;
        public bool active { get { return !killed; } }

        internal Tween(Action<float> apply, float duration) { this.apply = apply; this.duration = duration; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Apply(1f); killed = true; onComplete?.Invoke(); }
            killed = true;
        }
        public bool IsActive() { return !killed; }
        public bool IsPlaying() { return !killed; }

        internal void Apply(float t)
        {
            apply(Evaluate(ease, t));
            onUpdate?.Invoke();
        }

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.OutBack: { const float c1 = 1.70158f, c3 = c1 + 1; return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2); }
                case Ease.InBack: { const float c1 = 1.70158f, c3 = c1 + 1; return c3 * t * t * t - c1 * t * t; }
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        /// <summary>Advances by dt; tells whether the tween is over.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return true;
            if (delay > 0f) { delay -= dt; if (delay > 0f) return false; dt = -delay; delay = 0f; }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            Apply(t);
            if (t < 1f) return false;
            killed = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Action<float> apply, float duration) : base(apply, duration) { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static T Add<T>(T t) where T : Tween { t.ease = defaultEaseType; tweens.Add(t); return t; }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = float.NaN;
            TweenerCore<float, float, FloatOptions> tw = null;
            tw = new TweenerCore<float, float, FloatOptions>(k =>
            {
                if (float.IsNaN(start)) start = getter();
                setter(start + (endValue - start) * k);
            }, duration);
            return Add(tw);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (!t.killed && Equals(t.target, targetOrId)) { t.Kill(complete); n++; }
            return n;
        }
        public static int KillAll(bool complete = false) { int n = tweens.Count; foreach (var t in tweens.ToArray()) t.Kill(complete); return n; }
        public static int TotalPlayingTweens() { return tweens.FindAll(t => !t.killed).Count; }

        internal static void Clear() { tweens.Clear(); }

        /// <summary>Called by the engine stand-in once a frame, after the scripts' Update.</summary>
        internal static void Tick()
        {
            float dt = UnityEngine.Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                bool over;
                try { over = t.Advance(dt); }
                catch (Exception e) { t.killed = true; over = true; UnityEngine.Debug.Log("DOTween: a tween's target failed and the tween was killed: " + e.Message); }
                if (over) tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Types the text out, one more character as the tween goes on.</summary>
        public static TweenerCore<string, string, StringOptions> DOText(this UnityEngine.UI.Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // This stub ignores richTextEnabled, scrambleMode and scrambleChars. Rich-text tags
            // are typed out one character at a time, and no scramble characters appear, unlike
            // DOTween, which honours all three.
            string start = target.text ?? "";
            var tw = new TweenerCore<string, string, StringOptions>(k =>
            {
                int n = (int)Math.Round(endValue.Length * k);
                target.text = k >= 1f ? endValue : endValue.Substring(0, n) + (start.Length > n ? start.Substring(n) : "");
            }, duration) { target = target };
            return DOTween.Add(tw);
        }

        public static int DOKill(this UnityEngine.Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
