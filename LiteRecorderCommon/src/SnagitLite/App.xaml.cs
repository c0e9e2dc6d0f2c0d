/*
 * The WPF application object, exposed to the rest of the program through ISnagitLiteApp, which
 * forwards Run, MainWindow, SessionEnding and Exit to the matching Application members. On startup
 * it merges a high-contrast brush dictionary when Windows high contrast is on, then raises
 * AppStartup with the command-line arguments. ShutdownApp first raises AppClosing so any handler
 * can cancel. It then either shuts down at once or, while PostponeShutdown is set, checks once a
 * second and shuts down as soon as the flag clears.
 */
using LiteRecorderRes;
using System;
using System.Windows;
using System.Windows.Threading;

namespace SnagitLite
{
    public partial class App : ISnagitLiteApp
    {
        /// <summary>
        /// Created by the first postponed ShutdownApp only; a later postponed call while it is
        /// running does not start a second timer.
        /// </summary>
        private DispatcherTimer _postponeShutdownTimer;

        /// <summary>
        /// Null when the running Application does not implement ISnagitLiteApp.
        /// </summary>
        public static ISnagitLiteApp Current => System.Windows.Application.Current as ISnagitLiteApp;
        public bool PostponeShutdown { get; set; }

        Window ISnagitLiteApp.MainWindow
        {
            get => System.Windows.Application.Current?.MainWindow;
        }

        public void AddResourceDictionary(ResourceDictionary resources)
        {
            Resources.MergedDictionaries.Add(resources);
        }

        public event EventHandler<AppStartupEventArgs> AppStartup;
        public event EventHandler<AppClosingEventArgs> AppClosing;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (System.Windows.SystemParameters.HighContrast)
            {
                Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("/LiteRecorderRes;Component/HighContrastBrushes.xaml", UriKind.RelativeOrAbsolute)
                });
            }
            // Raised after the high-contrast brushes are merged, so handlers that build UI already
            // see them.
            AppStartup?.Invoke(this, new AppStartupEventArgs(e.Args));
        }

        public void ForceExit()
        {
            // Ends the process with exit code 0 without raising AppClosing and without waiting on
            // PostponeShutdown.
            Environment.Exit(0);
        }

        public void ShutdownApp()
        {
            var ea = new AppClosingEventArgs();
            AppClosing?.Invoke(this, ea);
            // A handler that sets Cancel stops this shutdown entirely; nothing retries it later.
            if (ea.Cancel)
            {
                return;
            }
            if (PostponeShutdown)
            {
                if (_postponeShutdownTimer == null)
                {
                    _postponeShutdownTimer =  new DispatcherTimer { Interval = TimeSpan.FromSeconds(1.0) };
                    _postponeShutdownTimer.Tick += (sender, e) =>
                    {
                        // Example: if an update holds PostponeShutdown for 2.5 seconds, the tick
                        // at 3 seconds finds it cleared, stops the timer and shuts down.
                        if (!PostponeShutdown)
                        {
                            _postponeShutdownTimer.Stop();
                            Shutdown();
                        }
                    };
                    _postponeShutdownTimer.Start();
                }
            }
            else
            {
                // Stops a timer left over from an earlier postponed call, so it cannot call
                // Shutdown a second time.
                _postponeShutdownTimer?.Stop();
                Shutdown();
            }
        }

        int ISnagitLiteApp.Run()
        {
            return Run();
        }

        event SessionEndingCancelEventHandler ISnagitLiteApp.SessionEnding
        {
            add { SessionEnding += value; }
            remove { SessionEnding -= value; }
        }

        event ExitEventHandler ISnagitLiteApp.Exit
        {
            add { Exit += value; }
            remove { Exit -= value; }
        }
    }
}
