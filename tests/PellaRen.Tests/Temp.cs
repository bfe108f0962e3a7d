using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace PellaRen.Tests
{
    internal static class Temp
    {
        public static string Folder()
        {
            string path = Path.Combine(Path.GetTempPath(), "pellaren-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The SDK joins paths with backslashes, which Mono (MONO_IOMAP=all) takes as separators.
        /// </summary>
        public static string Unix(string path)
        {
            return path.Replace('\\', '/');
        }
    }

    internal static class Xdotool
    {
        public static Process Start(string arguments)
        {
            var info = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            return Process.Start(info);
        }

        /// <summary>
        /// Runs xdotool and waits for its answer (a search waits for the window it looks for).
        /// </summary>
        public static string Run(string arguments, int timeoutSeconds = 30)
        {
            using (var process = Start(arguments))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(timeoutSeconds * 1000))
                {
                    process.Kill();
                    throw new TimeoutException("xdotool " + arguments);
                }
                return output.Result.Trim();
            }
        }

        /// <summary>
        /// Runs xdotool while this thread keeps handling its windows' messages.
        /// </summary>
        public static void RunPumping(string arguments)
        {
            using (var process = Start(arguments))
            {
                var watch = Stopwatch.StartNew();
                while (!process.HasExited && watch.Elapsed.TotalSeconds < 30)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
        }
    }
}
