// Replaces Best.HTTP (v3)'s HTTPResponse: body and success flag of a finished request.
using System.Text;

namespace Best.HTTP
{
    public class HTTPResponse
    {
        private readonly int statusCode;
        private string dataAsText;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            this.statusCode = statusCode;
            Data = data ?? new byte[0];
        }

        /// <summary>True for a 2xx status code.</summary>
        public bool IsSuccess
        {
            get { return statusCode >= 200 && statusCode < 300; }
        }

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
    }
}
