using System;

namespace Obretor.Net.Tools.SDK.Core
{
    public static class ApplicationsUtils
    {
        #region FullCmdLine
        /// <summary>
        /// Get full command line string
        /// </summary>
        public static string GetFullCommandLine()
        {
            // Returns an empty string when there are no arguments after the program path.
            var args = Environment.GetCommandLineArgs();

            // If main args are 0 then command line is not valid!
            if (args == null || args.Length <= 1) return string.Empty;

            var cmdline = Environment.CommandLine;

            // When the raw command line quotes the program path, quotes are added back to args[0]
            // so its length matches the prefix that gets skipped.
            if (cmdline.StartsWith("\"") && !args[0].StartsWith("\""))
                args[0] = string.Format("\"{0}\"", args[0]);

            var filenamelen = args[0].Length;

            // Extract the substring with correct length and trim it.
            return cmdline.Substring(filenamelen + 1, cmdline.Length - filenamelen - 1).Trim();
        }
        #endregion //FullCmdLine
    }
}
