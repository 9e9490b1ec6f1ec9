using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A dialog that lets the user pick feature classes of a workspace.
    /// </summary>
    [ComVisible(true)]
    [Guid("A7504825-9DCE-4808-BE4F-DDB5BD07F454")]
    public interface IFeatureClassSelector
    {
        IEnumFeatureClass EnumFeatureClass { get; }
        IWorkspace Workspace { set; }
        bool OnlyFeatureLinkedAnno { set; }
        esriFeatureType FeatureType { set; }
    }
}
