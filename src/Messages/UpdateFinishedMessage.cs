/*
 * Carries no data; the message type itself signals that the update finished.
 */
using GalaSoft.MvvmLight.Messaging;

namespace CyviNia.GamerGift.Wpf.Updater.Messages
{
    public class UpdateFinishedMessage: MessageBase
    {
    }
}
