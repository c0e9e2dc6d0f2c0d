/*
 * Looks up an upload parameter string by its key.
 */
namespace SnagitLite.Startup
{
    public interface IUploadParamsSource
    {
        string GetUploadParamByKey(string key);
    }
}
