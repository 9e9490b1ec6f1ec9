using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The metadata of a nautical product version or of one of its instances: elements by name.
    /// It is the host's metadata of the product (IMetadata).
    /// </summary>
    [Guid("4ED4B7BE-9B4E-4D5B-9227-6E436BB8C025")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalMetadata : ESRI.ArcGIS.Geodatabase.IMetadata
    {
        pltsSolution SolutionType { get; set; }
        string[] ElementNames { get; }
        IMetadataItem GetItem(string sElementName);
        void SetItem(string sElementName, IMetadataItem ipItem);
        void BackupMetadataState();
        void RestoreMetadataState();
    }
}
