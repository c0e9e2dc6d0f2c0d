/*
 * Supplies startup arguments: the injected parameterless constructor reads the process arguments
 * minus the executable path, while a non-null override array replaces them.
 */
using Unity;
using System;
using System.Linq;

namespace SnagitLite.Startup
{
    public class CommandLineParamsSource : ICommandLineParamsSource
    {
        [InjectionConstructor]
        public CommandLineParamsSource() : this(null)
        {
        }

        public CommandLineParamsSource(string[] paramsOverride)
        {
            Parameters = paramsOverride ?? Environment.GetCommandLineArgs().Skip(1).ToArray();
        }

        public string[] Parameters { get; }
    }
}
