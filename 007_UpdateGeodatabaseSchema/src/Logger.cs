/*
 * Writes timestamped ERROR, WARNING and INFO lines to a log file and also takes geoprocessing
 * messages through the IGPMessagesCallback interface. SetLogfile opens the writer that every
 * logging method shares. Until it has run, that writer is null and any log call fails.
 * MessageAdded sorts each geoprocessing message by kind and passes it to the matching log method.
 */
using System;
using System.IO;
using ESRI.ArcGIS.Geodatabase;

namespace UpdateGeodatabaseSchema
{
    public class Logger : IGPMessagesCallback
    {
        private string m_sLogfile;
        private StreamWriter m_oLog;

        public Logger()
        {
            SetupGPCallback();
        }
        public Logger(string logfile)
        {
            SetupGPCallback();
            SetLogfile(logfile);
        }

        /// <summary>
        /// The GPMessages object is kept only in a local, so this instance is registered as the
        /// callback of that one object.
        /// </summary>
        private void SetupGPCallback()
        {
            IGPMessages _messages = new GPMessagesClass();
            _messages.Callback = this;
        }

        /// <summary>
        /// Any previous writer is flushed and closed first, so calling this again moves logging to
        /// the new file.
        /// </summary>
        public void SetLogfile(string logfile)
        {
            m_sLogfile = logfile;

            if (m_oLog != null)
            {
                m_oLog.Flush();
                m_oLog.Close();
            }

            // File.Create overwrites an existing file. AutoFlush writes each line at once, so the
            // log stays current even if the writer is never closed.
            m_oLog = new StreamWriter(File.Create(logfile));
            m_oLog.AutoFlush = true;
        }

        public void LogError(string message)
        {
            m_oLog.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - ERROR: " + message);
        }

        public void LogException(Exception exception)
        {
            string message = exception.Message + exception.StackTrace;
            LogError(message);
        }

        public void LogWarning(string message)
        {
            m_oLog.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - WARNING: " + message);
        }
        public void LogMessage(string message)
        {
            m_oLog.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - INFO: " + message);
        }

        /// <summary>
        /// The three checks are independent, so a message that reports more than one kind is logged
        /// once for each kind.
        /// </summary>
        public void MessageAdded(IGPMessage Message)
        {
            string m = "";
            if (Message.IsError())
            {
                // Errors and warnings are prefixed with their code, e.g. "42: description".
                m = Convert.ToString(Message.ErrorCode) + ": " + Message.Description;
                LogError(m);
            }
            if (Message.IsWarning())
            {
                m = Convert.ToString(Message.ErrorCode) + ": " + Message.Description;
                LogWarning(m);
            }
            if (Message.IsInformational())
            {
                LogMessage(Message.Description);
            }

        }
    }
}
