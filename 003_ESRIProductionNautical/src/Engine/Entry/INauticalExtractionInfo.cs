using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// An extraction query of an instance: the class version dataset it reads and its where clause.
    /// </summary>
    [Guid("FE78EAD3-219A-4606-BFD7-C53030E6A4F7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalExtractionInfo
    {
        IPCatClassVersionDatasetRelationship CVDR { get; set; }
        IPLTSSQLStatement SQLStatement { get; set; }
        string InstanceID { get; set; }
    }
}
