/*
 * Opens the shell's Properties window for a file by calling ShellExecuteEx with the "properties"
 * verb, and turns a refusal into a Win32Exception built from the last Win32 error code.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Obretor.Net.Tools.SDK.Core.WinApiSupport.FilesManagement
{
    static class ShowFilePropertiesUtils
    {
        private const int SW_SHOW = 5;
        /// <summary>
        /// This mask makes the shell run the verb through the item's context-menu handlers, where
        /// the properties verb is served.
        /// </summary>
        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;

        /// <summary>
        /// Field order and Unicode strings must match the native SHELLEXECUTEINFOW layout; moving
        /// or removing a field breaks the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        /// <summary>
        /// SetLastError is what lets Marshal.GetLastWin32Error report the failure code.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        /// <summary>
        /// Opens the shell's properties sheet of the file; throws when the shell refuses.
        /// </summary>
        public static void ShowFileProperties(string filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            // cbSize must hold the marshalled size of the structure before the call.
            info.cbSize = Marshal.SizeOf(info);
            info.fMask = SEE_MASK_INVOKEIDLIST;
            info.lpVerb = "properties";
            info.lpFile = filename;
            info.nShow = SW_SHOW;

            if (!ShellExecuteEx(ref info)) throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
