using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.IO;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using System.Security.AccessControl;


namespace Obretor.Net.Tools.SDK.Core
{
    public static class  DirectoriesUtils
    {
        #region CopyAsSubDirectory
        /// <summary>
        /// Copies DirectoryPath into a subfolder of DestinationPath named after the last segment of
        /// the source.
        /// </summary>
        public static void CopyAsSubDirectory(string DirectoryPath, string DestinationPath, bool Overwrite, bool Recoursive)
        {

            // Separators at the end of the source are dropped, so its last segment names the
            // subfolder.
            var l_destSubDir = PathsUtils.CombineWinPath(DestinationPath, Path.GetFileName(DirectoryPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));

            Copy(DirectoryPath, l_destSubDir, Overwrite, Recoursive);
        } 
        #endregion

        #region Copy
        public static void Copy(string DirectoryPath, string DestinationPath, bool Overwrite, bool Recoursive)
        {
            var sourceDirectory = new DirectoryInfo(DirectoryPath);
            var destinationDirectory = new DirectoryInfo(DestinationPath);

            // Raise exception if the source directory doesn't exists.
            if (!sourceDirectory.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + DirectoryPath);

            // If the destination directory doesn't exist, create it. 
            if (!destinationDirectory.Exists)
                destinationDirectory.Create();

            // Workaround for file base copy that seems not to update the source sub files and subdir paths.
            destinationDirectory.Refresh();

            // Get the file contents of the directory to copy.
            var files = sourceDirectory.GetFiles();

            // Copy files of current directory.
            foreach (var file in files)
                file.CopyTo(PathsUtils.CombineWinPath(destinationDirectory.FullName, file.Name), Overwrite);
            
            // Copy sub-directories only if recursive is enabled...
            if (Recoursive)
            {
                // Subdirectories are combined with DestinationPath as given, not with the resolved
                // full name.
                var sourceSubDirs = sourceDirectory.GetDirectories();

                foreach (var subdir in sourceSubDirs)
                {
                    // Get the path of the subdirectory.
                    string sourceSubDirFullPath = subdir.FullName;

                    // Call recoursive operation!
                    Copy(sourceSubDirFullPath, PathsUtils.CombineWinPath(DestinationPath, subdir.Name), Overwrite, Recoursive);
                }
            }
        } 
        #endregion

        #region CheckNameValidity
        public static bool CheckNameValidity(string DirectoryName)
        {
            // The path mustn't be empty or null, nor contain any invalid char.
            if (DirectoryName.IsNullOrWhitespaces()) return false;

            // Invalid chars.
            char[] l_invPathChars = Path.GetInvalidFileNameChars();

            foreach (var ch in DirectoryName.ToCharArray())
            {
                foreach (var invch in l_invPathChars)
                {
                    // If a char in array iteration matches with a char in the invalid char array, return false
                    if (ch == invch) return false;
                }
            }

            // Return true if our test didn't catch anything wrong!
            return true;
        } 
        #endregion
    }
}
