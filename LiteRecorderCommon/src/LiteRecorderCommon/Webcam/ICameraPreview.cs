/*
 * Camera preview window that is shown with recorder settings and an optional reinitialize flag,
 * then hidden or closed. It exposes its picture-in-picture placement and scale, plus events for
 * finished interaction and placement changes.
 */
using LiteRecorderCommon.VideoRecorder;
using RecorderUI;
using System;
using System.Windows;

namespace LiteRecorderCommon.Webcam
{
    public interface ICameraPreview
    {
        Window GetWindow();

        bool Show(RecorderSettings settings, bool reinitialize = false);
        void Hide();

        void Close();

        Window Owner { get; set; }

        PipPlacement Placement { get; }
        double PipScale { get; }

        event EventHandler InteractionCompleted;
        event EventHandler PlacementChanged;
    }
}
