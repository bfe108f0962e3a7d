/*
 * Reads one registry value under a subkey and returns a caller-given default instead of failing.
 */
namespace Obretor.Net.Tools.SDK.Core
{
    using Microsoft.Win32;
    using System.Security.AccessControl;

    public static class WinRegistryUtils
    {
        public static object GetSubKeyValue(RegistryKey rootKey, string subKey, string valueName, object defaultValue)
        {
            try
            {
                // The key is opened read-only with ExecuteKey rights and disposed after the read;
                // a null root or a missing subkey gives a null key and the default.
                using (RegistryKey loKey = rootKey == null ? null : rootKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
                {
                    return loKey == null ? defaultValue : loKey.GetValue(valueName, defaultValue);
                }
            }
            catch
            {
                // Any exception while opening or reading also yields defaultValue.
                return defaultValue;
            }
        }
    }
}
