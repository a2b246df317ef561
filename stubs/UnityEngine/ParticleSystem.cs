// Stand-in for Unity's ParticleSystem: no particles, only the play state and its clock.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        bool playing, paused;

        public float time { get; set; }
        public bool isPlaying => playing && !paused;
        public bool isStopped => !playing;
        public MainModule main => new MainModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren) { ForEach(withChildren, p => { if (!p.playing) p.time = 0f; p.playing = true; p.paused = false; }); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { ForEach(withChildren, p => { p.playing = false; p.paused = false; }); }
        public void Pause(bool withChildren = true) => ForEach(withChildren, p => p.paused = p.playing);
        public void Clear(bool withChildren = true) => ForEach(withChildren, p => p.time = 0f);

        void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) action(p);
        }

        internal override void OnEngineAwake() { if (playOnAwake) Play(false); }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!playing || paused) return;
            time += deltaTime;
            if (time < duration) return;
            if (loop) time %= duration; else playing = false;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) => system = s;
            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
            public bool playOnAwake { get => system.playOnAwake; set => system.playOnAwake = value; }
        }
    }
}
