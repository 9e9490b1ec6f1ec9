// Stand-in for the vendor product catalog's area of interest of an instance: its extent and scales.
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class PCatAOIClass : IPCatAOI
    {
        public PCatAOIClass(IGeometry ipShape, double dMapScale, double dReferenceScale)
        {
            Shape = ipShape;
            MapScale = dMapScale;
            ReferenceScale = dReferenceScale;
        }

        public IGeometry Shape { get; private set; }
        public double MapScale { get; private set; }
        public double ReferenceScale { get; private set; }

        /// <summary>The AOI's type (e.g. a chart type); none unless set.</summary>
        public IPCatEntryType AOIType { get; set; }

        /// <summary>The AOI's data is used (always).</summary>
        public bool UseData { get { return true; } }
    }
}
