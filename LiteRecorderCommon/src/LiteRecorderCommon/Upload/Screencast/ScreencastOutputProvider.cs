/*
 * Supplies the Screencast plugin's output module, which is built on first use. The plugin is
 * created, initialized with the given context provider, and its first module is taken as the
 * TechSmith output.
 */
using System;
using System.Linq;
using TechSmith.ExtensibilityFramework;
using ScreencastPlugin = Screencast.ScreencastPlugin;

namespace LiteRecorderCommon.Upload.Screencast
{
    class ScreencastOutputProvider : IScreencastOutputProvider
    {
        private readonly IAppContextProvider _contextProvider;
        private readonly Lazy<TechSmith.ExtensibilityFramework.Plugins.Output.TechSmithOutput> _output;

        public ScreencastOutputProvider(IAppContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
            // Lazy defers building the plugin until ScreencastOutput is first read, and later
            // reads reuse the same object. Its default mode is thread-safe, so concurrent first
            // reads build it once.
            _output = new Lazy<TechSmith.ExtensibilityFramework.Plugins.Output.TechSmithOutput>(CreateOutput);
        }

        public TechSmith.ExtensibilityFramework.Plugins.Output.TechSmithOutput ScreencastOutput => _output.Value;

        private TechSmith.ExtensibilityFramework.Plugins.Output.TechSmithOutput CreateOutput()
        {
            ScreencastPlugin plugin = new ScreencastPlugin();
            plugin.Initialize(_contextProvider);
            var modules = plugin.GetModules();
            // If the plugin returns no modules, or the first one is not a TechSmithOutput,
            // ScreencastOutput yields null.
            return modules.FirstOrDefault() as TechSmith.ExtensibilityFramework.Plugins.Output.TechSmithOutput;
        }
    }
}
