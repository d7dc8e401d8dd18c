/*
 * Brings an existing process window to the foreground. It matches process names and exact
 * main-window titles, then calls SetForegroundWindow from user32.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace SOLROTIX.Client.Core
{
    public class WindowsHelper
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void ActivateWindowByProcessAndWindowName(string[] processNames, string[] windowTitles)
        {
            Process process = null;

            // Every name is searched, and a later match replaces an earlier one, so the last
            // listed process name that matches wins.
            foreach (var processName in processNames)
            {
                Process[] processes = Process.GetProcessesByName(processName).Where(x => windowTitles.Contains(x.MainWindowTitle)).ToArray();

                if (processes.Length > 0)
                    process = processes[0];
            }

            if (process == null)
                throw new Exception("Could not find window to activate");

            SetForegroundWindow(process.MainWindowHandle);
        }
    }
}
