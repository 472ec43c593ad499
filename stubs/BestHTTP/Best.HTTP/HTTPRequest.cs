// Replaces Best.HTTP (v3)'s HTTPRequest: sends through the shared HttpClient and calls back on the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using Best.HTTP.Request.Upload;
using BestHTTP.Internal;
using UnityEngine;

namespace Best.HTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest req, HTTPResponse resp);

    /// <summary>
    /// One HTTP request (connect timeout 20 s, response timeout 60 s). The callback runs once, on the
    /// game's main thread (EngineLoop.Post); State is set there right before it. The response passed
    /// is null unless State is Finished.
    /// </summary>
    public class HTTPRequest : IExchangeSink
    {
        /// <summary>Callbacks of a game that EngineLoop.Reset ended are dropped.</summary>
        private readonly int generation = EngineLoop.Generation;
        private readonly HTTPMethods method;
        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            method = methodType;
            this.callback = callback;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }

        public HTTPRequestStates State { get; private set; }

        /// <summary>UploadStream, if set, is read to its end at Send() and disposed; its bytes are the body.</summary>
        public UploadSettings UploadSettings { get; } = new UploadSettings();

        /// <summary>Adds a request header (Content-* headers go onto the body).</summary>
        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            byte[] body = null;
            Stream upload = UploadSettings.UploadStream;
            if (upload != null)
            {
                using (var copy = new MemoryStream())
                {
                    upload.CopyTo(copy);
                    body = copy.ToArray();
                }

                upload.Dispose();
                UploadSettings.UploadStream = null;
            }

            var spec = new ExchangeSpec
            {
                Uri = Uri,
                Method = method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get,
                Body = body,
                Headers = new List<KeyValuePair<string, string>>(headers)
            };
            State = HTTPRequestStates.Processing;
            HttpTransport.Start(spec, CancellationToken.None, this);
            return this;
        }

        void IExchangeSink.OnProgress(long downloaded, long length)
        {
        }

        void IExchangeSink.OnFragment(ResponseHead head, byte[] data)
        {
        }

        void IExchangeSink.OnComplete(ExchangeOutcome outcome, ResponseHead head, byte[] data, Exception error)
        {
            EngineLoop.PostFor(generation, () =>
            {
                HTTPResponse response = outcome == ExchangeOutcome.Finished ? new HTTPResponse(head.StatusCode, data) : null;
                switch (outcome)
                {
                    case ExchangeOutcome.Finished:
                        State = HTTPRequestStates.Finished;
                        break;
                    case ExchangeOutcome.Aborted:
                        State = HTTPRequestStates.Aborted;
                        break;
                    case ExchangeOutcome.ConnectionTimedOut:
                        State = HTTPRequestStates.ConnectionTimedOut;
                        break;
                    case ExchangeOutcome.TimedOut:
                        State = HTTPRequestStates.TimedOut;
                        break;
                    default:
                        State = HTTPRequestStates.Error;
                        break;
                }

                if (response == null && error != null)
                {
                    Debug.LogWarning(string.Format("HTTP {0} {1}: {2}", State, Uri, error.Message));
                }

                callback?.Invoke(this, response);
            });
        }
    }
}
