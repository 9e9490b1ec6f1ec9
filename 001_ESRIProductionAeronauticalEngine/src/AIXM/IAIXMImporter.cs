using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Imports an AIXM/AMXM message into a geodatabase.
    /// </summary>
    [ComVisible(true)]
    [Guid("5B0C1E57-6F2A-4B8E-9D63-1A7C2E4F8B31")]
    public interface IAIXMImporter
    {
        bool Execute(string workspacePath, string aixmMessagePath, string logPath, IBSTRArray ipTableList);
    }
}
