// Stand-in for the vendor's element catalog manager of an aeronautical production database: an entry (which chart
// element shows which field of which feature) is a row of the database's ElementCatalog table (PRODUCTID, GFID,
// FIELDNAME, TABLENAME, ELEMENTNAME, ELEMENTTYPE); Store saves the database's store.
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Engine
{
    public class ElementCatalogManagerClass : IElementCatalogManager
    {
        public const string TableName = "ElementCatalog";

        private readonly IWorkspace m_ipWorkspace;

        public ElementCatalogManagerClass(IWorkspace ipWorkspace)
        {
            m_ipWorkspace = ipWorkspace;
        }

        public void AddEntry(string strProductid, string strGFID, string strFieldName, string strTableName, string strElementName, aeroCDElementType eElementType)
        {
            ITable ipTable = ((IFeatureWorkspace)m_ipWorkspace).OpenTable(TableName);
            IRow ipRow = ipTable.CreateRow();
            ipRow.set_Value(ipTable.FindField("PRODUCTID"), strProductid);
            ipRow.set_Value(ipTable.FindField("GFID"), strGFID);
            ipRow.set_Value(ipTable.FindField("FIELDNAME"), strFieldName);
            ipRow.set_Value(ipTable.FindField("TABLENAME"), strTableName);
            ipRow.set_Value(ipTable.FindField("ELEMENTNAME"), strElementName);
            ipRow.set_Value(ipTable.FindField("ELEMENTTYPE"), (int)eElementType);
            ipRow.Store();
        }

        public void Store()
        {
            GdbStore.Save(m_ipWorkspace);
        }
    }
}
