// Stand-in for the reviewer library's session manager: the reviewer tables of a workspace are REVSESSIONTABLE (one
// row a session) and REVTABLEMAIN (one row a result); a new session makes them when they are absent.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Reviewer.Public.Engine
{
    public class RevSessionManagerClass : IRevSessionManager
    {
        public const string SessionTableName = "REVSESSIONTABLE";
        public const string ResultsTableName = "REVTABLEMAIN";

        public bool WorkspaceContainsRevTables(IWorkspace pWorkspace, bool bCheckVersion)
        {
            return Exists(pWorkspace, SessionTableName) && Exists(pWorkspace, ResultsTableName);
        }

        public IRevSession NewRevSession(IWorkspace pWorkspace, string sVersion, string sUserName, string sConfigKeyword, object pOptions)
        {
            CreateTables(pWorkspace);
            ITable ipSessions = ((IFeatureWorkspace)pWorkspace).OpenTable(SessionTableName);
            int lSessionID = 1;
            ICursor ipCursor = ipSessions.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                lSessionID = Math.Max(lSessionID, Convert.ToInt32(ipRow.get_Value(ipRow.Fields.FindField("SESSIONID"))) + 1);
            string sName = "Session " + lSessionID;
            IRow ipSession = ipSessions.CreateRow();
            ipSession.set_Value(ipSession.Fields.FindField("SESSIONID"), lSessionID);
            ipSession.set_Value(ipSession.Fields.FindField("SESSIONNAME"), sName);
            ipSession.set_Value(ipSession.Fields.FindField("USERNAME"), sUserName ?? string.Empty);
            ipSession.set_Value(ipSession.Fields.FindField("VERSIONNAME"), sVersion ?? string.Empty);
            ipSession.set_Value(ipSession.Fields.FindField("CREATIONDATE"), DateTime.Now);
            ipSession.Store();
            return new RevSession(pWorkspace, lSessionID, sName, sVersion, sUserName);
        }

        public IRevSession LoadRevSession(IWorkspace pWorkspace, int lSessionID, string sVersion, object pOptions)
        {
            foreach (RevSessionName name in ReadNames(pWorkspace))
                if (name.ID == lSessionID)
                    return new RevSession(pWorkspace, name.ID, name.Name, name.VersionName, name.UserName);
            return null;
        }

        public IRevSessionNameEnum GetRevSessionNames(IWorkspace pWorkspace)
        {
            return new RevSessionNameEnum(ReadNames(pWorkspace));
        }

        private static List<RevSessionName> ReadNames(IWorkspace pWorkspace)
        {
            List<RevSessionName> names = new List<RevSessionName>();
            if (!Exists(pWorkspace, SessionTableName))
                return names;
            ITable ipSessions = ((IFeatureWorkspace)pWorkspace).OpenTable(SessionTableName);
            ICursor ipCursor = ipSessions.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                names.Add(new RevSessionName(Convert.ToString(ipRow.get_Value(ipRow.Fields.FindField("SESSIONNAME"))),
                    Convert.ToInt32(ipRow.get_Value(ipRow.Fields.FindField("SESSIONID"))),
                    Convert.ToString(ipRow.get_Value(ipRow.Fields.FindField("VERSIONNAME"))),
                    Convert.ToString(ipRow.get_Value(ipRow.Fields.FindField("USERNAME")))));
            return names;
        }

        private static bool Exists(IWorkspace pWorkspace, string sName)
        {
            return ((IWorkspace2)pWorkspace).get_NameExists(esriDatasetType.esriDTTable, sName);
        }

        private static void CreateTables(IWorkspace pWorkspace)
        {
            if (!Exists(pWorkspace, SessionTableName))
                CreateTable(pWorkspace, SessionTableName, new[] { "SESSIONID:I", "SESSIONNAME:S", "USERNAME:S", "VERSIONNAME:S", "CREATIONDATE:D" });
            if (!Exists(pWorkspace, ResultsTableName))
                CreateTable(pWorkspace, ResultsTableName, new[] { "SESSIONID:I", "CHECKTITLE:S", "ERRORCLASS:I", "ERRORTYPE:I", "REVSTATUS:S",
                    "PARAMETERS:S", "ORIGINTABLE:S", "ORIGINOBJECTID:I", "NOTES:S" });
        }

        private static void CreateTable(IWorkspace pWorkspace, string sName, string[] fieldSpecs)
        {
            IFieldsEdit ipFields = new FieldsClass();
            ipFields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID));
            foreach (string spec in fieldSpecs)
            {
                string[] parts = spec.Split(':');
                esriFieldType eType = parts[1] == "I" ? esriFieldType.esriFieldTypeInteger
                    : parts[1] == "D" ? esriFieldType.esriFieldTypeDate : esriFieldType.esriFieldTypeString;
                ipFields.AddField(NewField(parts[0], eType));
            }
            ((IFeatureWorkspace)pWorkspace).CreateTable(sName, (IFields)ipFields, null, null, string.Empty);
        }

        internal static IField NewField(string sName, esriFieldType eType)
        {
            IFieldEdit ipField = new FieldClass();
            ipField.Name_2 = sName;
            ipField.Type_2 = eType;
            if (eType == esriFieldType.esriFieldTypeString)
                ipField.Length_2 = 255;
            return ipField;
        }

        private class RevSessionName : IRevSessionName
        {
            public RevSessionName(string sName, int lID, string sVersion, string sUser)
            {
                Name = sName;
                ID = lID;
                VersionName = sVersion;
                UserName = sUser;
            }

            public string Name { get; private set; }
            public int ID { get; private set; }
            public string VersionName { get; private set; }
            public string UserName { get; private set; }
        }

        private class RevSessionNameEnum : IRevSessionNameEnum
        {
            private readonly List<RevSessionName> m_names;
            private int m_position;

            public RevSessionNameEnum(List<RevSessionName> names) { m_names = names; }

            public void Reset() { m_position = 0; }

            public IRevSessionName Next() { return m_position < m_names.Count ? m_names[m_position++] : null; }
        }
    }
}
