using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Loads an object's contents from the tables of a workspace and saves them back.
    /// </summary>
    [ComVisible(true)]
    [Guid("7805EEE5-04F6-4A20-A6E9-0BADE1AD7176")]
    public interface IDatabaseIO
    {
        bool Load(IWorkspace workspace);
        void Save(IWorkspace workspace);
    }
}
