/*
 * Immutable outcome of an upload: a success flag, a completion kind, and optionally the HTTP
 * status, reason phrase and a link to the uploaded content.
 */
using System.Net;

namespace SnagitLite.Upload
{
    public class UploadResult
    {
        /// <summary>
        /// How an upload ended; an upload stopped by the account's upload limit is a failure too.
        /// </summary>
        public enum UploadCompletion { Success, Failed, FailedDueToUploadLimits }

        /// <summary>
        /// Success is derived from completion, and Completion is assigned again afterwards because
        /// the chained constructor maps false to Failed; without that, FailedDueToUploadLimits
        /// would be lost.
        /// </summary>
        public UploadResult(UploadCompletion completion,
                            HttpStatusCode? statusCode = null,
                            string reasonPhrase = null,
                            string linkToContent = null)
            : this(completion == UploadCompletion.Success, statusCode, reasonPhrase, linkToContent)
        {
            Completion = completion;
        }

        public UploadResult(bool success,
                            HttpStatusCode? statusCode = null,
                            string reasonPhrase = null,
                            string linkToContent = null)
        {
            Success = success;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            LinkToContent = linkToContent;
            // This constructor on its own can only produce Success or Failed.
            Completion = success ? UploadCompletion.Success : UploadCompletion.Failed;
        }

        public UploadCompletion Completion { get; }

        public bool Success { get; }
        public HttpStatusCode? StatusCode { get; }
        public string ReasonPhrase { get; }
        public string LinkToContent { get; }
    }
}
