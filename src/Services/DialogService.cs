/*
 * Adapts MVVM Light's IDialogService to blocking message boxes. Each method shows its box, runs
 * the callback, and only then returns a task that is already complete, so awaiting it never
 * yields. The button text arguments go unused, and the boxes keep their standard buttons.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Views;

namespace CyviNia.GamerGift.Wpf.Updater.Services
{
    /// <summary>
    /// Shows MVVM Light's dialogs as WPF message boxes; each callback runs after its box closes.
    /// </summary>
    public class DialogService : IDialogService
    {
        public Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
            afterHideCallback?.Invoke();
            return Task.CompletedTask;
        }

        public Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            // Only the exception's Message is shown, not its type or stack trace.
            return ShowError(error.Message, title, buttonText, afterHideCallback);
        }

        public Task ShowMessage(string message, string title)
        {
            // Routes through the four-argument overload with no button text and no callback.
            return ShowMessage(message, title, null, null);
        }

        public Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            MessageBox.Show(message, title);
            afterHideCallback?.Invoke();
            return Task.CompletedTask;
        }

        public Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText,
            Action<bool> afterHideCallback)
        {
            // Cancel, or closing the box, counts as not confirmed; the same bool goes both to the
            // callback and into the returned task.
            var confirmed = MessageBox.Show(message, title, MessageBoxButton.OKCancel) == MessageBoxResult.OK;
            afterHideCallback?.Invoke(confirmed);
            return Task.FromResult(confirmed);
        }

        public Task ShowMessageBox(string message, string title)
        {
            // Takes the same path as ShowMessage(message, title).
            return ShowMessage(message, title, null, null);
        }
    }
}
