using System;
using System.Net;
using CyviNia.GamerGift.Wpf.Updater.Services;

namespace CyviNia.GamerGift.Wpf.Updater.Design
{
    // ReSharper disable once ClassCanBeSealed.Global
    public class DownloadService : IDownloadService
    {
        /// <summary>
        /// Neither callback is ever invoked, so anything waiting for completion or progress never
        /// continues.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Download(Uri address, Action<DownloadDataCompletedEventArgs> downloadCompletedAction, Action<DownloadProgressChangedEventArgs> downloadProgressChangedAction)
        {
        }
    }
}
