// Stand-in for the host's dataset objects (catalog): a dataset of a geodatabase; a feature dataset's
// children are its classes.
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    public class GxDatasetItem : GxItem, IGxDataset, IGxObjectContainer, IGxObjectEdit
    {
        private readonly IDataset m_dataset;

        public GxDatasetItem(IGxObject parent, IDataset dataset) : base(parent.FullName + "\\" + dataset.Name, parent)
        {
            m_dataset = dataset;
        }

        public override string Name { get { return m_dataset.Name; } }
        public override string BaseName { get { return m_dataset.Name; } }
        public override string Category { get { return m_dataset.Category; } }
        public override IName InternalObjectName { get { return m_dataset.FullName; } }
        public override bool IsValid { get { return true; } }
        public IDataset Dataset { get { return m_dataset; } }
        public esriDatasetType Type { get { return m_dataset.Type; } }

        public bool HasChildren { get { return m_dataset.Type == esriDatasetType.esriDTFeatureDataset; } }

        public IEnumGxObject Children
        {
            get
            {
                List<IGxObject> items = new List<IGxObject>();
                if (m_dataset.Type == esriDatasetType.esriDTFeatureDataset)
                {
                    IEnumDataset e = m_dataset.Subsets;
                    for (IDataset d = e.Next(); d != null; d = e.Next()) items.Add(new GxDatasetItem(this, d));
                }
                return new GxEnum(items);
            }
        }

        public bool CanDelete() { return m_dataset.CanDelete(); }
        public void Delete() { m_dataset.Delete(); }
    }
}
