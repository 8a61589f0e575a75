/*
 * Runs an updater window that replaces files in an install folder from up to two zip archives and
 * then relaunches a program. Construction calls Initialize, which parses the command line, fills
 * the install path, start-up source and download links, and stops if the path or both links are
 * unusable. Otherwise it kills running processes and starts Download, which fetches both archives
 * concurrently, merges their byte counts into one progress percentage, extracts them into the
 * install folder and broadcasts a finished message. The launch command then starts one executable,
 * chosen from the start-up source, and shuts the application down.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Views;

using CyviNia.GamerGift.Communication;
using CyviNia.GamerGift.Services;
using CyviNia.GamerGift.Services.Zip;
using CyviNia.GamerGift.Wpf.Updater.Messages;
using CyviNia.GamerGift.Wpf.Updater.Properties;
using CyviNia.GamerGift.Wpf.Updater.Services;

namespace CyviNia.GamerGift.Wpf.Updater.ViewModels
{
    /// <summary>
    /// Every bindable property has a private setter, so the UI only observes state that this
    /// class's own update sequence changes.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Initialize runs only after all services are stored, because it uses them straight away;
        /// being async void, the constructor returns at its first await.
        /// </summary>
        public MainViewModel(IDialogService dialogService, IEnvironmentService environmentService,
            IProcessService processService, IDownloadService downloadService, IZipService zipService)
        {
            _dialogService = dialogService;
            _environmentService = environmentService;
            _processService = processService;
            _downloadService = downloadService;
            _zipService = zipService;
            Initialize();
        }

        private readonly IDialogService _dialogService;
        private readonly IDownloadService _downloadService;
        private readonly IEnvironmentService _environmentService;
        private readonly IProcessService _processService;
        private readonly IZipService _zipService;
        /// <summary>
        /// Latest byte counts for each archive, written by the two progress callbacks and combined
        /// by UpdateDownloadProgress into one percentage.
        /// </summary>
        private int _downloadProgressPercentage;
        private long _gameEngineBytesReceived;
        private Uri _gameEngineDownloadUri;
        private long _gameEngineTotalBytesToReceive;
        private string _gameEngineVersion;
        private long _gamerGiftBytesReceived;
        private Uri _gamerGiftDownloadUri;
        private string _gamerGiftPath;
        private long _gamerGiftTotalBytesToReceive;
        private string _gamerGiftVersion;
        private bool _isBusy;
        private bool _isExtracting;
        private RelayCommand _launchCommand;
        private string _progressMessage;
        /// <summary>
        /// Compared against "toolball" to choose the window title, the launch button text and which
        /// executable LaunchCommand starts; any other value, null included, selects the GamerGift
        /// variants.
        /// </summary>
        private string _startUpBy;
        private string _updateContent;

        public int DownloadProgressPercentage
        {
            get => _downloadProgressPercentage;
            private set => Set(ref _downloadProgressPercentage, value);
        }

        public string GameEngineVersion
        {
            get => _gameEngineVersion;
            private set => Set(ref _gameEngineVersion, value);
        }

        public string GamerGiftVersion
        {
            get => _gamerGiftVersion;
            private set => Set(ref _gamerGiftVersion, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            private set => Set(ref _isBusy, value);
        }

        public bool IsExtracting
        {
            get => _isExtracting;
            private set => Set(ref _isExtracting, value);
        }

        /// <summary>
        /// Computed from _startUpBy, so Initialize raises PropertyChanged for it by hand after
        /// setting that field.
        /// </summary>
        public string LaunchButtonContent => "toolball" == _startUpBy ? Resources.LaunchToolBall : Resources.LaunchGamerGift;

        public RelayCommand LaunchCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards; the async lambda runs as
                // async void, so the error dialog is awaited inside the command itself.
                _launchCommand = _launchCommand ?? new RelayCommand(async () =>
                                                                    {
                                                                        try
                                                                        {
                                                                            if ("toolball" == _startUpBy)
                                                                            {
                                                                                _processService.Start(Path.Combine(_gamerGiftPath,
                                                                                                                   "ToolBall.exe"));
                                                                            }

                                                                            else
                                                                            {
                                                                                _processService.Start(Path.Combine(_gamerGiftPath,
                                                                                                                   "GamerGift.exe"));
                                                                            }
                                                                        }
                                                                        catch (Exception exception)
                                                                        {
                                                                            // Start failures are only reported; control still
                                                                            // falls through to the shutdown below.
                                                                            await _dialogService.ShowError(exception, Resources.Error, null, null);
                                                                        }

                                                                        // The application shuts down whether or not the
                                                                        // process started.
                                                                        Application.Current.Shutdown();
                                                                    });
                return _launchCommand;
            }
        }

        public string ProgressMessage
        {
            get => _progressMessage;
            private set => Set(ref _progressMessage, value);
        }

        public string Title => "toolball" == _startUpBy ? Resources.UpdateToolBallWindowTitle : Resources.UpdateGamerGiftWindowTitle;

        public string UpdateContent
        {
            get => _updateContent;
            private set => Set(ref _updateContent, value);
        }

        /// <summary>
        /// async void, so it is started without awaiting from Initialize and carries out the whole
        /// update sequence to its end.
        /// </summary>
        private async void Download()
        {
            // Both download tasks are created before anything is awaited, so the two transfers run
            // at the same time.
            var downloadGamerGiftTask = DownloadGamerGift();

            var downloadGameEngineTask = DownloadGameEngine();

            await Task.WhenAll(downloadGamerGiftTask, downloadGameEngineTask);
            // These awaits return at once because WhenAll has already finished; they only extract
            // the results. A null result means no link was given or the download failed.
            var gamerGiftBytes = await downloadGamerGiftTask;
            var gameEngineBytes = await downloadGameEngineTask;
            // Forced to 100 because the computed percentage may not reach it, for example when the
            // server sent no length.
            DownloadProgressPercentage = 100;
            ProgressMessage = Resources.Extracting;
            // Processes are killed again just before extraction, separately from the kill in
            // Initialize, so the running executables are stopped while their folder is
            // overwritten.
            _processService.Kill(Path.GetFileNameWithoutExtension("GamerGift.exe"));
            _processService.Kill(Path.GetFileNameWithoutExtension("ToolBall.exe"));
            IsExtracting = true;
            if (gamerGiftBytes != null)
            {
                using (var gamerGiftZipStream = new MemoryStream(gamerGiftBytes))
                {
                    // Both archives go to the same folder, one after the other: the GamerGift
                    // archive first, then the engine archive.
                    await _zipService.UnZipAsync(gamerGiftZipStream, _gamerGiftPath);
                }
            }

            if (gameEngineBytes != null)
            {
                using (var gameEngineZipStream = new MemoryStream(gameEngineBytes))
                {
                    await _zipService.UnZipAsync(gameEngineZipStream, _gamerGiftPath);
                }
            }

            // IsExtracting and IsBusy are cleared only after both extractions complete; an
            // exception from UnZipAsync would leave them set.
            IsExtracting = false;
            ProgressMessage = Resources.UpdateFinish;
            IsBusy = false;
            Messenger.Default.Send(new UpdateFinishedMessage());
        }

        /// <summary>
        /// Turns the callback-based download service into an awaitable task through a
        /// TaskCompletionSource completed by the finish callback. It returns null right away when
        /// no valid engine link was parsed.
        /// </summary>
        private async Task<byte[]> DownloadGameEngine()
        {
            if (_gameEngineDownloadUri != null)
            {
                var tcs = new TaskCompletionSource<byte[]>();
                _downloadService.Download(_gameEngineDownloadUri,
                                          async e =>
                                          {
                                              if (e.Error != null)
                                              {
                                                  // The error dialog is awaited before the task is
                                                  // completed, so Download's WhenAll waits for the
                                                  // user to dismiss it.
                                                  await _dialogService.ShowError(e.Error,
                                                                                 Resources.DownloadFailed,
                                                                                 null,
                                                                                 null);
                                                  Application.Current.Shutdown();
                                                  // The task is completed with null instead of being
                                                  // left pending, so WhenAll in Download can still
                                                  // finish even though shutdown has been requested.
                                                  tcs.SetResult(null);
                                                  return;
                                              }

                                              tcs.SetResult(e.Result);
                                          },
                                          GameEngineDownloadProgressChanged);

                return await tcs.Task;
            }

            return null;
        }

        /// <summary>
        /// Same pattern as DownloadGameEngine, differing only in the link used and the progress
        /// handler that updates the GamerGift counters.
        /// </summary>
        private async Task<byte[]> DownloadGamerGift()
        {
            if (_gamerGiftDownloadUri != null)
            {
                var tcs = new TaskCompletionSource<byte[]>();
                _downloadService.Download(_gamerGiftDownloadUri,
                                          async e =>
                                          {
                                              if (e.Error != null)
                                              {
                                                  await _dialogService.ShowError(e.Error,
                                                                                 Resources.DownloadFailed,
                                                                                 null,
                                                                                 null);
                                                  Application.Current.Shutdown();
                                                  tcs.SetResult(null);
                                                  return;
                                              }

                                              tcs.SetResult(e.Result);
                                          },
                                          GamerGiftDownloadProgressChanged);

                return await tcs.Task;
            }

            return null;
        }

        private async void Initialize()
        {
            // The first argument is dropped before the rest are parsed into
            // UpdaterStartupParameter.
            var args = _environmentService.GetCommandLineArguments().Skip(1).ToArray();
            var startUpParameter = UpdaterStartupParameter.FromCommandLineParameter(args);

            _gamerGiftPath = startUpParameter.GamerGiftPath;
            _startUpBy = startUpParameter.StartUpBy;
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(LaunchButtonContent));

            // Without an install folder there is nowhere to extract or launch from, so the updater
            // reports the error and quits.
            if (string.IsNullOrWhiteSpace(_gamerGiftPath))
            {
                await _dialogService.ShowError(Resources.LaunchParameterMissing, Resources.Error, null, null);
                Application.Current.Shutdown();

                return;
            }

            var gamerGiftDownloadLink = startUpParameter.GamerGiftUpdateLink;
            var gameEngineDownloadLink = startUpParameter.GameEngineUpdateLink;

            // TryCreate leaves the out field null when the link is missing or not an absolute URI,
            // which is why a null check below is enough; one valid link is sufficient to continue.
            Uri.TryCreate(gamerGiftDownloadLink, UriKind.Absolute, out _gamerGiftDownloadUri);
            Uri.TryCreate(gameEngineDownloadLink, UriKind.Absolute, out _gameEngineDownloadUri);

            if (_gamerGiftDownloadUri == null && _gameEngineDownloadUri == null)
            {
                await _dialogService.ShowError(Resources.LaunchParameterMissing, Resources.Error, null, null);
                Application.Current.Shutdown();

                return;
            }

            // Set before any download starts and cleared at the end of Download.
            IsBusy = true;
            GamerGiftVersion = startUpParameter.GamerGiftVersion;
            GameEngineVersion = startUpParameter.GameEngineVersion;
            UpdateContent = startUpParameter.UpdateContent;

            _processService.Kill(Path.GetFileNameWithoutExtension("GamerGift.exe"));
            _processService.Kill(Path.GetFileNameWithoutExtension("ToolBall.exe"));
            // A third process, named here without an extension, is stopped only at this point and
            // not again before extraction.
            _processService.Kill("toolballhoster");
            Download();
        }

        private void GameEngineDownloadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            // Stores the latest absolute counts rather than adding them up, so repeated events
            // never double-count.
            _gameEngineBytesReceived = e.BytesReceived;
            _gameEngineTotalBytesToReceive = e.TotalBytesToReceive;
            UpdateDownloadProgress();
        }

        private void GamerGiftDownloadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            _gamerGiftBytesReceived = e.BytesReceived;
            _gamerGiftTotalBytesToReceive = e.TotalBytesToReceive;
            UpdateDownloadProgress();
        }

        /// <summary>
        /// Example: GamerGift 50 of 100 bytes before the engine reports gives 50 * 100.0 / 100 =
        /// 50%; once the engine reports 0 of 300 it becomes 50 * 100.0 / 400 = 12.5, truncated to
        /// 12. When only one link exists, the other totals stay 0 and the percentage comes from
        /// that archive alone.
        /// </summary>
        private void UpdateDownloadProgress()
        {
            // A total of -1 means the server sent no length; the percentage then stays as it was.
            if (_gamerGiftTotalBytesToReceive >= 0 && _gameEngineTotalBytesToReceive >= 0 &&
                _gamerGiftTotalBytesToReceive + _gameEngineTotalBytesToReceive > 0)
            {
                DownloadProgressPercentage =
                    (int)((_gamerGiftBytesReceived + _gameEngineBytesReceived) * 100.0d /
                          (_gamerGiftTotalBytesToReceive + _gameEngineTotalBytesToReceive));
            }

            // Rebuilt on every progress event, even when the percentage did not change or the
            // length was unknown.
            ProgressMessage = $"下载更新中... {DownloadProgressPercentage}%";
        }
    }
}
