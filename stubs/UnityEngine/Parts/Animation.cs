// Stand-in for the Unity engine's Animation and audio components (no poses, no sound): they keep their play state.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Animation states advance on engine ticks and stop at their length; audio sources only track
    /// play and pause flags.
    /// </summary>
    public class AnimationState {
        public string name;
        public float time, speed = 1, length = 1;
        public bool enabled;
    }

    public class Animation : Behaviour {
        static readonly List<Animation> _playing = new List<Animation>();
        readonly List<AnimationState> _states = new List<AnimationState>();

        static Animation() {
            Engine.Ticking += Tick;
            Engine.Resetting += _playing.Clear;
        }

        public AnimationState this[string name] {
            get {
                // An unknown name creates a state here, where Unity returns null.
                AnimationState state = _states.Find(s => s.name == name);
                if (state == null) {
                    state = new AnimationState { name = name };
                    _states.Add(state);
                }
                return state;
            }
        }

        public bool isPlaying => _states.Exists(s => s.enabled);

        public bool Play() {
            return Play(_states.Count > 0 ? _states[0].name : "Take 001");
        }

        public bool Play(string name) {
            Stop();
            this[name].enabled = true;
            if (!_playing.Contains(this)) _playing.Add(this);
            return true;
        }

        public void Stop() {
            foreach (AnimationState state in _states) {
                state.enabled = false;
                state.time = 0;
            }
        }

        public void Sample() { }

        static void Tick(float deltaTime) {
            foreach (Animation animation in _playing.ToArray()) {
                if (animation == null || !animation.isActiveAndEnabled) continue;
                foreach (AnimationState state in animation._states) {
                    if (!state.enabled) continue;
                    state.time += deltaTime * state.speed;
                    if (state.time >= state.length) {
                        state.time = state.length;
                        state.enabled = false;
                    }
                }
            }
            _playing.RemoveAll(a => a == null || !a.isPlaying);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        bool _paused;

        public bool isPlaying { get; private set; }

        public void Play() {
            // Playback never ends on its own here, unlike Unity, which stops a non-looping clip at
            // its end.
            isPlaying = clip != null;
            _paused = false;
        }

        public void Pause() {
            _paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause() {
            isPlaying |= _paused;
            _paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }
}
