// Plain stand-in for the Windows Script Host COM interop (Windows only). On Windows the real COM
// class is created from its CLSID; this one only lets the callers compile and run elsewhere.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }
}
