/*
 * Writes log records as semicolon-separated text. CsvFilesLoggingServiceSettings only forwards its
 * constructor arguments to the base settings. CsvFilesLoggingService, created through GetNew,
 * overrides the base service's header and line builders. Both builders read the same
 * LogConfiguration flags and emit columns in the same order, so the header's columns line up with
 * each line's fields. The message is always the last column and the only escaped field: its
 * separators are optionally replaced, its quotes are doubled, and it is quoted when needed.
 */
namespace Obretor.Net.Tools.SDK.Core.Logging
{
    using System;
    using System.Security.Principal;
    using System.Text;

    [Serializable]
    public class CsvFilesLoggingServiceSettings : BaseFilesLoggingServiceSettings
    {
        #region Constructors.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logDirPath">Path della directory di salvataggio dei file di log.</param>
        /// <param name="filePrefix">Prefisso nome file (consigliato).</param>
        /// <param name="fileSuffix">Suffisso nome file (consigliato).</param>
        /// <param name="extension">Estensione dei file (dev'essere per forza valorizzata per poi impostarne una fittizia se non si vuole).</param>
        public CsvFilesLoggingServiceSettings(string logDirPath, string filePrefix, string fileSuffix, string @extension) : base(logDirPath, filePrefix, fileSuffix, @extension)
        {
        }
        #endregion
    }
    public class CsvFilesLoggingService : BaseFilesLoggingService
    {
        #region Privare / protected properties.
        /// <summary>
        /// Typed view of the base _Settings; the methods below read _Settings directly instead.
        /// </summary>
        private CsvFilesLoggingServiceSettings Settings
        {
            get
            {
                return (CsvFilesLoggingServiceSettings)_Settings;
            }
        }
        #endregion

        #region Constructors.
        /// <summary>
        /// Public factory, needed because the constructor is protected.
        /// </summary>
        public static CsvFilesLoggingService GetNew(CsvFilesLoggingServiceSettings settings)
        {
            return new CsvFilesLoggingService(settings);
        }
        protected CsvFilesLoggingService(CsvFilesLoggingServiceSettings settings) : base(settings)
        {
            // Both branches leave the field equal to the setting; null means GenerateLog leaves
            // semicolons in the message.
            if (_Settings.ReplacementStringWhenEqualToFieldsSeparator != null)
            {
                replacementStringWhenEqualToFieldsSeparator = _Settings.ReplacementStringWhenEqualToFieldsSeparator;
            }
            else
            {
                replacementStringWhenEqualToFieldsSeparator = null;
            }
        }
        #endregion

        #region Properties.
        public string LoggerIdentifier
        {
            get
            {
                return _LoggerIdentifier;
            }
        }
        /// <summary>
        /// Current Count of the base class's logsCache at the moment it is read.
        /// </summary>
        public int CachePendingLogs
        {
            get
            {
                return logsCache.Count;
            }
        }
        #endregion

        #region Methods.
        /// <summary>
        /// With the default flags the header is "[DATE];[TIME];[TYPE];[MESSAGE]". A column added
        /// here must be added at the same position in GenerateLog.
        /// </summary>
        protected override string GenerateFileHeader()
        {
            StringBuilder builder = new StringBuilder();
            if (_Settings.LogConfiguration.WriteLID)
            {
                builder.Append("[LID];");
            }
            if (_Settings.LogConfiguration.WriteDate)
            {
                builder.Append("[DATE];");
            }

            if (_Settings.LogConfiguration.WriteTime)
            {
                builder.Append("[TIME];");
            }
            if (_Settings.LogConfiguration.WriteType)
            {
                builder.Append("[TYPE];");
            }
            if (_Settings.LogConfiguration.WriteUserName)
            {
                builder.Append("[USER];");
            }
            builder.Append("[MESSAGE]");
            return builder.ToString();
        }
        protected override string GenerateLog(BaseFilesLoggingService.LogInfo log)
        {
            StringBuilder builder = new StringBuilder();
            // Each enabled field ends with a semicolon, so the message needs none and a line has
            // as many fields as the header.
            if (_Settings.LogConfiguration.WriteLID)
            {
                builder.AppendFormat("{0};", (_LoggerIdentifier));
            }
            if (_Settings.LogConfiguration.WriteDate)
            {
                builder.AppendFormat("{0};", (log.DateAndTime.ToString(_Settings.LogDateFormat)));
            }
            if (_Settings.LogConfiguration.WriteTime)
            {
                builder.AppendFormat("{0};", (log.DateAndTime.ToString(_Settings.LogTimeFormat)));
            }
            if (_Settings.LogConfiguration.WriteType)
            {
                // Labels here are upper-case and unpadded, unlike the tabbed service's
                // five-character labels.
                switch (log.LogType)
                {
                    case BaseFilesLoggingService.LogTypes.DebugLog:
                        builder.Append("DEBUG;");
                        break;
                    case BaseFilesLoggingService.LogTypes.InfoLog:
                        builder.Append("INFO;");
                        break;
                    case BaseFilesLoggingService.LogTypes.WarnLog:
                        builder.Append("WARN;");
                        break;
                    case BaseFilesLoggingService.LogTypes.ErrorLog:
                        builder.Append("ERROR;");
                        break;
                    case BaseFilesLoggingService.LogTypes.FatalLog:
                        builder.Append("FATAL;");
                        break;
                }
            }
            if (_Settings.LogConfiguration.WriteUserName)
            {
                // The current Windows identity is fetched and disposed for every line, so the user
                // column shows the identity at the moment the line is formatted.
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    builder.AppendFormat("{0};", (identity.Name));
                }
            }
            string message = log.Message;
            // With replacement "," a message x;y becomes x,y and is not quoted; with no
            // replacement it stays x;y and is quoted below.
            if (replacementStringWhenEqualToFieldsSeparator != null)
            {
                message = message.Replace(";", replacementStringWhenEqualToFieldsSeparator);
            }
            // Each double quote is doubled, for example a"b becomes a""b.
            message = message.Replace("\"", "\"\"");
            // Quoting applies after the replacement and after trimming, so a message with a line
            // break or a quote becomes one quoted field.
            if (message.IndexOf(';') >= 0 || message.IndexOf('"') >= 0 || message.IndexOf("\r") >= 0 || message.IndexOf("\n") >= 0)
            {
                // Quotes go around the trimmed text, so a"b;c becomes "a""b;c", and the Trim on
                // the next line leaves the quotes in place.
                message = string.Format(@"""{0}""", message.Trim());
            }
            builder.Append(message.Trim());
            return builder.ToString();
        }
        #endregion
    }
}
