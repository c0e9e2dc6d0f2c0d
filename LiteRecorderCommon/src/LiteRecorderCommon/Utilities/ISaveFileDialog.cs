using System.Windows.Forms;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// An interface to wrap the SaveFileDialog. Without this interface,
    /// the save file dialog showed when running tests.
    /// </summary>
    public interface ISaveFileDialog
    {
        /// <summary>
        /// Mirrors the Windows Forms dialog members so tests can stub them.
        /// </summary>
        string InitialDirectory { get; set; }
        string FileName { get; set; }
        string Filter { get; set; }

        /// <summary>
        /// DialogResult.OK means FileName holds the chosen path.
        /// </summary>
        DialogResult ShowDialog();
    }
}
