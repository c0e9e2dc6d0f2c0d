/*
 * Save-file picker, plus delegates that create save dialogs and look up file info by path, so both
 * can be substituted.
 */
using System.ComponentModel.Design;

namespace LiteRecorderCommon.Utilities
{
    public delegate ISaveFileDialog CreateSaveFileDialog();
    public delegate IFileInfo GetFileInfo(string path);

    public interface IFilePicker
    {
        bool SaveFileDialog(string filter, string defaultFileName, out string filepath);
    }
}
