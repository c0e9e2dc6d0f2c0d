/*
 * Checks for a first instance, forwards parameters to a running one, and signals later launches
 * and received auth codes.
 */
using System;

namespace SnagitLite
{
    public interface ISingleInstance
    {
        bool IsFirstInstance();
        bool ForwardParamsToRunningInstance();

        event EventHandler<SecondInstanceLaunchedEventArgs> SecondInstanceLaunched;
        event EventHandler<AuthCodeReceivedEventArgs> AuthCodeReceived;
    }
}
