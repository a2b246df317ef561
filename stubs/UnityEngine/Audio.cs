// Stand-in for Unity's AudioClip and AudioSource: silent clips with a length; playback time advances with frames.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float seconds = 1f;
        AudioClip() { }

        public float length => seconds;
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public int samples => (int)(seconds * frequency);

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, seconds = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }

        // View value: "name" or "name:seconds".
        static AudioClip Parse(string s)
        {
            string[] p = s.Split(':');
            return new AudioClip { name = p[0], seconds = p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 1f };
        }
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
        bool playing, paused;
        readonly List<float> oneShots = new List<float>();

        public bool isPlaying => (playing && !paused) || oneShots.Count > 0;

        public void Play() { if (clip == null) return; playing = true; paused = false; time = 0f; }
        public void Stop() { playing = false; paused = false; time = 0f; oneShots.Clear(); }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShots.Add(c.length); }

        internal override void OnEngineAwake() { if (playOnAwake && clip != null) Play(); }

        internal override void EngineUpdate(float deltaTime)
        {
            float step = deltaTime * pitch;
            for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= step) <= 0f) oneShots.RemoveAt(i);
            if (!playing || paused || clip == null) return;
            time += step;
            if (time < clip.length) return;
            if (loop) time = clip.length > 0 ? time % clip.length : 0f; else { playing = false; time = 0f; }
        }
    }
}
