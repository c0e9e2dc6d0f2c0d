/*
 * Exposes a UnityContainer through IDependencyContainer by forwarding instance registration and
 * resolution to it. Of the four RegisterType overloads, only the one without a name or lifetime
 * manager does anything, and the rest throw NotSupportedException. Dispose does nothing, so the
 * wrapped container is left for its creator to dispose.
 */
using System;
using System.Collections.Generic;

using Unity;

using TechSmith.DependencyInjection;

using SnagitLite.Utilities;

namespace SnagitLite.Utilities
{
    /// <summary>
    /// Adapts a Unity container to a Snagit-standard IDependencyContainer.
    /// </summary>
    internal class UnityDependencyContainerAdapter : IDependencyContainer
    {

        /// <summary>
        /// Supplied by the caller; the adapter never creates or disposes it.
        /// </summary>
        private readonly UnityContainer _container;

        public UnityDependencyContainerAdapter(UnityContainer container)
        {
            _container = container;
        }

        public void RegisterInstance<T>(T instance)
        {
            // Registers under the compile-time type T, not the instance's runtime type.
            _container.RegisterInstance(instance);
        }

        public void RegisterInstance<T>(T instance, string name)
        {
            _container.RegisterInstance(typeof(T), name, instance);
        }

        /// <summary>
        /// Named registrations are rejected here; use RegisterInstance with a name to register
        /// under a name.
        /// </summary>
        public void RegisterType<TFrom, TTo>(string name, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            throw new NotSupportedException();
        }

        public void RegisterType<TFrom, TTo>(params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            // The injectionMembers are dropped, so anything passed in has no effect on the
            // registration.
            _container.RegisterType<TFrom, TTo>();
        }

        /// <summary>
        /// Lifetime managers are rejected, so types registered through this adapter get Unity's
        /// default lifetime.
        /// </summary>
        public void RegisterType<TFrom, TTo>(UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            throw new NotSupportedException();
        }

        public void RegisterType<TFrom, TTo>(string name, UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            throw new NotSupportedException();
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        public object Resolve(Type t)
        {
            return _container.Resolve(t);
        }

        public T Resolve<T>(string name)
        {
            return _container.Resolve<T>(name);
        }

        public object Resolve(Type t, string name)
        {
            return ((IUnityContainer)_container).Resolve(t, name);
        }

        public IEnumerable<object> ResolveAll(Type t)
        {
            return _container.ResolveAll(t);
        }

        public void Dispose()
        {
        }
    }
}
