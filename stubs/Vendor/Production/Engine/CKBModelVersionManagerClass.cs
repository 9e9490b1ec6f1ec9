// Stand-in for the vendor framework's CKBModelVersionManager component of a product library: the data model versions
// registered in the library, read from its PL_DataModelVersion table (MODELID, MAJOR, MINOR, EDITION, REVISION; a
// version's ID is its OBJECTID) and the models they belong to from its PL_DataModel table (NAME; ID = OBJECTID).
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class CKBModelVersionManagerClass : ICKBModelVersionManager, IProductComponent
    {
        public const string ModelTableName = "PL_DataModel";
        public const string ModelVersionTableName = "PL_DataModelVersion";

        private readonly IWorkspace m_ipWorkspace;

        public CKBModelVersionManagerClass(IWorkspace ipWorkspace)
        {
            m_ipWorkspace = ipWorkspace;
        }

        /// <summary>The registered version with that ID, or null when the library has none such.</summary>
        public ICKBModelVersion GetModelVersion(int iModelVersionID)
        {
            IRow ipVersion = GetRow(ModelVersionTableName, iModelVersionID);
            if (ipVersion == null)
                return null;
            IRow ipModel = GetRow(ModelTableName, Convert.ToInt32(Value(ipVersion, "MODELID")));
            if (ipModel == null)
                return null;
            tagCDBVersionData tVersion = new tagCDBVersionData();
            tVersion.Major = Convert.ToUInt32(Value(ipVersion, "MAJOR"));
            tVersion.Minor = Convert.ToUInt32(Value(ipVersion, "MINOR"));
            tVersion.Edition = Convert.ToUInt32(Value(ipVersion, "EDITION"));
            tVersion.Revision = Convert.ToUInt32(Value(ipVersion, "REVISION"));
            return new CKBModelVersionClass(new CKBModelClass(Convert.ToString(Value(ipModel, "NAME"))), tVersion);
        }

        private IRow GetRow(string sTableName, int iObjectID)
        {
            ITable ipTable = m_ipWorkspace == null ? null : GeodatabaseUtilities.Workspace_OpenTable(m_ipWorkspace, sTableName);
            if (ipTable == null)
                return null;
            try
            {
                return ipTable.GetRow(iObjectID);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static object Value(IRow ipRow, string sFieldName)
        {
            int iField = ipRow.Fields.FindField(sFieldName);
            object value = iField < 0 ? null : ipRow.get_Value(iField);
            return value is DBNull ? null : value;
        }
    }
}
