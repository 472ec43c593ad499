// Stand-in for AVPro Video's RenderHeads.Media.AVProVideo.MediaPlayer (the plug-in is not available here).
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>
    /// A plain player: Play opens m_VideoPath (relative to the StreamingAssets folder unless rooted) and "plays" it for
    /// <see cref="StandInDuration"/> seconds of game time at m_PlaybackRate. Its Update raises the events:
    /// ReadyToPlay, Started and FirstFrameReady when playback starts, FinishedPlaying at the end (not when looping),
    /// Error (LoadFailed) when the file does not exist.
    /// </summary>
    public class MediaPlayer : MonoBehaviour
    {
        /// <summary>The length every video stands for, as nothing is decoded here.</summary>
        internal const float StandInDuration = 5f;

        public string m_VideoPath;

        public bool m_Loop;

        public float m_PlaybackRate = 1f;

        MediaPlayerEvent events;
        string openedPath;
        bool opened;
        bool pendingError;
        bool pendingReady;
        bool startPending;
        bool playing;
        bool finished;
        float time;

        /// <summary>Plays m_VideoPath, opening it first if another path (or none) is open; a finished video starts again.</summary>
        public void Play()
        {
            if (!opened || openedPath != m_VideoPath)
            {
                Open();
            }
            if (!opened)
            {
                return;
            }
            if (finished)
            {
                finished = false;
                time = 0;
            }
            if (!playing)
            {
                playing = true;
                startPending = true;
            }
        }

        /// <summary>Back to the start; with play, plays from there.</summary>
        public void Rewind(bool play)
        {
            time = 0;
            finished = false;
            if (play)
            {
                Play();
            }
        }

        void Open()
        {
            openedPath = m_VideoPath;
            playing = false;
            finished = false;
            startPending = false;
            time = 0;
            string full = null;
            if (!string.IsNullOrEmpty(m_VideoPath))
            {
                full = Path.IsPathRooted(m_VideoPath) ? m_VideoPath : Path.Combine(Application.streamingAssetsPath, m_VideoPath);
            }
            opened = full != null && File.Exists(full);
            pendingReady = opened;
            pendingError = !opened;
            if (!opened)
            {
                Debug.LogWarning("[AVProVideo] Failed to open media " + (full ?? "(no path)"));
            }
        }

        void Update()
        {
            if (pendingError)
            {
                pendingError = false;
                Raise(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                return;
            }
            if (!opened)
            {
                return;
            }
            if (pendingReady)
            {
                pendingReady = false;
                Raise(MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
            }
            if (!playing)
            {
                return;
            }
            if (startPending)
            {
                startPending = false;
                Raise(MediaPlayerEvent.EventType.Started, ErrorCode.None);
                Raise(MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
            }
            if (m_PlaybackRate > 0)
            {
                time += Time.deltaTime * m_PlaybackRate;
            }
            if (time >= StandInDuration - 1e-5f)
            {
                if (m_Loop)
                {
                    while (time >= StandInDuration - 1e-5f)
                    {
                        time -= StandInDuration;
                    }
                    if (time < 0)
                    {
                        time = 0;
                    }
                }
                else
                {
                    time = StandInDuration;
                    playing = false;
                    finished = true;
                    Raise(MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
                }
            }
        }

        void Raise(MediaPlayerEvent.EventType type, ErrorCode code)
        {
            if (events != null)
            {
                events.Invoke(this, type, code);
            }
        }
    }
}
