/*
 * Registers, unregisters and queries hotkeys, and switches their suppression on or off.
 */
namespace SnagitLite
{
    public interface IHotKeys
    {
        bool IsRegistered(HotKey hotkey);
        bool RegisterHotkey(HotKey hotkey);
        void UnregisterHotkey(HotKey hotkey);
        bool SuppressHotkeys(bool suppress);
    }
}
