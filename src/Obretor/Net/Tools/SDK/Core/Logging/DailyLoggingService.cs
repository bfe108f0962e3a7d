/*
 * Writes timestamped, typed log entries to one text file per calendar day under a fixed directory.
 * Each file name is built from a prefix, the current date, a suffix and an extension. The
 * AppendDebug, AppendInfo, AppendAlert and AppendError entry points prefix the message where
 * needed, then hand it to Append. Append builds a header for a new file, a time and type column
 * and the message rows, then appends them in one write. Debug and error entries carry the calling
 * method's name, found by walking the stack trace. Failed writes are retried, then diverted to
 * numbered sibling files, and Append swallows whatever still fails.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using System.Reflection;

namespace Obretor.Net.Tools.SDK.Core.Logging
{
    /// <summary>
    /// Represents a service for daily log files for an entire application
    /// </summary>
    public class DailyLoggingService : IGenericLoggingService
    {
        #region " Declarations "

        // private constants
        private const string EMPTY_ROW_PREFIX = "            \t     \t";

        // private enums
        protected enum LogTypes
        {
            /// <summary>
            /// Append writes the tag text chosen by its switch, not these numbers.
            /// </summary>
            DebugLog = -1,
            InfoLog = 0,
            AlertLog = 1,
            ErrorLog = 2
        }

        /// <summary>
        /// Fixed at construction; the file name is rebuilt from them on every write, so its date
        /// part follows the clock.
        /// </summary>
        private string _LogDirPath;
        private string _FilePrefix;
        private string _FileSuffix;
        private string _Extension;

        #endregion

        #region " Properties "

        /// <summary>
        /// Factory for the protected constructor. The instance keeps no open file handle, because
        /// each Append opens and closes the file through File.AppendAllText.
        /// </summary>
        public static DailyLoggingService GetNew(
            string LogDirPath, string FilePrefix, string FileSuffix,
            string Extension
        )
        {
            return new DailyLoggingService(LogDirPath, FilePrefix, FileSuffix, Extension);
        }

        protected DailyLoggingService(
            string LogDirPath, string FilePrefix, string FileSuffix,
            string Extension
        )
        {
            _LogDirPath = LogDirPath;
            _FilePrefix = FilePrefix;

            // The suffix loses trailing whitespace and then all trailing dots, so "_srv. " or
            // "_srv.." becomes "_srv" and never doubles the extension's dot. FileSuffix and
            // Extension are both dereferenced here, so null for either throws
            // NullReferenceException.
            _FileSuffix = FileSuffix.TrimEnd();
            if (_FileSuffix.EndsWith("."))
            {
                _FileSuffix = _FileSuffix.TrimEnd('.');
            }

            // Trimmed on both sides and given a leading dot if it lacks one: "log" and " .log "
            // both become ".log".
            _Extension = Extension.Trim();
            if (!_Extension.StartsWith("."))
            {
                _Extension = string.Format(".{0}", _Extension);
            }
        }

        public string CurrentLogFilePath
        {
            get
            {
                // Recomputed on every read from the current date, so a long-running process moves
                // to a new file at local midnight without any reset.
                return PathsUtils.CombineWinPath(_LogDirPath, CurrentLogFileName);
            }
        }

        private string CurrentLogFileName
        {
            get
            {
                // Joins prefix, the local date as eight digits (yyyyMMdd), suffix and extension
                // with no separators, so any separator must already be part of the prefix or
                // suffix.
                return string.Format(
                    "{0}{1}{2}{3}",
                    _FilePrefix, DateTime.Now.ToString("yyyyMMdd"),
                    _FileSuffix, _Extension
               );
            }
        }

        public string Extension
        {
            get
            {
                return _Extension;
            }
        }
        #endregion

        #region " Public methods "

        public virtual void AppendDebug(string msg)
        {
            // MethodInfo.GetCurrentMethod() identifies this overload, so GetPreviousMethodName
            // returns the frame just above it, which is the code that called AppendDebug. That
            // name goes in brackets on the first row, and the message follows on the next row.
            string completeMsg = string.Format(
                "[{0}]\n{1}", 
                GetPreviousMethodName(MethodInfo.GetCurrentMethod()), 
                msg
            );
            Append(
                LogTypes.DebugLog, 
                completeMsg
            );
        }

        /// <summary>
        /// Used by the exception overloads of AppendError to log the full exception text under the
        /// method name they already resolved. A fresh stack lookup from here would report
        /// AppendError instead of its caller.
        /// </summary>
        private void AppendDebug(string methodName, string msg)
        {
            string completeMsg = string.Format(
                "[{0}]\n{1}", 
                methodName, 
                msg
            );
            Append(
                LogTypes.DebugLog, 
                completeMsg
            );
        }

        public virtual void AppendInfo(string msg)
        { Append(LogTypes.InfoLog, msg); }

        public virtual void AppendAlert(string msg)
        { Append(LogTypes.AlertLog, msg); }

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
        /// A null exception writes nothing. The ERROR entry carries only Ex.Message. With
        /// IncludeDebugLog, the whole Ex.ToString(), stack trace included, follows as a separate
        /// DEBUG entry, so one call can add two entries.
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
        /// Same as the two-argument overload, with msg on its own row between the method name and
        /// Ex.Message. A null Ex suppresses the entry even when msg is set.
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
        /// Null or empty messages are dropped before any disk access. Everything from directory
        /// creation to the last write sits in one try with an empty catch, so a logging failure
        /// does not propagate to the caller.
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
            // Read once to decide whether the header is needed. The header goes into the same
            // buffer as the entry, so both land in a single append.
            string logPath = this.CurrentLogFilePath;

            try
            {
                if (!(Directory.Exists(_LogDirPath)))
                {
                    Directory.CreateDirectory(_LogDirPath);
                }
                #region " Header "
                if (!(File.Exists(logPath)))
                {
                    // Added only when the day's file does not exist yet. Doubled braces are
                    // literal braces in AppendFormat, giving a date line, a column-title line and
                    // a blank line.
                    message
                        .AppendFormat("{{Log of day: {0}}}", DateTime.Now.ToString("yyyy-MM-dd")).AppendLine()
                        .AppendFormat("{{[TIME]\t[TYPE]\t[MESSAGE]}}")
                        .AppendLine()
                        .AppendLine()
                    ;
                }
                #endregion
                //generic tab
                #region " Date "
                message.AppendFormat("{0}\t", t.ToString("HH\\:mm\\:ss\\.fff"));
                #endregion
                #region " Log type "
                // A value outside the four cases appends no tag, which shifts the message into the
                // TYPE column.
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
                // Tabs were stripped so they cannot add columns. For "[X.Y]\nboom", the row
                // "[X.Y]" follows the type tag, and "boom" goes on its own line after
                // EMPTY_ROW_PREFIX. That prefix's two whitespace-and-tab groups line continuation
                // rows up under the MESSAGE column. Only '\n' splits rows.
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
                // Up to three attempts on IOException, with no pause between them. Any other
                // exception leaves through the outer catch.
                success = false;
                int trials = 1;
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
                    }
                }
                if (!(success))
                {
                    //log file is locked, try to save log on a new file
                    for (int i = 1; i <= 100; i++)
                    {
                        // After three failures the entry goes to the first name from
                        // prefix+date+suffix~1+extension through ~100 that does not exist yet, so
                        // every diverted entry starts a new file. If all hundred exist, the entry
                        // is not written.
                        string calternateLogFileName =
                            string.Format(
                                "{0}{1}{2}~{3}{4}",
                                _FilePrefix, DateTime.Now.ToString("yyyyMMdd"),
                                _FileSuffix, i.ToString(), _Extension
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
            catch
            {
            }
        }

        /// <summary>
        /// Walks the current stack from the innermost frame to the frame whose method is the same
        /// MethodBase object as currentMethod. It returns the reflected type and name of the frame
        /// above it, for example "MyApp.Worker.Run". No match, or any exception during the walk,
        /// yields an empty string.
        /// </summary>
        private static string GetPreviousMethodName(MethodBase currentMethod)
        {
            string methodName = string.Empty;
            //no generics management, wrapped in try...catch
            try
            {
                var callTrace = new System.Diagnostics.StackTrace(true);

                for (int i = 0; i <= callTrace.FrameCount - 1; i++)
                {
                    var frame = callTrace.GetFrame(i);
                    MethodBase m = frame.GetMethod();

                    if (object.ReferenceEquals(m, currentMethod))
                    {
                        if ((i + 1) > callTrace.FrameCount)
                        {
                            break;
                        }

                        var framePrevious = callTrace.GetFrame(i + 1);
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
        #endregion
    }
}
