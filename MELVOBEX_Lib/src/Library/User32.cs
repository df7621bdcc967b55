/*
 * P/Invoke declarations for user32 window and keyboard functions: finding a window by class and
 * title, bringing it to the front, synthesising key presses, capturing the mouse, and reading a
 * window's class name and title.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MELVOBEX.Library
{
    /// <summary>
    /// user32 declarations.
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// keybd_event flag that marks a key release; flags of 0 mean a press.
        /// </summary>
        public const uint KEYEVENTF_KEYUP = 2;

        /// <summary>
        /// Sequential layout, so it passes by value as the native POINT of two 32-bit ints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern void keybd_event(byte vk, byte scan, uint flags, UIntPtr extraInfo);

        [DllImport("user32.dll")]
        public static extern int SetCapture(int hWnd);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(POINT point);

        /// <summary>
        /// Both fill a caller-sized StringBuilder; maxCount should not exceed its capacity, and the
        /// return value is the number of characters copied.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll")]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);
    }
}
