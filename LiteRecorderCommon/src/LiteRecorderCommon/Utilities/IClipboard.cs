using System.Windows.Media.Imaging;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Each call may block for about 0.4 seconds in total, from 4 waits of 0.1 second between its 5
    /// attempts, so avoid calling it in tight loops.
    /// </summary>
    public interface IClipboard
    {
        /// <summary>
        /// Helper to set the image onto the clipboard even if the clipboard is locked by a different process.
        /// What this does is retry attempts to set the clipboard data.  Will make 5 attempts with a .1 second wait
        /// between each attempt.
        /// </summary>
        /// <param name="image">Image to copy to the clipboard</param>
        /// <returns>True if the set worked</returns>
        bool TrySetImage(BitmapSource image);

        /// <summary>
        /// Helper to set the text onto the clipboard even if the clipboard is locked by a different process.
        /// What this does is retry attempts to set the clipboard data.  Will make 5 attempts with a .1 second wait
        /// between each attempt.
        /// </summary>
        /// <param name="text">Text to copy to the clipboard</param>
        /// <returns>True if the set worked</returns>
        bool TrySetText(string text);
    }
}
