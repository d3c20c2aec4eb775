/*
 * Declares the user32 functions that the plugin calls through P/Invoke, for example
 * SetForegroundWindow, which Methods.SetForeGroundMainWindowHandle uses to raise the LaunchBox or
 * Big Box main window. EnumForWindow's values are the Win32 show-window codes that ShowWindow
 * expects, so any value added there must be a valid SW_ constant.
 */
using System;
using System.Runtime.InteropServices;

namespace MultiMonitor2022.Common
{
    //====================================================================================================================================
    /// <summary>
    /// The user32 calls that close, minimize, restore and raise the windows.
    /// </summary>
    public static class MonitorInfo
    {
        public enum EnumForWindow
        {
            Minimize = 6, // SW_MINIMIZE
            Restore = 9   // SW_RESTORE
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, EnumForWindow nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
