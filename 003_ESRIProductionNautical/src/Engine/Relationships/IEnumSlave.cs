using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of slaves, read with Reset and Next.
    /// </summary>
    [Guid("B484BBD6-B738-417A-9A54-1AD3F44A1CBA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSlave
    {
        void Reset();
        ISlave Next();
    }
}
