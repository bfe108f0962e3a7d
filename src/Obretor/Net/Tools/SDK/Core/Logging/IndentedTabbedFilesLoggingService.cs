/*
 * Writes log records as tab-separated text, with the later lines of a message indented under the
 * message column. Its settings class only forwards constructor arguments. The service, created
 * through GetNew, overrides the base header and line builders with tab-ended columns in the same
 * order. For a message with line breaks, GenerateLog writes the first line after the fields and
 * each later line after IndentedTextFileEmptyLine. That line is a blank copy of the field prefix,
 * built by running GenerateLog once on an empty message. All type labels are five characters wide,
 * so one blank prefix fits every log type.
 */
namespace Obretor.Net.Tools.SDK.Core.Logging
{
    using System;
    using System.Text;
    using System.Security.Principal;

    [Serializable]
    public class IndentedTabbedFilesLoggingServiceSettings : BaseFilesLoggingServiceSettings
    {
        #region Constructors.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logDirPath">Path della directory di salvataggio dei file di log.</param>
        /// <param name="filePrefix">Prefisso nome file (consigliato).</param>
        /// <param name="fileSuffix">Suffisso nome file (consigliato).</param>
        /// <param name="extension">Estensione dei file (dev'essere per forza valorizzata per poi impostarne una fittizia se non si vuole).</param>
        public IndentedTabbedFilesLoggingServiceSettings(string logDirPath, string filePrefix, string fileSuffix, string @extension) : base(logDirPath, filePrefix, fileSuffix, @extension)
        {
        }
        #endregion
    }
    public class IndentedTabbedFilesLoggingService : BaseFilesLoggingService
    {
        #region Private fields.
        /// <summary>
        /// Cache for IndentedTextFileEmptyLine; null until first built, and this class does not
        /// reset it afterwards.
        /// </summary>
        protected string _IndentedTextFileEmptyLine;
        #endregion

        #region Privare / protected properties.
        private IndentedTabbedFilesLoggingServiceSettings Settings
        {
            get
            {
                return (IndentedTabbedFilesLoggingServiceSettings)_Settings;
            }
        }
        #endregion

        #region Constructors.
        public static IndentedTabbedFilesLoggingService GetNew(IndentedTabbedFilesLoggingServiceSettings settings)
        {
            return new IndentedTabbedFilesLoggingService(settings);
        }
        protected IndentedTabbedFilesLoggingService(IndentedTabbedFilesLoggingServiceSettings settings) : base(settings)
        {
            // Unlike the CSV service, null becomes an empty string, so tabs inside a message are
            // removed rather than left to split columns.
            if (_Settings.ReplacementStringWhenEqualToFieldsSeparator != null)
            {
                replacementStringWhenEqualToFieldsSeparator = _Settings.ReplacementStringWhenEqualToFieldsSeparator;
            }
            else
            {
                replacementStringWhenEqualToFieldsSeparator = string.Empty;
            }
        }
        #endregion

        #region Private properties.
        /// <summary>
        /// Built once per instance from the LogConfiguration flags and formats in effect at first
        /// use, so later changes to them do not reach this cached value.
        /// </summary>
        private string IndentedTextFileEmptyLine
        {
            get
            {
                if (_IndentedTextFileEmptyLine == null)
                {
                    // An empty Debug message has no line breaks, so this GenerateLog call does not
                    // come back to this property.
                    BaseFilesLoggingService.LogInfo newContent = new BaseFilesLoggingService.LogInfo(BaseFilesLoggingService.LogTypes.DebugLog, "");
                    string emptyLogLine = this.GenerateLog(newContent);
                    StringBuilder builder = new StringBuilder();
                    // Every non-tab character becomes a space and tabs are kept, so a continuation
                    // line reaches the same tab stop as the message column; for example "DEBUG\t"
                    // becomes five spaces and a tab.
                    foreach (char c in emptyLogLine)
                    {
                        if (c != '\t')
                        {
                            builder.Append(' ');
                        }
                        else
                        {
                            builder.Append('\t');
                        }
                    }
                    _IndentedTextFileEmptyLine = builder.ToString();
                }
                return _IndentedTextFileEmptyLine;
            }
        }
        #endregion

        #region Methods.
        /// <summary>
        /// Header columns must stay in the order that GenerateLog writes them.
        /// </summary>
        protected override string GenerateFileHeader()
        {
            StringBuilder builder = new StringBuilder();
            if (_Settings.LogConfiguration.WriteLID)
            {
                builder.Append("[LID]\t");
            }
            if (_Settings.LogConfiguration.WriteDate)
            {
                builder.Append("[DATE]\t");
            }

            if (_Settings.LogConfiguration.WriteTime)
            {
                builder.Append("[TIME]\t");
            }
            if (_Settings.LogConfiguration.WriteType)
            {
                builder.Append("[TYPE]\t");
            }
            if (_Settings.LogConfiguration.WriteUserName)
            {
                builder.Append("[USER]\t");
            }
            builder.Append("[MESSAGE]");
            return builder.ToString();
        }
        /// <summary>
        /// Each enabled field is followed by a tab, so the message starts in the column after the
        /// last tab.
        /// </summary>
        protected override string GenerateLog(BaseFilesLoggingService.LogInfo log)
        {
            StringBuilder builder = new StringBuilder();
            if (_Settings.LogConfiguration.WriteLID)
            {
                builder.AppendFormat("{0}\t", (_LoggerIdentifier));
            }
            if (_Settings.LogConfiguration.WriteDate)
            {
                builder.AppendFormat("{0}\t", (log.DateAndTime.ToString(_Settings.LogDateFormat)));
            }
            if (_Settings.LogConfiguration.WriteTime)
            {
                builder.AppendFormat("{0}\t", (log.DateAndTime.ToString(_Settings.LogTimeFormat)));
            }
            if (_Settings.LogConfiguration.WriteType)
            {
                switch (log.LogType)
                {
                    case BaseFilesLoggingService.LogTypes.DebugLog:
                        builder.Append("DEBUG\t");
                        break;
                    case BaseFilesLoggingService.LogTypes.InfoLog:
                        // The trailing space pads INFO to five characters like DEBUG, ALERT, ERROR
                        // and FATAL. This keeps the cached indentation the right width for every
                        // type.
                        builder.Append("INFO \t");
                        break;
                    case BaseFilesLoggingService.LogTypes.WarnLog:
                        builder.Append("ALERT\t");
                        break;
                    case BaseFilesLoggingService.LogTypes.ErrorLog:
                        builder.Append("ERROR\t");
                        break;
                    case BaseFilesLoggingService.LogTypes.FatalLog:
                        builder.Append("FATAL\t");
                        break;
                }
            }
            if (_Settings.LogConfiguration.WriteUserName)
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    builder.AppendFormat("{0}\t", (identity.Name));
                }
            }
            string message = log.Message;

            // With the constructor's empty-string default this removes tabs; a non-empty setting
            // puts its text in their place.
            if (replacementStringWhenEqualToFieldsSeparator != null)
            {
                message = message.Replace("\t", replacementStringWhenEqualToFieldsSeparator);
            }
            // Splitting on \r and \n drops empty lines. Each part is trimmed, and later parts are
            // prefixed with the blank indentation line. For "a\r\n\r\nb" this writes "a" and
            // then an indented "b"; a message of line breaks alone writes an empty line.
            if (message.IndexOf("\r") >= 0 || message.IndexOf("\n") >= 0)
            {
                string[] lines = message.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // AppendLine ends the first line with Environment.NewLine, and later lines end
                // with an explicit \r\n. So a multi-line entry ends with a line break, while a
                // single-line entry does not.
                builder.AppendLine(lines.Length == 0 ? string.Empty : lines[0].Trim());
                // GetUpperBound(0) is Length - 1, so the loop covers every line after the first.
                for (int i = 1; i <= lines.GetUpperBound(0); i++)
                {
                    lines[i] = lines[i].Trim();
                    builder.AppendFormat("{0}{1}\r\n", IndentedTextFileEmptyLine, lines[i]);
                }
            }
            else
            {
                // Single-line messages are only trimmed.
                builder.Append(message.Trim());
            }
            return builder.ToString();
        }
        #endregion
    }
}
