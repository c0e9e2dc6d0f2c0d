/*
 * Read-only settings access through one generic getter keyed by a Setting value.
 */
namespace SnagitLite.Settings
{
    public interface IReadOnlySettings
    {
        T Get<T>(Setting setting);
    }
}
