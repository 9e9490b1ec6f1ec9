using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The master/slave and collection relationships of a production database: those of given
    /// features, or of the features in an extent.
    /// </summary>
    [Guid("64D5A7FD-E383-4ADF-8EF4-55DE822664D3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRelationshipManager
    {
        void InitializeManager(IWorkspace ipWorkspace, IProductConfiguration ipProductConfiguration);
        IRelationshipSet GetRelationships(IEnumFeature ipEnumFeature, int lRelationshipType);
        IRelationshipSet GetRelationshipsFromExtentWithDefQuery(IPropertySetArray ipFeatureClassQueries, IEnvelope ipExtent, int lRelationshipType);
    }
}
