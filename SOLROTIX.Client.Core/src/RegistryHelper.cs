/*
 * Reads a registry value as text, looking first under HKEY_CURRENT_USER and then under
 * HKEY_LOCAL_MACHINE with the default registry view, and offers an integer version on top.
 */
using Microsoft.Win32;

namespace SOLROTIX.Client.Core
{
    public class RegistryHelper
    {
        public static string ReadRegistryValue(string key, string valueKey)
        {
            try
            {
                foreach (var hive in new RegistryHive[] { RegistryHive.CurrentUser, RegistryHive.LocalMachine })
                {
                    using (RegistryKey mainKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                    using (RegistryKey subKey = mainKey.OpenSubKey(key))
                    {
                        var value = subKey?.GetValue(valueKey)?.ToString();
                        // An empty value falls through to the next hive. Any exception, such as
                        // denied access, ends the whole search and gives null.
                        if (!string.IsNullOrEmpty(value))
                        {
                            return value;
                        }
                    }
                }
            }
            catch { }
            return null;
        }

        public static int? ReadRegistryIntValue(string key, string valueKey)
        {
            var value = ReadRegistryValue(key, valueKey);
            // A value that is absent or does not parse as an int gives null.
            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out var number))
            {
                return number;
            }
            return null;
        }
    }
}
