// Replaces the connection/transport layer inside BestHTTP and Best.HTTP: one shared System.Net.Http.HttpClient does the work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.Internal
{
    /// <summary>How an exchange ended; each generation maps it onto its own HTTPRequestStates.</summary>
    internal enum ExchangeOutcome
    {
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    /// <summary>Status line and headers of a response (shared by fragments and the final response).</summary>
    internal sealed class ResponseHead
    {
        public int StatusCode;
        public string ReasonPhrase = "";
        public readonly Dictionary<string, List<string>> Headers =
            new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public string GetFirstHeaderValue(string name)
        {
            if (name != null && Headers.TryGetValue(name, out List<string> values) && values.Count > 0)
            {
                return values[0];
            }

            return null;
        }

        public void AddHeaders(HttpHeaders headers)
        {
            foreach (KeyValuePair<string, IEnumerable<string>> header in headers)
            {
                if (!Headers.TryGetValue(header.Key, out List<string> list))
                {
                    list = new List<string>();
                    Headers[header.Key] = list;
                }

                list.AddRange(header.Value);
            }
        }
    }

    /// <summary>Everything a request needs, copied on the caller's thread at Send().</summary>
    internal sealed class ExchangeSpec
    {
        public Uri Uri;
        public HttpMethod Method = HttpMethod.Get;
        public byte[] Body;
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
        public TimeSpan Timeout = TimeSpan.FromSeconds(60);

        /// <summary>&gt; 0: the body is handed over in pieces of this size as it arrives.</summary>
        public int FragmentSize;

        public bool ReportProgress;
    }

    /// <summary>Receives the results of an exchange on a worker thread (implementations queue them to the player loop).</summary>
    internal interface IExchangeSink
    {
        void OnProgress(long downloaded, long length);
        void OnFragment(ResponseHead head, byte[] data);
        void OnComplete(ExchangeOutcome outcome, ResponseHead head, byte[] data, Exception error);
    }

    /// <summary>Thrown by the connect step when the per-request connect timeout passes.</summary>
    internal sealed class ConnectTimeoutException : TimeoutException
    {
        public ConnectTimeoutException(string message) : base(message)
        {
        }
    }

    internal static class HttpTransport
    {
        private static readonly HttpRequestOptionsKey<TimeSpan> ConnectTimeoutKey =
            new HttpRequestOptionsKey<TimeSpan>("BestHTTP.ConnectTimeout");

        /// <summary>The one client every request goes through.</summary>
        public static readonly HttpClient Client = CreateClient();

        private static HttpClient CreateClient()
        {
            var handler = new SocketsHttpHandler
            {
                UseProxy = false,
                UseCookies = false,
                AllowAutoRedirect = true,
                AutomaticDecompression = System.Net.DecompressionMethods.All,
                PooledConnectionLifetime = TimeSpan.FromMinutes(2),
                ConnectCallback = ConnectAsync
            };
            // Timeouts are per request (ConnectTimeout / Timeout), so the client's own one is off.
            return new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        }

        /// <summary>Opens the TCP connection, honouring the connect timeout of the request that asked for it.</summary>
        private static async ValueTask<Stream> ConnectAsync(SocketsHttpConnectionContext context, CancellationToken token)
        {
            TimeSpan timeout = TimeSpan.FromSeconds(20);
            // A ConnectTimeout of zero or less falls back to 20 s here, whereas BestHTTP runs no
            // connect-timeout logic at all in that case.
            if (context.InitialRequestMessage != null &&
                context.InitialRequestMessage.Options.TryGetValue(ConnectTimeoutKey, out TimeSpan requested) &&
                requested > TimeSpan.Zero)
            {
                timeout = requested;
            }

            var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            using (var timeoutCts = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                timeoutCts.CancelAfter(timeout);
                try
                {
                    await socket.ConnectAsync(context.DnsEndPoint, timeoutCts.Token).ConfigureAwait(false);
                    return new NetworkStream(socket, ownsSocket: true);
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    socket.Dispose();
                    throw new ConnectTimeoutException(string.Format("Connection to {0}:{1} timed out after {2} s",
                        context.DnsEndPoint.Host, context.DnsEndPoint.Port, timeout.TotalSeconds));
                }
                catch
                {
                    socket.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs one exchange on a worker thread. Timeout covers the wait for the response headers and
        /// then each wait for more body data (it restarts whenever data arrives). Exactly one
        /// OnComplete call ends it.
        /// </summary>
        public static void Start(ExchangeSpec spec, CancellationToken abortToken, IExchangeSink sink)
        {
            Task.Run(() => RunAsync(spec, abortToken, sink));
        }

        private static async Task RunAsync(ExchangeSpec spec, CancellationToken abortToken, IExchangeSink sink)
        {
            ResponseHead head = null;
            var timeoutCts = new CancellationTokenSource();
            var linked = CancellationTokenSource.CreateLinkedTokenSource(abortToken, timeoutCts.Token);
            try
            {
                TimeSpan timeout = spec.Timeout > TimeSpan.Zero ? spec.Timeout : System.Threading.Timeout.InfiniteTimeSpan;
                timeoutCts.CancelAfter(timeout);

                using (HttpRequestMessage message = BuildMessage(spec))
                using (HttpResponseMessage response = await Client
                           .SendAsync(message, HttpCompletionOption.ResponseHeadersRead, linked.Token)
                           .ConfigureAwait(false))
                {
                    head = new ResponseHead
                    {
                        StatusCode = (int)response.StatusCode,
                        ReasonPhrase = response.ReasonPhrase ?? ""
                    };
                    head.AddHeaders(response.Headers);
                    head.AddHeaders(response.Content.Headers);

                    long length = response.Content.Headers.ContentLength ?? -1;
                    var body = new MemoryStream();
                    var buffer = new byte[81920];
                    long downloaded = 0;
                    using (Stream stream = await response.Content.ReadAsStreamAsync(linked.Token).ConfigureAwait(false))
                    {
                        while (true)
                        {
                            // Rearming the timer before every read makes Timeout bound each wait
                            // for data rather than the whole request after connecting, as
                            // BestHTTP's Timeout does, so a slow but steady download never times
                            // out here.
                            timeoutCts.CancelAfter(timeout);
                            int read = await stream.ReadAsync(buffer, 0, buffer.Length, linked.Token).ConfigureAwait(false);
                            if (read <= 0)
                            {
                                break;
                            }

                            downloaded += read;
                            body.Write(buffer, 0, read);
                            if (spec.ReportProgress)
                            {
                                sink.OnProgress(downloaded, length);
                            }

                            if (spec.FragmentSize > 0)
                            {
                                while (body.Length >= spec.FragmentSize)
                                {
                                    body = HandOverFragment(body, spec.FragmentSize, head, sink);
                                }
                            }
                        }
                    }

                    timeoutCts.CancelAfter(System.Threading.Timeout.InfiniteTimeSpan);
                    sink.OnComplete(ExchangeOutcome.Finished, head, body.ToArray(), null);
                }
            }
            catch (Exception e)
            {
                if (abortToken.IsCancellationRequested)
                {
                    sink.OnComplete(ExchangeOutcome.Aborted, null, null, null);
                }
                else if (FindConnectTimeout(e) is Exception connectTimeout)
                {
                    sink.OnComplete(ExchangeOutcome.ConnectionTimedOut, null, null, connectTimeout);
                }
                else if (timeoutCts.IsCancellationRequested)
                {
                    sink.OnComplete(ExchangeOutcome.TimedOut, null, null,
                        new TimeoutException(string.Format("Request to {0} timed out after {1} s", spec.Uri,
                            spec.Timeout.TotalSeconds)));
                }
                else
                {
                    sink.OnComplete(ExchangeOutcome.Error, null, null, e);
                }
            }
            finally
            {
                linked.Dispose();
                timeoutCts.Dispose();
            }
        }

        private static MemoryStream HandOverFragment(MemoryStream body, int size, ResponseHead head, IExchangeSink sink)
        {
            byte[] all = body.ToArray();
            var fragment = new byte[size];
            Buffer.BlockCopy(all, 0, fragment, 0, size);
            sink.OnFragment(head, fragment);
            var rest = new MemoryStream();
            rest.Write(all, size, all.Length - size);
            return rest;
        }

        private static Exception FindConnectTimeout(Exception e)
        {
            for (Exception current = e; current != null; current = current.InnerException)
            {
                if (current is ConnectTimeoutException)
                {
                    return current;
                }
            }

            return null;
        }

        private static HttpRequestMessage BuildMessage(ExchangeSpec spec)
        {
            var message = new HttpRequestMessage(spec.Method, spec.Uri);
            message.Options.Set(ConnectTimeoutKey, spec.ConnectTimeout);
            if (spec.Body != null)
            {
                message.Content = new ByteArrayContent(spec.Body);
            }

            foreach (KeyValuePair<string, string> header in spec.Headers)
            {
                if (header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    // Content headers (Content-Type, ...) belong to the body; without a body there is nothing to describe.
                    if (message.Content != null)
                    {
                        message.Content.Headers.Remove(header.Key);
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return message;
        }
    }
}
