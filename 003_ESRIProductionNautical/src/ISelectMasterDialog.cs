using System.Runtime.InteropServices;
using System.Collections;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Lets the user pick one master out of several candidates.
    /// </summary>
    [Guid("7A7D6C30-B11E-4D41-A578-6EBD38F31B4F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISelectMasterDialog
    {
        void InitializeList(IEnumerator pMasterKeys, int intCount);
        string SelectedMaster { get; }
    }
}
