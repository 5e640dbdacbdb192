// Stand-in for the Unity engine's AnimationCurve and Gradient (linear interpolation between keys).
using System;

namespace UnityEngine {
    /// <summary>
    /// Curves and gradients blend linearly between the surrounding keys and hold the end values
    /// outside the key range.
    /// </summary>
    [Serializable]
    public struct Keyframe {
        public float time, value;

        public Keyframe(float time, float value) {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve {
        [SerializeField]
        Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) {
            this.keys = keys;
        }

        public Keyframe[] keys {
            get => (Keyframe[])_keys.Clone();
            set {
                _keys = (Keyframe[])value.Clone();
                Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time) {
            if (_keys.Length == 0) return 0;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Length; i++) {
                Keyframe a = _keys[i - 1], b = _keys[i];
                // Linear between keys; Unity follows the keys' tangents, so only curves built with
                // Linear give the same values.
                if (time < b.time) return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return _keys[_keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    [Serializable]
    public struct GradientColorKey {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey {
        public float alpha, time;

        public GradientAlphaKey(float alpha, float time) {
            this.alpha = alpha;
            this.time = time;
        }
    }

    // Keys are expected in time order.
    [Serializable]
    public class Gradient {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time) {
            Span(colorKeys.Length, i => colorKeys[i].time, time, out int a, out int b, out float f);
            Color c = Color.Lerp(colorKeys[a].color, colorKeys[b].color, f);
            Span(alphaKeys.Length, i => alphaKeys[i].time, time, out a, out b, out f);
            c.a = Mathf.Lerp(alphaKeys[a].alpha, alphaKeys[b].alpha, f);
            return c;
        }

        static void Span(int count, Func<int, float> timeOf, float time, out int a, out int b, out float f) {
            a = 0;
            while (a < count - 1 && timeOf(a + 1) <= time) a++;
            b = Math.Min(a + 1, count - 1);
            f = a == b || time <= timeOf(a) ? 0 : (time - timeOf(a)) / (timeOf(b) - timeOf(a));
        }
    }
}
