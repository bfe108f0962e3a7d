/*
 * Holds the settings of a single-file logger. The directory, file name and dot-prefixed extension
 * are set at construction. Verbosity, clean modality, and the queue and flush options can change
 * later. The class stands apart from BaseFilesLoggingServiceSettings and repeats its queue
 * constants and range checks instead of inheriting them. Clone hands copying to ObjectsUtils.
 */
namespace Obretor.Net.Tools.SDK.Core.Logging
{
    using System;
    using System.Security.Principal;

    [Serializable]
    public class SingleFileLoggingServiceSettings : System.ICloneable
    {
        #region Constants.
        /// <summary>
        /// Same values as the constants in BaseFilesLoggingServiceSettings but declared separately,
        /// so changing one set does not change the other.
        /// </summary>
        internal const int DEFAULT__DEQUEUED_LOGS_PER_FLUSH = 1000;
        internal const int DEFAULT__LOGS_QUEUE_EXPIRATION = 1000;
        #endregion

        #region Protected fields.
        /// <summary>
        /// No initializers: the queue is used by default, and _CleanModality starts at the enum's
        /// zero value.
        /// </summary>
        protected bool _DoNotUseQueue;
        protected SingleFileLoggingService.CleanModalities _CleanModality;

        /// <summary>
        /// _MaxDequeuedLogPerFlush and _DequeuedLogsPerFlush are separate fields; only the latter's
        /// setter checks its value.
        /// </summary>
        protected int _MaxDequeuedLogPerFlush = SingleFileLoggingServiceSettings.DEFAULT__DEQUEUED_LOGS_PER_FLUSH;
        protected bool _AutoFlush = true;
        protected string _LogDirPath = string.Empty;
        protected string _FileName = "unknown";
        protected string _Extension = ".log";
        protected SingleFileLoggingService.LogVerbosityLevels _LogVerbosityLevel = SingleFileLoggingService.LogVerbosityLevels.High;
        protected int _DequeuedLogsPerFlush = SingleFileLoggingServiceSettings.DEFAULT__DEQUEUED_LOGS_PER_FLUSH;
        protected int _LogsQueueExpiration = SingleFileLoggingServiceSettings.DEFAULT__LOGS_QUEUE_EXPIRATION;
        #endregion

        #region Constructors.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="LogDirPath">Directory di salvataggio della cartella di log.</param>
        /// <param name="FileName">Nome del file di log.</param>
        /// <param name="Extension">Estensione del file di log.</param>
        public SingleFileLoggingServiceSettings(string LogDirPath, string FileName, string Extension)
        {
            // Directory and file name are stored as given; the trimmed extension gets a leading
            // dot when missing, so "txt" becomes ".txt".
            _LogDirPath = LogDirPath;
            _FileName = FileName;
            _Extension = Extension.GetNotNull().Trim();
            if (!_Extension.StartsWith("."))
            {
                _Extension = string.Format(".{0}", _Extension);
            }
        }
        #endregion

        #region Properties.
        /// <summary>
        /// Directory, file name and extension have getters only, so they stay as the constructor
        /// set them.
        /// </summary>
        public string LogDirPath
        {
            get
            {
                return _LogDirPath;
            }
        }
        public string FileName
        {
            get
            {
                return _FileName;
            }
        }
        public string Extension
        {
            get
            {
                return _Extension;
            }
        }
        public SingleFileLoggingService.LogVerbosityLevels LogVerbosityLevel
        {
            get
            {
                return _LogVerbosityLevel;
            }
            set
            {
                _LogVerbosityLevel = value;
            }
        }
        public SingleFileLoggingService.CleanModalities CleanModality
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
        public bool DoNotUseQueue
        {
            get
            {
                return _DoNotUseQueue;
            }
            set
            {
                _DoNotUseQueue = value;
            }
        }
        public int DequeuedLogsPerFlush
        {
            get
            {
                return _DequeuedLogsPerFlush;
            }
            set
            {
                // Values below 1 throw ArgumentException; 1 is accepted.
                if (value < 1)
                {
                    throw new ArgumentException("Il valore della proprietà non può essere inferiore a 1");
                }
                _DequeuedLogsPerFlush = value;
            }
        }
        public int LogsQueueExpiration
        {
            get
            {
                return _LogsQueueExpiration;
            }
            set
            {
                // Values below 100 throw ArgumentException; the default of 1000 passes.
                if (value < 100)
                {
                    throw new ArgumentException("Il valore della proprietà non può essere inferiore a 100");
                }
                _LogsQueueExpiration = value;
            }
        }
        #endregion

        #region Interfaces' implementations.
        /// <summary>
        /// Returns ObjectsUtils.CloneObject's result for this instance as object; callers cast it
        /// back.
        /// </summary>
        public object Clone()
        {
            return ObjectsUtils.CloneObject(this);
        }
        #endregion
    }
}
