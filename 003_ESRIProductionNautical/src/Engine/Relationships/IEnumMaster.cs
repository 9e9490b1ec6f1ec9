using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of masters, read with Reset and Next.
    /// </summary>
    [Guid("22A705E4-A2B8-48EC-B2C8-80F3D9037C69")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumMaster
    {
        void Reset();
        IMaster Next();
    }
}
