// Stand-in for the vendor product catalog's area of interest of an instance: its extent and scales.
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class PCatAOIClass : IPCatAOI, IPCatEntry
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

        /// <summary>An AOI is a catalog entry of its instance (its name; it has no PCat ID or parent of its own).</summary>
        public string Name { get { return "AOI"; } }
        public IPCatID PCatID { get { return null; } }
        public IPCatEntry ParentEntry { get { return null; } }
    }
}
