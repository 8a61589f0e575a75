using System.Windows;

namespace CyviNia.GamerGift.Wpf.Updater
{
    public partial class App : Application
    {
    }
}
