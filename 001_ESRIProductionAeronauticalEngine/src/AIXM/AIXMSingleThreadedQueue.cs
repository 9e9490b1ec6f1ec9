/*
 * Sends AIXM feature containers to a geodatabase writer one at a time, keeping per-table success
 * and error tallies and an in-memory error log. EnqueueFeature either writes a feature or logs its
 * errors, and a null feature flushes the writer. ShutdownQueue comes last: it appends a table
 * summary, saves the log to a file and shuts the writer down.
 */
namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    internal class AIXMSingleThreadedQueue
    {
        private AIXMGdbWriter _gdbWriter;
        private StringBuilder _logBuilder;
        private string _logLocation;
        /// <summary>
        /// Keyed by table name; GetTableCount creates an entry the first time a table gets a
        /// success or an error.
        /// </summary>
        private Dictionary<string, TableCount> _tableCounts = new Dictionary<string, TableCount>();

        public AIXMSingleThreadedQueue(string workspaceName, List<string> includedTables, CursorType cursorType, string logLocation, AIXM_ImportVersion oImportVersion = AIXM_ImportVersion.AIXM45)
        {
            _gdbWriter = new AIXMGdbWriter(workspaceName, includedTables, cursorType, oImportVersion);
            _logLocation = logLocation;
            _logBuilder = new StringBuilder();
        }
        public void EnqueueFeature(AIXMFeatureContainer feature)
        {
            // A null feature is a flush request rather than data, so nothing is logged or counted.
            if (feature == null)
            {
                _gdbWriter.FlushAll();
            }
            else
            {
                // Features that already carry errors are never written; they only reach the log
                // and the error tally.
                if (feature.Errors.Count > 0)
                {
                    Log(feature);
                    CountError(feature.TableName);

                } else {
                    try
                    {
                        _gdbWriter.WriteFeature(feature);
                        CountSuccess(feature.TableName);

                    } catch (Exception ex)
                    {
                         // A write failure becomes one more error on the feature, so the check
                         // below reports it and the import continues.
                         feature.Errors.Add(ex.Message);
                    }

                    if (feature.Errors.Count > 0)
                    {
                        Log(feature);
                        CountError(feature.TableName);
                    }
                }
            }
        }

        private TableCount GetTableCount(Dictionary<string, TableCount> counts, string name)
        {
            if (!counts.ContainsKey(name))
            {
                counts[name] = new TableCount();
            }
            return counts[name];
        }

        private void CountSuccess(string tableName)
        {
            GetTableCount(_tableCounts, tableName).Success++;
        }

        private void CountError(string tableName)
        {
            GetTableCount(_tableCounts, tableName).Errors++;
        }

        public void ShutdownQueue()
        { 

            foreach(string logEntry in LogTableStats(_tableCounts))
            {
                _logBuilder.Append(logEntry + System.Environment.NewLine);
             }

             // File.Create replaces any existing log, and the log is saved before the writer is
             // shut down.
             using (StreamWriter writer = new StreamWriter(File.Create(_logLocation)))
             {
                 writer.Write(_logBuilder);
             }
             _gdbWriter.Shutdown();
         }

        private void Log(AIXMFeatureContainer feature)
        {
            if (feature == null)
            {
                return;
            }

            _logBuilder.Append(FormatLogEntry(feature));
        }

        private string FormatLogEntry(AIXMFeatureContainer feature)
        {
            // Errors "a" and "b" on element X with uid 7 give the header line, then "\ta" and
            // "\tb" on separate lines.
            return string.Format("{0} feature with uid {1} had the following errors:{2}\t{3}{2}", new object[]
            {
                feature.ElementName,
                feature.UID,
                Environment.NewLine,
                string.Join(Environment.NewLine + "\t", feature.Errors.ToArray<string>())
            });
        }

        private List<string> LogTableStats(Dictionary<string, TableCount> counts)
        {
            List<string> output = new List<string>();
            // Only tables with at least one success count as imported; tables with only errors
            // still get a line below.
            output.Add(Environment.NewLine + string.Format("{0} tables imported.", counts.Count((KeyValuePair<string, TableCount> o) => o.Value.Success > 0)));
            List<string> stringList = counts.Keys.ToList<string>();
            stringList.Sort();
            foreach (string EIndex in stringList)
            {
                output.Add(string.Format("\t{0}: {1} features imported. {2} errors.", EIndex, counts[EIndex].Success, counts[EIndex].Errors));
            }
            return output;
        }
    }
}
