/*
 * Lets plugins ask for app contexts by type, and each request is answered by what the Unity
 * container resolves for that type.
 */
using Unity;
using TechSmith.ExtensibilityFramework;

namespace LiteRecorderCommon.Upload
{
    internal class DependencyContainerContextProvider : IAppContextProvider
    {
        private readonly UnityContainer _container;

        public DependencyContainerContextProvider(UnityContainer container)
        {
            _container = container;
        }

        #region Implementation of IAppContextProvider

        public T GetContext<T>() where T : IAppContext
        {
            return _container.Resolve<T>();
        }

        /// <summary>
        /// A Unity ResolutionFailedException becomes a false return with context set to default,
        /// while any other exception still propagates. GetContext lets every exception escape.
        /// </summary>
        public bool TryGetContext<T>(out T context) where T : IAppContext
        {
            try
            {
                context = _container.Resolve<T>();
                return true;
            }
            catch (ResolutionFailedException)
            {
            }

            context = default(T);
            return false;
        }

        #endregion
    }
}
