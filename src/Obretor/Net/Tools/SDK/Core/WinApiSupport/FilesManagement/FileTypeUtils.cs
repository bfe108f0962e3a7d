using Microsoft.Win32;

namespace Obretor.Net.Tools.SDK.Core.WinApiSupport.FilesManagement
{
    static class FileTypeUtils
    {
        /// <summary>
        /// The description registered for the extension (HKEY_CLASSES_ROOT\.ext points to the
        /// file type, whose default value is the description). An extension with no registered
        /// description gets "File EXT", as the shell shows it.
        /// </summary>
        public static string GetFileTypeDescription(string extension)
        {
            extension = "." + extension.Trim().TrimStart('.');

            object fileType = WinRegistryUtils.GetSubKeyValue(Registry.ClassesRoot, extension, string.Empty, null);
            object description = fileType == null ? null : WinRegistryUtils.GetSubKeyValue(Registry.ClassesRoot, fileType.ToString(), string.Empty, null);

            if (description != null && description.ToString().Trim().Length > 0) return description.ToString();

            return string.Format("File {0}", extension.Substring(1).ToUpper());
        }
    }
}
