using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Chooses the cartographic features of one chart (product instance) to annotate.
    /// </summary>
    [ComVisible(true)]
    [Guid("A6CBBA0A-A43A-4B03-B5C2-B68545B6917B")]
    public interface IGetCartoFeaturesToAnnotate
    {
        IPCatInstance Instance { get; set; }
        string InstancePath { get; set; }
    }
}
