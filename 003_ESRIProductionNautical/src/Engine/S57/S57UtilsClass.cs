using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// S-57 cell helpers: the coverage (M_COVR) areas and compilation scale of a cell.
    /// </summary>
    [ComVisible(true), Guid("D94BD9DB-2896-47A1-95B3-74353A5448F7"), ClassInterface(ClassInterfaceType.None)]
    public class S57UtilsClass : IS57Utils, S57Utils
    {
        /// <summary>
        /// Reads the cell's compilation scale (DSPM CSCL) and its M_COVR areas: those with
        /// CATCOV 1 (coverage available) into the first bag, those with CATCOV 2 (no coverage)
        /// into the second, in WGS 84 as S-57 cells are.
        /// </summary>
        public void LoadMCOVRFromS57File(string sS57FilePath, IStepProgressor ipStepProgressor, out int iScale, out IGeometryBag ipCoverageGeometries, out IGeometryBag ipNoCoverageGeometries)
        {
            S57Cell oCell = S57Cell.Load(sS57FilePath);
            ISpatialReference ipWgs84 = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            iScale = oCell.CSCL;
            ipCoverageGeometries = new GeometryBagClass();
            ipNoCoverageGeometries = new GeometryBagClass();
            ((IGeometry)ipCoverageGeometries).SpatialReference = ipWgs84;
            ((IGeometry)ipNoCoverageGeometries).SpatialReference = ipWgs84;
            object missing = System.Type.Missing;
            foreach (S57Cell.Feature oFeature in oCell.Features)
            {
                if (oFeature.OBJL != S57Cell.OBJL_M_COVR || oFeature.PRIM != 3)
                {
                    continue;
                }
                string sCatcov;
                oFeature.Attributes.TryGetValue(S57Cell.ATTL_CATCOV, out sCatcov);
                IGeometryCollection ipBag = (IGeometryCollection)(sCatcov == "2" ? ipNoCoverageGeometries : ipCoverageGeometries);
                ipBag.AddGeometry(oCell.GetGeometry(oFeature, ipWgs84), ref missing, ref missing);
                if (ipStepProgressor != null)
                {
                    ipStepProgressor.Step();
                }
            }
        }
    }
}
