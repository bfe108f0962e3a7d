/*
 * Holds the configuration that the file-based logging services share: the target directory, the
 * file name parts, size or date rolling, per-level filters, queue and flush limits, line formats,
 * and the column switches in LogDataConfiguration. Fields start from defaults, mostly the
 * constants at the top. The constructor then sets the directory, prefix and suffix, and adds a
 * leading dot to the extension when it has none. Most properties store values as given, while a
 * few throw ArgumentException on out-of-range input. MaximumFileSize keeps its text form and its
 * byte form in step. SetLogsThreshold sets the five level flags together, and Clone hands copying
 * to ObjectsUtils.
 */
namespace Obretor.Net.Tools.SDK.Core.Logging
{
    using System;
    using System.Text.RegularExpressions;

    [Serializable]
    public abstract class BaseFilesLoggingServiceSettings : System.ICloneable
    {
        #region Constants.
        /// <summary>
        /// Default batch size for both _DequeuedLogsPerFlush and _MaxDequeuedLogPerFlush; the two
        /// fields start at 1000 but are set independently.
        /// </summary>
        internal const int DEFAULT__DEQUEUED_LOGS_PER_FLUSH = 1000;
        /// <summary>
        /// Default for LogsQueueExpiration; it clears that setter's lower bound of 100.
        /// </summary>
        internal const int DEFAULT__LOGS_QUEUE_EXPIRATION = 1000;

        /// <summary>
        /// Backslashes make the hyphens literal, so this gives a four-digit year, a two-digit month
        /// and a two-digit day joined by hyphens.
        /// </summary>
        internal const string DEFAULT__LOG_DATE_FORMAT = @"yyyy\-MM\-dd";
        /// <summary>
        /// 24-hour time with milliseconds; the escaped colon stays a colon instead of becoming the
        /// culture's time separator, and the escaped dot stays literal.
        /// </summary>
        internal const string DEFAULT__LOG_TIME_FORMAT = @"HH\:mm\:ss\.fff";

        /// <summary>
        /// Default for DailyRolledLogsDuration, inside the 1 to 9999 range its setter enforces.
        /// </summary>
        internal const int DEFAULT_DAILY_ROLLED_LOGS_DURATION = 30;
        #endregion

        #region Enums.
        /// <summary>
        /// Presets for SetLogsThreshold, ordered from most to least verbose; each one turns on a
        /// shorter run of the five Append flags.
        /// </summary>
        public enum LogsThresholds
        {
            All,
            IgnoreDebugLogs,
            ErrorsAndWarningsLogs,
            OnlyErrorsLogs
        }
        #endregion

        #region Internal classes.
        /// <summary>
        /// Column switches that the logging services read when they build the header and each line.
        /// By default date, time and type are written, but not the logger identifier or the user
        /// name; the user name is off because its bool field has no initializer and starts false.
        /// </summary>
        [Serializable]
        public class LogDataConfiguration
        {
            #region Constructors.
            /// <summary>
            /// Internal, so code outside the assembly cannot create one and instead changes the
            /// instance reached through LogConfiguration.
            /// </summary>
            internal LogDataConfiguration()
            {
            }
            #endregion

            #region Properties.
            private bool _WriteLID = false;
            public bool WriteLID
            {
                get { return _WriteLID; }
                set { _WriteLID = value; }
            }
            private bool _WriteDate = true;
            public bool WriteDate
            {
                get { return _WriteDate; }
                set { _WriteDate = value; }
            }
            private bool _WriteTime = true;
            public bool WriteTime
            {
                get { return _WriteTime; }
                set { _WriteTime = value; }
            }
            private bool _WriteType = true;
            public bool WriteType
            {
                get { return _WriteType; }
                set { _WriteType = value; }
            }
            private bool _WriteUserName;
            public bool WriteUserName
            {
                get { return _WriteUserName; }
                set { _WriteUserName = value; }
            }
            #endregion
        }
        #endregion

        #region Default settings.
        /// <summary>
        /// Files roll by size by default, using the byte limit below.
        /// </summary>
        internal const BaseFilesLoggingService.LogFileRollingStyles DEFAULT__ROLLING_STYLE = BaseFilesLoggingService.LogFileRollingStyles.Size;

        /// <summary>
        /// This text and DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES are separate constants and must
        /// state the same size. Only the MaximumFileSize setter recalculates the byte value from
        /// the text.
        /// </summary>
        internal const string DEFAULT__MAXIMUM_FILE_SIZE = "10Mb";
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes; the product fits in an int and widens to the ulong
        /// field.
        /// </summary>
        internal const int DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES = (10 * 1024 * 1024); // 10Mb.

        /// <summary>
        /// Compound default extension that already starts with a dot, so the constructor's dot rule
        /// leaves it unchanged.
        /// </summary>
        internal const string DEFAULT__FILES_EXTENSION = ".log.csv";
        /// <summary>
        /// Default date patterns for the daily, monthly and yearly per-date rolling styles: eight,
        /// six and four digits with no separators.
        /// </summary>
        internal const string DEFAULT__DATE_ROLLING_STYLE_DAILY_FORMAT = @"yyyyMMdd";
        internal const string DEFAULT__DATE_ROLLING_STYLE_MONTHLY_FORMAT = @"yyyyMM";
        internal const string DEFAULT__DATE_ROLLING_STYLE_YEARLY_FORMAT = "yyyy";
        #endregion

        #region Proteted fields.
        /// <summary>
        /// Indica se l'uso della QUEUE è disabilitato o meno.
        /// </summary>
        protected bool _DisableCache = false;
        /// <summary>
        /// Caratteri di sostituzione dei caratteri separatori nella riga del log.
        /// </summary>
        protected string _ReplacementStringWhenEqualToFieldsSeparator;

        /// <summary>
        /// _MaxDequeuedLogPerFlush and _DequeuedLogsPerFlush are separate fields with the same
        /// default; only the latter's setter rejects values below 1.
        /// </summary>
        protected int _MaxDequeuedLogPerFlush = DEFAULT__DEQUEUED_LOGS_PER_FLUSH;
        protected bool _AutoFlush = true;
        /// <summary>
        /// The constructor overwrites these four fields with its arguments, so these initial values
        /// never survive construction.
        /// </summary>
        protected string _LogDirPath = string.Empty;
        protected string _FilePrefix = "MyApp";
        protected string _FileSuffix = "";
        protected string _Extension = DEFAULT__FILES_EXTENSION;
        protected string _MaximumFileSize = DEFAULT__MAXIMUM_FILE_SIZE;
        /// <summary>
        /// Only the MaximumFileSize setter keeps this in step with _MaximumFileSize; there is no
        /// setter for the byte value alone.
        /// </summary>
        protected ulong _MaximumFileSizeInBytes = DEFAULT__MAXIMUM_FILE_SIZE_IN_BYTES;
        protected string _LogDateFormat = DEFAULT__LOG_DATE_FORMAT;
        protected string _LogTimeFormat = DEFAULT__LOG_TIME_FORMAT;
        /// <summary>
        /// Created once per settings object and not replaced; LogConfiguration returns this same
        /// instance, so changes made through it change these settings.
        /// </summary>
        private LogDataConfiguration _LogConfiguration = new LogDataConfiguration();
        /// <summary>
        /// Private, so subclasses change it only through the range-checked DailyRolledLogsDuration
        /// property.
        /// </summary>
        private int _DailyRolledLogsDuration = DEFAULT_DAILY_ROLLED_LOGS_DURATION;
        /// <summary>
        /// All five levels are written by default, which matches what
        /// SetLogsThreshold(LogsThresholds.All) sets.
        /// </summary>
        protected bool _AppendFatalLogs = true;
        protected bool _AppendErrorLogs = true;
        protected bool _AppendWarnLogs = true;
        protected bool _AppendInfoLogs = true;
        protected bool _AppendDebugLogs = true;
        protected BaseFilesLoggingService.CleanModalities _CleanModality = BaseFilesLoggingService.CleanModalities.OnDispose;
        protected int _DequeuedLogsPerFlush = DEFAULT__DEQUEUED_LOGS_PER_FLUSH;
        protected int _LogsQueueExpiration = DEFAULT__LOGS_QUEUE_EXPIRATION;

        protected BaseFilesLoggingService.LogFileRollingStyles _RollingStyle = DEFAULT__ROLLING_STYLE;
        /// <summary>
        /// Per-date rolling defaults to daily, which pairs with _DateRollingStyleDailyFormat.
        /// </summary>
        protected BaseFilesLoggingService.LogFilePerDateRollingStyles _DateRollingStyles = BaseFilesLoggingService.LogFilePerDateRollingStyles.Daily;
        protected string _DateRollingStyleDailyFormat = DEFAULT__DATE_ROLLING_STYLE_DAILY_FORMAT;
        protected string _DateRollingStyleMonthlyFormat = DEFAULT__DATE_ROLLING_STYLE_MONTHLY_FORMAT;
        protected string _DateRollingStyleYearlyFormat = DEFAULT__DATE_ROLLING_STYLE_YEARLY_FORMAT;
        #endregion

        #region Constructors.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logDirPath">Path della directory di salvataggio dei file di log.</param>
        /// <param name="filePrefix">Prefisso nome file (consigliato).</param>
        /// <param name="fileSuffix">Suffisso nome file (consigliato).</param>
        /// <param name="extension">Estensione dei file (dev'essere per forza valorizzata per poi impostarne una fittizia se non si vuole).</param>
        protected BaseFilesLoggingServiceSettings(string logDirPath, string filePrefix, string fileSuffix, string @extension)
        {
            // The fields are assigned directly, so the checks in the FilePrefix and FileSuffix
            // setters do not run on constructor arguments.
            _LogDirPath = logDirPath;
            _FilePrefix = filePrefix;
            _FileSuffix = fileSuffix;
            // After trimming, a leading dot is added when missing: " csv " becomes ".csv", ".log"
            // stays as it is, and an empty extension becomes ".".
            _Extension = @extension.GetNotNull().Trim();
            if (!_Extension.StartsWith("."))
            {
                _Extension = string.Format(".{0}", _Extension);
            }
        }
        #endregion

        #region Properties.
        /// <summary>
        /// Getter only, so the directory stays as the constructor set it.
        /// </summary>
        public string LogDirPath
        {
            get
            {
                return _LogDirPath;
            }
        }
        public string FilePrefix
        {
            get { return _FilePrefix; }
            set
            {
                // The pattern matches a slash that has at least one character before it and at
                // least one non-slash character after the last slash. So "a/b" throws, while "/b"
                // and "a/" pass. Any '^' or '~' then throws too. A null value skips both checks
                // and is stored.
                if (value != null && Regex.IsMatch(value, "^(.+)/([^/]+)$"))
                {
                    throw new ArgumentException(@"File prefix cannot contains the following chars: ^ ~");
                }
                if (value != null && value.ContainsAny(new string[] { "^", "~" }))
                {
                    throw new ArgumentException(@"File prefix cannot contains the following chars: ^ ~");
                }
                _FilePrefix = value;
            }
        }
        public string FileSuffix
        {
            get { return _FileSuffix; }
            set
            {
                // The same two checks as FilePrefix, in the same order, with null again stored
                // unchecked.
                if (value != null && Regex.IsMatch(value, "^(.+)/([^/]+)$"))
                {
                    throw new ArgumentException(@"File prefix cannot contains the following chars: ^ ~");
                }
                if (value != null && value.ContainsAny(new string[] { "^", "~" }))
                {
                    throw new ArgumentException(@"File suffix cannot contains the following chars: ^ ~");
                }
                _FileSuffix = value;
            }
        }
        /// <summary>
        /// Null by default. The CSV service then leaves semicolons in messages, while the tabbed
        /// service turns null into an empty string and strips tabs.
        /// </summary>
        public string ReplacementStringWhenEqualToFieldsSeparator
        {
            get
            {
                return _ReplacementStringWhenEqualToFieldsSeparator;
            }
            set
            {
                _ReplacementStringWhenEqualToFieldsSeparator = value;
            }
        }
        /// <summary>
        /// The value seen here is the one the constructor trimmed and prefixed with a dot.
        /// </summary>
        public string Extension
        {
            get
            {
                return _Extension;
            }
            private set
            {
                if (Regex.IsMatch(_Extension, "^(.+)/([^/]+)$"))
                {
                    throw new ArgumentException(@"File prefix cannot contains the following chars: ^ ~");
                }
                if (_Extension.ContainsAny(new string[] { "^", "~" }))
                {
                    throw new ArgumentException(@"The extension cannot contains the following chars: ^ ~");
                }
            }
        }
        /// <summary>
        /// The five Append flags can be set one at a time here, or all together through
        /// SetLogsThreshold.
        /// </summary>
        public bool AppendFatalLogs
        {
            get
            {
                return _AppendFatalLogs;
            }
            set
            {
                _AppendFatalLogs = value;
            }
        }
        public bool AppendErrorLogs
        {
            get
            {
                return _AppendErrorLogs;
            }
            set
            {
                _AppendErrorLogs = value;
            }
        }
        public bool AppendWarnLogs
        {
            get
            {
                return _AppendWarnLogs;
            }
            set
            {
                _AppendWarnLogs = value;
            }
        }
        public bool AppendInfoLogs
        {
            get
            {
                return _AppendInfoLogs;
            }
            set
            {
                _AppendInfoLogs = value;
            }
        }
        public bool AppendDebugLogs
        {
            get
            {
                return _AppendDebugLogs;
            }
            set
            {
                _AppendDebugLogs = value;
            }
        }

        /// <summary>
        /// Custom DateTime format strings that both services apply to each log's DateAndTime, one
        /// for the date column and one for the time column.
        /// </summary>
        public string LogDateFormat
        {
            get
            {
                return _LogDateFormat;
            }
            set
            {
                _LogDateFormat = value;
            }
        }
        public string LogTimeFormat
        {
            get
            {
                return _LogTimeFormat;
            }
            set
            {
                _LogTimeFormat = value;
            }
        }

        /// <summary>
        /// Defaults to Size; DateRollingStyles and the three date format properties below describe
        /// the per-date variants.
        /// </summary>
        public BaseFilesLoggingService.LogFileRollingStyles RollingStyle
        {
            get
            {
                return _RollingStyle;
            }
            set
            {
                _RollingStyle = value;
            }
        }
        public BaseFilesLoggingService.LogFilePerDateRollingStyles DateRollingStyles
        {
            get
            {
                return _DateRollingStyles;
            }
            set
            {
                _DateRollingStyles = value;
            }
        }
        public string DateRollingStyleDailyFormat
        {
            get
            {
                return _DateRollingStyleDailyFormat;
            }
            set
            {
                _DateRollingStyleDailyFormat = value;
            }
        }
        public string DateRollingStyleMonthlyFormat
        {
            get
            {
                return _DateRollingStyleMonthlyFormat;
            }
            set
            {
                _DateRollingStyleMonthlyFormat = value;
            }
        }
        public string DateRollingStyleYearlyFormat
        {
            get
            {
                return _DateRollingStyleYearlyFormat;
            }
            set
            {
                _DateRollingStyleYearlyFormat = value;
            }
        }
        /// <summary>
        /// Accepts 1 to 9999 inclusive: 0 and 10000 throw, while 1 and 9999 are stored.
        /// </summary>
        public int DailyRolledLogsDuration
        {
            get
            {
                return _DailyRolledLogsDuration;
            }

            set
            {
                if ((value < 1) || (value > 9999))
                {
                    throw new ArgumentException("Value must must included between 1 and 9999");
                }
                _DailyRolledLogsDuration = value;
            }
        }
        public BaseFilesLoggingService.CleanModalities CleanModality
        {
            get
            {
                return _CleanModality;
            }
            set
            {
                _CleanModality = value;
            }
        }
        /// <summary>
        /// No validation here, unlike DequeuedLogsPerFlush, so zero or negative values are stored.
        /// </summary>
        public int MaxDequeuedLogPerFlush
        {
            get
            {
                return _MaxDequeuedLogPerFlush;
            }
            set
            {
                _MaxDequeuedLogPerFlush = value;
            }
        }
        public bool AutoFlush
        {
            get
            {
                return _AutoFlush;
            }
            set
            {
                _AutoFlush = value;
            }
        }
        /// <summary>
        /// Public name for _DisableCache; true means the queue is not used.
        /// </summary>
        public bool DoNotUseQueue
        {
            get
            {
                return _DisableCache;
            }
            set
            {
                _DisableCache = value;
            }
        }
        /// <summary>
        /// Values below 1 throw ArgumentException; 1 is the smallest batch accepted.
        /// </summary>
        public int DequeuedLogsPerFlush
        {
            get
            {
                return _DequeuedLogsPerFlush;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentException("Il valore della proprietà non può essere inferiore a 1");
                }
                _DequeuedLogsPerFlush = value;
            }
        }
        /// <summary>
        /// Values below 100 throw ArgumentException; 100 itself is accepted.
        /// </summary>
        public int LogsQueueExpiration
        {
            get
            {
                return _LogsQueueExpiration;
            }
            set
            {
                if (value < 100)
                {
                    throw new ArgumentException("Il valore della proprietà non può essere inferiore a 100");
                }
                _LogsQueueExpiration = value;
            }
        }
        public string MaximumFileSize
        {
            get
            {
                return _MaximumFileSize;
            }
            set
            {
                // The byte count is computed first, so if GetFileSizeInBytes throws, neither field
                // changes. Otherwise the trimmed text and its byte count are stored together.
                _MaximumFileSizeInBytes = BaseFilesLoggingService.GetFileSizeInBytes(value);
                _MaximumFileSize = value.Trim();
            }
        }
        /// <summary>
        /// Getter only; it changes when MaximumFileSize is set.
        /// </summary>
        public ulong MaximumFileSizeInBytes
        {
            get
            {
                return _MaximumFileSizeInBytes;
            }
        }

        /// <summary>
        /// Getter only: callers change the flags on the returned object rather than replacing it.
        /// </summary>
        public LogDataConfiguration LogConfiguration
        {
            get
            {
                return _LogConfiguration;
            }
        }
        #endregion

        #region Methods.
        /// <summary>
        /// Fatal and error logs stay on for every listed threshold, and each step down turns off
        /// one more level from the bottom. For example, ErrorsAndWarningsLogs keeps fatal, error
        /// and warn on and turns info and debug off.
        /// </summary>
        public void SetLogsThreshold(LogsThresholds threshold)
        {
            switch (threshold)
            {
                case LogsThresholds.All:
                    {
                        this.AppendFatalLogs = true;
                        this.AppendErrorLogs = true;
                        this.AppendWarnLogs = true;
                        this.AppendInfoLogs = true;
                        this.AppendDebugLogs = true;
                        break;
                    }
                case LogsThresholds.IgnoreDebugLogs:
                    {
                        this.AppendFatalLogs = true;
                        this.AppendErrorLogs = true;
                        this.AppendWarnLogs = true;
                        this.AppendInfoLogs = true;
                        this.AppendDebugLogs = false;
                        break;
                    }
                case LogsThresholds.ErrorsAndWarningsLogs:
                    {
                        this.AppendFatalLogs = true;
                        this.AppendErrorLogs = true;
                        this.AppendWarnLogs = true;
                        this.AppendInfoLogs = false;
                        this.AppendDebugLogs = false;
                        break;
                    }
                case LogsThresholds.OnlyErrorsLogs:
                    {
                        this.AppendFatalLogs = true;
                        this.AppendErrorLogs = true;
                        this.AppendWarnLogs = false;
                        this.AppendInfoLogs = false;
                        this.AppendDebugLogs = false;
                        break;
                    }
                // A value outside the enum, such as a cast integer, leaves all five flags
                // unchanged.
                default:
                    {
                        break;
                    }
            }
        }
        #endregion

        #region Interfaces' implementations.
        /// <summary>
        /// Returns what ObjectsUtils.CloneObject builds for this instance, typed as object, so
        /// callers cast it back to the concrete settings type.
        /// </summary>
        public object Clone()
        {
            return ObjectsUtils.CloneObject(this);
        }
        #endregion
    }
}
