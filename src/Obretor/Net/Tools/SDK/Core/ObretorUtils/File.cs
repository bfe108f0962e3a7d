/*
 * Reads and writes text files in two fixed single-byte encodings: code page 1252 for terminal
 * files and IBM00858 for Abal text files. Each group of helpers wraps the matching System.IO.File
 * or StreamReader call and takes its encoding from one getter, so changing a getter changes every
 * read and write of that kind.
 */
using System.Text;

namespace Obretor.Net.Tools.SDK.Core.ObretorUtils
{
    public static class File
    {
        #region Encoding per uso da terminale
        public static Encoding GetTerminalFileEncoding()
        {
            return Encoding.GetEncoding(1252);
        }

        public static string ReadAllTerminalFile(string FilePath)
        {
            return System.IO.File.ReadAllText(FilePath, GetTerminalFileEncoding());
        }

        /// <summary>
        /// The caller owns the returned reader and must dispose it; it decodes with code page 1252
        /// unless the file starts with a byte order mark.
        /// </summary>
        public static System.IO.StreamReader OpenTerminalFile(string FilePath)
        {
            return new System.IO.StreamReader(FilePath, GetTerminalFileEncoding());
        }

        /// <summary>
        /// Replaces the whole file; characters code page 1252 cannot hold are written with the
        /// encoding's replacement fallback, not kept.
        /// </summary>
        public static void WriteAllTextOnTerminalFile(string Path, string Contents)
        {
            System.IO.File.WriteAllText(Path, Contents, GetTerminalFileEncoding());
        }

        public static void AppendAllTextOnTerminalFile(string Path, string Contents)
        {
            System.IO.File.AppendAllText(Path, Contents, GetTerminalFileEncoding());
        }

        #endregion

        #region Encoding dei file di testo di Abal (CLPPBS e simili)
        public static Encoding GetAbalTextFileEncoding()
        {
            return Encoding.GetEncoding("IBM00858");
        }

        public static string ReadAllAbalTextFile(string FilePath)
        {
            return System.IO.File.ReadAllText(FilePath, GetAbalTextFileEncoding());
        }

        /// <summary>
        /// Same ownership and byte-order-mark behaviour as OpenTerminalFile, but with IBM00858 as
        /// the fallback encoding.
        /// </summary>
        public static System.IO.StreamReader OpenAbalTextFile(string FilePath)
        {
            return new System.IO.StreamReader(FilePath, GetAbalTextFileEncoding());
        }

        public static void WriteAllTextOnAbalTextFile(string Path, string Contents)
        {
            System.IO.File.WriteAllText(Path, Contents, GetAbalTextFileEncoding());
        }

        public static void AppendAllTextOnAbalTextFile(string Path, string Contents)
        {
            System.IO.File.AppendAllText(Path, Contents, GetAbalTextFileEncoding());
        }

        #endregion
    }
}
