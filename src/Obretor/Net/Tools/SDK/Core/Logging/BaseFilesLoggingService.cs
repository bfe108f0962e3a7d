using Obretor.Net.Tools.SDK.Core.Filesystem;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
namespace Obretor.Net.Tools.SDK.Core.Logging
{
    /// <summary>
    /// Generic logging service based on file system. Implement IGenericLoggingService allowing
    /// standard logging on several projects. This is a base class, as final implementation, you should select different ones.
    /// </summary>
    public abstract class BaseFilesLoggingService : IGenericFileLoggingService, IGenericLoggingService, IDisposable
    {
        public void Dispose()
        {
            // Either flag means cleanup already ran or is running, so repeated calls do nothing.
            if (this.isDisposing)
                return;
            if (this.isDisposed)
                return;

            isDisposing = true;

            // Stop flush timer. When stopped, we must be sure that inner flush method has been completed.
            this.FlushTimer.Stop();

            // Waits for a timer-driven flush to finish before the final flush, because Flush
            // returns at once while flushInProgress is set and pending entries would be skipped.
            while (this.flushInProgress)
            {
                Thread.Sleep(250);
            }

            // Writes the whole queue, not just MaxDequeuedLogPerFlush entries, so nothing queued
            // is left when the cache is dropped.
            this.Flush(true);

            if (this._Settings.CleanModality == CleanModalities.OnDispose)
                this.ClearOldLogs();


            // After this the queue is null, so CachePendingLogs and any Append or Flush on this
            // instance will throw.
            this.logsCache = null;

            this.isDisposed = true;
            this.isDisposing = true;
        }

        #region GenericFileLoggingService properties


        /// <summary>
        /// Get the current logger identifier value
        /// </summary>
        public string LoggerIdentifier
        {
            get { return this._LoggerIdentifier; }
        }

        /// <summary>
        /// Return the number of element in cache memory that represents the log files to write. 
        /// If the property AutoFlush is set to false, this property represents the log files that will lost on dispose or termination.
        /// </summary>
        public int CachePendingLogs
        {
            get { return this.logsCache.Count; }
        }

        #endregion

        #region IGenericLoggingService

        public virtual void AppendDebug(System.String Msg)
        {
            LogInfo log = new LogInfo(LogTypes.DebugLog, Msg);

            Append(log);
        }
        public virtual void AppendFormatDebug(string msg, params string[] paramsList)
        {
            LogInfo log = new LogInfo(LogTypes.DebugLog, String.Format(msg, paramsList));

            Append(log);
        }
        public virtual void AppendDebug(System.String Msg, Boolean logMethodName)
        {
            String s;

            if (logMethodName)
                s = String.Format("[{0}]\r\n{1}", GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod()), Msg);
            else
                s = Msg;

            LogInfo log = new LogInfo(LogTypes.DebugLog, s);
            Append(log);
        }
        public virtual void AppendInfo(System.String Msg)
        {
            LogInfo log = new LogInfo(LogTypes.InfoLog, Msg);
            Append(log);
        }
        public virtual void AppendFormatInfo(string msg, params string[] paramsList)
        {
            // Null format arguments keep the raw message instead of throwing from String.Format.
            LogInfo log = new LogInfo(LogTypes.InfoLog, msg == null || paramsList == null ? msg : String.Format(msg, paramsList));
            Append(log);
        }
        public virtual void AppendAlert(System.String Msg)
        {
            LogInfo log = new LogInfo(LogTypes.WarnLog, Msg);
            Append(log);
        }
        public virtual void AppendFormatAlert(string msg, params string[] paramsList)
        {
            LogInfo log = new LogInfo(LogTypes.WarnLog, String.Format(msg, paramsList));
            Append(log);
        }
        public virtual void AppendError(System.String Msg)
        {
            String qualifiedMsg = String.Format("[{0}]\r\n{1}", GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod()), Msg);

            LogInfo log = new LogInfo(LogTypes.ErrorLog, qualifiedMsg);
            Append(log);
        }
        public virtual void AppendFormatError(string msg, params string[] paramsList)
        {
            String qualifiedMsg = String.Format("[{0}]\r\n{1}", GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod()), String.Format(msg, paramsList));

            LogInfo log = new LogInfo(LogTypes.ErrorLog, qualifiedMsg);

            Append(log);
        }

        public virtual void AppendError(System.Exception Ex)
        {
            if (Ex == null)
                return;

            String methodName = GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod());
            String msg = String.Format("[{0}]\r\n{1}", methodName, Ex.ToString());

            LogInfo log = new LogInfo(LogTypes.ErrorLog, msg);
            Append(log);
        }

        public virtual void AppendError(System.String msg, System.Exception Ex)
        {
            // A null exception drops the whole entry, including msg.
            if (Ex == null)
                return;

            String methodName = GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod());
            // Only Ex.Message is kept here, unlike the single-argument overload that logs the full
            // ToString with stack trace.
            String qualifiedMsg = String.Format("[{0}]\r\n{1}\r\n{2}", methodName, msg, Ex.Message);

            LogInfo log = new LogInfo(LogTypes.ErrorLog, qualifiedMsg);
            Append(log);
        }
        public virtual void AppendFatal(System.String Msg)
        {
            String qualifiedMsg = String.Format("[{0}]\r\n{1}", GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod()), Msg);

            LogInfo log = new LogInfo(LogTypes.FatalError, qualifiedMsg);
            Append(log);
        }
        public virtual void AppendFormatFatal(string msg, params string[] paramsList)
        {
            String qualifiedMsg = String.Format("[{0}]\r\n{1}", GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod()), String.Format(msg, paramsList));

            LogInfo log = new LogInfo(LogTypes.FatalError, qualifiedMsg);

            Append(log);
        }

        public virtual void AppendFatal(System.Exception Ex)
        {
            if (Ex == null)
                return;

            String methodName = GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod());
            string msg = String.Format("[{0}]\r\n{1}", methodName, Ex.ToString());

            LogInfo log = new LogInfo(LogTypes.FatalError, msg);
            Append(log);
        }

        public virtual void AppendFatal(System.String msg, System.Exception Ex)
        {
            if (Ex == null)
                return;

            String methodName = GetPreviousMethodName(System.Reflection.MethodBase.GetCurrentMethod());
            String qualifiedMsg = String.Format("[{0}]\r\n{1}\r\n{2}", methodName, msg, Ex.Message);

            LogInfo log = new LogInfo(LogTypes.FatalError, qualifiedMsg);
            Append(log);
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Convert a file size to bytes. The values on fileSize string input can be specified by "B", "Kb", "Gb" and "Mb" format. 
        /// If no format is specified "Mb" is used.
        /// </summary>
        public static ulong GetFileSizeInBytes(String FileSize)
        {
            ulong size = 0;
            FileSizeFormats formatType = FileSizeFormats.Mb;

            // Input is digits followed by an optional unit; a bare number means megabytes, e.g.
            // "10" is 10 Mb.
            if (FileSize == null || FileSize.Trim().Length == 0)
                throw new ArgumentException("FileSize parameter cannot be null or empty");


            //now look if the last trings are text
            int off = -1;
            char[] tmpChars = FileSize.ToCharArray();
            // The unit starts at the first non-digit, so spaces before the unit are trimmed but a
            // leading space or sign makes the number part empty and parse fails.
            for (int i = 0; i < tmpChars.Length; i++)
            {
                if (!Char.IsDigit(tmpChars[i]))
                {
                    off = i;
                    break;
                }
            }

            String tmpStringValue;
            String tmpFormatPortion;

            if (off < 0)
            {
                tmpStringValue = FileSize;
                tmpFormatPortion = "Mb";
            }
            else
            {
                tmpStringValue = FileSize.Substring(0, off).Trim();
                tmpFormatPortion = FileSize.Substring(off, FileSize.Length - off).Trim();
            }

            //now convert
            if (!ulong.TryParse(tmpStringValue, out size))
                throw new ArgumentException("Invalid size exception");


            switch (tmpFormatPortion.ToLower())
            {
                case "b":
                    formatType = FileSizeFormats.B;
                    break;

                case "kb":
                    formatType = FileSizeFormats.Kb;
                    break;

                case "mb":
                    formatType = FileSizeFormats.Mb;
                    break;

                case "gb":
                    formatType = FileSizeFormats.Gb;
                    break;

                default:
                    throw new ArgumentException("Invalid size format exception");
            }

            return GetFileSizeInBytes(size, formatType);
        }
        public static ulong GetFileSizeInBytes(ulong FileSize, FileSizeFormats FileSizeFormat)
        {
            // Zero size returns 0; larger values can overflow ulong silently when multiplied.
            if (FileSize <= 0)
                return 0;


            switch (FileSizeFormat)
            {
                case FileSizeFormats.B:
                    return FileSize;

                case FileSizeFormats.Kb:
                    return FileSize * 1024;

                case FileSizeFormats.Mb:
                    // Binary multiples: "5Mb" is 5 * 1048576 = 5242880 bytes.
                    return FileSize * (ulong)Math.Pow(1024, 2);

                case FileSizeFormats.Gb:
                    return FileSize * (ulong)Math.Pow(1024, 3);

                default:
                    throw new Exception("Unsupported file size format");
            }
        }

        /// <summary>
        /// Write on files all pending logs. If flushAll is set to false, only MaxDequeuedLogPerFlush logs will be writed
        /// </summary>
        public void Flush(Boolean flushAll)
        {
            // Guards against re-entry: the timer callback and Append both call Flush, and a flush
            // already running makes later callers return at once without writing.
            if (this.flushInProgress)//if this method has been called by FlushTimer_Elapsed
                return;

            // An empty queue skips the rolling check too, so date rollover is only noticed once
            // there is something to write or an Append runs.
            if (this.logsCache.Count == 0)
                return;

            this.flushInProgress = true;

            try
            {
                int logDequeuedCount = 0;
                lock (this.logsCache)
                {
                    // Without flushAll at most MaxDequeuedLogPerFlush entries are written per
                    // call, so a timer tick drains a large backlog in several passes; the lock
                    // keeps Append from enqueuing mid-drain.
                    while (this.logsCache.Count > 0 && (flushAll || logDequeuedCount < this._Settings.MaxDequeuedLogPerFlush))
                    {
                        AppendLogOnFile(this.logsCache.Dequeue());
                        logDequeuedCount++;
                    }
                }

                Boolean shouldBeArchivingForLimits = false;
                if (this._Settings.RollingStyle != LogFileRollingStyles.None)
                {
                    // Size limit applies to Size and Composite rolling only; Date rolling archives
                    // only when the computed path no longer matches the current file, e.g. a new
                    // day under Daily.
                    if (this._Settings.RollingStyle != LogFileRollingStyles.Date && this.currentFileSize >= this._Settings.MaximumFileSizeInBytes) {
                        shouldBeArchivingForLimits = true;
                    }
                    else if (!this.GetFilePath().IsEqual(this.currentFile.FullName, StringComparison.CurrentCultureIgnoreCase))
                        shouldBeArchivingForLimits = true;
                }

                if (shouldBeArchivingForLimits)
                    this.ArchiveLogs(flushAll);
            }
            finally
            {
                // Cleared in finally so an exception from writing or archiving does not leave
                // every later Flush returning early and Dispose waiting forever.
                this.flushInProgress = false;
            }
        }

        public void ArchiveLogs(Boolean archiveEntireFolder)
        {
            if (this.archivingInProgress)
                return;

            if (this._Settings.RollingStyle == LogFileRollingStyles.None)
                return;

            try
            {
                this.archivingInProgress = true;

                this.logFilesDirectory.Refresh();
                if (!this.logFilesDirectory.Exists)
                    return;


                String filter = null;
                FileInfo[] archivableFiles;

                // With the whole folder, every file matching this logger's naming pattern is
                // checked; otherwise only the current file.
                if (archiveEntireFolder)
                {
                    switch (this._Settings.RollingStyle)
                    {
                        case LogFileRollingStyles.Size:
                            //LOGS_FileName~num.log
                            filter = String.Format("{0}{1}*{2}", this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension);
                            break;
                        case LogFileRollingStyles.Date:
                        case LogFileRollingStyles.Composite:
                            //$$$_LOGS_FileName_20132210.log
                            filter = String.Format("{0}*{1}*{2}", this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension);
                            break;
                        default:
                            throw new Exception("Unsupported LogFileRollingStyles");
                    }

                    //Untipical log files for this logger.
                    archivableFiles = this.logFilesDirectory.GetFiles(filter, SearchOption.TopDirectoryOnly);
                }
                else
                    archivableFiles = new FileInfo[] { this.currentFile };//only current log file

                //NB: MaxFileSize must be considered equal, for tolerance, both on archive and on flush operations, 
                //so we check each file, when we archive single file ONLY it is large comparing to MaxFileSize settings
                foreach (FileInfo tmpFile in archivableFiles)
                {
                    // Only files strictly larger than the limit are renamed, so a file exactly at
                    // the limit stays in place even though Flush treats equal as full.
                    if ((ulong)tmpFile.Length > this._Settings.MaximumFileSizeInBytes)
                    {
                        // Names containing "^" are already archived and are skipped so they are
                        // not renamed again.
                        if (tmpFile.Name.IndexOf("^") > -1)//already archived
                            continue;

                        String tmpExt;

                        //use the file's own extension when the configured one does not end with it
                        if (!this._Settings.Extension.EndsWith(tmpFile.Extension, StringComparison.CurrentCultureIgnoreCase))
                            tmpExt = tmpFile.Extension;
                        else
                            tmpExt = this._Settings.Extension;

                        // "^" marks the archived name, e.g. "LOGS_App.log" becomes "LOGS_App^"
                        // plus an index from GetNotExistentFileName and the extension.
                        String tmpNewName = tmpFile.Name.TrimEnd(tmpExt, StringComparison.CurrentCultureIgnoreCase) + "^";//so it is filtered

                        String notExistentPath = FilesUtils.GetNotExistentFileName(this.logFilesDirectory.FullName, tmpNewName, "", tmpExt, FilesUtils.NotExistentFileNameIdentifiers.ByIndex);

                        tmpFile.MoveTo(PathsUtils.CombineWinPath(new string[] { this.logFilesDirectory.FullName, notExistentPath }));
                    }
                }

                // Points the logger at the path for the current time again and re-reads its size,
                // which is 0 when the file was just moved away.
                this.InitializeCurrentFile();//reset
            }
            finally
            {
                this.archivingInProgress = false;
            }
        }

        public Boolean ClearOldLogs()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(this._Settings.LogDirPath);
                if (!di.Exists)
                    return true;  //ok

                String filter = null;

                switch (this._Settings.RollingStyle)
                {
                    case LogFileRollingStyles.None:
                    case LogFileRollingStyles.Size:
                        //LOGS_FileName~num.log
                        filter = String.Format("{0}{1}*{2}", this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension);
                        break;

                    case LogFileRollingStyles.Date:
                    case LogFileRollingStyles.Composite:
                        //$$$_LOGS_FileName_20132210.log
                        filter = String.Format("{0}*{1}*{2}", this._Settings.FilePrefix, this._Settings.FileSuffix, this._Settings.Extension);
                        break;

                    default:
                        throw new Exception("Unsupported LogFileRollingStyles");
                }

                // Lists through logFilesDirectory rather than di, so it depends on the constructor
                // having set that field.
                FileInfo[] logFiles = logFilesDirectory.GetFiles(filter, SearchOption.TopDirectoryOnly);
                DateTime lastAcceptableTime = DateTime.Now;
                List<FileInfo> oldLogFiles = new List<FileInfo>();

                foreach (FileInfo f in logFiles)
                {
                    TimeSpan diff = lastAcceptableTime.Subtract(f.LastWriteTime);
                    // Files last written more than DailyRolledLogsDuration days ago are removed; a
                    // value of 0 removes anything older than the current moment by any fraction of
                    // a day.
                    if (diff.TotalDays > this._Settings.DailyRolledLogsDuration)
                        oldLogFiles.Add(f);
                }

                // Deletion happens after the scan so the list being walked is not changed; any
                // failure ends the whole run with false.
                foreach (FileInfo f in oldLogFiles)
                {
                    f.Delete();
                }

                return true;//ok
            }
            catch
            {
                return false;//error
            }
        }

        /// <summary>
        /// Return the current log file path.
        /// </summary>
        public string GetCurrentLogFilePath()
        {
            return this.currentFile.FullName;
        }
        #endregion

        #region Internal utility methods

        protected String GetFilePath()
        {
            return GetFilePath(DateTime.Now, null);
        }
        protected String GetFilePath(LogInfo log)
        {
            return GetFilePath(log == null ? DateTime.Now : log.DateAndTime, null);
        }
        protected String GetFilePath(LogInfo log, int? logIndex)
        {
            return GetFilePath(log == null ? DateTime.Now : log.DateAndTime, logIndex);
        }
        protected String GetFilePath(DateTime logDate, int? logIndex)
        {
            String fileName = String.Empty;

            //potential index
            String tmpFileSuffix = logIndex == null ? this._Settings.FileSuffix : String.Format("{0}~{1}", this._Settings.FileSuffix, logIndex.Value.ToString());

            switch (this._Settings.RollingStyle)
            {
                case LogFileRollingStyles.None:
                    fileName = String.Format("{0}{1}{2}", this._Settings.FilePrefix, tmpFileSuffix, this._Settings.Extension);
                    break;

                case LogFileRollingStyles.Size:
                    fileName = String.Format("{0}{1}{2}", this._Settings.FilePrefix, tmpFileSuffix, this._Settings.Extension);
                    break;

                case LogFileRollingStyles.Date:
                case LogFileRollingStyles.Composite:
                    switch (this._Settings.DateRollingStyles)
                    {
                        case LogFilePerDateRollingStyles.Daily:
                            // The configured date format decides when the name changes, so the
                            // file rolls whenever the formatted text for now differs from the
                            // current file's.
                            fileName = String.Format("{0}{1}{2}{3}", this._Settings.FilePrefix, logDate.ToString(this._Settings.DateRollingStyleDailyFormat), tmpFileSuffix, this._Settings.Extension);
                            break;

                        case LogFilePerDateRollingStyles.Monthly:
                            fileName = String.Format("{0}{1}{2}{3}", this._Settings.FilePrefix, logDate.ToString(this._Settings.DateRollingStyleMonthlyFormat), tmpFileSuffix, this._Settings.Extension);
                            break;

                        case LogFilePerDateRollingStyles.Yearly:
                            fileName = String.Format("{0}{1}{2}{3}", this._Settings.FilePrefix, logDate.ToString(this._Settings.DateRollingStyleYearlyFormat), tmpFileSuffix, this._Settings.Extension);
                            break;
                    }
                    break;
                default:
                    throw new Exception("Unsupported LogFileRollingStyles");

            }

            //get the path
            return PathsUtils.CombineWinPath(new string[] { this._Settings.LogDirPath, fileName });
        }

        protected void InitializeCurrentFile()
        {
            this.currentFile = new FileInfo(GetFilePath());
            // An existing file's length is kept so the size limit counts what is already on disk.
            this.currentFileSize = (UInt64)(!this.currentFile.Exists ? 0 : this.currentFile.Length);

            this.currentFileHeader = GenerateFileHeader();
        }
        #endregion

        #region Protected methods

        protected abstract String GenerateFileHeader();
        protected abstract String GenerateLog(LogInfo log);
        protected BaseFilesLoggingService(BaseFilesLoggingServiceSettings settings)
        {
            this.logsCache = new Queue<LogInfo>();

            if (settings == null)
                throw new ArgumentException("The parameter settings cannot be null");

            // Settings are copied so later changes to the caller's object do not affect this
            // logger.
            this._Settings = (BaseFilesLoggingServiceSettings)settings.Clone();

            this._LoggerIdentifier = GetLoggerIdentifier();

            // Runs before the directory is created; it only builds paths, nothing is written yet.
            InitializeCurrentFile();

            /* Define Flush timer */
            this.FlushTimer = new System.Timers.Timer() { Interval = this._Settings.LogsQueueExpiration };
            // Without AutoFlush the timer is never started, so queued entries wait for a size or
            // date trigger, an explicit Flush or Dispose.
            if (this._Settings.AutoFlush)
            {
                //sottoscrivi metodo per write automatico
                this.FlushTimer.Elapsed += new ElapsedEventHandler(FlushTimer_Elapsed);
                this.FlushTimer.Start();
            }

            try
            {
                // Directory creation failures are swallowed; writes then fail and fall through the
                // retry and fallback paths.
                if (!this._Settings.LogDirPath.IsEmpty() && !Directory.Exists(this._Settings.LogDirPath))
                    Directory.CreateDirectory(this._Settings.LogDirPath);
            }
            catch
            {
            }

            this.logFilesDirectory = new DirectoryInfo(this._Settings.LogDirPath);

            if (this._Settings.CleanModality == CleanModalities.OnInitialization)
                this.ClearOldLogs();
        }

        protected virtual void Append(LogInfo log)
        {
            //check precondition
            if (log == null || log.Message.IsEmpty())
                return;

            if (log.LogType == LogTypes.DebugLog && !this._Settings.AppendDebugLogs)
                return;

            if (log.LogType == LogTypes.ErrorLog && !this._Settings.AppendErrorLogs)
                return;

            if (log.LogType == LogTypes.FatalError && !this._Settings.AppendFatalLogs)
                return;

            if (log.LogType == LogTypes.InfoLog && !this._Settings.AppendInfoLogs)
                return;

            if (log.LogType == LogTypes.WarnLog && !this._Settings.AppendWarnLogs)
                return;


            //generate log
            String msg = GenerateLog(log);
            log.LogStringRepresentation = msg;


            //auto flush window or not
            if (this._Settings.DoNotUseQueue)
                AppendLogOnFile(log);
            else
                lock (this.logsCache)
                    logsCache.Enqueue(log);


            // Counts the entry's UTF-8 bytes even while it is only queued, so the size limit can
            // trigger a full flush before the queued text reaches the disk; header and line ends
            // are not counted.
            this.currentFileSize += (UInt64)Encoding.UTF8.GetByteCount(msg);
            // A full flush here writes the queue and then archives if the size or the date-based
            // path says the file must roll.
            if (this.currentFileSize >= this._Settings.MaximumFileSizeInBytes)
                this.Flush(true);
            else if (!this.GetFilePath().IsEqual(this.currentFile.FullName, StringComparison.CurrentCultureIgnoreCase))
                this.Flush(true);
        }
        protected virtual void AppendLogOnFile(LogInfo log)
        {
            bool isWrited = false;
            int tryWritingCount = 1;
            // Up to three tries 50 ms apart on the current file before falling back, to ride out a
            // short lock held by another writer.
            while (!isWrited && tryWritingCount <= 3)
            {
                if (WriteLogOnFile(this.currentFile.FullName, log.LogStringRepresentation))
                    isWrited = true;
                else
                {
                    tryWritingCount++;
                    Thread.Sleep(50);
                }
            }

            //in some cases this is a very useful fall collback
            if (!isWrited)
            {
                // Fallback writes to the same name with a "~1" to "~100" index suffix; if all of
                // these fail the entry is dropped without error.
                for (int j = 1; j <= 100; ++j)
                    if (WriteLogOnFile(this.GetFilePath(log, j), log.LogStringRepresentation))
                        break;
            }
        }

        private Boolean WriteLogOnFile(String filePath, String msg)
        {
            try
            {
                // Checked before opening because OpenOrCreate creates the file, so a new file gets
                // the header written once as its first line.
                Boolean needForHeader = !File.Exists(filePath);
                // FileShare.Read lets other readers open the log while it is being appended to.
                using (var filestream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
                {
                    //seek the end
                    filestream.Seek(0, SeekOrigin.End);
                    using (StreamWriter write = new StreamWriter(filestream, Encoding.UTF8))
                    {
                        if (needForHeader)
                            write.WriteLine(this.currentFileHeader);

                        write.WriteLine(msg);
                        write.Flush();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Return the method name that generate current method call
        /// </summary>
        private static String GetPreviousMethodName(MethodBase currentMethod)
        {
            String methodName = string.Empty;
            try
            {
                //Gets the call stack
                StackTrace stackTrace = new StackTrace(true);
                for (int i = 0; i <= stackTrace.FrameCount - 1; i++)
                {
                    //Get informations about the frame (method)
                    //Obtains the details on the method that calls it
                    StackFrame currentFrame = stackTrace.GetFrame(i);
                    MethodBase reflectedMethod = currentFrame.GetMethod();

                    if (reflectedMethod == currentMethod)
                    {
                        // When the matched frame is the last one, GetFrame(i + 1) returns null and
                        // the exception is caught, giving an empty name.
                        if (i + 1 > stackTrace.FrameCount)
                            break;

                        //take upper method
                        StackFrame nextTopMethodFrame = stackTrace.GetFrame(i + 1);
                        MethodBase reflectedParentMethod = nextTopMethodFrame.GetMethod();

                        // Yields the caller of the Append method as "Namespace.Type.Method", e.g.
                        // "App.Service.Run".
                        methodName = reflectedParentMethod.ReflectedType.ToString() + "." + reflectedParentMethod.Name; //Gets the top method name
                        break;
                    }
                }
                return methodName;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reurn a 5 chars identifier that is supposed to be nearly unique and depend on current process
        /// </summary>
        private static String GetLoggerIdentifier()
        {
            try
            {
                int currentProcessID = Process.GetCurrentProcess().Id;
                // Hashing the process id with a fresh Guid gives a different identifier for each
                // logger instance, even within one process.
                int tmpHashCode = (currentProcessID.ToString() + System.Guid.NewGuid().ToString()).GetHashCode();

                //make it positive for formatting
                String hexVal = Math.Abs(tmpHashCode).ToString();

                // Result is always five characters: short values are left-padded with '*', long
                // ones keep their first three and last two digits, e.g. "1234567890" becomes
                // "12390".
                if (hexVal.Length < 5)
                    hexVal = new String('*', 5 - hexVal.Length) + hexVal;//pad
                else if (hexVal.Length > 5)
                    hexVal = hexVal.Substring(0, 3) + hexVal.Substring(hexVal.Length - 2, 2);//smallen

                return hexVal;
            }
            catch
            {
                return new String('-', 5);
            }
        }

        #endregion

        #region Events

        private void FlushTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            // Timer ticks write a limited batch so one tick does not hold the queue lock for a
            // large backlog.
            this.Flush(false);
        }

        #endregion

        #region Private subclasses
        /// <summary>
        /// One entry; the timestamp is taken at creation and picks the date-based fallback file
        /// name.
        /// </summary>
        protected class LogInfo
        {
            /// <summary>
            /// Initialize internal values
            /// </summary>
            public LogInfo(LogTypes LogType, String Message)
            {
                this.LogType = LogType;
                this.Message = Message;
                this.DateAndTime = DateTime.Now;
            }


            /// <summary>
            /// Get the log type
            /// </summary>
            public LogTypes LogType;
            /// <summary>
            /// Get the log message
            /// </summary>
            public String Message;
            /// <summary>
            /// Get the log date and time
            /// </summary>
            public DateTime DateAndTime;
            /// <summary>
            /// Gets the log string representation to be writed on log file
            /// </summary>
            public String LogStringRepresentation;
        }
        #endregion

        #region Types
        public enum LogFileRollingStyles
        {
            /// <summary>
            /// Continuosly write on a file with the given prefix/suffix/extension.
            /// </summary>
            None = 0,

            /// <summary>
            /// Write on a log file until a certain size is reached. When size limit is reached filname get a incremented index form.
            /// </summary>
            Size = 1,

            /// <summary>
            /// Each day a new log file is created with a new filename. Logging info about an errors occurs on a certain day, can be found
            /// on that day filename or the next one.
            /// </summary>
            Date = 2,

            /// <summary>
            /// Log files will be rolled by size until date is reached, when date is updated size index is reset to zero.
            /// </summary>
            Composite = 3
        };

        public enum LogFilePerDateRollingStyles
        {
            /// <summary>
            /// Each day a new log file is created.
            /// </summary>
            Daily = 1,

            /// <summary>
            /// Each month a new log file is created.
            /// </summary>
            Monthly = 2,

            /// <summary>
            /// Each year a new log file is created.
            /// </summary>
            Yearly = 3
        };

        public enum CleanModalities
        {
            /// <summary>
            /// Do not clean log files. Managed by user.
            /// </summary>
            Manual = 0,

            /// <summary>
            /// Clean log files with settings specified criteria when logger is created, at startup, for example.
            /// </summary>
            OnInitialization = 1,

            /// <summary>
            /// Clean log files when logger is disposed or when the application terminates.
            /// </summary>
            OnDispose = 2,

            /// <summary>
            /// Clean log files when clean timer triggers the cleanup action.     
            /// </summary>
            OnTimer = 3
        };

        public enum FileSizeFormats
        {
            B = 0,
            Kb = 1,
            Mb = 2,
            Gb = 3
        };

        /// <summary>
        /// Specify the type of the log file to format the corrisponding content into the file output
        /// </summary>
        protected enum LogTypes
        {
            DebugLog = -1,
            InfoLog = 0,
            WarnLog = 1,
            ErrorLog = 2,
            FatalError = 3
        }
        #endregion

        #region Variables

        protected Boolean isDisposed = false;
        protected Boolean isDisposing = false;

        protected Queue<LogInfo> logsCache;

        protected BaseFilesLoggingServiceSettings _Settings;

        protected Boolean flushInProgress = false;

        protected Boolean archivingInProgress = false;

        protected System.Timers.Timer FlushTimer;

        protected DirectoryInfo logFilesDirectory;

        protected String _LoggerIdentifier;

        protected String _FileHeader;

        protected String h;

        protected FileInfo currentFile;

        protected UInt64 currentFileSize;

        /// <summary>
        /// Must be cleared when new log file is created, so each log file wiil have its header
        /// </summary>
        protected String currentFileHeader;


        protected String replacementStringWhenEqualToFieldsSeparator;
        #endregion
    }
}
