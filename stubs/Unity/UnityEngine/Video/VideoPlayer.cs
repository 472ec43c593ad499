// Stand-in for Unity's UnityEngine.Video (VideoPlayer, VideoClip and their enums) (state only, nothing is shown).
using System;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
    public enum VideoTimeSource { AudioDSPTimeSource, GameTimeSource }
    public enum VideoTimeReference { Freerun, InternalTime, ExternalTime }
    public enum Video3DLayout { No3D, SideBySide3D, OverUnder3D }

    public sealed class VideoClip : Object
    {
        /// <summary>
        /// These are settable here, unlike Unity's VideoClip, where length and frameRate are
        /// read-only and come from the imported video.
        /// </summary>
        public double length { get; set; } = VideoPlayer.StandInLength;
        public ulong frameCount => (ulong)(length * frameRate);
        public double frameRate { get; set; } = 30;
        public uint width { get; set; } = 1920;
        public uint height { get; set; } = 1080;
        public string originalPath { get; set; } = "";
        public ushort audioTrackCount => 1;
    }

    /// <summary>
    /// Every video stands for a fixed 5 seconds. Prepare() makes it prepared one frame later
    /// (prepareCompleted); Play() prepares first if needed, then plays: `started` on the first playing
    /// frame, `loopPointReached` when 5 s of game time have played (a non-looping video then stops; a
    /// looping one starts over). Disabling the player stops it. Only runs while active and enabled.
    /// </summary>
    public sealed class VideoPlayer : Behaviour
    {
        internal const double StandInLength = 5.0;

        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event EventHandler seekCompleted;
        /// <summary>
        /// In this stub frameDropped, errorReceived, frameReady and clockResyncOccurred are never
        /// raised, even with sendFrameReadyEvents set; Unity raises them during playback.
        /// </summary>
        public event EventHandler frameDropped;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;
        public event TimeEventHandler clockResyncOccurred;

        private bool m_Preparing;
        private int m_PrepareFrame;
        private bool m_Prepared;
        private bool m_Playing;
        private bool m_Paused;
        private bool m_PlayRequested;
        private bool m_StartedPending;
        private double m_Time;
        private string m_Url = "";
        private VideoClip m_Clip;

        public string url
        {
            get => m_Url;
            set { if (m_Url != value) { m_Url = value ?? ""; Unprepare(); } }
        }

        public VideoClip clip
        {
            get => m_Clip;
            set { if (!ReferenceEquals(m_Clip, value)) { m_Clip = value; Unprepare(); } }
        }

        public VideoSource source { get; set; } = VideoSource.VideoClip;
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.RenderTexture;
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitHorizontally;
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public VideoTimeSource timeSource { get; set; } = VideoTimeSource.GameTimeSource;
        public VideoTimeReference timeReference { get; set; }
        public bool sendFrameReadyEvents { get; set; }
        public bool isPrepared => m_Prepared;
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        /// <summary>
        /// These are always true in this stub; in Unity they depend on the source being played.
        /// </summary>
        public bool canSetTime => true;
        public bool canSetSkipOnDrop => true;
        public bool canStep => true;
        public bool canSetPlaybackSpeed => true;
        public bool canSetTimeSource => true;
        public ushort audioTrackCount => 1;
        public ushort controlledAudioTrackCount { get; set; } = 1;
        public Texture texture => targetTexture;
        /// <summary>
        /// Fixed in this stub; Unity gives the source video's own size and frame rate.
        /// </summary>
        public uint width => 1920;
        public uint height => 1080;
        public double length => m_Clip != null ? m_Clip.length : StandInLength;
        public double frameRate => 30;
        public ulong frameCount => (ulong)(length * frameRate);
        public double clockTime => m_Time;

        public double time
        {
            get => m_Time;
            // In this stub seekCompleted is raised at once inside the setter; in Unity the seek
            // finishes later and the event follows it.
            set { m_Time = Math.Max(0, Math.Min(value, length)); seekCompleted?.Invoke(this); }
        }

        public long frame
        {
            get => (long)(m_Time * frameRate);
            set => time = value / frameRate;
        }

        public void Prepare()
        {
            if (m_Prepared || m_Preparing) return;
            m_Preparing = true;
            m_PrepareFrame = Time.s_FrameCount;
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Cannot Play a disabled VideoPlayer.");
                return;
            }
            m_Paused = false;
            if (!m_Prepared)
            {
                m_PlayRequested = true;
                Prepare();
                return;
            }
            if (!m_Playing)
            {
                m_Playing = true;
                m_StartedPending = true;
            }
        }

        public void Pause()
        {
            if (!m_Prepared) Prepare();
            if (m_Playing) m_Paused = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_PlayRequested = false;
            m_StartedPending = false;
            m_Time = 0;
            m_Prepared = false;
            m_Preparing = false;
        }

        public void StepForward() => m_Time = Math.Min(length, m_Time + 1.0 / frameRate);
        /// <summary>
        /// These audio calls store nothing here, and the getters give fixed values (volume 1, not
        /// muted, no AudioSource); Unity keeps each track's settings.
        /// </summary>
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
        public float GetDirectAudioVolume(ushort trackIndex) => 1f;
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
        public bool GetDirectAudioMute(ushort trackIndex) => false;
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        public AudioSource GetTargetAudioSource(ushort trackIndex) => null;
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }

        private void Unprepare()
        {
            bool wasPlaying = m_Playing || m_PlayRequested;
            m_Prepared = false;
            m_Playing = false;
            m_Paused = false;
            m_Time = 0;
            if (wasPlaying) { m_PlayRequested = true; m_Preparing = true; m_PrepareFrame = Time.s_FrameCount; }
        }

        private void OnEnable()
        {
            if (playOnAwake && (!string.IsNullOrEmpty(m_Url) || m_Clip != null)) Play();
        }

        private void OnDisable() => Stop();

        private void Update()
        {
            if (m_Preparing && Time.s_FrameCount > m_PrepareFrame)
            {
                m_Preparing = false;
                m_Prepared = true;
                Raise(prepareCompleted);
                if (m_PlayRequested && !m_Destroyed)
                {
                    m_PlayRequested = false;
                    if (!m_Playing) { m_Playing = true; m_StartedPending = true; }
                }
                return;
            }
            if (!m_Playing || m_Paused) return;
            if (m_StartedPending)
            {
                m_StartedPending = false;
                Raise(started);
                return;
            }
            m_Time += Time.deltaTime * playbackSpeed;
            if (m_Time >= length)
            {
                if (isLooping) m_Time -= length;
                else { m_Playing = false; m_Time = length; }
                Raise(loopPointReached);
            }
        }

        private void Raise(EventHandler h)
        {
            if (h == null) return;
            foreach (EventHandler a in h.GetInvocationList())
            {
                try { a(this); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }
    }
}
