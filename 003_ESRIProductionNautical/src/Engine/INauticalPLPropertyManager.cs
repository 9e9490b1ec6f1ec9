using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The nautical settings kept with a Product Library entry (its production database, owner, BSB use).
    /// </summary>
    [Guid("39EAFB5A-1B97-48AC-91CB-05447507B6D4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalPLPropertyManager
    {
        IPropertySet GetNauticalPLEntryProperties(IPCatEntry ipPCatEntry);
        void WriteNauticalPLPropertiesToEntry(IPCatEntry ipPCatEntry, IPropertySet ipPropertySet);
    }
}
