// Replaces BestHTTP (v2)'s HTTPResponse: status, reason phrase, headers and body of a finished request.
using System.Text;
using BestHTTP.Internal;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly ResponseHead head;
        private string dataAsText;

        internal HTTPResponse(ResponseHead head, byte[] data)
        {
            this.head = head ?? new ResponseHead();
            Data = data ?? new byte[0];
        }

        public int StatusCode
        {
            get { return head.StatusCode; }
        }

        /// <summary>True for a 2xx status code.</summary>
        public bool IsSuccess
        {
            get { return head.StatusCode >= 200 && head.StatusCode < 300; }
        }

        /// <summary>The reason phrase of the status line (e.g. "Not Found").</summary>
        public string Message
        {
            get { return head.ReasonPhrase; }
        }

        /// <summary>The body (for a streamed download: this fragment's bytes).</summary>
        public byte[] Data { get; private set; }

        /// <summary>Data decoded as UTF-8.</summary>
        public string DataAsText
        {
            get
            {
                if (dataAsText == null)
                {
                    dataAsText = Encoding.UTF8.GetString(Data);
                }

                return dataAsText;
            }
        }

        /// <summary>First value of the named header (case-insensitive), or null.</summary>
        public string GetFirstHeaderValue(string name)
        {
            return head.GetFirstHeaderValue(name);
        }
    }
}
