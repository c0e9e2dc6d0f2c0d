/*
 * Builds the settings folder under local application data from the entry executable's name, for
 * example App.exe gives LocalAppData\App_Settings.
 */
using System;
using System.IO;
using System.Reflection;

namespace LiteRecorderCommon.Settings
{
	public class SettingsDirectoryResolver : ISettingsDirectoryResolver
	{
		public string Resolve()
		{
			var executableFileName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location);
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"{executableFileName}_Settings");
		}
	}
}
