/*
 * Shows a modal message for a recorder error, using VideoErrorTranslator's title and text, and
 * shows nothing for None or when no message box is given.
 */
using LiteRecorderInterfaces;
using System.Windows;

namespace LiteRecorderCommon.VideoRecorder
{
    public class ErrorHelper
    {
        public static void DisplayErrorMessage(Window owner, IMessageBox messageBox, VideoRecorderError error)
        {
            string title = null;
            string message = null;
            if (VideoErrorTranslator.GetErrorStrings(error, out title, out message) && messageBox != null)
            {
                messageBox.ShowModal(owner, title, message);
            }
        }
    }
}
