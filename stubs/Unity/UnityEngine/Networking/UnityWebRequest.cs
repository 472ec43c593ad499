// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, handlers, UnityWebRequestTexture) on one static HttpClient (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends a request on a background task through one shared HttpClient (http/https) or reads a local
    /// file (file:// or an absolute path); the outcome is applied on the loop (EngineLoop.Post). Error
    /// texts follow Unity's: "Cannot resolve destination host", "Cannot connect to destination host",
    /// "Request timeout", "HTTP/1.1 404 Not Found" …
    /// </summary>
    internal sealed class WebTransfer
    {
        private static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            ConnectTimeout = TimeSpan.FromSeconds(15),
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
        })
        { Timeout = Timeout.InfiniteTimeSpan };

        internal byte[] Body;
        internal long StatusCode;
        internal string ReasonPhrase;
        internal string Error;
        internal bool ConnectionError;
        internal readonly Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private CancellationTokenSource m_Cts;

        internal void Start(string url, string method, byte[] upload, string contentType, Dictionary<string, string> headers, int timeoutSeconds, Action onDone)
        {
            int gen = EngineLoop.Generation;
            m_Cts = new CancellationTokenSource();
            if (timeoutSeconds > 0) m_Cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            var token = m_Cts.Token;
            Task.Run(async () =>
            {
                try
                {
                    await Run(url, method, upload, contentType, headers, token).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    ConnectionError = true;
                    Error = Describe(e, token);
                }
                EngineLoop.PostFor(gen, onDone);
            });
        }

        internal void Abort()
        {
            try { m_Cts?.Cancel(); } catch (ObjectDisposedException) { }
        }

        private static bool TryLocalPath(string url, out string path)
        {
            path = null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.LocalPath : url.Substring(7);
                return true;
            }
            if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) return false;
            if (Path.IsPathRooted(url) && !url.StartsWith("//", StringComparison.Ordinal))
            {
                path = url;
                return true;
            }
            return false;
        }

        private async Task Run(string url, string method, byte[] upload, string contentType, Dictionary<string, string> headers, CancellationToken token)
        {
            if (string.IsNullOrEmpty(url)) throw new UriFormatException("empty url");
            if (TryLocalPath(url, out var local))
            {
                if (!File.Exists(local)) throw new FileNotFoundException(local);
                Body = await File.ReadAllBytesAsync(local, token).ConfigureAwait(false);
                StatusCode = 0;
                return;
            }
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                throw new UriFormatException(url);
            using (var msg = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? "GET" : method), uri))
            {
                if (upload != null)
                {
                    msg.Content = new ByteArrayContent(upload);
                    if (!string.IsNullOrEmpty(contentType)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                if (headers != null)
                {
                    foreach (var kv in headers)
                    {
                        if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(kv.Key);
                            msg.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                    }
                }
                using (var resp = await s_Client.SendAsync(msg, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false))
                {
                    StatusCode = (long)resp.StatusCode;
                    ReasonPhrase = resp.ReasonPhrase;
                    foreach (var h in resp.Headers) ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                    Body = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                }
            }
        }

        private static string Describe(Exception e, CancellationToken token)
        {
            if (e is UriFormatException) return "Malformed URL";
            if (e is FileNotFoundException || e is DirectoryNotFoundException) return "Cannot connect to destination host";
            if (e is OperationCanceledException) return token.IsCancellationRequested ? "Request timeout" : "Request aborted";
            for (var x = e; x != null; x = x.InnerException)
            {
                if (x is SocketException se)
                {
                    if (se.SocketErrorCode == SocketError.HostNotFound || se.SocketErrorCode == SocketError.TryAgain || se.SocketErrorCode == SocketError.NoData)
                        return "Cannot resolve destination host";
                    if (se.SocketErrorCode == SocketError.TimedOut) return "Request timeout";
                    return "Cannot connect to destination host";
                }
                if (x is System.Security.Authentication.AuthenticationException) return "Unable to complete SSL connection";
            }
            if (e is HttpRequestException) return "Cannot connect to destination host";
            return "Unknown Error";
        }
    }

    /// <summary>
    /// In this stub the operation has no webRequest property; Unity's UnityWebRequestAsyncOperation
    /// hands back the request that started it through one.
    /// </summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";

        /// <summary>
        /// This class has no SetRequestHeader and nothing in it adds entries here, so requests
        /// carry no custom headers; in Unity, SetRequestHeader fills them.
        /// </summary>
        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private WebTransfer m_Transfer;
        private UnityWebRequestAsyncOperation m_Op;
        private bool m_Sent;
        private bool m_Disposed;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Sent = true;
            m_Op = new UnityWebRequestAsyncOperation();
            m_Transfer = new WebTransfer();
            string ct = uploadHandler?.contentType;
            if (m_Headers.TryGetValue("Content-Type", out var h)) ct = h;
            m_Transfer.Start(url, method, uploadHandler?.data, ct, m_Headers, timeout, Complete);
            return m_Op;
        }

        private void Complete()
        {
            var t = m_Transfer;
            if (isDone) return;
            if (t.ConnectionError)
            {
                result = Result.ConnectionError;
                error = t.Error;
            }
            else if (t.StatusCode >= 400)
            {
                result = Result.ProtocolError;
                error = "HTTP/1.1 " + t.StatusCode + " " + (string.IsNullOrEmpty(t.ReasonPhrase) ? ((HttpStatusCode)t.StatusCode).ToString() : t.ReasonPhrase);
            }
            else
            {
                result = Result.Success;
            }
            if (downloadHandler != null && t.Body != null)
            {
                string dataError = downloadHandler.Receive(t.Body, this);
                if (dataError != null && result == Result.Success)
                {
                    result = Result.DataProcessingError;
                    error = dataError;
                }
            }
            isDone = true;
            m_Op.SetDone();
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (!isDone) m_Transfer?.Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    public class DownloadHandler : IDisposable
    {
        /// <summary>Takes the body; returns an error text when the data can't be used.</summary>
        internal virtual string Receive(byte[] body, UnityWebRequest request)
        {
            // The base handler keeps nothing from the body, so this stub offers no data or text
            // for a finished download; Unity's DownloadHandler exposes both.
            return null;
        }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;
        public DownloadHandlerTexture() { }

        public Texture2D texture => m_Texture;

        internal override string Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            if (request.result != UnityWebRequest.Result.Success) return null;
            var t = new Texture2D(2, 2);
            if (!t.LoadImage(body)) return "Failed to decode texture";
            m_Texture = t;
            return null;
        }

        /// <summary>The downloaded texture (null when the download failed).</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (www == null) throw new ArgumentNullException(nameof(www));
            if (!www.isDone) throw new InvalidOperationException("Cannot get content from an unfinished UnityWebRequest object");
            if (www.result == UnityWebRequest.Result.ProtocolError || www.result == UnityWebRequest.Result.ConnectionError)
                throw new InvalidOperationException(www.error);
            return (www.downloadHandler as DownloadHandlerTexture)?.texture;
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
    }
}
