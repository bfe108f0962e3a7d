/*
 * Tries to kill processes by id and returns the ids whose kill call did not throw.
 */
namespace Obretor.Net.Tools.SDK.Core
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    public static class ProcessesUtils
    {
        public static int[] TryToKillProcesses(int[] PIDs)
        {
            var ok = new System.Collections.Generic.List<int>();
            foreach (int item in PIDs)
            {
                // Any failure, such as an id with no running process or a refused kill, is
                // swallowed, and that id is left out of the result.
                try
                {
                    Process proc = Process.GetProcessById(item);
                    if (proc != null)
                    {
                        // Kill does not wait for the process to exit, so a returned id means the
                        // kill was requested without error, not that the process is gone.
                        proc.Kill();
                        ok.Add(item);
                    }
                }
                catch
                {
                }
            }
            return ok.ToArray();
        }
    }
}
