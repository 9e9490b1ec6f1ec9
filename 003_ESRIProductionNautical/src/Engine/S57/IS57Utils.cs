/*
 * Declares a COM helper that reads an S-57 file by path and returns, through out parameters, a
 * scale and bags of coverage and no-coverage geometries.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// S-57 cell helpers of the nautical engine.
    /// </summary>
    [Guid("F20F6F65-D4F7-48A0-84BD-521A8200F4B1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57Utils
    {
        void LoadMCOVRFromS57File(string sS57FilePath, IStepProgressor ipStepProgressor, out int iScale, out IGeometryBag ipCoverageGeometries, out IGeometryBag ipNoCoverageGeometries);
    }
}
