using System;
using System.Net;
using SnagitLite.Upload;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// The end of an upload, carrying the uploader's result.
    /// </summary>
    public class UploadCompleteEventArgs : EventArgs
    {
        public UploadCompleteEventArgs(UploadResult result)
        {
            Result = result;
        }

        public UploadResult Result { get; }
        public bool Success => Result.Success;
        public string LinkToContent => Result.LinkToContent;
        public HttpStatusCode? StatusCode => Result.StatusCode;
    }
}
