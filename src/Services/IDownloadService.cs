/*
 * Declares a download contract that reports progress and completion through callbacks supplied by
 * the caller rather than through a return value.
 */
using System;
using System.Net;

namespace CyviNia.GamerGift.Wpf.Updater.Services
{
    public interface IDownloadService
    {
        void Download(Uri address, Action<DownloadDataCompletedEventArgs> downloadCompletedAction,
            Action<DownloadProgressChangedEventArgs> downloadProgressChangedAction);
    }
}
