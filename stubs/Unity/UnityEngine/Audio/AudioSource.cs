// Stand-in for Unity's UnityEngine.AudioSource and AudioListener (play state only, nothing is heard).
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    /// <summary>
    /// isPlaying after Play() until Stop(), or until the clip's length has run (game time × |pitch|) when
    /// not looping. playOnAwake (default true) plays the clip when the source becomes enabled; disabling
    /// stops it. PlayOneShot counts as playing for the clip's length.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;
        private double m_OneShotUntil = -1;
        private double m_StartAt = -1;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public bool spatialize { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isVirtual => false;

        public bool isPlaying => (m_Playing && !m_Paused) || Time.s_Time < m_OneShotUntil;

        public float time
        {
            get => m_Time;
            set => m_Time = Math.Max(0f, value);
        }

        public int timeSamples
        {
            get => m_Clip != null ? (int)(m_Time * m_Clip.frequency) : 0;
            set => m_Time = m_Clip != null ? value / (float)m_Clip.frequency : 0f;
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
            m_StartAt = -1;
        }

        public void Play(ulong delay) => PlayDelayed(delay / 44100f);

        public void PlayDelayed(float delay)
        {
            Play();
            if (m_Playing && delay > 0f) m_StartAt = Time.s_Time + delay;
        }

        /// <summary>
        /// Plays at once here, ignoring the given time, unlike Unity, which starts at that
        /// AudioSettings.dspTime; the next two setters do nothing, while Unity moves the scheduled
        /// start or end.
        /// </summary>
        public void PlayScheduled(double time) => Play();
        public void SetScheduledStartTime(double time) { }
        public void SetScheduledEndTime(double time) { }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShotUntil = -1;
        }

        public void Stop(bool stopOneShots)
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            if (stopOneShots) m_OneShotUntil = -1;
        }

        public void Pause() { if (m_Playing) m_Paused = true; }
        public void UnPause() => m_Paused = false;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            double end = Time.s_Time + clip.length / Math.Max(0.01f, Math.Abs(pitch));
            if (end > m_OneShotUntil) m_OneShotUntil = end;
        }

        /// <summary>
        /// Both overloads do nothing here, unlike Unity, which makes a temporary object with an
        /// AudioSource that plays the clip at the position and then destroys itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        /// <summary>
        /// These fill the array with zeros here, while Unity copies in the source's current samples
        /// or spectrum.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);

        private void OnEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        private void OnDisable()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotUntil = -1;
        }

        private void Update()
        {
            if (!m_Playing || m_Paused) return;
            if (m_StartAt >= 0)
            {
                if (Time.s_Time < m_StartAt) return;
                m_StartAt = -1;
            }
            m_Time += Time.deltaTime * Math.Abs(pitch);
            float len = m_Clip != null ? m_Clip.length : 0f;
            if (len <= 0f) return;
            if (m_Time >= len)
            {
                if (loop) m_Time %= len;
                else { m_Playing = false; m_Time = 0f; }
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public static void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> m_Params = new System.Collections.Generic.Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>
        /// Any name is accepted and stored here, unlike Unity, which returns false for a name that
        /// is not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        public bool ClearFloat(string name) => m_Params.Remove(name);
        /// <summary>
        /// Always empty or null here, while Unity returns the mixer's groups matching the path and
        /// its snapshot of that name.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new AudioMixerGroup[0];
        public AudioMixerSnapshot FindSnapshot(string name) => null;
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        public void TransitionTo(float timeToReach) { }
    }
}
