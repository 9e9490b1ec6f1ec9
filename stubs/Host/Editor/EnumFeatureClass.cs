// Stand-in for the host's feature enumerator as the editor hands it out (editor): an enumeration over features.
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Editor
{
    [System.Runtime.InteropServices.Guid("DD84854E-D57B-4F6D-9C18-B704243C74C1")]
    public class EnumFeatureClass : IEnumFeature
    {
        private readonly List<IFeature> m_features;
        private int m_next;

        public EnumFeatureClass(IEnumerable<IFeature> features) { m_features = new List<IFeature>(features); }

        public IFeature Next() { return m_next < m_features.Count ? m_features[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
