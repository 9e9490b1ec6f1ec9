using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Lets the user pick one layer out of a set.
    /// </summary>
    [Guid("D1AAAB08-6605-4F63-8B5D-2F8A54468685")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISelectLayerDialog
    {
        void InitializeList(ISet ipLayerSet);
        ILayer SelectedLayer { get; }
    }
}
