/*
 * Reports no debug menu; the property is virtual, so a subclass can return true.
 */
namespace SnagitLite
{
    public class BuildDependencies : IBuildDependencies
    {
        public virtual bool ShowDebugMenu
        {
            get { return false; }
        }
    }
}
