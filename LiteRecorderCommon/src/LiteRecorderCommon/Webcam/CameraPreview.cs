/*
 * Shows the webcam in a picture-in-picture or full-screen window. The picture comes either from
 * the preview interop or from the recorder drawing into the window's handle. _camSource records
 * which source feeds the window, so Hide and Close stop the right one. Show reuses, switches or
 * restarts that source depending on reinitialize and the recorder state. Resize and placement
 * events from the window are re-raised as this class's own events.
 */
using LiteRecorderInterfaces.WebcamPreview;
using RecorderUI;
using SnagitLite;
using System;
using System.Windows;
using LiteRecorderCommon.VideoRecorder;

namespace LiteRecorderCommon.Webcam
{
    public class CameraPreview : ICameraPreview
    {
        private readonly IUIFactory _uiFactory;
        private readonly ICameraPreviewInterop _previewInterop;
        private readonly IVideoRecorderInterop _recorderInterop;
        private ICameraPreviewWindow _window;
        public Window GetWindow() => _window?.GetWindow();
        /// <summary>
        /// None means no source is feeding the window; Show sets it and Close resets it.
        /// </summary>
        private enum CamSource { Preview, Recording, None }
        private CamSource _camSource = CamSource.None;

        public CameraPreview(IUIFactory uiFactory, ICameraPreviewInterop previewInterop, IVideoRecorderInterop recorderInterop)
        {
            _uiFactory = uiFactory;
            _previewInterop = previewInterop;
            _recorderInterop = recorderInterop;
        }

        public Window Owner
        {
            get => _window?.GetWindow()?.Owner;

            set
            {
                // Ignored while no window exists.
                if (_window?.GetWindow() != null) _window.GetWindow().Owner = value;
            }
        }
        /// <summary>
        /// Without a window these report 0.25 and None.
        /// </summary>
        public double PipScale { get => _window?.PipScale ?? 0.25; }
        public PipPlacement Placement { get => _window?.Placement ?? PipPlacement.None; }
        public event EventHandler InteractionCompleted;
        public event EventHandler PlacementChanged;

        public bool Show(RecorderSettings settings, bool reinitialize)
        {
            var captureRect = settings.RecordingAreaPoints;

            // Reuse path: the current source is kept and only scale and placement are applied. The
            // recorder source has its webcam turned back on because Hide turned it off.
            if (!reinitialize && _window != null)
            {
                if(_camSource==CamSource.Recording)
                {
                    _recorderInterop.ShowWebcam(true,_window.Handle);
                }
                _window.PipScale = settings.PipScale;
                _window.Update(captureRect, settings.FullScreenWebcam ? PipPlacement.None : settings.PipPlacement);
                _window.Show();
                return true;
            }
            else if (settings.FullScreenWebcam && _recorderInterop.State != RecorderState.Idle )
            {
                // While the recorder is not idle, a full-screen webcam is drawn by the recorder
                // into a window of the whole capture size, in place of the preview feed.
                _window = _window ?? CreateWindow();
                _window.InitializeHandle(captureRect.Size);
                _window.Update(captureRect, PipPlacement.None);
                _recorderInterop.ShowWebcam(true, _window.Handle);
                _camSource = CamSource.Recording;
                _window.Show();
                return true;
            }
            else
            {
                // Any running preview is stopped before its window is resized and the feed is
                // restarted.
                _previewInterop.Stop();

                _window = _window ?? CreateWindow();

                // Full screen uses the capture area's size; otherwise PositionHelper gives the
                // picture-in-picture rectangle for the chosen placement and scale.
                Size size = settings.FullScreenWebcam ? captureRect.Size :
                    PositionHelper.GetPosition(captureRect, settings.PipPlacement, settings.PipScale, 12d).Size;
                
                _window.InitializeHandle(size);
                _window.PipScale = settings.PipScale;
                _window.Update(captureRect, settings.FullScreenWebcam ? PipPlacement.None : settings.PipPlacement);
                _window.Show();
                _camSource = CamSource.Preview;

                // The window's handle is sized and the window shown before the feed starts. The
                // size is cut to whole pixels, and StartWebcam's result becomes Show's result.
                return _previewInterop.StartWebcam(new CameraPreviewHandle() { DeviceId = settings.SelectedWebcamId, Handle = _window.Handle}, (int)size.Width, (int)size.Height);
            }

        }



        public void Hide()
        {
            // Only the recorder source is told to stop drawing; a preview feed keeps running
            // behind the hidden window until Close or the next non-reuse Show.
            if(_camSource==CamSource.Recording)
            {
                _recorderInterop.ShowWebcam(false, _window?.Handle??IntPtr.Zero);
            }
            
            _window?.Hide();
        }
         
        public void Close()
        {
            if(_camSource==CamSource.Preview)
            {
                _previewInterop.Stop();
            }
            else if(_camSource==CamSource.Recording)
            {
                // An idle recorder is not told to hide the webcam.
                if(_recorderInterop.State!=RecorderState.Idle)
                {
                    _recorderInterop.ShowWebcam(false, _window?.Handle ?? IntPtr.Zero);
                }
            }

            _camSource = CamSource.None;

            if (_window != null)
            {
                // Unsubscribed so the closed window no longer forwards the end of a resize.
                _window.ResizeCompleted -= OnResizeCompleted;
            }
            _window?.Close();
            _window = null;
        }

        private ICameraPreviewWindow CreateWindow()
        {
            var window = _uiFactory.CreateRecordingCamPreviewWindow();
            window.ResizeCompleted += OnResizeCompleted;
            // Re-raised with this object as the sender.
            window.PlacementChanged += (s, a) => this.PlacementChanged?.Invoke(this, EventArgs.Empty);
            return window;
        }

        private void OnResizeCompleted(object sender, EventArgs args)
        {
            InteractionCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
