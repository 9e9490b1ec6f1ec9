using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The product table (PLTS_PRODUCT) of a nautical production database. The product type is
    /// the PRSP of its first row, or the PRSP field's default when the table has no row.
    /// </summary>
    [ComVisible(true), Guid("E58810BE-5E07-48C9-87A7-CB6767DE2334"), ClassInterface(ClassInterfaceType.None)]
    public class S57ProductTableManagerClass : IS57ProductTableManager, S57ProductTableManager
    {
        private IWorkspace m_ipWorkspace;

        public string ProductTableName
        {
            get { return Constants.HC_TABLE_PRODUCT; }
        }

        public void Initialize(IWorkspace ipWorkspace)
        {
            m_ipWorkspace = ipWorkspace;
        }

        public bool IsProductTablePresent()
        {
            IWorkspace2 ipWorkspace2 = m_ipWorkspace as IWorkspace2;
            return ipWorkspace2 != null && ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, ProductTableName);
        }

        public int GetNauticalProductType()
        {
            ITable ipTable = ((IFeatureWorkspace)m_ipWorkspace).OpenTable(ProductTableName);
            int iPrsp = ipTable.FindField(Constants.DSID_FIELD_PRSP);
            if (iPrsp < 0)
            {
                return (int)pltsSolution.pltsUnknown;
            }
            ICursor ipCursor = ipTable.Search(null, false);
            IRow ipRow = ipCursor.NextRow();
            object oValue = ipRow != null ? ipRow.get_Value(iPrsp) : ipTable.Fields.get_Field(iPrsp).DefaultValue;
            return oValue == null || oValue is DBNull ? (int)pltsSolution.pltsUnknown : Convert.ToInt32(oValue);
        }
    }
}
