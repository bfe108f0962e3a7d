/*
 * Joins Windows path sections or URL sections into one string, replaces a file extension, and
 * takes the file name out of a backslash path. Both joiners skip null or blank sections, strip
 * separators from the ends of each section and join them with one separator, dropping the trailing
 * one.
 */
using System;
using System.Text;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;

namespace Obretor.Net.Tools.SDK.Core
{
    public static class PathsUtils
    {
        /// <summary>
        /// Объединить участки windows пути в одну строку
        /// </summary>
        /// <param name="Sections">Коллекция участков пути</param>
        /// <returns></returns>
        public static string CombineWinPath(params string[] Sections)
        {
            if (Sections == null || Sections.Length == 0) return string.Empty;

            // Only the first section is checked for a UNC prefix, because trimming below strips
            // its leading backslashes; the prefix is put back at the end. Example: ("\\srv\",
            // "share", "a.txt") gives "\\srv\share\a.txt".
            bool networkPath = !string.IsNullOrEmpty(Sections[0]) && Sections[0].StartsWith(@"\\");
            StringBuilder sb = new StringBuilder();
            foreach (string section in Sections)
            {
                if (section != null && section.Trim().Length != 0)
                {
                    // Only backslashes are trimmed; surrounding spaces of a non-blank section are
                    // kept.
                    var trimmedSection = section.Trim('\\');
                    sb.AppendFormat(@"{0}\", trimmedSection);
                }
            }

            return (networkPath ? @"\\" : "") + sb.ToString().TrimEnd('\\');            
        }

        public static string CombineUrl(params string[] Sections)
        {
            if (Sections == null || Sections.Length == 0) return string.Empty;
            StringBuilder url = new StringBuilder();

            foreach (string section in Sections)
            {
                if(section != null && section.Trim().Length != 0)
                {
                    // A section containing "://" keeps its scheme slashes and only gets a trailing
                    // slash if it lacks one.
                    if(section.IndexOf("://", StringComparison.CurrentCultureIgnoreCase) == -1)
                    {
                        var tmp = section.Trim('/');
                        url.AppendFormat(@"{0}/", tmp);
                    }
                    else if(!section.EndsWith("/"))
                        url.AppendFormat(@"{0}/", section);
                    else
                        url.Append(section);
                }
            }

            return url.ToString().Trim().TrimEnd('/').Replace("//", "/").Replace(":/", "://").Trim();
        }

        public static string ChangeFileExtensionFromUri(string uri, string newExtension)
        {
            if (uri == null) uri = string.Empty;
            if (newExtension == null) newExtension = string.Empty;

            // The last '.' anywhere in the string is used, and it is removed with the old
            // extension, so newExtension must carry its own dot: ("a/b.txt", ".xml") gives
            // "a/b.xml"; with no dot the input is returned unchanged.
            int position = uri.LastIndexOf('.');

            if (position == -1) return uri;
            return uri.Substring(0, uri.Length - (uri.Length - position)) + newExtension;       
        }
        
        /// <summary>
        /// Получить имя файла указанного в выражении filePath
        /// </summary>
        /// <param name="FilePath">Выражение, определяющее путь к файлу</param>
        public static string GetFileName(string FilePath)
        {
            return GetFileName(FilePath, false);
        }

        /// <summary>
        /// Получить имя файла указанного в выражении filePath
        /// </summary>
        /// <param name="FilePath">Выражение, определяющее путь к файлу</param>
        /// <param name="RemoveExtension">Признак, указывающий нужно ли удалить расширение файла из результирующей строки</param>
        public static string GetFileName(string FilePath, bool RemoveExtension)
        {
            if (FilePath.IsNullOrWhitespaces()) return string.Empty;
            // A value without a backslash is returned whole, whatever RemoveExtension says.
            if (FilePath.IndexOf('\\') < 0) return FilePath;

            // Empty pieces from doubled backslashes are dropped, so the last remaining piece is
            // the name.
            string[] arrayPath = FilePath.Trim().Trim('\\').Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (arrayPath != null && arrayPath.Length > 0)
            {
                string filename = arrayPath[arrayPath.GetUpperBound(0)];
                if (!RemoveExtension) return filename;

                // Only the last extension is cut: "archive.tar.gz" gives "archive.tar", and
                // ".hidden" gives an empty string.
                int iPos = filename.LastIndexOf('.');
                if (iPos < 0) return filename;

                return filename.Substring(0, iPos);
            }
            else
                return string.Empty;
        }
    }
}
