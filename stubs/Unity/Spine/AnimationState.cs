// Stand-in for the Spine runtime's Spine.AnimationState, TrackEntry and Animation (the plug-in is not available here).
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// Plays named animations on tracks. There is no skeleton art here, so every animation stands for
    /// <see cref="Animation.StandInDuration"/> seconds: a non-looping one raises Complete once after that time,
    /// a looping one each time it wraps. Events that only the art defines are never raised.
    /// Time is advanced by the component that owns the state (SkeletonGraphic / SkeletonAnimation Update).
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;

        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry(new Animation(animationName), loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Poses the skeleton with the current animations (no art here: nothing to pose).</summary>
        public void Apply(Skeleton skeleton)
        {
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                entry.trackTime += delta;
                float length = entry.Animation.Duration;
                if (entry.Loop)
                {
                    while (entry.trackTime >= entry.nextComplete && tracks[i] == entry)
                    {
                        entry.nextComplete += length;
                        RaiseComplete(entry);
                    }
                }
                else if (!entry.completed && entry.trackTime >= length)
                {
                    entry.completed = true;
                    RaiseComplete(entry);
                }
            }
        }

        void RaiseComplete(TrackEntry entry)
        {
            Complete?.Invoke(entry);
        }
    }

    public class TrackEntry
    {
        internal float trackTime;
        internal float nextComplete;
        internal bool completed;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
            nextComplete = animation.Duration;
        }

        public Animation Animation { get; }

        internal bool Loop { get; }
    }

    public class Animation
    {
        /// <summary>The time every animation stands for, as there is no art to read the real length from.</summary>
        internal const float StandInDuration = 1f;

        internal Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }

        internal float Duration => StandInDuration;
    }
}
