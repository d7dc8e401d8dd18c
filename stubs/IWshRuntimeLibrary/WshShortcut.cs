// Plain stand-in for the Windows Script Host COM interop (Windows only).
using System.IO;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Saves the shortcut as a plain text file (target, arguments, window style, icon) at its path.
    /// </summary>
    public class WshShortcut : IWshShortcut
    {
        private readonly string _path;

        public WshShortcut(string path)
        {
            _path = path;
        }

        public string Arguments { get; set; }

        public string TargetPath { get; set; }

        public int WindowStyle { get; set; }

        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllLines(_path, new[] { TargetPath, Arguments, WindowStyle.ToString(), IconLocation });
        }
    }
}
