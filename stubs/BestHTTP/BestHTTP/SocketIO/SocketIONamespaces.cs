// Replaces BestHTTP (v2)'s BestHTTP.SocketIO and BestHTTP.SocketIO.Events namespaces, which the game only imports.
namespace BestHTTP.SocketIO
{
    /// <summary>Empty: present only so that `using BestHTTP.SocketIO;` resolves.</summary>
    internal static class SocketIONamespace
    {
    }
}

namespace BestHTTP.SocketIO.Events
{
    /// <summary>Empty: present only so that `using BestHTTP.SocketIO.Events;` resolves.</summary>
    internal static class SocketIOEventsNamespace
    {
    }
}
