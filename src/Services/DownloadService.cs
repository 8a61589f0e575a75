/*
 * Starts an asynchronous download of a URI into memory and reports progress and completion through
 * caller-supplied callbacks, using a new WebClient for each call.
 */
using System;
using System.Net;

namespace CyviNia.GamerGift.Wpf.Updater.Services
{
    public class DownloadService : IDownloadService
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Download(Uri address, Action<DownloadDataCompletedEventArgs> downloadCompletedAction,
            Action<DownloadProgressChangedEventArgs> downloadProgressChangedAction)
        {
            // Only the address and the completion callback are required; the progress callback may
            // be null.
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (downloadCompletedAction == null)
            {
                throw new ArgumentNullException("downloadCompletedAction");
            }

            var webClient = new WebClient();
            // WebClient raises these events on the SynchronizationContext captured when the
            // download starts, so a call from the WPF UI thread gets its callbacks on that thread.
            webClient.DownloadDataCompleted +=
                (sender, args) =>
                {
                    // The client is disposed before the callback runs; the callback must check
                    // args.Error and args.Cancelled before reading args.Result, which throws when
                    // the download failed.
                    webClient.Dispose();
                    downloadCompletedAction(args);
                };

            webClient.DownloadProgressChanged +=
                (sender, args) =>
                {
                    // A null progress callback is skipped rather than invoked.
                    downloadProgressChangedAction?.Invoke(args);
                };

            // Returns at once; the data arrive later through DownloadDataCompleted.
            webClient.DownloadDataAsync(address);
        }
    }
}
