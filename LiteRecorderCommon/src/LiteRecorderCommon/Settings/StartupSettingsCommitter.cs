/*
 * Writes the run-on-startup preference into the current user's Windows Run registry key. When
 * enabled, it stores the quoted executable path. When disabled, it removes the entry.
 */
using System;
using SnagitLite;
using SnagitLite.Installer;
using SnagitLite.Settings;
using SnagitLite.Startup;
using Microsoft.Win32;

namespace LiteRecorderCommon.Settings
{
	class StartupSettingsCommitter : IStartupSettingsCommitter
	{
		public StartupSettingsCommitter (
			ISettings settings,
			ISquirrelApp squirrelApp )
		{
			_settings = settings;
			_squirrelApp = squirrelApp;
		}

		public void CommitRunOnStartupSettings ( )
		{
			var runInTray = _settings.Get<Boolean?>( Setting.EnableRunInBackground );
			var runOnStartup = _settings.Get<Boolean>( Setting.EnableRunOnStartup );
			using var key = Registry.CurrentUser.OpenSubKey ( @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true );

			if ( runOnStartup )
			{
				var value = "\"" + _squirrelApp.ExePath + "\"";
				// The background setting is nullable, so only an explicit true adds the switch and
				// null counts as off.
				if ( runInTray == true )
				{
					value += " /background";
				}
				key.SetValue ( "TechSmith Capture", value );
			}
			else
			{
				// Passing false means removing an already absent value does not throw.
				key.DeleteValue ( "TechSmith Capture", false );
			}
		}
		private readonly ISettings _settings;

		private readonly ISquirrelApp _squirrelApp;
	}
}
