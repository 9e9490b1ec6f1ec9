// Stand-in for the vendor framework's GeodatabaseUtilities: dataset names, opening tables and feature classes of a
// workspace (null when absent), and Z-awareness, all on the host's geodatabase calls.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public static class GeodatabaseUtilities
    {
        /// <summary>The last part of a qualified name ("db.owner.Table" gives "Table").</summary>
        public static string DatasetName_GetUnqualifiedName(IDatasetName ipDatasetName)
        {
            return Unqualify(ipDatasetName.Name);
        }

        public static string Table_GetName(ITable ipTable)
        {
            return Unqualify(((IDataset)ipTable).Name);
        }

        public static string Table_GetQualifiedName(ITable ipTable)
        {
            return ((IDataset)ipTable).Name;
        }

        public static bool Table_IsEditable(ITable ipTable)
        {
            return ipTable is IDataset && ((IDataset)ipTable).Workspace is IWorkspaceEdit;
        }

        public static bool FeatureClass_IsZAware(IFeatureClass ipFeatureClass)
        {
            int iShape = ipFeatureClass.FindField(ipFeatureClass.ShapeFieldName);
            return iShape >= 0 && ipFeatureClass.Fields.get_Field(iShape).GeometryDef.HasZ;
        }

        public static bool Workspace_DatasetExists(IWorkspace ipWorkspace, string sName)
        {
            IWorkspace2 ipWorkspace2 = (IWorkspace2)ipWorkspace;
            return ipWorkspace2.get_NameExists(esriDatasetType.esriDTFeatureClass, sName)
                || ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, sName);
        }

        public static bool Workspace_TableExists(IWorkspace ipWorkspace, string sName)
        {
            return ((IWorkspace2)ipWorkspace).get_NameExists(esriDatasetType.esriDTTable, sName);
        }

        public static IFeatureClass Workspace_OpenFeatureClass(IWorkspace ipWorkspace, string sName)
        {
            try
            {
                return ((IFeatureWorkspace)ipWorkspace).OpenFeatureClass(sName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static ITable Workspace_OpenTable(IWorkspace ipWorkspace, string sName)
        {
            try
            {
                return ((IFeatureWorkspace)ipWorkspace).OpenTable(sName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The qualified name of the workspace's dataset of the type whose last name part is sName ("" if none).</summary>
        public static string Workspace_FindQualifiedDatasetName(IWorkspace ipWorkspace, esriDatasetType eType, string sName)
        {
            IEnumDatasetName ipNames = ipWorkspace.get_DatasetNames(eType);
            IDatasetName ipName;
            while ((ipName = ipNames.Next()) != null)
                if (string.Equals(Unqualify(ipName.Name), Unqualify(sName), StringComparison.OrdinalIgnoreCase))
                    return ipName.Name;
            return "";
        }

        /// <summary>The qualified name of the workspace's table whose last name part is sName (null if none).</summary>
        public static string Workspace_GetQualifiedTableName(IWorkspace ipWorkspace, string sName)
        {
            string sQualified = Workspace_FindQualifiedDatasetName(ipWorkspace, esriDatasetType.esriDTTable, sName);
            return sQualified == "" ? null : sQualified;
        }

        /// <summary>The name object of the workspace's table or feature class of that (qualified) name (null if none).</summary>
        public static IDatasetName Workspace_OpenDatasetName(IWorkspace ipWorkspace, string sName)
        {
            foreach (esriDatasetType eType in new[] { esriDatasetType.esriDTTable, esriDatasetType.esriDTFeatureClass })
            {
                IEnumDatasetName ipNames = ipWorkspace.get_DatasetNames(eType);
                IDatasetName ipName;
                while ((ipName = ipNames.Next()) != null)
                    if (string.Equals(ipName.Name, sName, StringComparison.OrdinalIgnoreCase))
                        return ipName;
            }
            return null;
        }

        /// <summary>The code of the table's subtype with the given name (-1 if none).</summary>
        public static int Table_GetSubtypeFromName(ITable ipTable, string sSubtypeName)
        {
            ISubtypes ipSubtypes = ipTable as ISubtypes;
            if (ipSubtypes == null || !ipSubtypes.HasSubtype)
                return -1;
            IEnumSubtype ipEnum = ipSubtypes.Subtypes;
            ipEnum.Reset();
            int iCode;
            string sName;
            while ((sName = ipEnum.Next(out iCode)) != null)
                if (string.Equals(sName, sSubtypeName, StringComparison.OrdinalIgnoreCase))
                    return iCode;
            return -1;
        }

        /// <summary>The where clause selecting the class's subtype with the given name ("SubtypeField = code"); without
        /// the field name when bIncludeFieldName is false.</summary>
        public static string Query_CreateSubtypeClause(IFeatureClass ipFeatureClass, string sSubtypeName, bool bIncludeFieldName)
        {
            int iCode = Table_GetSubtypeFromName((ITable)ipFeatureClass, sSubtypeName);
            string sCode = iCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return bIncludeFieldName ? ((ISubtypes)ipFeatureClass).SubtypeFieldName + " = " + sCode : sCode;
        }

        private static string Unqualify(string sName)
        {
            int iDot = sName.LastIndexOf('.');
            return iDot < 0 ? sName : sName.Substring(iDot + 1);
        }

        public static bool Workspace_TableExists(IFeatureWorkspace ipFeatureWorkspace, string sName)
        {
            return Workspace_TableExists((IWorkspace)ipFeatureWorkspace, sName);
        }
    }
}
