/*
 * Declares kernel32 imports to create, wait on, forcibly terminate and close native threads, and
 * to read the calling thread's id. Each handle returned by CreateThread must be released with
 * CloseHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldedex.Vap.Reflib.Pinvoke
{
    internal static class WindowsSystemServices
    {
        [DllImport("kernel32")]
        public static extern bool TerminateThread(IntPtr hThread, uint dwExitCode);

        [DllImport("kernel32")]
        public static extern IntPtr CreateThread(IntPtr lpThreadAttributes, IntPtr dwStackSize, Delegate lpStartAddress, IntPtr lpParameter, int dwCreationFlags, out int lpThreadId);

        [DllImport("kernel32")]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32")]
        public static extern int WaitForSingleObject(IntPtr hHandle,
               int dwMilliseconds);

        [DllImport("kernel32")]
        public static extern uint GetCurrentThreadId();
    }
}
