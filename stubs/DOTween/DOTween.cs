// Small working replacement for DOTween's tweens: advanced each frame by the stand-in engine, linear ease.
using System.Collections.Generic;
using UnityEngine;
using Func = System.Func<System.Action<float>>;
using Object = UnityEngine.Object;

namespace DG.Tweening {
    public enum LoopType { Restart, Yoyo, Incremental }

    public static class DOTween {
        static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween() {
            Engine.Ticking += Update;
            Engine.Resetting += _tweens.Clear;
        }

        internal static Tweener Add(Tweener tween) {
            _tweens.Add(tween);
            return tween;
        }

        static void Update(float deltaTime) {
            foreach (Tween tween in _tweens.ToArray()) {
                if (!tween.Advance(deltaTime)) _tweens.Remove(tween);
            }
        }
    }

    public abstract class Tween {
        internal Object _target;
        internal float _duration, _delay;
        internal int _loops = 1;
        internal LoopType _loopType;
        // Called when the tween starts (after its delay); captures the start value and returns what applies a position.
        internal Func _start;
        float _elapsed;
        System.Action<float> _apply;

        // Returns false once the tween is over.
        internal bool Advance(float deltaTime) {
            if (_target == null) return false;
            _elapsed += deltaTime;
            float t = _elapsed - _delay;
            if (t < 0) return true;
            _apply ??= _start();
            bool done = _duration <= 0 || _loops >= 0 && t >= _duration * _loops;
            int loop = done ? System.Math.Max(_loops, 1) - 1 : (int)(t / _duration);
            float p = done ? 1 : t / _duration - loop;
            if (_loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            _apply(_loopType == LoopType.Incremental ? loop + p : p);
            return !done;
        }
    }

    public sealed class Tweener : Tween { }

    public static class TweenSettingsExtensions {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween {
            tween._delay = delay;
            return tween;
        }

        // loops -1: forever.
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
            tween._loops = loops;
            tween._loopType = loopType;
            return tween;
        }
    }

    public static class ShortcutExtensions {
        static Tweener To(Object target, float duration, Func start) {
            return DOTween.Add(new Tweener { _target = target, _duration = duration, _start = start });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) {
            return To(target, duration, () => {
                float from = target.anchoredPosition.x;
                return p => target.anchoredPosition = new Vector2(Mathf.LerpUnclamped(from, endValue, p), target.anchoredPosition.y);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return To(target, duration, () => {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
            });
        }

        /// <summary>
        /// randomness and snapping are ignored here; in DOTween randomness limits how far each
        /// shake's direction may vary, and snapping rounds the values to integers.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) {
            return To(target, duration, () => {
                Vector3 from = target.localPosition;
                System.Func<float, Vector3> shake = Shake(duration, strength, vibrato, fadeOut);
                return p => target.localPosition = from + shake(p);
            });
        }

        /// <summary>
        /// randomness is ignored here, whereas DOTween uses it to vary the direction of each shake.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) {
            return To(target, duration, () => {
                Quaternion from = target.localRotation;
                System.Func<float, Vector3> shake = Shake(duration, strength, vibrato, fadeOut);
                return p => target.localRotation = from * Quaternion.Euler(shake(p));
            });
        }

        // Grows by punch and comes back, swinging past the start (by elasticity) once per extra vibration, fading out.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) {
            return To(target, duration, () => {
                Vector3 from = target.localScale;
                int swings = 1 + (int)(vibrato * duration);
                return p => {
                    float s = p >= 1 ? 0 : Mathf.Sin(Mathf.PI * swings * p) * (1 - Mathf.Floor(swings * p) / swings);
                    target.localScale = from + punch * (s < 0 ? s * elasticity : s);
                };
            });
        }

        // Random offsets within strength on each axis, vibrato per second, starting and ending at zero.
        static System.Func<float, Vector3> Shake(float duration, float strength, int vibrato, bool fadeOut) {
            int n = System.Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            for (int i = 1; i < n; i++) {
                float s = fadeOut ? strength * (n - i) / n : strength;
                points[i] = new Vector3(Random.Range(-s, s), Random.Range(-s, s), Random.Range(-s, s));
            }
            return p => {
                float k = Mathf.Clamp01(p) * n;
                int i = System.Math.Min((int)k, n - 1);
                return Vector3.LerpUnclamped(points[i], points[i + 1], k - i);
            };
        }
    }
}
