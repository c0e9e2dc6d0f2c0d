/*
 * Error codes for setting upload parameters, where None signals no error.
 */
namespace LiteRecorderCommon.Upload
{
    public enum SetUploadParamsError
    {
        None,
        InvalidParam,
    }
}
