// Plain stand-in for the Windows Script Host COM interop (Windows only).
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Arguments { get; set; }

        string TargetPath { get; set; }

        int WindowStyle { get; set; }

        string IconLocation { get; set; }

        void Save();
    }
}
