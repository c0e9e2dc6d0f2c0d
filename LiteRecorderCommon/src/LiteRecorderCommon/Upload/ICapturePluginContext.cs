/*
 * Combines the plugin and app context contracts into one, and adds an event that listeners can
 * subscribe to.
 */
using System;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.Upload
{
	public interface ICapturePluginContext : IPluginContext, IAppContext
	{
		event EventHandler PluginEvent;
	}
}
