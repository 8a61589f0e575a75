/*
 * Asks Windows to draw a blur behind a WPF window by passing an accent policy to user32's
 * SetWindowCompositionAttribute through unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace CyviNia.GamerGift.Wpf.Updater.Utils
{
    public static class Aero
    {
        [DllImport("user32.dll")]
        private static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void EnableBlur(Window window)
        {
            if (window == null) throw new ArgumentNullException("window");
            // Handle is IntPtr.Zero until the window's native handle exists, so call this after
            // the window has been created.
            var windowHelper = new WindowInteropHelper(window);

            var accentPolicy = new AccentPolicy { AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND };
            var accentStructSize = Marshal.SizeOf(accentPolicy);
            // The native call takes a pointer, so the managed struct is copied into unmanaged
            // memory of its marshalled size.
            var accentPtr = Marshal.AllocHGlobal(accentStructSize);
            // false because the freshly allocated block holds no earlier structure to release.
            Marshal.StructureToPtr(accentPolicy, accentPtr, false);

            var data = new WindowCompositionAttributeData
            {
                Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY,
                SizeOfData = accentStructSize,
                Data = accentPtr
            };

            // The return value is ignored, so a failed call leaves the window without blur and
            // reports nothing.
            SetWindowCompositionAttribute(windowHelper.Handle, ref data);

            // Freed right after the call, which reads the data during the call only.
            Marshal.FreeHGlobal(accentPtr);
        }
    }
}
