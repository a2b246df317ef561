// Stand-in for Unity's ParticleSystem: no particles, only the play state and its clock.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        bool playing;

        public float time { get; set; }

        public void Play() => Play(true);
        public void Play(bool withChildren) { ForEach(withChildren, p => { if (!p.playing) p.time = 0f; p.playing = true; }); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { ForEach(withChildren, p => p.playing = false); }

        void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) action(p);
        }

        internal override void OnEngineAwake() { if (playOnAwake) Play(false); }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!playing) return;
            time += deltaTime;
            if (time < duration) return;
            if (loop) time %= duration; else playing = false;
        }
    }
}
