using System;
using Microsoft.Win32;

namespace Common.WinInterop.Helpers
{
    /// <summary>
    /// Registry reads that give null or the default instead of throwing.
    /// </summary>
    public static class RegistryHelper
    {
        public static RegistryKey SafeOpenSubKey(RegistryKey key, string path, bool writable)
        {
            try
            {
                return key.OpenSubKey(path, writable);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static object SafeGetValue(RegistryKey key, string name, object defaultValue, RegistryValueOptions options)
        {
            try
            {
                return key.GetValue(name, defaultValue, options);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
