using System;
using Microsoft.Win32;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Interface to abstract over the Microsoft Win32 registry implementation,
    /// which throws SecurityExceptions when used on end user systems.
    /// </summary>
    public interface IRegistry
    {
        /// <summary>
        /// Root key for the current user's settings; subkeys opened from it must be disposed.
        /// </summary>
        IRegistryKey CurrentUser { get; }
    }

    /// <summary>
    /// Interface to abstract over the Microsoft Win32 registry implementation,
    /// which throws SecurityExceptions when used on end user systems.
    /// </summary>
    public interface IRegistryKey : IDisposable
    {
        /// <summary>
        /// Opens the subkey, or creates it if it does not exist; the caller disposes the result.
        /// </summary>
        IRegistryKey CreateSubKey(string subkey);
        void SetValue(string name, object value);
        void SetValue(string name, object value, RegistryValueKind valueKind);
        object GetValue(string name);
        /// <summary>
        /// With throwOnMissingValue false, a missing value is not an error.
        /// </summary>
        void DeleteValue(string name, bool throwOnMissingValue);
        void DeleteSubKeyTree(string subkey);
    }
}
