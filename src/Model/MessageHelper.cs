/*
 * Imports two user32 functions: one finds another program's top-level window by class name or
 * title, and the other sends that window a message whose lParam points to a COPYDATASTRUCT.
 */
using System;
using System.Runtime.InteropServices;

namespace DCS_100.Model
{
    /// <summary>
    /// Window messages to another program (user32, Windows only).
    /// </summary>
    public static class MessageHelper
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
    }

    /// <summary>
    /// Sequential layout keeps the declared field order in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public int preWph;
        public int preWpl;
        public int dLength;
        public IntPtr hData;
    }
}
