// Stand-in for DOTween (DG.Tweening): tweens move their target over their duration on the engine's
// frames, from the value it has when they start to their end value, then call onComplete. A hidden
// "[DOTween]" object updates them, as DOTween's own component does. A tween whose target is destroyed is
// dropped. SetUpdate changes nothing: there is no time scale here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// This stub has only four ease curves, where DOTween has many. Unset and any other ease fall
    /// to the OutQuad curve, which is also DOTween's default.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, OutBack }
    /// <summary>
    /// Restart is the only loop type here, where DOTween also has others, so SetLoops never looks
    /// at its loop type.
    /// </summary>
    public enum LoopType { Restart }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, completedLoops;
        internal bool started;
        internal bool Done { get { return loops >= 0 && completedLoops >= loops; } }

        internal abstract void Begin();
        internal abstract void Apply(float elapsedTime);

        /// <summary>Moves on by dt; returns the time left over once it has ended.</summary>
        internal float Advance(float dt)
        {
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            bool ended = elapsed >= duration - 1e-5f;
            Apply(ended ? duration : elapsed);
            if (!ended) return 0;
            float left = Math.Max(0, elapsed - duration);
            completedLoops++;
            if (loops < 0 || completedLoops < loops) { elapsed = 0; Restart(); return 0; }
            onComplete?.Invoke();
            return left;
        }

        internal virtual void Restart() { }

        internal float Eased(float t)
        {
            float p = duration <= 0 ? 1 : t / duration;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack: p -= 1; return p * p * (2.70158f * p + 1.70158f) + 1;
                default: return -p * (p - 2);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.Add(this);
        }

        internal override void Begin() { apply = setup(); }
        internal override void Apply(float elapsedTime) { apply(Eased(elapsedTime)); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();

        internal Sequence() { ease = Ease.Linear; DOTween.Add(this); }

        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            steps.Add(t);
            duration += t.duration;
            return this;
        }

        internal override void Begin() { }

        /// <summary>
        /// A Sequence's own ease is never applied: each step gets the raw elapsed time. So SetEase
        /// on a Sequence changes nothing in this stub, unlike DOTween, which eases the whole
        /// sequence timeline.
        /// </summary>
        internal override void Apply(float elapsedTime)
        {
            float start = 0;
            foreach (Tween step in steps)
            {
                if (elapsedTime > start && !step.Done) step.Advance(Math.Min(elapsedTime - start, step.duration) - step.elapsed);
                start += step.duration;
            }
        }

        internal override void Restart()
        {
            foreach (Tween step in steps) { step.elapsed = 0; step.completedLoops = 0; step.started = false; }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static GameObject updater;

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                updater.AddComponent<DOTweenComponent>();
            }
            running.Add(t);
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!ReferenceEquals(t.target, null) && t.target == null) { running.Remove(t); continue; }
                t.Advance(dt);
                if (t.Done) running.Remove(t);
            }
        }
    }

    /// <summary>
    /// The updater is made as a plain object. It is not marked to survive scene loads, as DOTween's
    /// own component is.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { return t; }
        /// <summary>A tween is dropped when it ends either way: nothing here can rewind or replay it.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = get(), to = end(from);
                return p => set(Vector3.LerpUnclamped(from, to, p));
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.position, v => t.position = v, v => endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = v, v => endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = v, v => new Vector3(endValue, v.y, v.z), duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return To(t, () => t.localPosition, v => t.localPosition = v, v => new Vector3(v.x, endValue, v.z), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localScale, v => t.localScale = v, v => endValue, duration);
        }

        public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, v => endValue, duration);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                Color from = g.color;
                return p => g.color = Color.LerpUnclamped(from, endValue, p);
            });
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                float from = g.color.a;
                return p => g.color = new Color(g.color.r, g.color.g, g.color.b, from + (endValue - from) * p);
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                float from = g.alpha;
                return p => g.alpha = from + (endValue - from) * p;
            });
        }
    }
}
