using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CyviNia.GamerGift.Services;
using CyviNia.GamerGift.Services.Zip;
using CyviNia.GamerGift.Wpf.Updater.Services;
using CommonServiceLocator;

namespace CyviNia.GamerGift.Wpf.Updater.ViewModels
{
    // ReSharper disable once ClassCanBeSealed.Global
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes the ViewModelLocator class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ViewModelLocator()
        {
            // Bindings and view models resolve through the service locator, so it must point at
            // the SimpleIoc container before any registration or lookup.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            #region Service Registration
            // The check keeps a dialog service registered earlier from being replaced, and
            // SimpleIoc throws when one interface is registered twice.
            if (SimpleIoc.Default.IsRegistered<GalaSoft.MvvmLight.Views.IDialogService>() == false)
            {
                SimpleIoc.Default.Register<GalaSoft.MvvmLight.Views.IDialogService, DialogService>();
            }

            SimpleIoc.Default.Register<IEnvironmentService, EnvironmentService>();

            if (ViewModelBase.IsInDesignModeStatic)
            {
                SimpleIoc.Default.Register<IDownloadService, Design.DownloadService>();
                SimpleIoc.Default.Register<IProcessService, Design.ProcessService>();
            }
            else
            {
                SimpleIoc.Default.Register<IDownloadService, Services.DownloadService>();
                SimpleIoc.Default.Register<IProcessService, Services.ProcessService>();
            }
            SimpleIoc.Default.Register<IZipService, ZipService>();
            #endregion

            // MainViewModel is registered last; SimpleIoc builds it lazily with the services above
            // injected, and Main returns that same instance each time.
            SimpleIoc.Default.Register<MainViewModel>();
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main => ServiceLocator.Current.GetInstance<MainViewModel>();
    }
}
