/*
 * Reports whether a URI scheme has an open command registered under HKEY_CLASSES_ROOT.
 */
using Microsoft.Win32;

namespace SOLROTIX.Client.App
{
    class WindowsUriHandlerHelper
    {
        public static bool IsInstalled(string scheme)
        {
            using (var clsRootKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default))
            {
                // For the scheme "foo" this opens "foo\shell\open\command". Only the key's
                // existence counts; its command value is not read.
                using (var key = clsRootKey.OpenSubKey($@"{scheme}\shell\open\command"))
                {
                    if (key != null)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
    }
}
