using System.Net;

namespace SnagitLite.Upload
{
    /// <summary>
    /// Immutable. Every field but Success is optional and defaults to null. For example, a failure
    /// before any HTTP response carries no status code.
    /// </summary>
    public class UploadResult
    {
        public UploadResult(bool success,
                            HttpStatusCode? statusCode = null,
                            string reasonPhrase = null,
                            string linkToContent = null)
        {
            Success = success;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            LinkToContent = linkToContent;
        }

        public bool Success { get; }
        public HttpStatusCode? StatusCode { get; }
        public string ReasonPhrase { get; }
        public string LinkToContent { get; }
    }
}
