// Replaces BestHTTP (v2)'s HTTPRequest: sends through the shared HttpClient and calls back on the player loop.
using System;
using System.Net.Http;
using System.Threading;
using BestHTTP.Internal;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    /// <summary>
    /// One HTTP request. Every callback (finished, fragment, progress) runs on the game's main thread,
    /// queued with EngineLoop.Post; State, Response and Exception change there, right before the callback.
    /// </summary>
    public class HTTPRequest : IExchangeSink
    {
        /// <summary>Callbacks of a game that EngineLoop.Reset ended are dropped.</summary>
        private readonly int generation = EngineLoop.Generation;
        private readonly HTTPMethods method;
        private readonly OnRequestFinishedDelegate callback;
        private CancellationTokenSource abortCts;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
            : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            method = methodType;
            this.callback = callback;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }

        /// <summary>Accepted and ignored: nothing is cached here.</summary>
        public bool DisableCache { get; set; }

        /// <summary>Time allowed to open the TCP connection (default 20 s).</summary>
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>Time allowed for the response to arrive, and then for each further piece of body (default 60 s).</summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>Request body, sent as is.</summary>
        public byte[] RawData { get; set; }

        /// <summary>Accepted and ignored (the body length is always known here).</summary>
        public bool UseUploadStreamLength { get; set; }

        /// <summary>
        /// When &gt; 0, the body is handed to the callback in pieces of this size while it downloads
        /// (State Processing, Response.Data = the piece); the Finished call carries what is left.
        /// </summary>
        public int StreamFragmentSize { get; set; }

        /// <summary>Called on the main thread as body data arrives (length is -1 when the server sent none).</summary>
        public OnDownloadProgressDelegate OnDownloadProgress { get; set; }

        public HTTPRequestStates State { get; internal set; }

        /// <summary>Set for Error, ConnectionTimedOut and TimedOut.</summary>
        public Exception Exception { get; internal set; }

        public HTTPResponse Response { get; internal set; }

        public HTTPRequest Send()
        {
            var spec = new ExchangeSpec
            {
                Uri = Uri,
                Method = method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get,
                Body = RawData,
                ConnectTimeout = ConnectTimeout,
                Timeout = Timeout,
                FragmentSize = StreamFragmentSize,
                ReportProgress = OnDownloadProgress != null
            };
            abortCts = new CancellationTokenSource();
            State = HTTPRequestStates.Processing;
            Exception = null;
            Response = null;
            HttpTransport.Start(spec, abortCts.Token, this);
            return this;
        }

        /// <summary>Cancels a running request; its callback then runs once with State Aborted.</summary>
        public void Abort()
        {
            if (abortCts != null && State == HTTPRequestStates.Processing)
            {
                abortCts.Cancel();
            }
        }

        void IExchangeSink.OnProgress(long downloaded, long length)
        {
            EngineLoop.PostFor(generation, () => OnDownloadProgress?.Invoke(this, downloaded, length));
        }

        void IExchangeSink.OnFragment(ResponseHead head, byte[] data)
        {
            EngineLoop.PostFor(generation, () =>
            {
                var response = new HTTPResponse(head, data);
                State = HTTPRequestStates.Processing;
                Response = response;
                callback?.Invoke(this, response);
            });
        }

        void IExchangeSink.OnComplete(ExchangeOutcome outcome, ResponseHead head, byte[] data, Exception error)
        {
            EngineLoop.PostFor(generation, () =>
            {
                HTTPResponse response = outcome == ExchangeOutcome.Finished ? new HTTPResponse(head, data) : null;
                Response = response;
                Exception = error;
                State = ToState(outcome);
                callback?.Invoke(this, response);
            });
        }

        private static HTTPRequestStates ToState(ExchangeOutcome outcome)
        {
            switch (outcome)
            {
                case ExchangeOutcome.Finished:
                    return HTTPRequestStates.Finished;
                case ExchangeOutcome.Aborted:
                    return HTTPRequestStates.Aborted;
                case ExchangeOutcome.ConnectionTimedOut:
                    return HTTPRequestStates.ConnectionTimedOut;
                case ExchangeOutcome.TimedOut:
                    return HTTPRequestStates.TimedOut;
                default:
                    return HTTPRequestStates.Error;
            }
        }
    }
}
