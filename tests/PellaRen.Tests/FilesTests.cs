/*
 * Exercises the SDK core's path, file and directory helpers against real files in a scratch
 * folder, asserting the exact result of each call. Each test creates its own files under folder,
 * so the expectations about free names, locks and copies depend only on what that test wrote. The
 * checks cover joining and splitting paths and URLs, name validity, picking an unused file name,
 * in-use detection and deletion, icons and type descriptions, MIME types, and copying folders with
 * or without their subfolders.
 */
using System;
using System.IO;
using Obretor.Net.Tools.SDK.Core;
using Xunit;

namespace PellaRen.Tests
{
    public class PathsFilesAndDirectoriesTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each fact, so every test gets its own
        /// folder from Temp.Folder() and cannot see files written by another test.
        /// </summary>
        private readonly string folder = Temp.Folder();

        [Fact]
        public void Paths_and_urls_are_joined_and_split_on_their_separators()
        {
            // The null and the single-space parts are expected to be skipped, and doubled
            // backslashes at the joints collapse to one, while the leading double backslash of the
            // share is kept.
            Assert.Equal(@"\\srv\share\a.txt", PathsUtils.CombineWinPath(@"\\srv\", @"\share", null, " ", "a.txt"));
            // A trailing backslash on the last part is expected to be dropped from the result.
            Assert.Equal(@"C:\Temp\Log\Tools", PathsUtils.CombineWinPath(@"C:\Temp\", @"Log\Tools\"));
            Assert.Equal("http://host/a/b/c.txt", PathsUtils.CombineUrl("http://host/", "/a/", "b", "c.txt"));
            Assert.Equal("b.txt", PathsUtils.GetFileName(@"C:\a\b.txt"));
            // With the true flag the name comes back without its extension.
            Assert.Equal("b", PathsUtils.GetFileName(@"C:\a\b.txt", true));
            Assert.Equal("http://h/a.xml", PathsUtils.ChangeFileExtensionFromUri("http://h/a.txt", ".xml"));
        }

        [Fact]
        public void Files_get_free_names_in_use_checks_deletion_icon_type_and_MIME_type()
        {
            Assert.True(FilesUtils.CheckNameValidity("nota.txt"));
            Assert.False(FilesUtils.CheckNameValidity("no\0ta.txt"));
            Assert.False(FilesUtils.CheckNameValidity("no/ta.txt"));
            Assert.False(FilesUtils.CheckNameValidity(" "));

            // With the folder still empty, ByIndex starts counting at 1, and an extension given
            // with its leading dot is used as it is.
            Assert.Equal("pippo1.txt", FilesUtils.GetNotExistentFileName(folder, "pippo", "", ".txt", FilesUtils.NotExistentFileNameIdentifiers.ByIndex));
            File.WriteAllText(Path.Combine(folder, "pippo1.txt"), "x");
            // Now that pippo1.txt exists the next index is taken, and an extension given without a
            // dot is expected to get one.
            Assert.Equal("pippo2.txt", FilesUtils.GetNotExistentFileName(folder, "pippo", "", "txt", FilesUtils.NotExistentFileNameIdentifiers.ByIndex));
            File.WriteAllText(Path.Combine(folder, "n0000001_s.log"), "x");
            // BySevenDigitIndex pads the counter to seven digits and places the suffix between
            // counter and extension: n + 0000002 + _s + .log.
            Assert.Equal("n0000002_s.log", FilesUtils.GetNotExistentFileName(folder, "n", "_s", "log", FilesUtils.NotExistentFileNameIdentifiers.BySevenDigitIndex));
            // The overload with no suffix or identifier is expected to append 36 hex digits and
            // hyphens straight after the prefix, the layout of a hyphenated GUID.
            Assert.Matches("^pippo[0-9A-F-]{36}.txt$", FilesUtils.GetNotExistentFileName(folder, "pippo", "txt"));

            string file = Path.Combine(folder, "pippo1.txt");
            // FileShare.None holds an exclusive handle, so while this block is open any other open
            // of the file fails and the helper must report it as in use; once the stream is
            // disposed the lock is gone.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(FilesUtils.CheckIfFileIsInUse(file));
            }
            Assert.False(FilesUtils.CheckIfFileIsInUse(file));
            // The large icon is expected at 32 by 32 pixels; a path that does not exist gives null
            // rather than an exception.
            Assert.Equal(new System.Drawing.Size(32, 32), FilesUtils.GetFileIcon(file, FilesUtils.FileIconSizes.LargeIcon).Size);
            Assert.NotNull(FilesUtils.GetFileIcon(file, FilesUtils.FileIconSizes.SmallIcon));
            Assert.Null(FilesUtils.GetFileIcon(Path.Combine(folder, "manca.txt"), FilesUtils.FileIconSizes.SmallIcon));
            Assert.Equal("File TXT", FilesUtils.GetFileTypeDescription("txt"));
            // An empty extension gives an empty description rather than a generic one.
            Assert.Equal("", FilesUtils.GetFileTypeDescription(""));
            Assert.True(FilesUtils.TryToDelete(file));
            Assert.False(File.Exists(file));
            // Deleting a file that is already gone still counts as success.
            Assert.True(FilesUtils.TryToDelete(file));
        }

        [Fact]
        public void MIME_type_and_properties_window_come_from_the_system()
        {
            string pdf = Path.Combine(folder, "a.pdf"), text = Path.Combine(folder, "a.txt");
            File.WriteAllText(pdf, "%PDF-1.4\n");
            File.WriteAllText(text, "testo semplice\r\n");
            File.WriteAllBytes(Path.Combine(folder, "a.bin"), new byte[] { 1, 2, 3, 0, 5 });

            // The expected types match the name and content of each file written above, and a
            // missing path gives the unknown/unknown pair instead of an exception.
            Assert.Equal("application/pdf", FilesUtils.GetFileMime(pdf));
            Assert.Equal("text/plain", FilesUtils.GetFileMime(text));
            Assert.Equal("application/octet-stream", FilesUtils.GetFileMime(Path.Combine(folder, "a.bin")));
            Assert.Equal("unknown/unknown", FilesUtils.GetFileMime(Path.Combine(folder, "manca")));
            // The helper returns true when the properties window opens for an existing file and
            // false for a missing one.
            Assert.True(FilesUtils.ShowFilePropertiesWindow(pdf));
            Assert.False(FilesUtils.ShowFilePropertiesWindow(Path.Combine(folder, "manca.pdf")));
        }

        [Fact]
        public void Folders_are_copied_with_or_without_their_subfolders()
        {
            string source = Path.Combine(folder, "origine");
            Directory.CreateDirectory(Path.Combine(source, "sotto"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "sotto", "b.txt"), "b");
            string target = Path.Combine(folder, "destinazione");

            // The source folder itself, origine, is placed inside the target, which is why b.txt
            // is read from destinazione/origine/sotto; with the last argument true the sotto
            // subfolder comes along.
            DirectoriesUtils.CopyAsSubDirectory(source, target, false, true);
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "origine", "sotto", "b.txt")));
            // Here the last argument is false, and only the top-level file arrives.
            DirectoriesUtils.Copy(source, Path.Combine(folder, "piatta"), false, false);
            Assert.True(File.Exists(Path.Combine(folder, "piatta", "a.txt")));
            Assert.False(Directory.Exists(Path.Combine(folder, "piatta", "sotto")));
            // Repeating the copy onto piatta, which now holds a.txt, is expected to throw
            // IOException rather than overwrite it.
            Assert.Throws<IOException>(() => DirectoriesUtils.Copy(source, Path.Combine(folder, "piatta"), false, false));
            // A missing source raises DirectoryNotFoundException even with both flags true.
            Assert.Throws<DirectoryNotFoundException>(() => DirectoriesUtils.Copy(Path.Combine(folder, "manca"), target, true, true));
            Assert.True(DirectoriesUtils.CheckNameValidity("cartella"));
            Assert.False(DirectoriesUtils.CheckNameValidity(""));
            Assert.False(DirectoriesUtils.CheckNameValidity("car/tella"));
        }
    }
}
