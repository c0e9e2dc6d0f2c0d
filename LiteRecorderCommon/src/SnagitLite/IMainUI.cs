/*
 * Main user interface with separate Initialize, Show and Hide calls.
 */
namespace SnagitLite
{
    public interface IMainUI
    {
        void Show();
        void Hide();
        void Initialize();
    }
}
