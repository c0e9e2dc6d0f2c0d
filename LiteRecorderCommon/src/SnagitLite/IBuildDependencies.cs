/*
 * Exposes one build-dependent flag that tells whether the debug menu is shown.
 */
namespace SnagitLite
{
   
    public interface IBuildDependencies
    {
        bool ShowDebugMenu { get; }
    }
}
