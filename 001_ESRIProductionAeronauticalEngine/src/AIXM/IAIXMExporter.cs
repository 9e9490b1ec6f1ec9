using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Exports a geodatabase to an AIXM/AMXM message.
    /// </summary>
    [ComVisible(true)]
    [Guid("A41D6E2C-93B8-4F0A-8E15-6C2B7D9F3A48")]
    public interface IAIXMExporter
    {
        string Execute(string workspace, string messagePath, IPropertySet ipSettings, string logPath);
    }
}
