// Replaces BestHTTP (v2)'s BestHTTP.WebSocket.WebSocket: a text WebSocket client on System.Net.WebSockets.ClientWebSocket.
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using BestHTTP.Internal;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    /// <summary>
    /// Open() connects in the background. Every event runs on the game's main thread (EngineLoop.Post)
    /// and State changes there, right before the event. A socket ends with exactly one of OnClosed
    /// (a close handshake: the server's code and reason, or Close() while still connecting) or
    /// OnError (connect failure/timeout, connection lost); after that it is not reused.
    /// </summary>
    public class WebSocket
    {
        /// <summary>Callbacks of a game that EngineLoop.Reset ended are dropped.</summary>
        private readonly int generation = EngineLoop.Generation;
        private static readonly TimeSpan CloseHandshakeTimeout = TimeSpan.FromSeconds(5);

        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly CancellationTokenSource lifetimeCts = new CancellationTokenSource();
        private readonly CancellationTokenSource closeCts = new CancellationTokenSource();
        private readonly Channel<string> outgoing = Channel.CreateUnbounded<string>(
            new UnboundedChannelOptions { SingleReader = true });
        private int finished;
        private volatile bool closeRequested;

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        public WebSocket(Uri uri)
        {
            Uri = uri;
            InternalRequest = new HTTPRequest(uri, HTTPMethods.Get, null);
            State = WebSocketStates.Initial;
        }

        public Uri Uri { get; private set; }

        public WebSocketStates State { get; private set; }

        /// <summary>When true, a keep-alive frame is sent every PingFrequency ms.</summary>
        public bool StartPingThread { get; set; }

        /// <summary>Keep-alive interval in milliseconds (used when StartPingThread is true).</summary>
        public int PingFrequency { get; set; } = 1000;

        /// <summary>
        /// The handshake request: its ConnectTimeout bounds the whole connect (TCP + upgrade); its
        /// Response gets the handshake's StatusCode and Message when the server answered (101 on success).
        /// </summary>
        public HTTPRequest InternalRequest { get; private set; }

        public void Open()
        {
            if (State != WebSocketStates.Initial)
            {
                return;
            }

            State = WebSocketStates.Connecting;
            InternalRequest.State = HTTPRequestStates.Processing;
            TimeSpan connectTimeout = InternalRequest.ConnectTimeout;
            if (StartPingThread && PingFrequency > 0)
            {
                socket.Options.KeepAliveInterval = TimeSpan.FromMilliseconds(PingFrequency);
            }

            socket.Options.CollectHttpResponseDetails = true;
            socket.Options.Proxy = null;
            Task.Run(() => RunAsync(ToWebSocketUri(Uri), connectTimeout));
        }

        /// <summary>Queues a text frame. Ignored (with a warning) unless the socket is Open.</summary>
        public void Send(string message)
        {
            if (State != WebSocketStates.Open || message == null)
            {
                Debug.LogWarning("WebSocket.Send ignored: socket is " + State);
                return;
            }

            outgoing.Writer.TryWrite(message);
        }

        /// <summary>
        /// Starts the close handshake (after frames already queued by Send). OnClosed follows with
        /// the server's code and reason. While still connecting, the connect is cancelled and
        /// OnClosed(1000, "Closed before open") follows.
        /// </summary>
        public void Close()
        {
            if (State == WebSocketStates.Initial)
            {
                State = WebSocketStates.Closed;
                return;
            }

            if (State != WebSocketStates.Connecting && State != WebSocketStates.Open)
            {
                return;
            }

            State = WebSocketStates.Closing;
            closeRequested = true;
            outgoing.Writer.TryComplete();
            closeCts.Cancel(); // cancels a connect still running
        }

        private static Uri ToWebSocketUri(Uri uri)
        {
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                var builder = new UriBuilder(uri) { Scheme = uri.Scheme == Uri.UriSchemeHttps ? "wss" : "ws" };
                if (uri.IsDefaultPort)
                {
                    builder.Port = -1;
                }

                return builder.Uri;
            }

            return uri;
        }

        private async Task RunAsync(Uri uri, TimeSpan connectTimeout)
        {
            // ---- connect ----
            using (var connectCts = CancellationTokenSource.CreateLinkedTokenSource(closeCts.Token))
            {
                if (connectTimeout > TimeSpan.Zero)
                {
                    connectCts.CancelAfter(connectTimeout);
                }

                try
                {
                    await socket.ConnectAsync(uri, connectCts.Token).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    ResponseHead head = HandshakeHead();
                    if (closeRequested)
                    {
                        Finish(null, 1000, "Closed before open", head, null);
                    }
                    else if (connectCts.IsCancellationRequested)
                    {
                        var timeout = new TimeoutException(string.Format("WebSocket connect to {0} timed out after {1} s",
                            uri, connectTimeout.TotalSeconds));
                        Finish(timeout.Message, 0, null, head, timeout, HTTPRequestStates.ConnectionTimedOut);
                    }
                    else
                    {
                        Finish(Describe(e, head), 0, null, head, e);
                    }

                    socket.Dispose();
                    return;
                }
            }

            ResponseHead openHead = HandshakeHead();
            EngineLoop.PostFor(generation, () =>
            {
                InternalRequest.Response = new HTTPResponse(openHead, null);
                InternalRequest.State = HTTPRequestStates.Finished;
                // Close() before this point: the game has given this socket up, so no OnOpen.
                if (State == WebSocketStates.Connecting)
                {
                    State = WebSocketStates.Open;
                    OnOpen?.Invoke(this);
                }
            });

            // ---- exchange ----
            Task sendLoop = SendLoopAsync();
            await ReceiveLoopAsync().ConfigureAwait(false);
            outgoing.Writer.TryComplete();
            lifetimeCts.Cancel();
            try
            {
                await sendLoop.ConfigureAwait(false);
            }
            catch
            {
                // the receive loop already reported what happened
            }

            socket.Dispose();
        }

        private async Task SendLoopAsync()
        {
            try
            {
                while (await outgoing.Reader.WaitToReadAsync(lifetimeCts.Token).ConfigureAwait(false))
                {
                    while (outgoing.Reader.TryRead(out string message))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(message);
                        await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true,
                            lifetimeCts.Token).ConfigureAwait(false);
                    }
                }

                // The writer was completed by Close(): start the close handshake.
                if (closeRequested && socket.State == WebSocketState.Open)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", lifetimeCts.Token)
                        .ConfigureAwait(false);
                    // If the server never answers, give up after a while.
                    _ = Task.Delay(CloseHandshakeTimeout).ContinueWith(_ =>
                    {
                        if (Volatile.Read(ref finished) == 0)
                        {
                            Finish(null, (ushort)WebSocketCloseStatus.NormalClosure, "Close handshake timed out", null, null);
                            socket.Abort();
                        }
                    });
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch
            {
                // A broken connection: abort so the receive loop reports it.
                socket.Abort();
            }
        }

        private async Task ReceiveLoopAsync()
        {
            var buffer = new byte[16 * 1024];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await socket
                        .ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        ushort code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty);
                        string reason = result.CloseStatusDescription ?? "";
                        if (socket.State == WebSocketState.CloseReceived)
                        {
                            // The server started the close: answer it.
                            try
                            {
                                await socket.CloseOutputAsync(result.CloseStatus ?? WebSocketCloseStatus.NormalClosure,
                                    reason, CancellationToken.None).ConfigureAwait(false);
                            }
                            catch
                            {
                                // the close is being reported anyway
                            }
                        }

                        Finish(null, code, reason, null, null);
                        return;
                    }

                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }

                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                        EngineLoop.PostFor(generation, () =>
                        {
                            if (State == WebSocketStates.Open || State == WebSocketStates.Closing)
                            {
                                OnMessage?.Invoke(this, text);
                            }
                        });
                    }

                    // binary frames are not used by the game and are dropped
                    message.SetLength(0);
                }
            }
            catch (Exception e)
            {
                if (Volatile.Read(ref finished) == 0)
                {
                    if (closeRequested)
                    {
                        Finish(null, (ushort)WebSocketCloseStatus.NormalClosure, "Closed", null, null);
                    }
                    else
                    {
                        Finish(Describe(e, null), 0, null, null, e);
                    }
                }
            }
        }

        /// <summary>
        /// Reports the end of the socket once: OnError when error != null, else OnClosed(code, reason).
        /// </summary>
        private void Finish(string error, ushort code, string reason, ResponseHead head, Exception exception,
            HTTPRequestStates requestState = HTTPRequestStates.Error)
        {
            if (Interlocked.Exchange(ref finished, 1) != 0)
            {
                return;
            }

            EngineLoop.PostFor(generation, () =>
            {
                if (head != null)
                {
                    InternalRequest.Response = new HTTPResponse(head, null);
                }

                if (InternalRequest.State == HTTPRequestStates.Processing)
                {
                    InternalRequest.State = error != null ? requestState : HTTPRequestStates.Aborted;
                    InternalRequest.Exception = exception;
                }

                State = WebSocketStates.Closed;
                if (error != null)
                {
                    OnError?.Invoke(this, error);
                }
                else
                {
                    OnClosed?.Invoke(this, code, reason);
                }
            });
        }

        /// <summary>Status line of the handshake answer, when the server sent one.</summary>
        private ResponseHead HandshakeHead()
        {
            int status = (int)socket.HttpStatusCode;
            if (status == 0)
            {
                return null;
            }

            var head = new ResponseHead { StatusCode = status, ReasonPhrase = ReasonPhrase(status) };
            if (socket.HttpResponseHeaders != null)
            {
                foreach (var header in socket.HttpResponseHeaders)
                {
                    head.Headers[header.Key] = new System.Collections.Generic.List<string>(header.Value);
                }
            }

            return head;
        }

        private static string Describe(Exception e, ResponseHead head)
        {
            var text = new StringBuilder();
            for (Exception current = e; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                {
                    text.Append(" -> ");
                }

                text.Append(current.Message);
            }

            if (head != null)
            {
                text.AppendFormat(" (HTTP {0} {1})", head.StatusCode, head.ReasonPhrase);
            }

            return text.ToString();
        }

        /// <summary>"NotFound" -> "Not Found".</summary>
        private static string ReasonPhrase(int status)
        {
            string name = Enum.IsDefined(typeof(HttpStatusCode), status) ? ((HttpStatusCode)status).ToString() : "";
            var text = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsUpper(c) && text.Length > 0 && char.IsLower(text[text.Length - 1]))
                {
                    text.Append(' ');
                }

                text.Append(c);
            }

            return text.ToString();
        }
    }
}
