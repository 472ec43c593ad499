// Replaces BestHTTP (v2)'s WebSocketStates enum and the WebSocket event delegates.
using System;

namespace BestHTTP.WebSocket
{
    public enum WebSocketStates : byte
    {
        /// <summary>Created, Open() not called yet.</summary>
        Initial,

        /// <summary>Open() called, handshake running.</summary>
        Connecting,

        /// <summary>OnOpen has run; Send works.</summary>
        Open,

        /// <summary>Close() called, waiting for the server's close frame.</summary>
        Closing,

        /// <summary>OnClosed or OnError has run.</summary>
        Closed
    }

    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);

    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, string reason);
}
