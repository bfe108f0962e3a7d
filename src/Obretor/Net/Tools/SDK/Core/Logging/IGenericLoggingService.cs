/*
 * Declares an application-wide logging contract: messages are appended at debug, info, alert or
 * error level, and the current log file path can be read.
 */
using System;

namespace Obretor.Net.Tools.SDK.Core.Logging
{
    /// <summary>
    /// Represents a logging service for an entire application
    /// </summary>
    public interface IGenericLoggingService
    {
        string CurrentLogFilePath { get; }

        void AppendDebug(string msg);

        void AppendInfo(string msg);

        void AppendAlert(string msg);

        void AppendError(string msg);

        /// <summary>
        /// These overloads take an exception plus a flag for whether to include the debug log.
        /// </summary>
        void AppendError(Exception Ex, bool IncludeDebugLog);

        void AppendError(string msg, Exception Ex, bool IncludeDebugLog);
    }
}
