using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Opens the datasets of a product's production database by name.
    /// </summary>
    [Guid("84C46FF2-5E19-4ABB-9E42-CE9544EAFE45")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductWorkspace
    {
        IFeatureClass OpenFeatureClass(string sName);
        IFeatureDataset OpenFeatureDataset(string sName);
        ITable OpenTable(string sName);
    }
}
