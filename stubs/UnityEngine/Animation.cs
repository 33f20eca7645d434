// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationBlendMode { Blend, Additive }

    /// <summary>Legacy animation: states advance by scaled Time.deltaTime and send their clip's events; nothing is posed.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        // No instance Reset/Pause/Resume/Sample(string, float, float): the game declares those as extensions.
        [SerializeField] AnimationClip _clip;
        [SerializeField] List<AnimationState> _states = new List<AnimationState>();

        public AnimationClip clip
        {
            get { return _clip; }
            set { _clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }

        public AnimationState this[string name]
        {
            get { foreach (var s in _states) if (s.name == name) return s; return null; }
        }

        public bool isPlaying { get { foreach (var s in _states) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            _states.RemoveAll(s => s.name == newName);
            _states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
        }

        public bool Play()
        {
            if (_clip == null) return false;
            if (this[_clip.name] == null) AddClip(_clip, _clip.name);
            return Play(_clip.name);
        }

        /// <summary>Plays the state from where it is; other states of its layer stop (and rewind).</summary>
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in _states) if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0f; }
            s.enabled = true;
            s.weight = 1f;
            return true;
        }

        public void Stop() { foreach (var s in _states) { s.enabled = false; s.time = 0f; } }
        /// <summary>
        /// Does nothing here, unlike Unity, which poses the object from the current states at once.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }

        internal void Advance(float dt)
        {
            foreach (var s in _states.ToArray()) if (s.enabled) Step(s, dt * s.speed);
        }

        void Step(AnimationState s, float d)
        {
            float from = s.time, to = from + d, len = s.length;
            if (d <= 0f) { s.time = to; return; }
            // PingPong is run like Loop here, jumping back to 0 at the end of each pass, unlike
            // Unity, which plays every second pass backwards.
            bool loop = (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) && len > 0f;
            while (loop && to > len)
            {
                Fire(s, from, len);
                if (!s.enabled) return;
                from = 0f; to -= len; s.time = 0f;
            }
            Fire(s, from, Math.Min(to, len));
            if (!s.enabled) return;
            if (!loop && to >= len && s.wrapMode != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
            else s.time = to;
        }

        // Events in (from, to], and those at 0 when starting from 0.
        void Fire(AnimationState s, float from, float to)
        {
            if (s.clip == null) return;
            foreach (var e in s.clip.events)
            {
                if (!(e.time > from || (from == 0f && e.time == 0f)) || e.time > to) continue;
                if (gameObject.Deliver(e.functionName, null, e) == 0 && e.messageOptions == SendMessageOptions.RequireReceiver)
                    Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
                if (!s.enabled || destroyed) return;
            }
        }
    }

    [Serializable]
    public class AnimationState
    {
        [field: SerializeField] public string name { get; set; }
        [field: SerializeField] public AnimationClip clip { get; internal set; }
        [field: SerializeField] public bool enabled { get; set; }
        [field: SerializeField] public float weight { get; set; }
        [field: SerializeField] public float time { get; set; }
        [field: SerializeField] public float speed { get; set; } = 1f;
        [field: SerializeField] public WrapMode wrapMode { get; set; }
        [field: SerializeField] public int layer { get; set; }
        [field: SerializeField] public AnimationBlendMode blendMode { get; set; }

        internal AnimationState() { }

        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
        public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }
    }

    public class AnimationClip : Object
    {
        List<AnimationEvent> _events = new List<AnimationEvent>();

        /// <summary>Stand-in: settable (Unity's comes from the clip's curves).</summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set { _events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); _events.Sort((p, q) => p.time.CompareTo(q.time)); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int i = _events.Count;
            while (i > 0 && _events[i - 1].time > evt.time) i--;
            _events.Insert(i, evt);
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public float time;
        public SendMessageOptions messageOptions;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Both do nothing here, unlike Unity, where Play starts emitting and Clear removes the
        /// live particles.
        /// </summary>
        public void Play() { }
        public void Clear() { }
    }

    public class AudioClip : Object { }

    /// <summary>Keeps what it was asked: mute, loop.</summary>
    public class AudioSource : Behaviour
    {
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool loop { get; set; }

        /// <summary>
        /// Neither plays any sound here, unlike Unity, which plays the clip through this source.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
