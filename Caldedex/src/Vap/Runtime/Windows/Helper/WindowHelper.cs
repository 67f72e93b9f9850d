using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Caldedex.Vap.Runtime.Windows.Helper
{
    /// <summary>
    /// Removes the maximize / minimize buttons of a window's title bar, which WPF itself does not
    /// offer apart from ResizeMode. May be called from the window's constructor: before the
    /// window has its handle, the change is made as soon as the handle exists.
    /// </summary>
    public static class WindowHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public static void DisableMaximize(Window window)
        {
            removeStyle(window, WS_MAXIMIZEBOX);
        }

        public static void DisableMinimize(Window window)
        {
            removeStyle(window, WS_MINIMIZEBOX);
        }

        private static void removeStyle(Window window, int style)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle != IntPtr.Zero)
            {
                SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~style);
                return;
            }

            EventHandler onSourceInitialized = null;
            onSourceInitialized = (sender, e) =>
            {
                window.SourceInitialized -= onSourceInitialized;
                removeStyle(window, style);
            };
            window.SourceInitialized += onSourceInitialized;
        }
    }
}
