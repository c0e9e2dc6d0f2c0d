/*
 * Wires the Unity container into the shared dependency adapter and the interop libraries, and owns
 * one interop injection object that it disposes. Code resolving through
 * Dependency.DependencyContainer sees this container only after RegisterCommonDependencies runs.
 */
using System;
using LiteRecorderInterop;
using Unity;
using TechSmith.DependencyInjection;

namespace SnagitLite.Utilities
{
    public class CommonDependencyRegistrar : IDisposable
    {
        private readonly LiteRecorderInterop.DependencyInjection _injection;
        private bool _disposed;

        public CommonDependencyRegistrar()
        {
            _injection = new LiteRecorderInterop.DependencyInjection();
        }

        public void RegisterCommonDependencies(UnityContainer container)
        {
            Dependency.DependencyContainer = new UnityDependencyContainerAdapter(container);

            DependencyInjection.Initialize(container);
            VideoPlayerInterop.Bootstrapper.RegisterDependencies();
            _injection.Initialize();
        }

        ~CommonDependencyRegistrar()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: the injection object is released only on an explicit Dispose,
        /// not from the finalizer, and repeat calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _injection.Dispose();
            }

            _disposed = true;
        }
    }
}
