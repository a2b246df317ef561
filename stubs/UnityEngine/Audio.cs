// Stand-in for Unity's AudioClip and AudioSource: silent clips with a length; playback time advances with frames.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float seconds = 1f;
        AudioClip() { }

        public float length => seconds;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        bool playing;

        public bool isPlaying => playing;

        public void Play() { if (clip == null) return; playing = true; time = 0f; }
        public void Stop() { playing = false; time = 0f; }

        internal override void OnEngineAwake() { if (playOnAwake && clip != null) Play(); }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!playing || clip == null) return;
            time += deltaTime * pitch;
            if (time < clip.length) return;
            if (loop) time = clip.length > 0 ? time % clip.length : 0f; else { playing = false; time = 0f; }
        }
    }
}
