/*
 * Works out where log files go, caches the paths in static fields, and creates trace debugger
 * objects that write into them. GetPath takes the engine's log file directory and falls back to
 * the TEMP environment variable. It creates the directory if needed and makes sure the path ends
 * with the resource separator. The user path is that result, and the debug path adds a "Debug"
 * subfolder that is created on first use. Each path is computed once per process and then reused;
 * exceptions go to the shared handler, and the method returns whatever is cached, which can be
 * empty.
 */
using System;
using System.IO;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// This class contains code for Utilities.
    /// </summary>
    public class AeroLogPaths
    {
        /// <summary>
        /// These fields are static, so one cache is shared by all callers and instances for the
        /// life of the process.
        /// </summary>
        private static string m_sUserLogPaths = string.Empty;
        private static string m_sDebugLogPaths = string.Empty;
        /// <summary>
        /// Recorded by InitDebugFileLocation once it has set up a debugger; stays empty until then.
        /// </summary>
        private static string m_sDebugLogPath = string.Empty;

        /// <summary>
        /// Fetch the user log paths.
        /// </summary>
        public static string GetUserLogPath()
        {
            try
            {
                // Computed only while empty, so a lookup that yields an empty string is retried on
                // the next call.
                if (string.IsNullOrEmpty(m_sUserLogPaths))
                {
                    m_sUserLogPaths = GetPath();
                }
            }
            catch(Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeroLogPaths).Namespace, e);
            }
            return m_sUserLogPaths;
        }

        /// <summary>
        /// Fetch the Debug log paths.
        /// </summary>
        public static string GetDebugLogPath()
        {
            try
            {
                if (string.IsNullOrEmpty(m_sDebugLogPaths))
                {
                    // Reuses the cached user path when one is available. Otherwise GetPath runs
                    // again, and its result does not fill the user cache.
                    if (string.IsNullOrEmpty(m_sUserLogPaths))
                    {
                        m_sDebugLogPaths = GetPath() + "Debug";      
                    }
                    else
                    {
                        m_sDebugLogPaths = m_sUserLogPaths + "Debug";
                    }
                    if (!Directory.Exists(m_sDebugLogPaths))
                    {
                        Directory.CreateDirectory(m_sDebugLogPaths);           
                    }
                    // The separator is added after the directory is created, so the cached value
                    // ends with it and a file name can be appended directly. A user path P plus
                    // separator yields PDebug plus separator.
                    m_sDebugLogPaths += Resources.BackwardSlash;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeroLogPaths).Namespace, e);
            }
            return m_sDebugLogPaths;
        }

        /// <summary>
        /// Init the Debug log file location.
        /// </summary>
        public static string InitDebugFileLocation(ref ITraceDebugger pDebugger, string DEBUG_LOG_FILE_NAME)
        {
            try
            {
                // A debugger is created only when none is passed in; the caller receives it through
                // the reference, and the path is returned.
                if (pDebugger == null)
                {
                    pDebugger = new TraceDebuggerClass();
                    string sDebugLogPath = string.Empty;
                    if (string.IsNullOrEmpty(m_sDebugLogPath))
                    {
                        sDebugLogPath = GetDebugLogPath();
                    }
                    else
                    {
                        sDebugLogPath = m_sDebugLogPath;
                    }
                    pDebugger.SetDebugFile(sDebugLogPath + DEBUG_LOG_FILE_NAME);
                    // The new debugger uses indent size 4 and starts turned off, so nothing is
                    // written until the caller turns it on.
                    pDebugger.SetIndentSize(4);
                    pDebugger.TurnOff();
                    m_sDebugLogPath = sDebugLogPath;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeroLogPaths).Namespace, e);
            }
            // When a debugger is passed in, nothing is created and this returns the cached path,
            // which is empty if no debugger was ever set up here.
            return m_sDebugLogPath;
        }

        /// <summary>
        /// Init the user log file location.
        /// </summary>
        public string InitUserLogFileLocation(ref ITraceDebugger pLogFile, string USER_LOG_FILE_NAME)
        {
            try
            {

                // Follows the debug case, but the file goes in the user log directory. The return
                // value is the static user-path cache that GetUserLogPath fills.
                if (pLogFile == null)
                {
                    string sUserLogPath = string.Empty;
                    sUserLogPath = GetUserLogPath();
                    pLogFile = new TraceDebuggerClass();
                    pLogFile.SetDebugFile(sUserLogPath + USER_LOG_FILE_NAME);
                    pLogFile.SetIndentSize(4);
                    pLogFile.TurnOff();
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeroLogPaths).Namespace, e);
            }
            return m_sUserLogPaths;
        }

        private static string GetPath()
        {
            string sLogPath = string.Empty;
            try
            {
                sLogPath = AeronauticalEngineProperties.LogFileDirectory;
                if (string.IsNullOrEmpty(sLogPath))
                {
                    // Used when the engine property is null or empty.
                    sLogPath = System.Environment.GetEnvironmentVariable("TEMP");
                }
                if (!Directory.Exists(sLogPath))
                {
                    Directory.CreateDirectory(sLogPath);
                }

                // Compares the last character with the resource separator and appends it when
                // missing, so callers can concatenate a file name directly.
                if (sLogPath.Substring(sLogPath.Length - 1, 1) != Resources.BackwardSlash)
                {
                    sLogPath += Resources.BackwardSlash;
                }

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeroLogPaths).Namespace, e);
            }
            return sLogPath;
        }
    }
}
