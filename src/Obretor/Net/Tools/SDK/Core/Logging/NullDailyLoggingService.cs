/*
 * Implements the logging interface with every method body empty, so code that needs a logger can
 * run without writing anything; all inputs, nulls included, are ignored.
 */
using System;

namespace Obretor.Net.Tools.SDK.Core.Logging
{
    /// <summary>
    /// Represents a logging service that discards every message
    /// </summary>
    public class NullDailyLoggingService : IGenericLoggingService
    {
        #region " Properties "
        public string CurrentLogFilePath
        {
            get
            {
                // Returns an empty string, not null.
                return string.Empty;
            }
        }
        #endregion

        #region " Public methods "

        public virtual void AppendDebug(string msg) { }

        public virtual void AppendInfo(string msg) { }

        public virtual void AppendAlert(string msg) { }

        public virtual void AppendError(string msg) { }

        public virtual void AppendError(Exception Ex, bool IncludeDebugLog) { }

        public virtual void AppendError(string msg, Exception Ex, bool IncludeDebugLog) { }

        #endregion
    }
}
