// Stand-in for the outside library RecorderUI: the recording overlay, the HUD (with its mini HUD)
// and the webcam preview, as plain WPF windows whose looks come from Templates.xaml by the type of
// view model they show. Each is a wrapper that makes a new Window when needed, so it can be shown
// again after Close and can change AllowsTransparency after Show (WPF windows allow neither).
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using WPFCommonControls.ViewModels;

namespace RecorderUI
{
    public abstract class WindowHost
    {
        Window _window;
        object _dataContext;
        bool _isEnabled = true;
        bool _transparent;

        public event EventHandler Closed;
        public event CancelEventHandler Closing;

        /// <summary>The current window, or null before it is made and after it closed.</summary>
        public Window GetWindow() => _window;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                if (_window != null)
                    _window.DataContext = value;
                OnStateChanged();
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                if (_window != null)
                    _window.IsEnabled = value;
            }
        }

        public void Show() => EnsureWindow().Show();

        public void Hide() => _window?.Hide();

        public void Close() => _window?.Close();

        protected bool Transparent
        {
            get => _transparent;
            set
            {
                if (_transparent == value)
                    return;
                _transparent = value;
                if (_window != null)
                    Recreate();
            }
        }

        /// <summary>Makes the window with its content; the host sets DataContext and IsEnabled.</summary>
        protected abstract Window CreateWindow(bool transparent);

        protected virtual void OnStateChanged()
        {
        }

        protected Window EnsureWindow()
        {
            if (_window == null)
            {
                var window = CreateWindow(_transparent);
                window.Resources.MergedDictionaries.Add(new Templates());
                window.DataContext = _dataContext;
                window.IsEnabled = _isEnabled;
                window.Closing += OnClosing;
                window.Closed += OnClosed;
                _window = window;
                OnStateChanged();
            }
            return _window;
        }

        void OnClosing(object sender, CancelEventArgs e) => Closing?.Invoke(this, e);

        void OnClosed(object sender, EventArgs e)
        {
            if (sender != _window)
                return;
            _window = null;
            Closed?.Invoke(this, e);
        }

        /// <summary>
        /// Replaces a made window by one of the new transparency, silently (no Closing or Closed),
        /// shown if the old one was, and keeping the windows it owned.
        /// </summary>
        void Recreate()
        {
            var old = _window;
            bool visible = old.IsVisible;
            var owned = old.OwnedWindows.Cast<Window>().ToList();
            foreach (var w in owned)
                w.Owner = null;
            old.Closing -= OnClosing;
            old.Closed -= OnClosed;
            _window = null;
            old.Close();
            var fresh = EnsureWindow();
            if (!visible)
                return;
            fresh.Show();
            foreach (var w in owned)
                w.Owner = fresh;
        }

        protected static Window NewToolWindow() => new Window
        {
            WindowStyle = WindowStyle.None,
            ResizeMode = ResizeMode.NoResize,
            ShowInTaskbar = false,
            Topmost = true,
        };

        /// <summary>Sets a window's owner where WPF allows it (the owner must be shown).</summary>
        protected static void SetOwner(Window window, Window owner)
        {
            if (owner == null || (owner != window && owner.IsVisible))
                window.Owner = owner;
        }
    }

    /// <summary>The overlay over the whole virtual screen that shows the area being recorded.</summary>
    public class RecordingWindow : WindowHost, IRecordingWindow
    {
        public bool AllowsTransparency
        {
            get => Transparent;
            set => Transparent = value;
        }

        protected override Window CreateWindow(bool transparent)
        {
            var window = NewToolWindow();
            window.AllowsTransparency = transparent;
            window.Background = transparent ? Brushes.Transparent : Brushes.Black;
            window.Left = SystemParameters.VirtualScreenLeft;
            window.Top = SystemParameters.VirtualScreenTop;
            window.Width = SystemParameters.VirtualScreenWidth;
            window.Height = SystemParameters.VirtualScreenHeight;
            var content = new ContentControl { Focusable = false };
            content.SetBinding(ContentControl.ContentProperty, new Binding());
            window.Content = content;
            window.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape && window.DataContext is ConfirmSelectionViewModel vm)
                    vm.CancelSelectionCommand?.Execute(null);
            };
            return window;
        }
    }

    /// <summary>
    /// The control bar beside the recording area. While the mini HUD is available the user can
    /// fold it to the mini HUD (webcam and pause) and back; it unfolds when that is no longer
    /// available.
    /// </summary>
    public class HudWindow : WindowHost, IHudWindow
    {
        const double Gap = 8;
        RectangleViewModel _area;
        object _miniHudDataContext;
        bool _isMiniHudAvailable;
        bool _folded;
        ContentControl _content;
        Button _fold;

        public object MiniHudDataContext
        {
            get => _miniHudDataContext;
            set
            {
                _miniHudDataContext = value;
                OnStateChanged();
            }
        }

        public bool IsMiniHudAvailable
        {
            get => _isMiniHudAvailable;
            set
            {
                _isMiniHudAvailable = value;
                OnStateChanged();
            }
        }

        public Window Owner
        {
            get => GetWindow()?.Owner;
            set
            {
                if (GetWindow() != null)
                    SetOwner(GetWindow(), value);
            }
        }

        public void Show(RectangleViewModel recordingAreaPoints, Window owner)
        {
            if (_area != null)
                _area.PropertyChanged -= AreaChanged;
            _area = recordingAreaPoints;
            if (_area != null)
                _area.PropertyChanged += AreaChanged;
            var window = EnsureWindow();
            SetOwner(window, owner);
            window.Show();
            Place();
        }

        protected override Window CreateWindow(bool transparent)
        {
            var window = NewToolWindow();
            window.SizeToContent = SizeToContent.WidthAndHeight;
            window.Background = new SolidColorBrush(Color.FromRgb(0x2D, 0x2D, 0x30));
            window.Foreground = Brushes.White;
            _fold = new Button { Content = "\u2013", Width = 24, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
            _fold.Click += (s, e) =>
            {
                _folded = !_folded;
                OnStateChanged();
            };
            _content = new ContentControl { Focusable = false };
            var panel = new DockPanel();
            DockPanel.SetDock(_fold, Dock.Left);
            panel.Children.Add(_fold);
            panel.Children.Add(_content);
            window.Content = panel;
            window.SizeChanged += (s, e) => Place();
            return window;
        }

        protected override void OnStateChanged()
        {
            if (_content == null)
                return;
            bool miniHud = _isMiniHudAvailable && _miniHudDataContext != null;
            if (!miniHud)
                _folded = false;
            _fold.Visibility = miniHud ? Visibility.Visible : Visibility.Collapsed;
            _fold.Content = _folded ? "+" : "\u2013";
            _content.Content = _folded ? _miniHudDataContext : DataContext;
        }

        void AreaChanged(object sender, PropertyChangedEventArgs e) => Place();

        /// <summary>Centred below the area, else above it, else inside its bottom edge.</summary>
        void Place()
        {
            var window = GetWindow();
            if (window == null || _area == null || _area.Rect.IsEmpty)
                return;
            var area = _area.Rect;
            var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            double width = window.ActualWidth, height = window.ActualHeight;
            double top = area.Bottom + Gap;
            if (top + height > screen.Bottom)
                top = area.Top - Gap - height;
            if (top < screen.Top)
                top = area.Bottom - Gap - height;
            double left = area.Left + (area.Width - width) / 2;
            window.Left = Math.Max(screen.Left, Math.Min(left, screen.Right - width));
            window.Top = Math.Max(screen.Top, top);
        }
    }

    /// <summary>
    /// The window the webcam picture is drawn into, placed in the recording area. The user can drag
    /// it to another corner and size it; it then snaps to that corner.
    /// </summary>
    public class CameraPreviewWindow : WindowHost, ICameraPreviewWindow
    {
        const int WM_EXITSIZEMOVE = 0x0232;
        const double Margin = 12;
        Rect _captureRect;
        PipPlacement _placement = PipPlacement.BottomRight;

        public event EventHandler ResizeCompleted;
        public event EventHandler PlacementChanged;

        public double PipScale { get; set; } = 0.25;

        public PipPlacement Placement => _placement;

        public IntPtr Handle => GetWindow() == null ? IntPtr.Zero : new WindowInteropHelper(GetWindow()).Handle;

        public void InitializeHandle(Size size)
        {
            var window = EnsureWindow();
            window.Width = size.Width;
            window.Height = size.Height;
            new WindowInteropHelper(window).EnsureHandle();
        }

        public void Update(Rect captureRect, PipPlacement placement)
        {
            _captureRect = captureRect;
            _placement = placement;
            Place(EnsureWindow());
        }

        protected override Window CreateWindow(bool transparent)
        {
            var window = NewToolWindow();
            window.ResizeMode = ResizeMode.CanResizeWithGrip;
            window.Background = new SolidColorBrush(Color.FromRgb(0x20, 0x20, 0x20));
            window.Content = new TextBlock
            {
                Text = "Webcam",
                Foreground = Brushes.Gray,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            window.MouseLeftButtonDown += (s, e) => window.DragMove();
            window.SourceInitialized += (s, e) => HwndSource.FromHwnd(new WindowInteropHelper(window).Handle).AddHook(WndProc);
            return window;
        }

        void Place(Window window)
        {
            var rect = PositionHelper.GetPosition(_captureRect, _placement, PipScale, Margin);
            if (rect.IsEmpty)
                return;
            window.Left = rect.Left;
            window.Top = rect.Top;
            window.Width = rect.Width;
            window.Height = rect.Height;
        }

        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            var window = GetWindow();
            if (msg == WM_EXITSIZEMOVE && window != null && _placement != PipPlacement.None && !_captureRect.IsEmpty)
            {
                PipScale = Math.Max(0.1, Math.Min(1.0, window.ActualWidth / _captureRect.Width));
                var corner = PositionHelper.NearestCorner(_captureRect,
                    new Point(window.Left + window.ActualWidth / 2, window.Top + window.ActualHeight / 2));
                bool moved = corner != _placement;
                _placement = corner;
                Place(window);
                if (moved)
                    PlacementChanged?.Invoke(this, EventArgs.Empty);
                ResizeCompleted?.Invoke(this, EventArgs.Empty);
            }
            return IntPtr.Zero;
        }
    }
}
