using System;
using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;

namespace UpdateGeodatabaseSchema
{
	/// <summary>
    /// Handles all exceptions unknown to developer. Writes specific 
    /// information to the PltsLog event log.
    /// </summary>
	public sealed class ExceptionHandler
	{
        // Private member variable
        private static System.Diagnostics.EventLog m_eLog = new System.Diagnostics.EventLog();
        private static System.DateTime m_oRunTimeStamp = System.DateTime.Now;

	    // Constructor: Initialize the static members of this class only the first time this class is accessed
		static ExceptionHandler()
		{
			// Runs once per process. It wipes the earlier PltsLog entries and recreates the log,
			// so the log holds only this run. Creating an event source needs administrator rights.
			try
			{
				//Delete/create Plts event source
                if (System.Diagnostics.EventLog.SourceExists("Plts")) 
				{
                    System.Diagnostics.EventLog.DeleteEventSource("Plts");
                }
		
				// Delete Plts event log, only if it exists
                if (System.Diagnostics.EventLog.Exists("PltsLog"))
				{
                    System.Diagnostics.EventLog.Delete("PltsLog");
				}

				// Create/open the PltsLog event log
                System.Diagnostics.EventLog.CreateEventSource("Plts", "PltsLog");	

                m_eLog.Log = "PltsLog";
				m_eLog.Source = "Plts";
			}
			catch (System.Exception e)
			{
				// If setup fails, m_eLog has no Source, so later WriteEntry calls throw and are
				// only traced.
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}
		} // End of constructor


        // Constructor: Nothing to see here...
        public ExceptionHandler() 
		{
		}
        // Destructor: Nothing to see here...
        ~ExceptionHandler()
		{
		}


		#region Enhancement 6.3 Implementation

        public static void HandleException(string strProject, string strSource, string strDescription, 
		    string strStackTrace)
        {
            // A write failure is only traced, never rethrown, so logging cannot stop the caller.
            try
            {
                m_eLog.WriteEntry("Project: " + strProject + "\r\n" + 
				    "Source: " + strSource + "\r\n" + 
					"Description: " + strDescription + "\r\n" + 
					"Stack Trace: " + strStackTrace);
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
        }

		//----------------------------------------------------------------------
		public static void HandleException(string strProject, System.Exception oException)
		{
			try
			{
				// A null Source or StackTrace becomes empty text in the concatenation.
				HandleException(strProject, oException.Source, 
				    oException.Message, 
				    oException.StackTrace);

				// Recurses down the inner-exception chain, writing one entry per level, outermost
				// first.
				if (oException.InnerException != null)
				    HandleException(strProject, oException.InnerException);
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}
		}

		#endregion

		public static void WriteMessage(string strProject, string strMessage)
		{
			try
			{
				m_eLog.WriteEntry(strMessage);
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}
		}
	}
}
