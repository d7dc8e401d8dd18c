/*
 * Declares user32 imports and message constants. Program uses them for its single-instance check:
 * when the mutex is already held, it broadcasts WM_SHOWME with PostMessage to HWND_BROADCAST and
 * exits.
 */
using System;
using System.Runtime.InteropServices;

namespace SOLROTIX.Client.App
{
    internal class NativeMethods
    {
        public delegate void SendAsyncProc(IntPtr hwnd, uint uMsg, UIntPtr dwData, IntPtr lResult);

        public const int WM_QUERYENDSESSION = 0x11;
        public const int ENDSESSION_CLOSEAPP = 0x1;
        public const int WM_ENDSESSION = 0x16;
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process, so both
        /// instances agree on this value.
        /// </summary>
        public static readonly int WM_SHOWME = RegisterWindowMessage("WM_SHOWME");

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern bool SendMessageCallback(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam,
            SendAsyncProc lpCallback, UIntPtr dwData);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
    }
}
