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

        private static string Unqualify(string sName)
        {
            int iDot = sName.LastIndexOf('.');
            return iDot < 0 ? sName : sName.Substring(iDot + 1);
        }
    }
}
