// Replaces Best.HTTP (v3)'s Best.HTTP.Shared.Streams namespace, which the game only imports.
namespace Best.HTTP.Shared.Streams
{
    /// <summary>Empty: present only so that `using Best.HTTP.Shared.Streams;` resolves.</summary>
    internal static class StreamsNamespace
    {
    }
}
