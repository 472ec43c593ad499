// Replaces Best.HTTP (v3)'s request upload settings (HTTPRequest.UploadSettings).
using System.IO;

namespace Best.HTTP.Request.Upload
{
    public class UploadSettings
    {
        /// <summary>The request body; read to its end and disposed when the request is sent.</summary>
        public Stream UploadStream { get; set; }
    }
}
