/*
 * Implements IGenericLoggingService with methods that discard every message and a log path that is
 * always empty; all its members are virtual, so subclasses can override some of them.
 */
using System;

namespace Obretor.Net.Tools.SDK.Core.Logging
{
	public class NullSingleFileLoggingService : IGenericLoggingService
	{
		public string CurrentLogFilePath{
			get { return string.Empty; }
		}

		public virtual void AppendDebug(string msg)
		{
		}

		public virtual void AppendInfo(string msg)
		{
		}

		public virtual void AppendAlert(string msg)
		{
		}

		public virtual void AppendError(string msg)
		{
		}

		public virtual void AppendError(Exception Ex, bool IncludeDebugLog)
		{
		}

		public virtual void AppendError(string msg, Exception Ex, bool IncludeDebugLog)
		{
		}
	}
}
