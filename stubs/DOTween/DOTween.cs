// Stand-in for DOTween (not the real package): the three Transform shortcuts the game calls, run over time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist here, unlike DOTween, which offers many more, so SetEase can pick no
    /// other curve.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal Ease ease = Ease.OutQuad;   // DOTween's default ease
        internal int loops = 1;              // -1: forever
        internal abstract bool Tick(float dt);   // false once finished or its target is gone
    }

    public abstract class Tweener : Tween { }

    /// <summary>A Vector3 tween of one Transform: the start value is taken at its first tick.</summary>
    internal sealed class TransformTweener : Tweener
    {
        private readonly Transform target;
        private readonly Func<Transform, Vector3> getter;
        private readonly Action<Transform, Vector3> setter;
        private readonly Vector3 endValue;
        private readonly float duration;
        private readonly bool snapping;
        private bool started;
        private Vector3 startValue;
        private float elapsed;
        private int loopsDone;

        internal TransformTweener(Transform target, Func<Transform, Vector3> getter, Action<Transform, Vector3> setter,
            Vector3 endValue, float duration, bool snapping)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.snapping = snapping;
        }

        internal override bool Tick(float dt)
        {
            if (target == null) return false;
            if (!started)
            {
                started = true;
                startValue = getter(target);
            }
            elapsed += dt;
            while (true)
            {
                float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
                Apply(t);
                if (t < 1f) return true;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    if (onComplete != null) onComplete();
                    return false;
                }
                elapsed = duration > 0f ? elapsed - duration : 0f;   // restart the next loop
                if (duration <= 0f) return true;
            }
        }

        private void Apply(float t)
        {
            float k;
            switch (ease)
            {
                case Ease.Linear: k = t; break;
                default: k = 1f - (1f - t) * (1f - t); break;   // OutQuad
            }
            Vector3 v = startValue + (endValue - startValue) * k;
            if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            setter(target, v);
        }
    }

    /// <summary>The runner's Update ticks every tween by Time.deltaTime (so tweens stop while timeScale is 0).</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.TickAll(Time.deltaTime);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                // First use, or the runner went away (e.g. EngineLoop.Reset): start afresh.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void TickAll(float dt)
        {
            // onComplete may start new tweens: they join the list and run from the next frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.Tick(dt)) tweens.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TransformTweener(target, tr => tr.localPosition,
                (tr, v) => tr.localPosition = new Vector3(tr.localPosition.x, v.y, tr.localPosition.z),
                new Vector3(0f, endValue, 0f), duration, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TransformTweener(target, tr => tr.position,
                (tr, v) => tr.position = new Vector3(v.x, tr.position.y, tr.position.z),
                new Vector3(endValue, 0f, 0f), duration, snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TransformTweener(target, tr => tr.localScale,
                (tr, v) => tr.localScale = v, endValue, duration, false));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops: the number of runs; -1 runs forever (each run restarts from the start value).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // This stub has no LoopType argument, unlike DOTween, whose SetLoops can also run Yoyo
            // or Incremental loops.
            t.loops = loops;
            return t;
        }
    }
}
