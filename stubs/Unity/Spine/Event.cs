// Stand-in for the Spine runtime's Spine.Event and EventData (the plug-in is not available here).
namespace Spine
{
    /// <summary>An event keyed in an animation. Only the art defines these, so the stand-in never raises one.</summary>
    public class Event
    {
        public EventData Data { get; }
    }

    public class EventData
    {
        public string Name { get; }
    }
}
