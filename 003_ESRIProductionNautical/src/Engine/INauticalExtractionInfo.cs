using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// One extraction query of a product instance: the class-version dataset it reads and the
    /// where clause it extracts with.
    /// </summary>
    [Guid("6E0C2B8A-47D1-4F3B-9A52-1C8E7D4B0F36")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalExtractionInfo
    {
        IPCatClassVersionDatasetRelationship CVDR { get; set; }
        IPLTSSQLStatement SQLStatement { get; set; }
        string InstanceID { get; set; }
    }
}
