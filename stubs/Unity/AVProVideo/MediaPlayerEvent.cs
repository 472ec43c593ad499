// Stand-in for AVPro Video's RenderHeads.Media.AVProVideo.MediaPlayerEvent and ErrorCode (the plug-in is not available here).
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>The player's event: listeners get the player, the event type and an error code.</summary>
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Error,
        }
    }

    public enum ErrorCode
    {
        None,
        LoadFailed,
    }
}
