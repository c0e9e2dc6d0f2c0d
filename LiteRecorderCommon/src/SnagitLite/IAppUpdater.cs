/*
 * Contract to update the app asynchronously, start an update timer and display update
 * notifications.
 */
using System.Threading.Tasks;

namespace SnagitLite
{
    public interface IAppUpdater    
    {
        Task UpdateAppAsync();
        void StartUpdateTimer();
        void DisplayUpdateNotifications();
    }
}
