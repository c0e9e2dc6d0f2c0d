// Stand-in for the outside library RecorderUI: the view models of the recorder's windows (area
// confirmation, HUD, mini HUD, countdown, initializing, recording overlay and its dialog).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TechSmith.Win32.ScaleUI;
using WPFCommonControls.ViewModels;
using WPFCommonViewModel.ViewModel;

namespace RecorderUI
{
    /// <summary>Properties kept by name, each raising PropertyChanged when it changes.</summary>
    public abstract class RecorderViewModel : ViewModelBase
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        protected T Get<T>([CallerMemberName] string name = null)
            => _values.TryGetValue(name, out var value) ? (T)value : default(T);

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (_values.TryGetValue(name, out var old) && EqualityComparer<T>.Default.Equals((T)old, value))
                return;
            _values[name] = value;
            OnPropertyChanged(name);
        }
    }

    /// <summary>The recording overlay while the user moves and sizes the area (points).</summary>
    public class ConfirmSelectionViewModel : RecorderViewModel
    {
        public Size SelectionMinSizePixels { get => Get<Size>(); set { Set(value); OnPropertyChanged(nameof(SelectionMinSizePoints)); } }
        public Size SelectionMaxSizePixels { get => Get<Size>(); set { Set(value); OnPropertyChanged(nameof(SelectionMaxSizePoints)); } }
        public Size SelectionMinSizePoints => PixelToPointTransform.TransformBounds(new Rect(SelectionMinSizePixels)).Size;
        public Size SelectionMaxSizePoints => PixelToPointTransform.TransformBounds(new Rect(SelectionMaxSizePixels)).Size;
        public ICommand DragResizeStartedCommand { get => Get<ICommand>(); set => Set(value); }
        /// <summary>Takes the new area (a Rect, points).</summary>
        public ICommand DragResizeCompletedCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand CancelSelectionCommand { get => Get<ICommand>(); set => Set(value); }
        /// <summary>Sizes made while dragging are even numbers of pixels.</summary>
        public bool SnapToEvenDimensions { get => Get<bool>(); set => Set(value); }
        /// <summary>Sizes made while dragging stay between the minimum and maximum size.</summary>
        public bool EnableVideoScalingRestrictions { get => Get<bool>(); set => Set(value); }
        public RectangleViewModel RecordingAreaPoints { get => Get<RectangleViewModel>(); set => Set(value); }
        public BitmapSource DesktopBitmapSource { get => Get<BitmapSource>(); set => Set(value); }
    }

    /// <summary>A HUD next to the area being confirmed: its size in pixels, typed in or shown.</summary>
    public abstract class SelectionHudViewModel : RecorderViewModel
    {
        RectangleViewModel _area;

        protected SelectionHudViewModel(ConfirmSelectionViewModel selection)
        {
            Selection = selection;
            selection.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ConfirmSelectionViewModel.RecordingAreaPoints))
                    FollowArea();
            };
            FollowArea();
        }

        public ConfirmSelectionViewModel Selection { get; }

        public ICommand RedoSelectionCommand { get => Get<ICommand>(); set => Set(value); }
        /// <summary>Run after the user typed a new width or height.</summary>
        public ICommand TextBoxResizeCommand { get => Get<ICommand>(); set => Set(value); }

        public int SelectionWidth
        {
            get => PixelArea.IsEmpty ? 0 : (int)Math.Round(PixelArea.Width);
            set => Resize(value, PixelArea.Height);
        }

        public int SelectionHeight
        {
            get => PixelArea.IsEmpty ? 0 : (int)Math.Round(PixelArea.Height);
            set => Resize(PixelArea.Width, value);
        }

        Rect PixelArea => _area == null ? Rect.Empty : PointToPixelTransform.TransformBounds(_area.Rect);

        void Resize(double widthPixels, double heightPixels)
        {
            if (_area == null || widthPixels <= 0 || heightPixels <= 0)
                return;
            var pixels = PixelArea;
            _area.Rect = PixelToPointTransform.TransformBounds(new Rect(pixels.X, pixels.Y, widthPixels, heightPixels));
            TextBoxResizeCommand?.Execute(null);
        }

        void FollowArea()
        {
            if (_area != null)
                _area.PropertyChanged -= AreaChanged;
            _area = Selection.RecordingAreaPoints;
            if (_area != null)
                _area.PropertyChanged += AreaChanged;
            AreaChanged(null, null);
        }

        void AreaChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectionWidth));
            OnPropertyChanged(nameof(SelectionHeight));
        }
    }

    /// <summary>The HUD before recording: devices, webcam, picture-in-picture, start and redo.</summary>
    public class ConfirmSelectionHudViewModel : SelectionHudViewModel
    {
        public ConfirmSelectionHudViewModel(ConfirmSelectionViewModel selection) : base(selection)
        {
        }

        public ICommand ConfirmSelectionCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand ToggleWebcamCommand { get => Get<ICommand>(); set => Set(value); }
        public string MicOffToolTip { get => Get<string>(); set => Set(value); }
        public string MicOnToolTip { get => Get<string>(); set => Set(value); }
        public string SystemAudioOffToolTip { get => Get<string>(); set => Set(value); }
        public string SystemAudioOnToolTip { get => Get<string>(); set => Set(value); }
        public string WebcamOffToolTip { get => Get<string>(); set => Set(value); }
        public string WebcamOnToolTip { get => Get<string>(); set => Set(value); }
        public bool ShowWebcamToggle { get => Get<bool>(); set => Set(value); }
        public bool ShowSystemAudioToggle { get => Get<bool>(); set => Set(value); }
        public bool ShowPipOptions { get => Get<bool>(); set => Set(value); }
        public bool ShowPlacementOptions { get => Get<bool>(); set => Set(value); }
        public bool IsFullScreenWebcam { get => Get<bool>(); set => Set(value); }
        public PipPlacement PipPlacement { get => Get<PipPlacement>(); set => Set(value); }
        public bool MuteMicrophone { get => Get<bool>(); set => Set(value); }
        public bool MuteSystemAudio { get => Get<bool>(); set => Set(value); }
        public bool EnableMicrophoneToggle { get => Get<bool>(); set => Set(value); }
        public string SelectedMicrophone { get => Get<string>(); set => Set(value); }
        public ObservableCollection<string> Microphones { get => Get<ObservableCollection<string>>(); set => Set(value); }
        public bool RecordWebcam { get => Get<bool>(); set => Set(value); }
        public bool EnableWebcamToggle { get => Get<bool>(); set => Set(value); }
        public string SelectedWebcam { get => Get<string>(); set => Set(value); }
        public ObservableCollection<string> Webcams { get => Get<ObservableCollection<string>>(); set => Set(value); }
        public int VolumeLevel { get => Get<int>(); set => Set(value); }
    }

    /// <summary>The HUD that offers an image or a video of the area.</summary>
    public class ConfirmSelectionPrerecordingHudViewModel : SelectionHudViewModel
    {
        public ConfirmSelectionPrerecordingHudViewModel(ConfirmSelectionViewModel selection) : base(selection)
        {
        }

        public ICommand CaptureImageCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand CaptureVideoCommand { get => Get<ICommand>(); set => Set(value); }
    }

    /// <summary>The HUD while recording.</summary>
    public class RecordingHudViewModel : RecorderViewModel
    {
        public ICommand CancelRecordingCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand FinishRecordingCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand RestartRecordingCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand PauseCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand ToggleMicrophoneCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand ToggleSystemAudioCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand ToggleWebcamCommand { get => Get<ICommand>(); set => Set(value); }
        public TimeSpan VideoDuration { get => Get<TimeSpan>(); set => Set(value); }
        public TimeSpan MaxVideoDuration { get => Get<TimeSpan>(); set => Set(value); }
        public bool IsDurationLimited { get => Get<bool>(); set => Set(value); }
        public bool ShowWebcamToggle { get => Get<bool>(); set => Set(value); }
        public bool EnableWebcamToggle { get => Get<bool>(); set => Set(value); }
        public bool RecordWebcam { get => Get<bool>(); set => Set(value); }
        public bool MuteMicrophone { get => Get<bool>(); set => Set(value); }
        public bool MuteSystemAudio { get => Get<bool>(); set => Set(value); }
        public bool Paused { get => Get<bool>(); set => Set(value); }
        public string MicOffToolTip { get => Get<string>(); set => Set(value); }
        public string MicOnToolTip { get => Get<string>(); set => Set(value); }
        public string SystemAudioOffToolTip { get => Get<string>(); set => Set(value); }
        public string SystemAudioOnToolTip { get => Get<string>(); set => Set(value); }
        public string WebcamOffToolTip { get => Get<string>(); set => Set(value); }
        public string WebcamOnToolTip { get => Get<string>(); set => Set(value); }
        public int VolumeLevel { get => Get<int>(); set => Set(value); }
        public int SystemAudioLevel { get => Get<int>(); set => Set(value); }
    }

    /// <summary>The small HUD: webcam and pause only.</summary>
    public class MiniRecordingHudViewModel : RecorderViewModel
    {
        public ICommand ToggleCameraCommand { get => Get<ICommand>(); set => Set(value); }
        public ICommand PauseRecordingCommand { get => Get<ICommand>(); set => Set(value); }
        public bool RecordWebcam { get => Get<bool>(); set => Set(value); }
        public string ToggleCameraTooltip { get => Get<string>(); set => Set(value); }
    }

    public class CountdownViewModel : RecorderViewModel
    {
        public int Count { get => Get<int>(); set => Set(value); }
        public RectangleViewModel RecordingAreaPoints { get => Get<RectangleViewModel>(); set => Set(value); }
    }

    public class InitializingViewModel : RecorderViewModel
    {
        public RectangleViewModel RecordingAreaPoints { get => Get<RectangleViewModel>(); set => Set(value); }
    }

    /// <summary>The overlay while recording; Dialog, when set, is shown over the area.</summary>
    public class RecordingViewModel : RecorderViewModel
    {
        public RectangleViewModel RecordingAreaPoints { get => Get<RectangleViewModel>(); set => Set(value); }
        public RecordingDialogViewModel Dialog { get => Get<RecordingDialogViewModel>(); set => Set(value); }
    }

    public class RecordingDialogViewModel : RecorderViewModel
    {
        public string DialogTitle { get => Get<string>(); set => Set(value); }
        public string DialogText { get => Get<string>(); set => Set(value); }
        public ObservableCollection<RecordingDialogButtonViewModel> Buttons { get => Get<ObservableCollection<RecordingDialogButtonViewModel>>(); set => Set(value); }
    }

    public class RecordingDialogButtonViewModel : RecorderViewModel
    {
        public object Content { get => Get<object>(); set => Set(value); }
        public ICommand Command { get => Get<ICommand>(); set => Set(value); }
        public bool IsCancel { get => Get<bool>(); set => Set(value); }
        public bool IsDefault { get => Get<bool>(); set => Set(value); }
    }
}
