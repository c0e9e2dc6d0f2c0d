/*
 * Upload target choice, with Unpicked standing for no target chosen.
 */
namespace LiteRecorderCommon.Upload
{
    public enum UploadMode
    {
        Knowmia,
        Screencast,
        Unpicked,
    }
}
