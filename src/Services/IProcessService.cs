/*
 * Declares a contract for stopping processes by name and starting a file.
 */
namespace CyviNia.GamerGift.Wpf.Updater.Services
{
    public interface IProcessService
    {
        void Kill(string processName);

        void Start(string fileName);
    }
}
