// Stand-in for the host's enumerators (geodatabase): IEnumDataset, IEnumDatasetName, IEnumDomain,
// IEnumRule, IEnumRelationshipClass, IEnumFeatureClass, IEnumIDs, IEnumConfigurationKeyword, IEnumTopologyEdge,
// IEnumTopologyParent over a list.
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbEnum : IEnumDataset, IEnumDatasetName, IEnumDomain, IEnumRule, IEnumRelationshipClass,
        IEnumFeatureClass, IEnumIDs, IEnumConfigurationKeyword, IEnumTopologyEdge, IEnumTopologyParent
    {
        private readonly List<object> m_items;
        private int m_next;

        public GdbEnum(IEnumerable<object> items)
        {
            m_items = items.ToList();
        }

        public int Count { get { return m_items.Count; } }

        private object NextItem()
        {
            return m_next < m_items.Count ? m_items[m_next++] : null;
        }

        public void Reset()
        {
            m_next = 0;
        }

        IDataset IEnumDataset.Next() { return (IDataset)NextItem(); }
        IDatasetName IEnumDatasetName.Next() { return (IDatasetName)NextItem(); }
        IDomain IEnumDomain.Next() { return (IDomain)NextItem(); }
        IRule IEnumRule.Next() { return (IRule)NextItem(); }
        IRelationshipClass IEnumRelationshipClass.Next() { return (IRelationshipClass)NextItem(); }
        IFeatureClass IEnumFeatureClass.Next() { return (IFeatureClass)NextItem(); }
        IConfigurationKeyword IEnumConfigurationKeyword.Next() { return (IConfigurationKeyword)NextItem(); }
        ITopologyEdge IEnumTopologyEdge.Next() { return (ITopologyEdge)NextItem(); }

        int IEnumIDs.Next()
        {
            object o = NextItem();
            return o == null ? -1 : (int)o;
        }

        /// <summary>Past the last it gives an empty parent (no feature class), as the host does.</summary>
        esriTopologyParent IEnumTopologyParent.Next()
        {
            object o = NextItem();
            return o == null ? new esriTopologyParent() : (esriTopologyParent)o;
        }
    }
}
