using System.Drawing;

namespace Obretor.Net.Tools.SDK.Core.WinApiSupport.FilesManagement
{
    static class FileIconUtils
    {
        /// <summary>
        /// The 16x16 image of the icon associated with the file.
        /// </summary>
        public static Icon GetSmallIcon(string filename)
        {
            return new Icon(GetLargeIcon(filename), 16, 16);
        }

        /// <summary>
        /// The icon the system associates with the file (32x32).
        /// </summary>
        public static Icon GetLargeIcon(string filename)
        {
            return Icon.ExtractAssociatedIcon(filename);
        }
    }
}
