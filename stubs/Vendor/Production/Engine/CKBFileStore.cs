// Part of the vendor framework stand-in (not a vendor type): the product library's file store, kept in tables of the
// product library workspace: PLTS_CKB_FILE (one row a file: name, description, extension, check-out state, editor,
// workstation and check-out folder), PLTS_CKB_FILE_VERSION (one row a stored version: its number and the file's
// bytes) and PLTS_PCAT_ENTRY_FILE (a catalog entry's path and a related file). The tables are made when first used.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    internal class CKBFileStore
    {
        public const string FileTableName = "PLTS_CKB_FILE";
        public const string VersionTableName = "PLTS_CKB_FILE_VERSION";
        public const string EntryFileTableName = "PLTS_PCAT_ENTRY_FILE";

        public CKBFileStore(IWorkspace ipWorkspace)
        {
            Workspace = ipWorkspace;
            Create(FileTableName, new[] { "NAME:S", "DESCRIPTION:S", "EXTENSION:S", "STATUS:I", "EDITOR:S", "WORKSTATION:S", "CHECKOUTLOCATION:S" });
            Create(VersionTableName, new[] { "FILEID:I", "MAJOR:I", "MINOR:I", "EDITION:I", "REVISION:I", "CONTENT:B" });
            Create(EntryFileTableName, new[] { "ENTRYPATH:S", "FILEID:I" });
        }

        public IWorkspace Workspace { get; private set; }

        public ITable Table(string sName)
        {
            return ((IFeatureWorkspace)Workspace).OpenTable(sName);
        }

        public IEnumerable<IRow> Rows(string sTable, string sWhereClause)
        {
            IQueryFilter ipFilter = null;
            if (!string.IsNullOrEmpty(sWhereClause))
                ipFilter = new QueryFilterClass { WhereClause = sWhereClause };
            ICursor ipCursor = Table(sTable).Search(ipFilter, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                yield return ipRow;
        }

        public static object Get(IRow ipRow, string sField)
        {
            object oValue = ipRow.get_Value(ipRow.Fields.FindField(sField));
            return oValue is DBNull ? null : oValue;
        }

        public static void Set(IRow ipRow, string sField, object oValue)
        {
            ipRow.set_Value(ipRow.Fields.FindField(sField), oValue ?? DBNull.Value);
        }

        public void Delete(string sTable, string sWhereClause)
        {
            foreach (IRow ipRow in new List<IRow>(Rows(sTable, sWhereClause)))
                ipRow.Delete();
        }

        private void Create(string sName, string[] fieldSpecs)
        {
            if (((IWorkspace2)Workspace).get_NameExists(esriDatasetType.esriDTTable, sName))
                return;
            IFieldsEdit ipFields = new FieldsClass();
            ipFields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID));
            foreach (string spec in fieldSpecs)
            {
                string[] parts = spec.Split(':');
                esriFieldType eType = parts[1] == "I" ? esriFieldType.esriFieldTypeInteger
                    : parts[1] == "B" ? esriFieldType.esriFieldTypeBlob : esriFieldType.esriFieldTypeString;
                ipFields.AddField(NewField(parts[0], eType));
            }
            ((IFeatureWorkspace)Workspace).CreateTable(sName, (IFields)ipFields, null, null, string.Empty);
        }

        private static IField NewField(string sName, esriFieldType eType)
        {
            IFieldEdit ipField = new FieldClass();
            ipField.Name_2 = sName;
            ipField.Type_2 = eType;
            if (eType == esriFieldType.esriFieldTypeString)
                ipField.Length_2 = 255;
            return ipField;
        }
    }
}
