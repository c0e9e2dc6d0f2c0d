/*
 * Progress bar that hides itself from UI automation by giving no peer while disabled.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace SnagitLite.MessageBox
{
    internal class DisableableAutomationProgressBar : ProgressBar
    {
        protected override AutomationPeer OnCreateAutomationPeer() => IsEnabled ? base.OnCreateAutomationPeer() : null;
    }
}
