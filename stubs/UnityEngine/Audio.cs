// Stand-in of the game engine (Unity): AudioClip (a length, no samples) and AudioSource, which plays a clip
// for its length (faster with pitch) or loops it. Nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Length in seconds: samples over frequency.</summary>
        public float length { get { return frequency <= 0 ? 0f : (float)samples / frequency; } }

        /// <summary>A clip of lengthSamples samples (per channel) at frequency Hz, as the engine's AudioClip.Create;
        /// e.g. Create("hurt", 44100, 1, 44100, false) lasts one second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            var c = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
            c.name = name;
            return c;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_clip;
        bool m_bPlaying;
        float m_fTime, m_fVolume = 1f;
        List<float> m_oneShots = new List<float>();
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        /// <summary>The clip to play; giving another one stops the one playing.</summary>
        public AudioClip clip { get { return m_clip; } set { if (value != m_clip) { m_bPlaying = false; m_fTime = 0f; } m_clip = value; } }
        public float volume { get { return m_fVolume; } set { m_fVolume = Mathf.Clamp01(value); } }
        /// <summary>Playback position in the clip, in seconds.</summary>
        public float time { get { return m_fTime; } set { m_fTime = m_clip == null ? 0f : Mathf.Clamp(value, 0f, m_clip.length); } }
        /// <summary>True while the clip (or a one-shot) has not run out.</summary>
        public bool isPlaying { get { return m_bPlaying || m_oneShots.Count > 0; } }

        public void Play()
        {
            if (m_clip == null) return;
            m_fTime = 0f;
            m_bPlaying = isActiveAndEnabled && m_clip.length > 0f;
        }
        public void Stop() { m_bPlaying = false; m_fTime = 0f; m_oneShots.Clear(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null && clip.length > 0f && isActiveAndEnabled) m_oneShots.Add(clip.length); }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        internal override void EngineUpdate(float dt)
        {
            if (!enabled) return;
            float step = dt * Math.Abs(pitch);
            for (int i = m_oneShots.Count - 1; i >= 0; i--) if ((m_oneShots[i] -= step) <= 0f) m_oneShots.RemoveAt(i);
            if (!m_bPlaying) return;
            if (m_clip == null) { m_bPlaying = false; return; }
            m_fTime += step;
            if (m_fTime < m_clip.length) return;
            if (loop) m_fTime %= m_clip.length;
            else { m_bPlaying = false; m_fTime = 0f; }
        }
    }
}
