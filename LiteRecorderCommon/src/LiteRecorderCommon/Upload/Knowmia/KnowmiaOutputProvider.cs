/*
 * Creates and initialises the Knowmia plugin the first time KnowmiaOutput is read, then returns
 * the same module on every later read.
 */
using System;
using System.Linq;
using Knowmia;
using TechSmith.ExtensibilityFramework;

namespace LiteRecorderCommon.Upload.Knowmia
{
    /// <summary>
    /// Loads the Knowmia plugin on first use and hands out its output module.
    /// </summary>
    class KnowmiaOutputProvider : IKnowmiaOutputProvider
    {
        private readonly IAppContextProvider _contextProvider;
        private readonly Lazy<IKnowmiaOutput> _output;

        public KnowmiaOutputProvider(IAppContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
            // Lazy's default mode runs CreateOutput at most once, even when reads happen at the
            // same time. An exception it throws is cached and rethrown on later reads.
            _output = new Lazy<IKnowmiaOutput>(CreateOutput);
        }

        public IKnowmiaOutput KnowmiaOutput => _output.Value;

        private IKnowmiaOutput CreateOutput()
        {
            var plugin = new KnowmiaPlugin();
            plugin.Initialize(_contextProvider);
            // KnowmiaOutput is null when the plugin has no modules or its first module is not an
            // IKnowmiaOutput.
            return plugin.GetModules().FirstOrDefault() as IKnowmiaOutput;
        }
    }
}
