/*
 * Writes log entries into one fixed file, each row tagged with a five-character identifier of this
 * logger instance plus date, time and type. The Append* entry points format the message, prefixing
 * debug and error entries with the calling method found on the stack, and pass it to Append.
 * Append builds the row and retries locked writes with a short pause. If the main file stays
 * locked, it diverts to numbered FileName~N files. CleanOnFileSizeReached is a separate,
 * caller-driven step that deletes the main and diverted files together once their combined size
 * reaches a limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using System.Reflection;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;

namespace Obretor.Net.Tools.SDK.Core.Logging
{
    /// <summary>
    /// Represents a service for a single log file for an entire application
    /// </summary>
    public class SingleFileLoggingService : IGenericLoggingService
    {
        #region " Declarations "

        // private constants
        private const string EMPTY_ROW_PREFIX = "     \t          \t            \t     \t";

        // public enums
        public enum CleanModalities { Manual }
        /// <summary>
        /// Units for CleanOnFileSizeReached; Kb, Mb and Gb are powers of 1024, not 1000.
        /// </summary>
        public enum FileSizeFormats { B, Kb, Mb, Gb }

        // private enums
        protected enum LogTypes
        {
            DebugLog = -1,
            InfoLog = 0,
            AlertLog = 1,
            ErrorLog = 2
        }

        // class-scope variables
        private string _LogDirPath;
        /// <summary>
        /// Holds the name without the extension; CurrentLogFilePath and the ~N diversion names
        /// append _Extension to it.
        /// </summary>
        private string _FileName;
        private string _Extension;
        /// <summary>
        /// Computed once per instance, so every row this instance writes carries the same
        /// identifier, and rows from separate instances sharing the file can be told apart.
        /// </summary>
        private string _LoggerIdentifier;
        private CleanModalities _CleanModality;

        #endregion

        #region " Properties "

        /// <summary>
        /// Always sets CleanModality to Manual.
        /// </summary>
        public static SingleFileLoggingService GetNew(
            string LogDirPath, string FileName, string Extension
        )
        {
            return new SingleFileLoggingService(
                LogDirPath: LogDirPath,
                FileName: FileName, Extension: Extension,
                CleanModality: CleanModalities.Manual
            );
        }

        protected SingleFileLoggingService(
            string LogDirPath, string FileName, string Extension,
            CleanModalities CleanModality
        )
        {
            _LogDirPath = LogDirPath;
            _FileName = FileName;
            _Extension = Extension;
            _CleanModality = CleanModality;
            _LoggerIdentifier = GetLoggerIdentifier();

            // The raw Extension stored above is replaced by its trimmed, dot-prefixed form, so
            // "log" becomes ".log". A null Extension throws here, before the directory step.
            _Extension = Extension.Trim();
            if (!_Extension.StartsWith("."))
            {
                _Extension = string.Format(".{0}", _Extension);
            }

            try
            {
                // The directory is created at construction when IsNullOrWhitespaces returns false.
                // Any failure is swallowed, and Append tries again on each write.
                if (!_LogDirPath.IsNullOrWhitespaces()
                    && !(Directory.Exists(_LogDirPath))
                )
                {
                    Directory.CreateDirectory(_LogDirPath);
                }
            }
            catch { }
        }

        public string CurrentLogFilePath
        {
            get
            {
                // A fixed path with no date part, so entries go to the same file for the life of
                // the instance until CleanOnFileSizeReached removes it.
                return PathsUtils.CombineWinPath(_LogDirPath, _FileName + _Extension);
            }
        }

        public string LoggerIdentifier
        {
            get
            {
                return _LoggerIdentifier;
            }
        }

        #endregion

        #region " Public methods "

        public virtual void AppendDebug(string msg)
        {
            // Passing this overload's MethodBase makes the reported name that of the caller, not
            // of AppendDebug.
            string completeMsg = string.Format(
                "[{0}]\n{1}",
                GetPreviousMethodName(MethodInfo.GetCurrentMethod()),
                msg
            );
            Append(LogTypes.DebugLog, completeMsg);
        }

        /// <summary>
        /// Writes the exception text under a method name AppendError already resolved, since a new
        /// lookup here would report AppendError itself.
        /// </summary>
        private void AppendDebug(string methodName, string msg)
        {
            string completeMsg = string.Format(
                "[{0}]\n{1}",
                methodName,
                msg
            );
            Append(LogTypes.DebugLog, completeMsg);
        }

        public virtual void AppendInfo(string msg)
        {
            Append(LogTypes.InfoLog, msg);
        }

        public virtual void AppendAlert(string msg)
        {
            Append(LogTypes.AlertLog, msg);
        }

        public virtual void AppendError(string msg)
        {
            string completeMsg = string.Format(
                "[{0}]\n{1}",
                GetPreviousMethodName(MethodInfo.GetCurrentMethod()),
                msg
            );
            Append(LogTypes.ErrorLog, completeMsg);
        }

        /// <summary>
        /// A null Ex writes nothing. Ex.Message becomes the ERROR entry; with IncludeDebugLog,
        /// Ex.ToString() follows as a DEBUG entry with its own timestamp.
        /// </summary>
        public virtual void AppendError(Exception Ex, bool IncludeDebugLog)
        {
            if (Ex == null)
            {
                return;
            }

            string methodName = GetPreviousMethodName(MethodInfo.GetCurrentMethod());
            string completeMsg = string.Format(
                "[{0}]\n{1}",
                methodName,
                Ex.Message
            );

            Append(LogTypes.ErrorLog, completeMsg);
            if (IncludeDebugLog)
            {
                AppendDebug(methodName, Ex.ToString());
            }
        }

        /// <summary>
        /// Like the two-argument overload, but with msg on its own row between the method name and
        /// Ex.Message. msg is not logged at all when Ex is null.
        /// </summary>
        public virtual void AppendError(string msg, Exception Ex, bool IncludeDebugLog)
        {
            if (Ex == null)
            {
                return;
            }

            string methodName = GetPreviousMethodName(MethodInfo.GetCurrentMethod());
            string completeMsg = string.Format(
                "[{0}]\n{1}\n{2}",
                methodName,
                msg,
                Ex.Message
            );

            Append(LogTypes.ErrorLog, completeMsg);
            if (IncludeDebugLog)
            {
                AppendDebug(methodName, Ex.ToString());
            }
        }

        /// <summary>
        /// Null or empty messages are dropped. After that check every exception is swallowed, so a
        /// logging fault does not reach the caller.
        /// </summary>
        protected virtual void Append(LogTypes logType, string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            bool success;
            DateTime t = DateTime.Now;
            string newLine = "\n";
            StringBuilder message = new StringBuilder();
            string logPath = this.CurrentLogFilePath;

            try
            {
                if (!(Directory.Exists(_LogDirPath)))
                {
                    Directory.CreateDirectory(_LogDirPath);
                }
                #region " Header "
                // The header holds only column titles, because the date is a column on each row.
                // It is added only when the file does not exist yet, and goes out in the same
                // append as the first row.
                if (!(File.Exists(logPath)))
                {
                    message
                        .AppendFormat("{{[LID]\t[DATE]\t[TIME]\t[TYPE]\t[MESSAGE]}}")
                        .AppendLine()
                        .AppendLine()
                    ;
                }
                #endregion
                //generic tab
                #region " Log ID "
                message.AppendFormat("{0}\t", _LoggerIdentifier);
                #endregion
                #region " Date "
                message.AppendFormat("{0}\t", t.ToString("yyyy\\-MM\\-dd"));
                #endregion
                #region " Time "
                // Backslash escapes keep the separators literal; an unescaped ':' in a custom
                // format is replaced by the culture's time separator.
                message.AppendFormat("{0}\t", t.ToString("HH\\:mm\\:ss\\.fff"));
                #endregion
                #region " Log type "
                switch (logType)
                {
                    case LogTypes.DebugLog:
                        message.Append("DEBUG\t");
                        break;
                    case LogTypes.InfoLog:
                        message.Append("INFO\t");
                        break;
                    case LogTypes.AlertLog:
                        message.Append("ALERT\t");
                        break;
                    case LogTypes.ErrorLog:
                        message.Append("ERROR\t");
                        break;
                }
                #endregion
                #region " Message "
                //no tabs in message
                msg = msg.Replace("\t", string.Empty);
                // Tabs are stripped first so they cannot create extra columns. Rows after the
                // first are prefixed with EMPTY_ROW_PREFIX, four whitespace-and-tab groups
                // matching the LID, DATE, TIME and TYPE columns, so continuation text lines up
                // under MESSAGE.
                if (msg.Contains(newLine))
                {
                    string[] messageRows = msg.Split('\n');
                    message.AppendLine(messageRows[0]);
                    for (int i = 1; i <= messageRows.GetUpperBound(0); i++)
                    {
                        message.Append(EMPTY_ROW_PREFIX).AppendLine(messageRows[i]);
                    }
                }
                else
                {
                    message.AppendLine(msg);
                }
                #endregion
                #region " Log save "
                success = false;
                int trials = 1;
                // Up to three attempts on IOException, sleeping 50 ms after each failure, so about
                // 150 ms at most before diverting. Other exceptions fall to the outer catch.
                while (!(success) && trials <= 3)
                {
                    try
                    {
                        File.AppendAllText(CurrentLogFilePath, message.ToString());
                        success = true;
                    }
                    catch (IOException)
                    {
                        trials += 1;
                        System.Threading.Thread.Sleep(50);
                    }
                }
                if (!(success))
                {
                    //log file is locked, try to save log on a new file
                    for (int i = 1; i <= 100; i++)
                    {
                        // Diverts to FileName~1 through FileName~100 with the same extension,
                        // picking the first that does not exist, so each diverted entry starts a
                        // new file. These are the files CleanOnFileSizeReached matches with its ~*
                        // pattern.
                        string calternateLogFileName =
                            string.Format(
                                "{0}~{1}{2}",
                                _FileName, i.ToString(), _Extension
                            );

                        string calternateLogFilePath = PathsUtils.CombineWinPath(_LogDirPath, calternateLogFileName);
                        if (!(File.Exists(calternateLogFilePath)))
                        {
                            File.AppendAllText(calternateLogFilePath, message.ToString());
                            break;
                        }
                    }
                }
                #endregion
            }
            catch { }
        }

        /// <summary>
        /// Adds the size of the main file to that of every FileName~*Extension file directly in the
        /// log directory. When the sum reaches the limit it deletes them all rather than trimming.
        /// For 2 Mb the limit is 2 * 1048576 = 2097152 bytes, so a 1.5 MB main file plus a 0.6 MB
        /// diverted file are both removed. Returns false if any step throws, possibly after some
        /// files are already gone. A limit of zero or less deletes whatever exists on every call.
        /// </summary>
        public virtual bool CleanOnFileSizeReached(
            long maxFileSize, FileSizeFormats FileSizeFormat
        )
        {
            try
            {
                List<FileInfo> LogFilesToDelete = new List<FileInfo>();

                long FileSizeInBytes = GetFileSizeInBytes(maxFileSize, FileSizeFormat);
                long totalFileSizeInBytes = 0;


                FileInfo[] LogFiles;

                #region " Retrieve files "

                FileInfo fiCurrentLogFile = new FileInfo(CurrentLogFilePath);

                if (fiCurrentLogFile.Exists)
                {
                    LogFilesToDelete.Add(fiCurrentLogFile);
                    totalFileSizeInBytes += fiCurrentLogFile.Length;
                }

                DirectoryInfo diLogDir = new DirectoryInfo(_LogDirPath);
                if (diLogDir.Exists)
                {
                    LogFiles = diLogDir.GetFiles(
                        string.Format("{0}~*{1}", _FileName, _Extension),
                        SearchOption.TopDirectoryOnly
                   );

                    foreach (FileInfo FI in LogFiles)
                    {
                        LogFilesToDelete.Add(FI);
                        totalFileSizeInBytes += FI.Length;
                    }
                }
                #endregion

                if (totalFileSizeInBytes >= FileSizeInBytes)
                {
                    foreach (FileInfo fiLogToDelete in LogFilesToDelete)
                    {
                        // Refresh makes Exists reflect the disk now rather than when the FileInfo
                        // was captured.
                        fiLogToDelete.Refresh();
                        if (fiLogToDelete.Exists)
                        {
                            fiLogToDelete.Delete();
                        }
                    }
                }
                return true;
            }
            catch { return false; }
        }

        #endregion

        #region " Private methods "
        /// <summary>
        /// Zero or negative sizes map to 0 bytes. Each unit multiplies by a power of 1024: 3 Kb is
        /// 3072 bytes and 1 Gb is 1073741824. A value outside the four defined units throws, which
        /// CleanOnFileSizeReached turns into false.
        /// </summary>
        private long GetFileSizeInBytes(long FileSize, FileSizeFormats FileSizeFormat)
        {
            if (FileSize <= 0)
            {
                return 0;
            }

            switch (FileSizeFormat)
            {
                case FileSizeFormats.B:
                    return FileSize;
                case FileSizeFormats.Kb:
                    return FileSize * 1024;
                case FileSizeFormats.Mb:
                    return FileSize * (long)Math.Pow(1024, 2);
                case FileSizeFormats.Gb:
                    return FileSize * (long)Math.Pow(1024, 3);
                default:
                    throw new Exception("Unsupported file size format");
            }
        }

        /// <summary>
        /// Walks the stack for the frame holding currentMethod and returns "Type.Method" of the
        /// frame above it, the caller of the public Append* method. No match or any exception
        /// yields an empty string.
        /// </summary>
        private static string GetPreviousMethodName(MethodBase currentMethod)
        {
            string methodName = string.Empty;
            //no generics management, wrapped in try...catch
            try
            {
                System.Diagnostics.StackTrace callTrace = new System.Diagnostics.StackTrace(true);

                for (int i = 0; i <= callTrace.FrameCount - 1; i++)
                {
                    System.Diagnostics.StackFrame frame = callTrace.GetFrame(i);
                    MethodBase m = frame.GetMethod();

                    if (object.ReferenceEquals(m, currentMethod))
                    {
                        if ((i + 1) > callTrace.FrameCount)
                        {
                            break;
                        }

                        System.Diagnostics.StackFrame framePrevious = callTrace.GetFrame(i + 1);
                        MethodBase methodPrevious = framePrevious.GetMethod();
                        methodName = methodPrevious.ReflectedType.ToString() + "." + methodPrevious.Name;
                        break;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }

            return methodName;
        }

        /// <summary>
        /// Hashes the process id joined with a new GUID, takes the absolute value and fits it to
        /// exactly five characters. Shorter values are left-padded with '*', so 42 gives "***42".
        /// Longer ones keep the first three and last two digits, so 1234567890 gives "12390".
        /// Math.Abs throws for int.MinValue, and that case, like any other failure, returns
        /// "-----".
        /// </summary>
        private static string GetLoggerIdentifier()
        {
            // this could be a problem in a virtualized environment
            // i.e.: VMWare might have virtual machines with REDUNDATN IDs
            int procId, hashIdInt;
            Guid guidHashId;
            string hashIdString;

            try
            {
                procId = System.Diagnostics.Process.GetCurrentProcess().Id;
                guidHashId = Guid.NewGuid();
                hashIdInt = Math.Abs((procId.ToString() + guidHashId.ToString()).GetHashCode());
                hashIdString = hashIdInt.ToString();
                if (hashIdString.Length < 5)
                {
                    hashIdString = new string('*', 5 - hashIdString.Length) + hashIdString;
                }
                else if (hashIdString.Length > 5)
                {
                    hashIdString = hashIdString.Substring(0, 3) + hashIdString.Substring(hashIdString.Length - 2, 2);
                }

                return hashIdString;
            }
            catch
            {
                return new string('-', 5);
            }
        }
        #endregion
    }
}
