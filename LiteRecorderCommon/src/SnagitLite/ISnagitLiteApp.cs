/*
 * Abstracts the application lifecycle: InitializeComponent, then Run, which returns an int exit
 * code, then shutdown or forced exit. It also covers resource dictionaries, the main window, a
 * PostponeShutdown flag, and startup, closing, session-ending and exit events.
 */
using SnagitLite.Startup;
using System;
using System.Windows;
using System.Windows.Threading;

namespace SnagitLite
{
    public interface ISnagitLiteApp
    {
        void InitializeComponent();
        int Run();

        void ShutdownApp();

        void ForceExit();

        void AddResourceDictionary(ResourceDictionary resources);

        bool PostponeShutdown { get; set; }

        Window MainWindow { get; }

        event EventHandler<AppStartupEventArgs> AppStartup;
        event EventHandler<AppClosingEventArgs> AppClosing;
        event SessionEndingCancelEventHandler SessionEnding;
        event ExitEventHandler Exit;
    }
}
