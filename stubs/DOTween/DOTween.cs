// A small working replacement for DOTween (namespace DG.Tweening), written for the scripts in src/:
// tweens of positions, scales and alphas over game time, with delays, eases, loops and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        /// <summary>
        /// Here Init takes no settings and returns nothing, unlike DOTween.Init, which accepts
        /// recycling, safe-mode and logging options and returns an object for further settings.
        /// </summary>
        public static void Init()
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<Runner>();
                Object.DontDestroyOnLoad(runner);
            }
        }

        // Stops every tween without its OnComplete.
        public static void KillAll()
        {
            // Unlike DOTween.KillAll, this takes no complete flag and returns no count of the
            // tweens it killed.
            foreach (var t in tweens)
                t.active = false;
            tweens.Clear();
        }

        internal static void Kill(object target)
        {
            foreach (var t in tweens)
                if (t.target == target)
                    t.active = false;
        }

        internal static Tween To(object target, float duration, Func<Action<float>> begin)
        {
            Init();
            var t = new Tween { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        // Advances the tweens once a frame by the scaled deltaTime; it survives scene loads.
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToArray())
                    if (t.active)
                        t.Advance(Time.deltaTime);
                tweens.RemoveAll(t => !t.active);
            }

            void OnDisable() => KillAll();
        }
    }

    public class Tween
    {
        internal object target;
        internal bool active = true;
        internal float duration;
        internal Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        int loops = 1, step;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        Action onStart, onUpdate, onStepComplete, onComplete;

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween OnStart(Action action) { onStart = action; return this; }
        public Tween OnUpdate(Action action) { onUpdate = action; return this; }
        public Tween OnStepComplete(Action action) { onStepComplete = action; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        internal void Advance(float dt)
        {
            // A tween of a destroyed object stops, as in DOTween's safe mode.
            if (target is Object o && o == null)
            {
                active = false;
                return;
            }
            delay -= dt;
            if (delay > 0)
                return;
            try
            {
                if (apply == null)
                {
                    // The start value is taken when the delay ends.
                    apply = begin();
                    onStart?.Invoke();
                    dt = -delay;
                }
                elapsed += dt;
                bool stepDone = elapsed >= duration;
                float p = stepDone || duration <= 0 ? 1 : elapsed / duration;
                apply(Evaluate(loopType == LoopType.Yoyo && step % 2 == 1 ? 1 - p : p));
                onUpdate?.Invoke();
                if (!stepDone || !active)
                    return;
                step++;
                elapsed -= duration;
                onStepComplete?.Invoke();
                if (active && loops >= 0 && step >= loops)
                {
                    active = false;
                    onComplete?.Invoke();
                }
            }
            catch (Exception e)
            {
                Host.LogException(e);
            }
        }

        float Evaluate(float p)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2 - p);
                case Ease.InBack: return p * p * ((s + 1) * p - s);
                case Ease.OutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
                default: return p;
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The shortcuts here have no snapping argument and return a plain Tween, while DOTween's
        /// DOMoveY takes an optional snapping flag and its shortcuts return typed tweeners.
        /// </summary>
        public static Tween DOMoveY(this Transform t, float endValue, float duration) => DOTween.To(t, duration, () =>
        {
            float from = t.position.y;
            return k => t.position = new Vector3(t.position.x, from + (endValue - from) * k, t.position.z);
        });

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration) => DOTween.To(t, duration, () =>
        {
            Vector3 from = t.localScale;
            return k => t.localScale = from + (endValue - from) * k;
        });

        public static Tween DOFade(this CanvasGroup g, float endValue, float duration) => DOTween.To(g, duration, () =>
        {
            float from = g.alpha;
            return k => g.alpha = from + (endValue - from) * k;
        });

        public static Tween DOFade(this SpriteRenderer r, float endValue, float duration) => DOTween.To(r, duration, () =>
        {
            float from = r.color.a;
            return k => r.color = new Color(r.color.r, r.color.g, r.color.b, from + (endValue - from) * k);
        });

        // Stops the target's tweens without their OnComplete.
        public static void DOKill(this Transform t) => DOTween.Kill(t);
    }
}
