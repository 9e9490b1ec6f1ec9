// Stand-in for the reviewer library's session: one row of REVSESSIONTABLE in the reviewer workspace; its table
// writer writes results as rows of REVTABLEMAIN (one a result) of the session.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Reviewer.Public.Engine
{
    public class RevSession : IRevSession, IRevTableWriter
    {
        public RevSession(IWorkspace ipWorkspace, int lSessionID, string sName, string sVersion, string sUserName)
        {
            ReviewerTableWorkspace = ipWorkspace;
            SessionID = lSessionID;
            m_sSessionName = sName;
            Version = sVersion;
            UserName = sUserName;
        }

        public int SessionID { get; private set; }
        private string m_sSessionName;

        /// <summary>The session's name; a new name is written to the session's row of REVSESSIONTABLE.</summary>
        public string SessionName
        {
            get { return m_sSessionName; }
            set
            {
                ITable ipSessions = ((IFeatureWorkspace)ReviewerTableWorkspace).OpenTable(RevSessionManagerClass.SessionTableName);
                IQueryFilter ipFilter = new QueryFilterClass { WhereClause = "SESSIONID = " + SessionID };
                ICursor ipCursor = ipSessions.Update(ipFilter, false);
                for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                {
                    Set(ipRow, "SESSIONNAME", value);
                    ipCursor.UpdateRow(ipRow);
                }
                m_sSessionName = value;
            }
        }
        public string Version { get; private set; }
        public string UserName { get; private set; }
        public IWorkspace ReviewerTableWorkspace { get; private set; }
        public int RevTablePropertiesID { get; set; }
        public IRevTableWriter TableWriter { get { return this; } }

        /// <summary>Writes each result as a row of REVTABLEMAIN; a result that cannot be written is counted.</summary>
        public IPLTSProcessingErrorCollection WriteErrorsToErrorTable(IRevResultEnum pResults, IRevSession pSession, ICancelProcessDialog pCancel, out int numFailed)
        {
            PLTSProcessingErrorCollection errors = new PLTSProcessingErrorCollection();
            numFailed = 0;
            ITable ipTable = ((IFeatureWorkspace)pSession.ReviewerTableWorkspace).OpenTable(RevSessionManagerClass.ResultsTableName);
            pResults.Reset();
            for (IRevResult ipResult = pResults.Next(); ipResult != null; ipResult = pResults.Next())
            {
                if (pCancel != null && pCancel.Cancelled)
                    break;
                try
                {
                    WriteResult(ipTable, pSession.SessionID, ipResult);
                }
                catch (Exception ex)
                {
                    numFailed++;
                    errors.Add(ex.Message);
                }
            }
            return errors;
        }

        private static void WriteResult(ITable ipTable, int lSessionID, IRevResult ipResult)
        {
            IRow ipRow = ipTable.CreateRow();
            Set(ipRow, "SESSIONID", lSessionID);
            IRevResultSpecification ipSpec = ipResult.RevErrorSpecification;
            if (ipSpec != null)
            {
                Set(ipRow, "CHECKTITLE", ipSpec.CheckName);
                Set(ipRow, "ERRORCLASS", (int)ipSpec.ErrorClass);
                Set(ipRow, "ERRORTYPE", ipSpec.ErrorType);
                Set(ipRow, "REVSTATUS", ipSpec.RevStatus);
                Set(ipRow, "PARAMETERS", ipSpec.Parameters);
            }
            IPropertySet ipProperties = ipResult.ResultProperties;
            object names, values;
            ipProperties.GetAllProperties(out names, out values);
            object[] nameArray = (object[])names;
            object[] valueArray = (object[])values;
            for (int i = 0; i < nameArray.Length; i++)
            {
                string sName = nameArray[i].ToString();
                if (sName == "ORIGINTABLE" || sName == "NOTES")
                    Set(ipRow, sName, valueArray[i]);
                else if (sName == "OBJECTID")
                    Set(ipRow, "ORIGINOBJECTID", valueArray[i]);
                else if (sName.StartsWith("FIELD_", StringComparison.OrdinalIgnoreCase))
                {
                    string sField = sName.Substring("FIELD_".Length);
                    if (ipRow.Fields.FindField(sField) < 0)
                    {
                        // The values set so far are stored before the row is read again with the new field.
                        ipRow.Store();
                        ipTable.AddField(RevSessionManagerClass.NewField(sField, esriFieldType.esriFieldTypeString));
                        ipRow = ipTable.GetRow(ipRow.OID);
                    }
                    Set(ipRow, sField, valueArray[i] == null ? null : valueArray[i].ToString());
                }
            }
            ipRow.Store();
        }

        private static void Set(IRow ipRow, string sField, object oValue)
        {
            int i = ipRow.Fields.FindField(sField);
            if (i >= 0)
                ipRow.set_Value(i, oValue ?? DBNull.Value);
        }
    }
}
