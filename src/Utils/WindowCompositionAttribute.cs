/*
 * Declares the attribute identifier and a record that pairs a pointer with a size for window
 * composition settings.
 */
using System;

namespace CyviNia.GamerGift.Wpf.Updater.Utils
{
    /// <summary>
    /// https://stackoverflow.com/questions/24441949/add-backdrop-blurbehind-to-wpf-window/24448923
    /// </summary>
    public enum WindowCompositionAttribute
    {
        WCA_ACCENT_POLICY = 19
    }

    public struct WindowCompositionAttributeData
    {
        public WindowCompositionAttribute Attribute;
        /// <summary>
        /// This is a raw pointer, so the memory it addresses must stay valid for as long as this
        /// record is in use.
        /// </summary>
        public IntPtr Data;
        public int SizeOfData;
    }
}
