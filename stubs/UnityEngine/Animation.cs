// Stand-in for Unity's legacy Animation, AnimationClip and AnimationState: named clips with a length, whose
// playback time advances with frames (nothing is animated). The default clip is `clip`, else the first of `clips`.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
        public bool legacy = true;

        // View value: "name" or "name:seconds".
        static AnimationClip Parse(string s)
        {
            string[] p = s.Split(':');
            return new AnimationClip { name = p[0], length = p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 1f };
        }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip.length;
        public float normalizedTime { get => length > 0 ? time / length : 1f; set => time = value * length; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip[] clips = new AnimationClip[0];
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        List<AnimationState> states;

        List<AnimationState> States
        {
            get
            {
                if (states != null) return states;
                states = new List<AnimationState>();
                if (clip == null) clip = clips.FirstOrDefault();
                foreach (AnimationClip c in clips.Concat(new[] { clip }).Where(c => c != null).Distinct()) AddClip(c, c.name);
                return states;
            }
        }

        public AnimationState this[string name] => States.FirstOrDefault(s => s.name == name);
        public int GetClipCount() => States.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public IEnumerator GetEnumerator() => States.ToList().GetEnumerator();

        public void AddClip(AnimationClip c, string newName)
        {
            RemoveClip(newName);
            States.Add(new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
        }
        public void RemoveClip(string name) => States.RemoveAll(s => s.name == name);

        public bool isPlaying => States.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => States.Count > 0 && clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in States) s.enabled = false;
            state.enabled = true;
            state.time = 0f;
            return true;
        }
        public void Stop() { foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }

        internal override void OnEngineAwake() { if (playAutomatically) Play(); }

        internal override void EngineUpdate(float deltaTime)
        {
            foreach (AnimationState s in States.Where(s => s.enabled))
            {
                s.time += deltaTime * s.speed;
                if (s.time < s.length) continue;
                if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time = s.length > 0 ? s.time % s.length : 0f;
                else if (s.wrapMode != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
            }
        }
    }
}
