using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of metadata read one after the other.
    /// </summary>
    [Guid("1F294E4F-BE34-4940-9A66-4BDA3571AACB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalMetadataCollection
    {
        int Count { get; }
        INauticalMetadata Next();
        void Reset();
    }
}
