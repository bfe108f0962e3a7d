/*
 * Sets up a private copy of the built PellaRen program, runs it under mono and gives the tests
 * ways to inspect and drive it. The constructor copies the build output into its own folder beside
 * a separate home folder, and Start must be called before anything that reads the process or its
 * output. Start launches the program with that home and folder and begins reading its standard
 * output at once, while the other members read what the run left behind or find its X windows by
 * title and send them input through xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace PellaRen.Tests
{
    /// <summary>
    /// A copy of PellaRen's build folder (PellaRen.exe, the SDK, email.ini, the SendMail
    /// stand-in) in a folder of its own, run the way the README starts it.
    /// </summary>
    internal sealed class PellaRenApp
    {
        public readonly string Folder;
        /// <summary>
        /// Home becomes the child process's HOME, so anything the program writes there stays out of
        /// the real home folder.
        /// </summary>
        public readonly string Home;
        /// <summary>
        /// Both are set only by Start, so WaitForExit and Output cannot be used before it.
        /// </summary>
        private Process process;
        private System.Threading.Tasks.Task<string> output;

        public PellaRenApp()
        {
            string root = Temp.Folder();
            Folder = Path.Combine(root, "app");
            Home = Path.Combine(root, "home");
            Directory.CreateDirectory(Home);
            var tests = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            // The build folder is found by walking five levels up from the test binaries to the
            // folder that holds src, then reusing the names of the test binaries' folder and its
            // parent under PellaRen's bin folder.
            string built = Path.Combine(tests.Parent.Parent.Parent.Parent.Parent.FullName, "src", "PellaRen", "bin", tests.Parent.Name, tests.Name);
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(built))
            {
                // Only the top-level files are copied, not subfolders.
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
        }

        public string Exe { get { return Path.Combine(Folder, "PellaRen.exe"); } }
        /// <summary>
        /// The log is read fresh on each access, and File.ReadAllText throws if the program has not
        /// written it yet.
        /// </summary>
        public string Log { get { return File.ReadAllText(Path.Combine(Folder, "Log", "Tools", "PellaRen.log")); } }
        /// <summary>
        /// What PellaRen wrote on its standard output, once it has ended.
        /// </summary>
        public string Output { get { return output.Result; } }
        public string[] CirFiles
        {
            get
            {
                string dir = Path.Combine(Folder, "PELLAREN_FILES");
                // A missing folder gives an empty array, and the paths are sorted so tests can
                // index them.
                return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).ToArray() : new string[0];
            }
        }

        public string WriteFile(string name, string text)
        {
            // The file goes to the parent of Folder, beside the app folder rather than in it, and
            // is written without a byte order mark.
            string path = Path.Combine(Path.GetDirectoryName(Folder), name);
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return path;
        }

        public void Start(string commandFile, string monoOptions = "")
        {
            // monoOptions comes before the program path so mono reads it, and both paths are
            // quoted so spaces in them survive.
            var info = new ProcessStartInfo("mono", string.Format("{0} \"{1}\" \"{2}\"", monoOptions, Exe, commandFile))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Folder
            };
            // MONO_IOMAP=all asks mono to map Windows-style paths, backslashes and case
            // differences onto the Unix file system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["HOME"] = Home;
            // Any SENDMAIL_OUTBOX inherited from the test runner's environment is removed, so the
            // child runs without it.
            info.EnvironmentVariables.Remove("SENDMAIL_OUTBOX");
            process = Process.Start(info);
            // Output is read asynchronously from the start, so a full output pipe cannot block the
            // child while the test waits for it to exit.
            output = process.StandardOutput.ReadToEndAsync();
        }

        /// <summary>
        /// The exit code; Environment.Exit(-1) ends the process with 255.
        /// </summary>
        public int WaitForExit(int seconds = 60)
        {
            if (!process.WaitForExit(seconds * 1000))
            {
                // On timeout the process is killed before TimeoutException fails the test, so no
                // run outlives it.
                process.Kill();
                throw new TimeoutException("PellaRen did not end");
            }
            process.WaitForExit();
            return process.ExitCode;
        }

        /// <summary>
        /// The messages SendMail left in its outbox, once all of its runs have ended.
        /// </summary>
        public string[] Outbox(int expected)
        {
            string dir = Path.Combine(Folder, "outbox");
            var watch = Stopwatch.StartNew();
            // Polls every 200 ms for up to 30 seconds until the outbox holds at least the expected
            // number of files; on timeout it does not fail but returns whatever is there.
            while (watch.Elapsed.TotalSeconds < 30 && (!Directory.Exists(dir) || Directory.GetFiles(dir).Length < expected))
            {
                System.Threading.Thread.Sleep(200);
            }
            // The extra half second gives the last messages time to be fully written before they
            // are read.
            System.Threading.Thread.Sleep(500);
            return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];
        }

        /// <summary>
        /// The X window of the given title, waiting for it to appear.
        /// </summary>
        public string Window(string title)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 30)
            {
                // Only visible windows whose name matches the title are searched, and the first id
                // listed is used.
                string[] windows = Xdotool.Run("search --onlyvisible --name \"" + title + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (windows.Length > 0) return windows[0];
                System.Threading.Thread.Sleep(200);
            }
            throw new TimeoutException("No window " + title);
        }

        public void Keys(string window, string keys)
        {
            // Each input helper first waits half a second so the window can settle before it gets
            // focus and events.
            System.Threading.Thread.Sleep(500);
            Xdotool.Run("windowfocus --sync " + window);
            Xdotool.Run("key --delay 100 " + keys);
        }

        public void DoubleClick(string window, int x, int y)
        {
            System.Threading.Thread.Sleep(500);
            // With --window, x and y are relative to that window rather than to the screen.
            Xdotool.Run(string.Format("mousemove --window {0} {1} {2} click --repeat 2 --delay 80 1", window, x, y));
        }

        public void Type(string window, string text)
        {
            System.Threading.Thread.Sleep(500);
            Xdotool.Run("windowfocus --sync " + window);
            Xdotool.Run("type --delay 20 \"" + text + "\"");
            // Return is pressed after the text, so a typed field is submitted at once.
            Xdotool.Run("key Return");
        }
    }
}
