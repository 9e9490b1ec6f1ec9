using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The aeronautical component of a product library environment.
    /// </summary>
    [ComVisible(true)]
    [Guid("93710FB2-467D-42BC-BBDD-DCBB2B2A20F1")]
    public interface IAeronauticalPLEnvironment
    {
    }
}
