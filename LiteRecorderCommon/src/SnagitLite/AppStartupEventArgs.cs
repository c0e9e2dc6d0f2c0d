/*
 * Event data types: startup passes the command-line arguments on, and closing lets any handler
 * cancel by setting Cancel.
 */
using System;

namespace SnagitLite
{
    public class AppStartupEventArgs : EventArgs
    {
        public AppStartupEventArgs(string[] args)
        {
            Args = args;
        }
        public string[] Args { get; }
    }

    public class AppClosingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
