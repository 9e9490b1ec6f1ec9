// Stand-in for the host's Map coclass (carto): the layers and stand-alone tables of a map, its spatial
// reference, scale and units, its graphics, and its feature selection (the selection sets of its feature
// layers). The map scale follows from the visible extent through the display transformation.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("7FA01AC3-BBD9-4AF6-8F7E-E04C9460424C")]
    public class MapClass : ViewBase, IMap, IMapEvents_Event, ITableCollection, IStandaloneTableCollection, ISelectionEvents
    {
        private readonly List<ILayer> m_layers = new List<ILayer>();
        private readonly List<IStandaloneTable> m_tables = new List<IStandaloneTable>();
        private ISpatialReference m_spatialReference;

        public event IMapEvents_VersionChangedEventHandler VersionChanged;

        public MapClass()
        {
            Name = "Layers";
            MapUnits = esriUnits.esriMeters;
            DistanceUnits = esriUnits.esriMeters;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>Drawing is held back between DelayDrawing(true) and DelayDrawing(false); nothing is drawn here.</summary>
        public void DelayDrawing(bool delay) { }
        public double ReferenceScale { get; set; }
        public esriUnits DistanceUnits { get; set; }
        private ISelection m_featureSelection;
        /// <summary>The selected features of the feature layers (an IEnumFeature), unless another selection was set.</summary>
        public ISelection FeatureSelection
        {
            get { return m_featureSelection ?? new MapFeatureSelection(this); }
            set { m_featureSelection = value; }
        }
        public IAnnotationEngine AnnotationEngine { get; } = new AnnotationEngineClass();

        public esriUnits MapUnits
        {
            get { return m_screen.DisplayTransformation.Units; }
            set { m_screen.DisplayTransformation.Units = value; }
        }

        public override IMap FocusMap { get { return this; } set { } }

        public ISpatialReference SpatialReference
        {
            get { return m_spatialReference; }
            set
            {
                m_spatialReference = value;
                m_screen.DisplayTransformation.SpatialReference = value;
                IProjectedCoordinateSystem pcs = value as IProjectedCoordinateSystem;
                // Any projected coordinate system sets the units to metres here, whatever its
                // linear unit; the host's map takes its units from the coordinate system, so a
                // system in feet would give feet there.
                if (value is IGeographicCoordinateSystem) MapUnits = esriUnits.esriDecimalDegrees;
                else if (pcs != null) MapUnits = esriUnits.esriMeters;
            }
        }

        public double MapScale
        {
            get { return m_screen.DisplayTransformation.ScaleRatio; }
            set { m_screen.DisplayTransformation.ScaleRatio = value; }
        }

        /// <summary>
        /// This does nothing in this stub, so events still fire at once; the host's map holds its
        /// events back while they are delayed.
        /// </summary>
        public void DelayEvents(bool delay) { }

        // Layers
        public int LayerCount { get { return m_layers.Count; } }
        public ILayer get_Layer(int Index) { return m_layers[Index]; }

        /// <summary>The layers implementing the interface the UID names (all layers for a null UID), group layers
        /// entered when recursive.</summary>
        public IEnumLayer get_Layers(UID uid, bool recursive)
        {
            Type filter = null;
            if (uid != null && uid.Value != null)
            {
                string clsid = ComponentRegistry.ClsidOf(Convert.ToString(uid.Value));
                Guid g = clsid == null ? Guid.Empty : new Guid(clsid);
                filter = typeof(ILayer).Assembly.GetTypes().FirstOrDefault(t => t.IsInterface && t.GUID == g);
            }
            List<ILayer> found = new List<ILayer>();
            Collect(m_layers, filter, recursive, found);
            return new EnumLayerClass(found);
        }

        private static void Collect(IEnumerable<ILayer> layers, Type filter, bool recursive, List<ILayer> found)
        {
            foreach (ILayer l in layers)
            {
                if (filter == null || filter.IsInstanceOfType(l)) found.Add(l);
                ICompositeLayer c = l as ICompositeLayer;
                if (recursive && c != null)
                {
                    List<ILayer> inner = new List<ILayer>();
                    for (int i = 0; i < c.Count; i++) inner.Add(c.get_Layer(i));
                    Collect(inner, filter, true, found);
                }
            }
        }

        public IEnumerable<ILayer> AllLayers()
        {
            List<ILayer> all = new List<ILayer>();
            Collect(m_layers, null, true, all);
            return all;
        }

        public void AddLayer(ILayer Layer)
        {
            if (Layer == null) return;
            m_layers.Insert(0, Layer);
            if (m_spatialReference == null && Layer.SpatialReference != null) SpatialReference = Layer.SpatialReference;
            IEnvelope aoi = Layer.AreaOfInterest;
            if (m_layers.Count == 1 && aoi != null && !aoi.IsEmpty) Extent = aoi;
            RaiseItemAdded(Layer);
        }

        /// <summary>
        /// autoArrange is ignored: each layer goes to the top in turn through AddLayer, so the last
        /// one enumerated ends up first; the host uses the flag to arrange the added layers by
        /// type.
        /// </summary>
        public void AddLayers(IEnumLayer Layers, bool autoArrange)
        {
            Layers.Reset();
            for (ILayer l = Layers.Next(); l != null; l = Layers.Next()) AddLayer(l);
        }

        public void DeleteLayer(ILayer Layer) { if (m_layers.Remove(Layer)) RaiseItemDeleted(Layer); }
        public void ClearLayers() { foreach (ILayer l in m_layers.ToList()) DeleteLayer(l); }
        public void MoveLayer(ILayer Layer, int toIndex) { if (m_layers.Remove(Layer)) m_layers.Insert(Math.Min(toIndex, m_layers.Count), Layer); }

        // Selection: the map's selection is that of its feature layers.
        public int SelectionCount
        {
            get { return AllLayers().OfType<IFeatureSelection>().Sum(s => s.SelectionSet == null ? 0 : s.SelectionSet.Count); }
        }

        public void ClearSelection()
        {
            foreach (IFeatureSelection s in AllLayers().OfType<IFeatureSelection>()) s.Clear();
            RaiseSelectionChanged();
        }

        public void SelectFeature(ILayer Layer, IFeature Feature)
        {
            IFeatureSelection s = Layer as IFeatureSelection;
            if (s == null || Feature == null) return;
            s.Add(Feature);
        }

        public void SelectByShape(IGeometry Shape, ISelectionEnvironment env, bool justOne)
        {
            ISpatialFilter filter = new SpatialFilterClass();
            filter.Geometry = Shape;
            // Every layer is searched with intersects here; the host also uses the environment's
            // area, line and point selection methods and its search tolerance.
            filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            esriSelectionResultEnum method = env == null ? esriSelectionResultEnum.esriSelectionResultNew : env.CombinationMethod;
            foreach (IFeatureLayer l in AllLayers().OfType<IFeatureLayer>())
                if (l.Selectable && l is IFeatureSelection) ((IFeatureSelection)l).SelectFeatures(filter, method, justOne);
            RaiseSelectionChanged();
        }

        void ISelectionEvents.SelectionChanged() { RaiseSelectionChanged(); }

        public void RaiseVersionChanged(IVersion oldVersion, IVersion newVersion)
        {
            if (VersionChanged != null) VersionChanged(oldVersion, newVersion);
        }

        // Stand-alone tables
        public int TableCount { get { return m_tables.Count; } }
        public ITable get_Table(int Index) { return m_tables[Index].Table; }
        public int StandaloneTableCount { get { return m_tables.Count; } }
        public IStandaloneTable get_StandaloneTable(int Index) { return m_tables[Index]; }
        public void AddStandaloneTable(IStandaloneTable table) { m_tables.Add(table); }
    }
}
