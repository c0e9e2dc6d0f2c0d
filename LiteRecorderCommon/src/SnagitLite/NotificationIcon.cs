/*
 * Keeps a Windows Forms tray icon for the app while it runs in the background. The icon is shown
 * only when the app config allows background running and the EnableRunInBackground setting is
 * explicitly true. It is checked once when the app starts and then follows changes to that
 * setting. The icon and its menu are built the first time it is shown. Menu items and left clicks
 * only raise ShowMainUIClick or StartCaptureClick for subscribers, while Exit goes through the
 * app's shutdown. While the icon is shown, it listens to the app's Exit event so it can leave the
 * tray.
 */
using LiteRecorderCommon;
using LiteRecorderRes;
using SnagitLite.Settings;
using System;
using System.Security;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Resources;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace SnagitLite
{
    internal class NotificationIcon : INotifyIcon
    {
        public event EventHandler ShowMainUIClick;
        public event EventHandler StartCaptureClick;

        private readonly NotifyIcon _notifyIcon;
        private readonly ISnagitLiteApp _app;
        private readonly IAppConfig _config;
        private readonly ISettings _settings;
        /// <summary>
        /// Set after the first InitializeNotifyIcon, so the icon image and menu are built once
        /// however often Show runs.
        /// </summary>
        private bool _initialized;
        private readonly IMessageBox _messageBox;
        private readonly LiteRecorderCommon.Settings.IStartupSettingsCommitter _startupSettingsCommitter;

        public NotificationIcon(ISnagitLiteApp app, IAppConfig appConfig, ISettings settings, IMessageBox messageBox,
            LiteRecorderCommon.Settings.IStartupSettingsCommitter startupSettingsCommitter)
        {
            _notifyIcon = new NotifyIcon { Text = Resources.ObsaDexCapture };
            _app = app;
            _config = appConfig;
            _settings = settings;
            _messageBox = messageBox;
            _startupSettingsCommitter = startupSettingsCommitter;

            _app.AppStartup += AppStartup;
            _settings.SettingChanged += SettingChanged;
        }

        /// <summary>
        /// The setting has three states: null means the user has not been asked yet, and only an
        /// explicit true counts as enabled.
        /// </summary>
        public bool IsEnabled => _config.AllowRunInBackground && _settings.Get<bool?>(Setting.EnableRunInBackground) == true;

        public void PromptIfUndecided()
        {
            if (!_config.AllowRunInBackground)
            {
                return;
            }
            // The prompt appears only while the setting is null; once either answer is stored, it
            // is never shown again.
            if (_settings.Get<bool?>(Setting.EnableRunInBackground) == null)
            {
                var result = _messageBox.ShowModal(
                    null,
                    Resources.RunInBackgroundTitle,
                    Resources.RunInBackgroundMessage,
                    MessageBoxButton.YesNo,
                    new System.Collections.Generic.Dictionary<MessageBoxResult, string>
                    {
                        {MessageBoxResult.Yes, Resources.RunInBackground},
                        {MessageBoxResult.No, Resources.ExitCapture}
                    });
                // Stores true for Yes and false for No or any other result, such as a dismissed
                // dialog.
                _settings.Set<bool?>(Setting.EnableRunInBackground, result == MessageBoxResult.Yes);
                // The Run entry carries /background only while running in the background is on.
                _startupSettingsCommitter.CommitRunOnStartupSettings();
            }
        }

        private void AppStartup(object sender, AppStartupEventArgs e)
        {
            // Unsubscribes first, so this handler acts on a single startup only.
            _app.AppStartup -= AppStartup;
            if (IsEnabled)
            {
                Show();
            }
        }

        private void SettingChanged(object sender, Settings.SettingChangedEventArgs e)
        {
            // Ignored when the config forbids background running, so a setting change alone can
            // never bring the icon up.
            if (!_config.AllowRunInBackground || e.Setting != Setting.EnableRunInBackground)
            {
                return;
            }
            if (IsEnabled)
            {
                Show();
                // The balloon appears only when the setting is turned on while the app is running,
                // not at startup; 10000 is the requested timeout in milliseconds.
                _notifyIcon?.ShowBalloonTip(
                    10000, 
                    Resources.RunInBackgroundNotificationTitle,
                    Resources.RunInBackgroundNotification,
                    ToolTipIcon.Info);
            }
            else
            {
                Hide();
            }
        }

        private void Show()
        {
            if (!_initialized)
            {
                InitializeNotifyIcon();
                _initialized = true;
            }
            // Joined on every show, as Hide leaves it: the icon leaves the tray when the app exits.
            _app.Exit += ApplicationClosing;
            _notifyIcon.Visible = true;
        }

        private void Hide()
        {
            _notifyIcon.Visible = false;
            _app.Exit -= ApplicationClosing;
        }

        private void InitializeNotifyIcon()
        {
            // If the resource yields no stream, no image is set and the menu is still built.
            StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/RelayRecorder;component/ObsaDexCapture.ico"));
            if (resourceInfo?.Stream != null)
            {
                _notifyIcon.Icon = new System.Drawing.Icon(resourceInfo.Stream);
            }
            var openMenuItem = new MenuItem(Resources.ShowCaptureWindowMenuHeader);
            // Menu items only raise events; subscribers decide what to show or capture.
            openMenuItem.Click += (sender, args) => ShowMainUIClick?.Invoke(this, EventArgs.Empty);
            var captureMenuItem = new MenuItem(Resources.StartCaptureMenuHeader);
            captureMenuItem.Click += (sender, args) => StartCaptureClick?.Invoke(this, EventArgs.Empty);

            var exitMenuItem = new MenuItem(Resources.ExitApp);
            exitMenuItem.Click += ExitApp;

            _notifyIcon.ContextMenu = new ContextMenu();
            _notifyIcon.ContextMenu.MenuItems.Add(openMenuItem);
            _notifyIcon.ContextMenu.MenuItems.Add(captureMenuItem);
            _notifyIcon.ContextMenu.MenuItems.Add(exitMenuItem);

            // Only left clicks open the main UI; right clicks are left to the context menu.
            _notifyIcon.MouseClick += TrayIconClick;
        }

        private void ExitApp(object sender, EventArgs args)
        {
            _app.ShutdownApp();
        }

        private void TrayIconClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ShowMainUIClick?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ApplicationClosing(object sender, ExitEventArgs e)
        {
            // Unsubscribes so the handler runs once per Show, then hides the icon.
            _app.Exit -= ApplicationClosing;
            _notifyIcon.Visible = false;
        }
    }
}
