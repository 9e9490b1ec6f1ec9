using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// One collection and its members (features or collections, named by class and UID).
    /// </summary>
    [Guid("2A19B802-22C2-43C2-843D-E62113CAEBE7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICollection
    {
        string UID { get; }
        string CollectionName { get; }
        pltsCollectionType Type { get; }
        int Count { get; }
        ISet GetFeatures();
        bool FeatureExists(string sFeatureClassName, string sUID);
        void AddFeature(string sFeatureClassName, string sUID);
        void RemoveFeature(string sFeatureClassName, string sUID);
    }
}
