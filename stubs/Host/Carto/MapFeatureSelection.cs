// Stand-in for the map's feature selection as the host hands it out (carto): IMap.FeatureSelection gives the
// selected features of the map's feature layers, in layer order, as an enumeration (IEnumFeature).
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    public class MapFeatureSelection : ISelection, IEnumFeature, IEnumFeatureSetup
    {
        private readonly MapClass m_map;
        private List<IFeature> m_features;
        private int m_next;

        public MapFeatureSelection(MapClass map) { m_map = map; }

        public bool CanClear { get { return true; } }

        /// <summary>IEnumFeatureSetup: the features handed out are the stored rows, all fields, never recycled.</summary>
        public bool AllFields { get; set; }
        public bool Recycling { get; set; }
        public void Clear() { m_map.ClearSelection(); }

        /// <summary>The features are read when the enumeration starts (Reset, or the first Next).</summary>
        public IFeature Next()
        {
            if (m_features == null) Reset();
            return m_next < m_features.Count ? m_features[m_next++] : null;
        }

        public void Reset()
        {
            m_features = new List<IFeature>();
            m_next = 0;
            foreach (IFeatureSelection s in m_map.AllLayers().OfType<IFeatureSelection>())
            {
                if (s.SelectionSet == null || s.SelectionSet.Count == 0) continue;
                ICursor cursor;
                s.SelectionSet.Search(null, false, out cursor);
                for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                    if (row is IFeature) m_features.Add((IFeature)row);
            }
        }
    }
}
