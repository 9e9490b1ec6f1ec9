using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Loads product configurations: that of a production database names its product after the
    /// product type of its product table; that of a solution has no database.
    /// </summary>
    [ComVisible(true), Guid("45460C62-74BE-4192-BAF9-084F4E72B49A"), ClassInterface(ClassInterfaceType.None)]
    public class ProductConfigurationManagerClass : IProductConfigurationManager, ProductConfigurationManager
    {
        public IProductConfiguration LoadProductFromWorkspace(IWorkspace ipWorkspace)
        {
            IS57ProductTableManager ipProductTable = new S57ProductTableManagerClass();
            ipProductTable.Initialize(ipWorkspace);
            pltsSolution eSolution = ipProductTable.IsProductTablePresent() ? (pltsSolution)ipProductTable.GetNauticalProductType() : pltsSolution.pltsUnknown;
            return new ProductConfigurationClass(ipWorkspace, eSolution);
        }

        public IProductConfiguration LoadProductFromPMPropertiesXml(pltsSolution eSolution)
        {
            return new ProductConfigurationClass(null, eSolution);
        }
    }
}
