// Stand-in for Unity's legacy Animation, AnimationClip and AnimationState: named clips with a length, whose
// playback time advances with frames (nothing is animated). The default clip is `clip`, else the first of `clips`.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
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
        public IEnumerator GetEnumerator() => States.ToList().GetEnumerator();

        public void AddClip(AnimationClip c, string newName)
        {
            RemoveClip(newName);
            States.Add(new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
        }
        public void RemoveClip(string name) => States.RemoveAll(s => s.name == name);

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
