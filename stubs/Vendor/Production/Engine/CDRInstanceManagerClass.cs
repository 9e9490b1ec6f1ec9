// Stand-in for the vendor framework's CDR instance manager of a production database: the charts the database
// maintains, kept in its CDR_MaintainedInstance table (InstanceId: the OBJECTID of the chart's row in the product
// library's catalog, PCAT_INSTANCE); each is the catalog's instance of that row's path. The product library is the
// one of the running application's production framework extension.
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class CDRInstanceManagerClass : ICDRInstanceManager
    {
        public const string TableName = "CDR_MaintainedInstance";

        private readonly IWorkspace m_ipWorkspace;

        public CDRInstanceManagerClass(IWorkspace ipWorkspace)
        {
            m_ipWorkspace = ipWorkspace;
        }

        /// <summary>The maintained instances; none when the database has no table of them.</summary>
        public ICDRInstanceCollection GetAll()
        {
            CDRInstanceCollectionClass oAll = new CDRInstanceCollectionClass();
            ITable ipTable = GeodatabaseUtilities.Workspace_OpenTable(m_ipWorkspace, TableName);
            if (ipTable == null)
                return oAll;
            IExtensionManager ipExtensions = ApplicationClass.Current as IExtensionManager;
            IFrameworkExtension ipFramework = ipExtensions == null ? null : ipExtensions.FindExtension("Production Framework") as IFrameworkExtension;
            IProductLibrary ipLibrary = ipFramework == null ? null : ipFramework.ProductLibrary;
            IFeatureClass ipCatalog = ((IFeatureWorkspace)ipLibrary.Workspace).OpenFeatureClass(PCatEnvironmentClass.CatalogClassName);
            IPCatEnvironment ipPCat = (IPCatEnvironment)ipLibrary.FindComponentByName("PCatEnvironment");
            int iField = ipTable.FindField("InstanceId");
            ICursor ipCursor = ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                IFeature ipEntry = ipCatalog.GetFeature(Convert.ToInt32(ipRow.get_Value(iField)));
                string sPath = Convert.ToString(ipEntry.get_Value(ipEntry.Fields.FindField("PATH")));
                oAll.Add(new CDRInstanceClass(ipPCat.GetPCatEntryByPath(sPath) as IPCatInstance));
            }
            return oAll;
        }
    }
}
