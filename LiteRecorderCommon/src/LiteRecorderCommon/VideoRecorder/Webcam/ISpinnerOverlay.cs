/*
 * Spinner overlay shown at a rectangle over an owner window, then closed.
 */
using System.Windows;

namespace LiteRecorderCommon.VideoRecorder.Webcam
{
    public interface ISpinnerOverlay
    {
        Window Owner { get; set; }

        void Show(Rect position);
        void Close();
    }
}
