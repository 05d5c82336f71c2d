// Stand-in for DOTween: tweens really move their target over the engine stand-in's frames, with eases,
// loops (Restart, Yoyo), delays, Pause/Play, IsPlaying and onComplete, DOKill. A tween starts playing when made,
// takes its start value when its delay is over, and is killed when complete or when its target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>
    /// Only five eases exist here, and Evaluate gives Unset, OutQuad and any unlisted value the
    /// OutQuad curve; DOTween itself offers many more eases.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutCubic }
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween also has WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, killed;
        internal Object target;

        public bool IsPlaying() => playing && !killed;
        public void Pause() => playing = false;
        public void Play() => playing = !killed;
        public void Kill() => killed = true;
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.active.Add(this);
        }

        internal void Update(float dt)
        {
            if (killed || !playing) return;
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0f) return;
            if (apply == null) apply = begin();
            bool done = loops > 0 && t >= duration * loops;
            int loop = loops > 0 ? loops - 1 : 0;
            float p = 1f;
            if (!done && duration > 0f)
            {
                loop = (int)(t / duration);
                p = t / duration - loop;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            apply(DOTween.Evaluate(ease, p));
            if (done)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> active = new List<Tweener>();

        static DOTween()
        {
            UnityStandIn.Engine.Frame += () =>
            {
                foreach (Tweener t in active.ToArray()) UnityStandIn.Engine.Guard(() => t.Update(Time.deltaTime));
                active.RemoveAll(t => t.killed);
            };
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - (float)Math.Pow(-2f * p + 2f, 3) / 2f;
                default: return 1f - (1f - p) * (1f - p);
            }
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new Tweener(null, duration, () =>
            {
                Vector2 from = getter();
                return p => setter(Vector2.Lerp(from, endValue, p));
            }) { target = Keep };

        /// <summary>A never-destroyed target for tweens of plain values.</summary>
        static readonly Object Keep = new Object();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, LoopType.Restart);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the target's tweens where they stand.</summary>
        public static void DOKill(this Component target)
        {
            // This stub only kills; DOTween's DOKill also takes a complete flag and returns how
            // many tweens it killed.
            foreach (Tweener t in DOTween.active)
            {
                if (t.target == target) t.Kill();
            }
        }

        static Tweener Vector(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) =>
            new Tweener(t, duration, () =>
            {
                Vector3 from = get(), to = end(from);
                return p => set(Vector3.LerpUnclamped(from, to, p));
            });

        public static Tweener DOScale(this Transform t, float endValue, float duration) => DOScale(t, Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = v, _ => endValue);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = v, f => new Vector3(endValue, f.y, f.z));

        /// <summary>
        /// Every move tween here ignores snapping, while DOTween rounds the values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.position, v => t.position = v, _ => endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.position, v => t.position = v, f => new Vector3(f.x, endValue, f.z));
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.position, v => t.position = v, f => new Vector3(f.x, f.y, endValue));

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.localPosition, v => t.localPosition = v, _ => endValue);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(endValue, f.y, f.z));
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, endValue, f.z));
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, f.y, endValue));

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, endValue, duration, mode, () => t.rotation, q => t.rotation = q);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, endValue, duration, mode, () => t.localRotation, q => t.localRotation = q);

        static Tweener Rotate(Transform t, Vector3 endValue, float duration, RotateMode mode, Func<Quaternion> get, Action<Quaternion> set) =>
            new Tweener(t, duration, () =>
            {
                Quaternion from = get();
                if (mode == RotateMode.Fast)
                {
                    Quaternion to = Quaternion.Euler(endValue);
                    return p => set(Quaternion.SlerpUnclamped(from, to, p));
                }
                Vector3 start = from.eulerAngles;
                if (mode == RotateMode.LocalAxisAdd) return p => set(from * Quaternion.Euler(endValue * p));
                return p => set(Quaternion.Euler(Vector3.LerpUnclamped(start, endValue, p)));
            });

        /// <summary>Shakes around the start position, vibrato times a second, and ends where it started.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            new Tweener(t, duration, () =>
            {
                Vector3 from = t.localPosition;
                return p =>
                {
                    if (p >= 1f || p <= 0f)
                    {
                        t.localPosition = from;
                        return;
                    }
                    // A new random offset in any direction is drawn every frame, so vibrato and
                    // randomness are ignored here, unlike DOTween, where they set how often the
                    // shake changes and how far its direction may wander.
                    Vector3 offset = UnityEngine.Random.insideUnitSphere * strength * (fadeOut ? 1f - p : 1f);
                    if (snapping) offset = new Vector3((float)Math.Round(offset.x), (float)Math.Round(offset.y), (float)Math.Round(offset.z));
                    t.localPosition = from + offset;
                };
            }) { ease = Ease.Linear };

        static Tweener Colour(Graphic g, float duration, Func<Color, Color> end) =>
            new Tweener(g, duration, () =>
            {
                Color from = g.color, to = end(from);
                return p => g.color = Color.Lerp(from, to, p);
            });

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Colour(g, duration, c => new Color(c.r, c.g, c.b, endValue));

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => Colour(g, duration, _ => endValue);

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            new Tweener(image, duration, () =>
            {
                float from = image.fillAmount;
                return p => image.fillAmount = Mathf.LerpUnclamped(from, endValue, p);
            });
    }
}
