/*
 * Exposes one read-only screencast output object to the code that needs it.
 */
using TechSmith.ExtensibilityFramework.Plugins.Output;

namespace LiteRecorderCommon.Upload.Screencast
{
	public interface IScreencastOutputProvider
	{
		TechSmithOutput ScreencastOutput { get; }
	}
}
