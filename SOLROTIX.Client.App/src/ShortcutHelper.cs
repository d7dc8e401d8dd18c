/*
 * Creates and deletes Windows shortcut files through the Windows Script Host COM object. Callers
 * pass link paths without the ".lnk" extension, which both Create and Delete add themselves.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using IWshRuntimeLibrary;

namespace SOLROTIX.Client.App
{
    class ShortcutHelper
    {
        public static void CreateDesktop(string linkName, string executablePath)
        {
            // The desktop link starts the program with the "/hide" argument.
            Create(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), linkName), executablePath, "/hide");
        }

        public static void Create(string linkPath, string executablePath, string arguments = "")
        {
            // The shell object is created from its COM class ID, not from a managed constructor.
            var shell = (WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            var shortCut = shell.CreateShortcut(linkPath + ".lnk") as IWshShortcut;
            shortCut.Arguments = arguments;
            shortCut.TargetPath = executablePath;
            shortCut.WindowStyle = 1;
            // The shortcut takes its icon from the target executable.
            shortCut.IconLocation = executablePath;
            shortCut.Save();
        }

        public static void Delete(string linkPath)
        {
            linkPath = linkPath + ".lnk";
            if (File.Exists(linkPath))
            {
                File.Delete(linkPath);
            }
        }
    }
}
