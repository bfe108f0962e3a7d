namespace Obretor.Net.Tools.SDK.Core
{
    public static class ConsoleUtils
    {
        /// <summary>
        /// Opens a console for the current application, if a console was already attached, frees the 
        /// old console and allocates a new console to the application.
        /// </summary>
        /// <returns></returns>
        public static bool AllocConsole()
        {
            // Allocation fails when the process already has a console.
            return Obretor.Net.Tools.SDK.Core.WinApiSupport.Kernel32Wrapper.AllocConsole();
        }

        /// <summary>
        /// Frees the console, removing access to all console functionality.
        /// </summary>
        /// <returns></returns>
        public static bool FreeConsole()
        {
            return Obretor.Net.Tools.SDK.Core.WinApiSupport.Kernel32Wrapper.FreeConsole();
        }
    }
}
