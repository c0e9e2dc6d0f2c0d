/*
 * Event data naming which setting changed, raised by JsonSettings after a value changes.
 */
using System;

namespace SnagitLite.Settings
{
    public class SettingChangedEventArgs : EventArgs
    {
        public Setting Setting { get; }

        public SettingChangedEventArgs(Setting setting)
        {
            Setting = setting;
        }
    }
}
