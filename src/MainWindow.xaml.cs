/*
 * The updater's main window, which comes to the front when an update finishes and turns on blur
 * once its handle exists.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using CyviNia.GamerGift.Wpf.Updater.Messages;
using CyviNia.GamerGift.Wpf.Updater.Utils;

namespace CyviNia.GamerGift.Wpf.Updater
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The message's content is ignored, and Activate runs on the sending thread, which
            // must be the one that owns this window.
            Messenger.Default.Register<UpdateFinishedMessage>(this, message => Activate());
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The blur needs the window's handle, which exists from here on.
            Aero.EnableBlur(this);
        }
    }
}
