// Stand-in for Unity's UnityEngine.WWW (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Starts its request on construction (see UnityWebRequest); `yield return www` waits until isDone.
    /// error is null on success, "404 Not Found"-style for HTTP errors, Unity's texts for connection errors.
    /// </summary>
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebTransfer m_Transfer = new WebTransfer();
        private bool m_Done;
        private bool m_Disposed;

        public WWW(string url) : this(url, null, null, null) { }

        /// <summary>
        /// Only the url-only constructor reaches this, so this stub never posts data or sends extra
        /// headers; Unity's WWW also has public constructors taking post data, a form or headers.
        /// </summary>
        private WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
        {
            string ct = null;
            if (headers != null && headers.TryGetValue("Content-Type", out var h)) ct = h;
            else if (postData != null) ct = "application/x-www-form-urlencoded";
            m_Transfer.Start(url, method ?? "GET", postData, ct, headers, 0, () =>
            {
                if (m_Transfer.ConnectionError) error = m_Transfer.Error;
                else if (m_Transfer.StatusCode >= 400) error = m_Transfer.StatusCode + " " + (m_Transfer.ReasonPhrase ?? "");
                m_Done = true;
            });
        }

        public bool isDone => m_Done;
        public string error { get; private set; }
        public override bool keepWaiting => !m_Done;

        private void CheckDone()
        {
            if (!m_Done) throw new UnityException("WWW is not ready downloading yet");
        }

        public byte[] bytes
        {
            get
            {
                if (!m_Done) return new byte[0];
                return m_Transfer.Body ?? new byte[0];
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            CheckDone();
            if (bytes.Length > 0) texture.LoadImage(bytes);
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (!m_Done) m_Transfer.Abort();
        }
    }
}
