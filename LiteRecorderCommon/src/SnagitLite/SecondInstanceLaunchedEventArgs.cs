/*
 * Event data types: one carries a string array of arguments plus a Handled flag that handlers can
 * set, and the other carries a single AuthCode string.
 */
using System;

namespace SnagitLite
{
    public class SecondInstanceLaunchedEventArgs : EventArgs
    {
        public SecondInstanceLaunchedEventArgs(string[] args)
        {
            Args = args;
        }
        public string[] Args { get; }
        public bool Handled { get; set; }
    }

    public class AuthCodeReceivedEventArgs : EventArgs
    {
        public AuthCodeReceivedEventArgs(string authCode)
        {
            AuthCode = authCode;
        }

        public string AuthCode { get; }
    }
}
