// Stand-in for the host's FeatureLayer coclass (carto): a feature class shown on a map, with its renderer,
// labelling properties, definition expression and feature selection (a selection set of the class,
// combined by the selection method); nothing is drawn. It persists its name, visibility, definition expression and
// its dataset's name (through the object stream), and opens the dataset again on loading.
using System;
using System.IO;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("1E0B5591-71A6-4705-ADFA-0A3A5FA8E9BA")]
    public class FeatureLayerClass : LayerBase, IGeoFeatureLayer, IFeatureSelection, IFeatureLayerDefinition, ITableDefinition, IDataLayer2, ITableSelection, IDataset, ITable, IGeoDataset,
        IPersistStream
    {
        private IFeatureClass m_featureClass;
        private ISelectionSet m_selection;

        public event Action<FeatureLayerClass> SelectionChangedEvent;

        public IFeatureClass FeatureClass
        {
            get { return m_featureClass; }
            set
            {
                m_featureClass = value;
                m_selection = null;
                if (value != null && string.IsNullOrEmpty(Name)) Name = ((IDataset)value).Name;
            }
        }

        public IFeatureClass DisplayFeatureClass { get { return m_featureClass; } set { FeatureClass = value; } }
        public string DataSourceType { get; set; }
        public string DisplayField { get; set; }
        public bool Selectable { get; set; } = true;
        public bool ScaleSymbols { get; set; } = true;
        public IFeatureRenderer Renderer { get; set; } = new SimpleRendererClass();
        public IAnnotateLayerPropertiesCollection AnnotationProperties { get; set; } = new AnnotateLayerPropertiesCollectionClass();
        public bool DisplayAnnotation { get; set; }
        public IFeatureIDSet ExclusionSet { get; set; }
        public string DefinitionExpression { get; set; } = "";

        public override ISpatialReference SpatialReference
        {
            get { IGeoDataset gd = m_featureClass as IGeoDataset; return gd != null ? gd.SpatialReference : base.SpatialReference; }
            set { base.SpatialReference = value; }
        }

        public override IEnvelope AreaOfInterest
        {
            get { IGeoDataset gd = m_featureClass as IGeoDataset; return gd != null ? gd.Extent : base.AreaOfInterest; }
            set { base.AreaOfInterest = value; }
        }

        public override bool Valid { get { return m_featureClass != null; } }

        // IDataset: a feature layer stands for its feature class's dataset.
        private IDataset Dataset { get { return (IDataset)m_featureClass; } }
        string IDataset.BrowseName { get { return Dataset.BrowseName; } }
        string IDataset.Category { get { return Dataset.Category; } }
        IName IDataset.FullName { get { return Dataset.FullName; } }
        esriDatasetType IDataset.Type { get { return Dataset.Type; } }
        IWorkspace IDataset.Workspace { get { return Dataset.Workspace; } }
        IEnumDataset IDataset.Subsets { get { return Dataset.Subsets; } }
        IPropertySet IDataset.PropertySet { get { return Dataset.PropertySet; } }
        bool IDataset.CanCopy() { return false; }
        bool IDataset.CanDelete() { return false; }
        bool IDataset.CanRename() { return false; }
        IDataset IDataset.Copy(string copyName, IWorkspace copyWorkspace) { throw new NotSupportedException(); }
        void IDataset.Delete() { throw new NotSupportedException(); }
        void IDataset.Rename(string Name) { throw new NotSupportedException(); }

        public bool InWorkspace(IWorkspace Workspace)
        {
            return m_featureClass != null && ReferenceEquals(((IDataset)m_featureClass).Workspace, Workspace);
        }

        /// <summary>The filter narrowed by the layer's definition expression.</summary>
        private IQueryFilter Defined(IQueryFilter filter)
        {
            if (string.IsNullOrEmpty(DefinitionExpression)) return filter;
            IQueryFilter f = filter == null ? new QueryFilterClass() : (IQueryFilter)((IClone)filter).Clone();
            f.WhereClause = string.IsNullOrEmpty(f.WhereClause) ? DefinitionExpression : "(" + DefinitionExpression + ") AND (" + f.WhereClause + ")";
            return f;
        }

        /// <summary>The features the layer displays (its definition query applies), as Search gives them.</summary>
        public IFeatureCursor SearchDisplayFeatures(IQueryFilter queryFilter, bool recycling)
        {
            return Search(queryFilter, recycling);
        }

        public IFeatureCursor Search(IQueryFilter QueryFilter, bool Recycling)
        {
            return m_featureClass.Search(Defined(QueryFilter), Recycling);
        }

        // IFeatureSelection / ITableSelection
        public ISelectionSet SelectionSet
        {
            get
            {
                if (m_selection == null && m_featureClass != null)
                    m_selection = m_featureClass.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionEmpty, null);
                return m_selection;
            }
            set { m_selection = value; }
        }

        public double BufferDistance { get; set; }
        public IColor SelectionColor { get; set; } = new RgbColorClass { Red = 0, Green = 255, Blue = 255 };
        public bool SetSelectionSymbol { get; set; }
        public ISymbol SelectionSymbol { get; set; }

        public void Add(IFeature Feature) { SelectionSet.Add(Feature.OID); }
        public void Clear() { m_selection = null; }

        public void SelectFeatures(IQueryFilter Filter, esriSelectionResultEnum Method, bool justOne)
        {
            ISelectionSet found = m_featureClass.Select(Defined(Filter), esriSelectionType.esriSelectionTypeIDSet,
                justOne ? esriSelectionOption.esriSelectionOptionOnlyOne : esriSelectionOption.esriSelectionOptionNormal, null);
            if (Method == esriSelectionResultEnum.esriSelectionResultNew || m_selection == null && Method != esriSelectionResultEnum.esriSelectionResultAnd)
            {
                m_selection = found;
                return;
            }
            esriSetOperation op;
            switch (Method)
            {
                case esriSelectionResultEnum.esriSelectionResultSubtract: op = esriSetOperation.esriSetDifference; break;
                case esriSelectionResultEnum.esriSelectionResultAnd: op = esriSetOperation.esriSetIntersection; break;
                case esriSelectionResultEnum.esriSelectionResultXOR: op = esriSetOperation.esriSetSymDifference; break;
                default: op = esriSetOperation.esriSetUnion; break;
            }
            ISelectionSet result;
            SelectionSet.Combine(found, op, out result);
            m_selection = result;
        }

        public void SelectRows(IQueryFilter Filter, esriSelectionResultEnum Method, bool justOne) { SelectFeatures(Filter, Method, justOne); }

        // IGeoDataset: the spatial reference and extent of the feature class.
        ISpatialReference IGeoDataset.SpatialReference { get { return ((IGeoDataset)m_featureClass).SpatialReference; } }
        IEnvelope IGeoDataset.Extent { get { return ((IGeoDataset)m_featureClass).Extent; } }

        // ITable: a feature layer stands for its feature class's table too.
        private ITable Table { get { return (ITable)m_featureClass; } }
        IFields IClass.Fields { get { return Table.Fields; } }
        bool IClass.HasOID { get { return Table.HasOID; } }
        string IClass.OIDFieldName { get { return Table.OIDFieldName; } }
        UID IClass.CLSID { get { return Table.CLSID; } }
        UID IClass.EXTCLSID { get { return Table.EXTCLSID; } }
        object IClass.Extension { get { return Table.Extension; } }
        IPropertySet IClass.ExtensionProperties { get { return Table.ExtensionProperties; } }
        int IClass.FindField(string Name) { return Table.FindField(Name); }
        void IClass.AddField(IField Field) { Table.AddField(Field); }
        void IClass.DeleteField(IField Field) { Table.DeleteField(Field); }
        IRow ITable.CreateRow() { return Table.CreateRow(); }
        IRow ITable.GetRow(int OID) { return Table.GetRow(OID); }
        ICursor ITable.GetRows(object oids, bool Recycling) { return Table.GetRows(oids, Recycling); }
        IRowBuffer ITable.CreateRowBuffer() { return Table.CreateRowBuffer(); }
        void ITable.UpdateSearchedRows(IQueryFilter QueryFilter, IRowBuffer buffer) { Table.UpdateSearchedRows(QueryFilter, buffer); }
        void ITable.DeleteSearchedRows(IQueryFilter QueryFilter) { Table.DeleteSearchedRows(QueryFilter); }
        int ITable.RowCount(IQueryFilter QueryFilter) { return Table.RowCount(QueryFilter); }
        ICursor ITable.Search(IQueryFilter QueryFilter, bool Recycling) { return Table.Search(QueryFilter, Recycling); }
        ICursor ITable.Update(IQueryFilter QueryFilter, bool Recycling) { return Table.Update(QueryFilter, Recycling); }
        ICursor ITable.Insert(bool useBuffering) { return Table.Insert(useBuffering); }
        ISelectionSet ITable.Select(IQueryFilter QueryFilter, esriSelectionType selType, esriSelectionOption selOption, IWorkspace selectionContainer) { return Table.Select(QueryFilter, selType, selOption, selectionContainer); }

        public void SelectionChanged()
        {
            if (SelectionChangedEvent != null) SelectionChangedEvent(this);
        }

        // IPersistStream
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void IsDirty() { }
        /// <summary>
        /// Always reports zero bytes here, whereas a COM IPersistStream reports an upper bound on
        /// what Save will write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }

        /// <summary>
        /// Renderer, labelling, scale range and selection are not written, unlike the host's layer,
        /// so a layer loaded back has them at their defaults.
        /// </summary>
        public void Save(IStream pstm, int fClearDirty)
        {
            // The stream must be a MemoryBlobStreamClass or this cast throws InvalidCastException;
            // the host's layer writes to any IStream.
            BinaryWriter w = new BinaryWriter(((MemoryBlobStreamClass)pstm).Stream);
            w.Write(Name ?? "");
            w.Write(Visible);
            w.Write(DefinitionExpression ?? "");
            w.Write(m_featureClass != null);
            w.Flush();
            if (m_featureClass != null)
                new ObjectStreamClass { Stream = pstm }.SaveObject(((IDataset)m_featureClass).FullName);
        }

        public void Load(IStream pstm)
        {
            // As in Save, only a MemoryBlobStreamClass stream is accepted here, unlike the host,
            // which reads any IStream.
            BinaryReader r = new BinaryReader(((MemoryBlobStreamClass)pstm).Stream);
            Name = r.ReadString();
            Visible = r.ReadBoolean();
            DefinitionExpression = r.ReadString();
            if (!r.ReadBoolean())
                return;
            Guid iid = typeof(IName).GUID;
            FeatureClass = (IFeatureClass)((IName)new ObjectStreamClass { Stream = pstm }.LoadObject(ref iid, null)).Open();
        }
    }
}
