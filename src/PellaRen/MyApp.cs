/*
 * Holds process-wide static state for the application: a display title, paths derived from the
 * working directory, a logging service and a loaded ini file. Initialize builds every path from
 * AppWorkingDirectory, may create the log directory, swaps in a file logger, then loads the ini
 * file, setting Initialized to true only if all of these steps finish without throwing. The other
 * properties just read the cached fields, so the path properties return empty strings until
 * Initialize has run. FullAppTitle and AppWorkingDirectory are computed on their first read and
 * cached after that.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Obretor.Net.Tools.SDK.Core.Logging;
using Obretor.Net.Tools.SDK.Core.Configuration;
using Obretor.Net.Tools.SDK.Core;
using System.IO;
using System.Runtime.CompilerServices;
namespace PellaRen
{
    internal abstract class MyApp
    {

        /// <summary>
        /// Forms the leading part of FullAppTitle.
        /// </summary>
        public const string APPLICATION_TITLE = "Pellaren";
        private static Obretor.Net.Tools.SDK.Core.Configuration.IniFile _IniFile;
        private static bool _Initialized = false;
        private static string _ObretorTempDirPath = "";
        private static string _LogsDirPath = "";
        private static string _IniFilePath = "";
        private static string _SendMailAppPath = "";
        private static string _CirFilesDirPath = "";
        private static string _AppWorkingDirectory = null;
        private static string _FullAppTitle = null;
        /// <summary>
        /// Starts as a null logging service so that Logs returns an object even before Initialize
        /// has run.
        /// </summary>
        private static Obretor.Net.Tools.SDK.Core.Logging.IGenericLoggingService _Logs = new Obretor.Net.Tools.SDK.Core.Logging.NullSingleFileLoggingService();



        public static string FullAppTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            get
            {
                if (string.IsNullOrEmpty(_FullAppTitle))
                {
                    if (My.MyProject.Application.Info.Version.Revision > 0)
                    {
                        _FullAppTitle = string.Format("{0} v.{1}.{2}.{3} (T{4})", APPLICATION_TITLE, My.MyProject.Application.Info.Version.Major, My.MyProject.Application.Info.Version.Minor, My.MyProject.Application.Info.Version.Build, My.MyProject.Application.Info.Version.Revision);
                    }
                    else
                    {
                        _FullAppTitle = string.Format("{0} v.{1}.{2}.{3}", APPLICATION_TITLE, My.MyProject.Application.Info.Version.Major, My.MyProject.Application.Info.Version.Minor, My.MyProject.Application.Info.Version.Build);
                    }
                }

                return _FullAppTitle;
            }
        }

        /// <summary>
        /// Always false, so AppWorkingDirectory always takes the application-directory branch.
        /// </summary>
        public static bool DebugModeEnabled
        {
            get
            {
                return false;
            }
        }

        public static bool Initialized
        {
            get
            {
                return _Initialized;
            }
        }

        public static IGenericLoggingService Logs
        {
            get
            {
                // The lock covers only the read of the reference; callers use the returned service
                // outside the lock.
                lock (_Logs)
                    return _Logs;
            }
        }

        public static IniFile IniFile
        {
            get
            {
                lock (_IniFile)
                    return _IniFile;
            }
        }

        public static string SendMailAppPath
        {
            get
            {
                return _SendMailAppPath;
            }
        }

        public static string CirFilesDirPath
        {
            get
            {
                return _CirFilesDirPath;
            }
        }

        public static string ObretorTempDirPath
        {
            get
            {
                return _ObretorTempDirPath;
            }
        }

        public static string AppWorkingDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            get
            {
                // Cached after the first read; with DebugModeEnabled false, the value is the
                // application's own directory and not the process's current directory.
                if (string.IsNullOrEmpty(_AppWorkingDirectory))
                {
                    if (DebugModeEnabled)
                    {
                        _AppWorkingDirectory = Environment.CurrentDirectory;
                    }
                    else
                    {
                        _AppWorkingDirectory = My.MyProject.Application.Info.DirectoryPath;
                    }
                }

                return _AppWorkingDirectory;
            }
        }

        public static void Initialize()
        {
            // Cleared first so that a failed re-run leaves Initialized false.
            _Initialized = false;
            try
            {
                _Logs = new NullDailyLoggingService();
                // The temp path sits beside the working directory, under its parent. If the
                // working directory is a root, GetParent gives null and the exception is handled
                // in the catch below.
                _ObretorTempDirPath = PathsUtils.CombineWinPath(Directory.GetParent(AppWorkingDirectory).FullName, "Temp");
                _LogsDirPath = PathsUtils.CombineWinPath(AppWorkingDirectory, @"Log\Tools");
                _IniFilePath = PathsUtils.CombineWinPath(AppWorkingDirectory, "email.ini");
                _SendMailAppPath = PathsUtils.CombineWinPath(AppWorkingDirectory, "SendMail.exe");
                _CirFilesDirPath = PathsUtils.CombineWinPath(AppWorkingDirectory, "PELLAREN_FILES");
                // The log directory is created only when the temp directory already exists and the
                // log directory does not.
                if (Directory.Exists(_ObretorTempDirPath) && !Directory.Exists(_LogsDirPath))
                {
                    Directory.CreateDirectory(_LogsDirPath);
                }

                // The cast assumes GetNew returns a SingleFileLoggingService; the log is cleaned
                // once its file reaches 1 MB.
                _Logs = SingleFileLoggingService.GetNew(_LogsDirPath, "PellaRen", ".log");
                ((SingleFileLoggingService)_Logs).CleanOnFileSizeReached(1L, SingleFileLoggingService.FileSizeFormats.Mb);

                _IniFile = new IniFile(_IniFilePath);

                // Any load failure lands in the catch, leaving Initialized false.
                _IniFile.Load();

                _Initialized = true;
            }
            catch (Exception ex)
            {
                // Errors go to whichever logger was assigned last: the null logger from the start
                // of the try, or the file logger if it was created.
                if (_Logs != null)
                {
                    _Logs.AppendError(ex.ToString());
                }

                _Initialized = false;
            }
        }

        /// <summary>
        /// Does nothing; no resources are released here.
        /// </summary>
        public static void Dispose()
        {

        }
    }
}
