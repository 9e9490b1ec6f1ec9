using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Engine
{
    /// <summary>
    /// The ordered scale bands of the nautical products (compilation scales).
    /// </summary>
    [Guid("a3c1e6f4-92d7-4b5a-8e1f-07c6d2b94a15")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IBandCollection
    {
        int Count { get; }
        double Item(int index);
        double get_Item(int index);
        double GetNextBand(double dScale, bool bInclusive);
    }
}
