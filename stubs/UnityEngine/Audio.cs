// Stand-in for Unity's AudioClip and AudioSource: silent clips with a length; playback time advances with frames.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip here lasts one second; in Unity, length is the clip's audio duration.
        /// </summary>
        float seconds = 1f;
        public float length => seconds;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        bool playing;

        public bool isPlaying => playing;

        public void Play() { playing = true; time = 0f; }
        public void Stop() { playing = false; time = 0f; }

        internal override void OnEngineAwake() { if (playOnAwake && clip != null) Play(); }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!playing) return;
            time += deltaTime;
            if (time < clip.length) return;
            if (loop) time %= clip.length; else { playing = false; time = 0f; }
        }
    }
}
