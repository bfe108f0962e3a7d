/*
 * Guesses a file's MIME type from its first bytes through urlmon's FindMimeFromData, returning
 * "unknown/unknown" when the file is missing or unreadable or the call fails.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Obretor.Net.Tools.SDK.Core.WinApiSupport.FilesManagement
{
    static class MimeTypeUtils
    {
        [DllImport(@"urlmon.dll", CharSet = CharSet.Auto)]static extern uint FindMimeFromData(uint pBC, [MarshalAs(UnmanagedType.LPStr)] string pwzUrl, [MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, uint cbSize, [MarshalAs(UnmanagedType.LPStr)] string pwzMimeProposed, uint dwMimeFlags, out IntPtr ppwzMimeOut, uint dwReserverd);

        public static String GetMimeFromFile(string filename)
        {
            try
            {
                if (!File.Exists(filename)) throw new FileNotFoundException(filename + " not found");

                byte[] buffer = new byte[256];
                // Files shorter than 256 bytes leave the rest of the buffer zero, yet all 256
                // bytes are passed.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read)) { if (fs.Length >= 256)fs.Read(buffer, 0, 256); else fs.Read(buffer, 0, (int)fs.Length); }
                IntPtr mimeTypePtr; if (FindMimeFromData(0, null, buffer, 256, null, 0, out mimeTypePtr, 0) != 0) return "unknown/unknown";
                // The string is copied before its native buffer is freed.
                string mime = Marshal.PtrToStringUni(mimeTypePtr); Marshal.FreeCoTaskMem(mimeTypePtr);
                return mime;
            }
            catch { return "unknown/unknown"; }
        }
        
    }
}
