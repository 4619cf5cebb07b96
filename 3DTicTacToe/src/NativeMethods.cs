/*
 * Asks Windows to flash a window's caption and taskbar button so the user notices it. Flash fills
 * a FLASHWINFO for the given handle and passes it to FlashWindowEx in user32.
 */
using System;
using System.Runtime.InteropServices;

namespace _3DTicTacToe
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Sequential layout keeps the fields in the order FlashWindowEx reads them, so the field
        /// order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        // Flash both the caption and the taskbar button until the window comes to the foreground.
        private const uint FLASHW_ALL = 0x3;
        private const uint FLASHW_TIMERNOFG = 0xC;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        public static void Flash(IntPtr windowHandle)
        {
            // cbSize must be the marshalled size of the struct. The flag pair stops the flashing
            // once the window is in front, so uCount is left at its maximum.
            var info = new FLASHWINFO
            {
                cbSize = (uint) Marshal.SizeOf(typeof(FLASHWINFO)),
                hwnd = windowHandle,
                dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG,
                uCount = uint.MaxValue,
                dwTimeout = 0
            };
            FlashWindowEx(ref info);
        }
    }
}
