/*
 * Pairs a point feature with the radius of the circle that cuts a line around it; LineCutProcessor
 * collects these per line end and cuts only at the entry with the largest CutRadius.
 */
using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using STM = System.Threading.Monitor;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    #region Class: CutLinePoint

    public class CutLinePoint
    {
        #region Properties

        public IFeature PointFeature { get; private set; }
        /// <summary>
        /// Half the width of the point symbol's boundary, measured in the map's spatial reference.
        /// </summary>
        public double CutRadius { get; private set; }

        #endregion

        #region Public Methods

        public CutLinePoint(IFeature ipPointFeature, double dCutRadius)
        {
            this.PointFeature = ipPointFeature;
            this.CutRadius = dCutRadius;
        }

        #endregion
    }

    #endregion
}
