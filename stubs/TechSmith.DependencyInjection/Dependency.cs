// Stand-in for the outside library TechSmith.DependencyInjection: the process-wide container that
// the interop libraries register their services in; the app sets it to its own container adapter.
using System;
using System.Collections.Generic;

namespace TechSmith.DependencyInjection
{
    public static class Dependency
    {
        public static IDependencyContainer DependencyContainer { get; set; }
    }

    public interface IDependencyContainer : IDisposable
    {
        void RegisterInstance<T>(T instance);
        void RegisterInstance<T>(T instance, string name);
        void RegisterType<TFrom, TTo>(params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;
        void RegisterType<TFrom, TTo>(string name, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;
        void RegisterType<TFrom, TTo>(UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;
        void RegisterType<TFrom, TTo>(string name, UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;
        T Resolve<T>();
        object Resolve(Type t);
        T Resolve<T>(string name);
        object Resolve(Type t, string name);
        IEnumerable<object> ResolveAll(Type t);
    }

    /// <summary>An injection member (constructor, property, method) handed to the container.</summary>
    public abstract class UnityInjectionMemberAdapter
    {
    }

    /// <summary>A lifetime (per resolve, shared, ...) handed to the container.</summary>
    public abstract class UnityLifetimeManagerAdapter
    {
    }
}
