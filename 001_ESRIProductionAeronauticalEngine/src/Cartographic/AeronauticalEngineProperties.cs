/*
 * Plain data holders that pass settings between cartographic routines: a point or line feature
 * with its layer, a bypass radius and side flag, a point layer with a query string, and a buffer
 * distance with its minimum. None of them checks or computes anything, so each value is read back
 * exactly as it was assigned.
 */
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class PointProperties
    {
        public PointProperties()
        { }

        public IFeature PointFeature { get; set; }
        public IFeature LineFeature {get; set; }
        public IFeatureLayer PointFeatureLayer { get; set; }
        public double BypassRadius { get; set; }
        public bool RightSide { get; set; }
    }
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class LineBypassProperties
    {
        public LineBypassProperties()
        { }
        public IFeature LineFeature { get; set; }
        public IFeature PointFeature { get; set; }
        public double BypassRadius { get; set; }
        public MapProperties MapProperties { get; set; }
        public double Distance { get; set; }
        public bool RightSide { get; set; }
    }
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class PointLayerProperties
    {
        /// <summary>
        /// Both values are fixed here because the setters are private, so an instance pairs one
        /// layer with one query string for its whole life. Neither argument is checked for null.
        /// </summary>
        public PointLayerProperties(IFeatureLayer ipFeatureLayer, string sQueryString)
        {
            PointFeatureLayer = ipFeatureLayer;
            QueryString = sQueryString;
        }
        public IFeatureLayer PointFeatureLayer { get; private set; }
        public string QueryString { get; private set; }
    }

    [ClassInterface(ClassInterfaceType.None)]
    internal class BufferProperties
    {
        /// <summary>
        /// Chains to the two-argument constructor, so both distances start at 0.0.
        /// </summary>
        public BufferProperties() : this(0.0, 0.0) { }

        public BufferProperties(double dDistanceMin, double dDistance)
        {
            this.BufferDistanceMin = dDistanceMin;
            this.BufferDistance = dDistance;
        }

        public double BufferDistanceMin { get; set; }
        public double BufferDistance { get; set; }
    }
}
