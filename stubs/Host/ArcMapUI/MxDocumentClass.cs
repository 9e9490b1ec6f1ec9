// Stand-in for the host's map document (ArcMapUI): its maps (one focus map to begin with), its page layout
// with a map frame for the focus map, the active view (the data view of the focus map, or the layout),
// the table of contents' selected item, the document events and the dirty flag.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.ArcMapUI
{
    [System.Runtime.InteropServices.Guid("7589860A-115D-4A9A-B65F-69087B57D6B1")]
    public class MxDocumentClass : IMxDocument, IDocument, IDocumentEvents_Event, IDocumentDatasets, IDocumentDirty, IMapDocument
    {
        private readonly IApplication m_app;
        private readonly MapsClass m_maps = new MapsClass();
        private IPageLayout m_pageLayout = new PageLayoutClass();
        private IActiveView m_activeView;
        private readonly ContentsViewClass m_contents = new ContentsViewClass();

        public event IDocumentEvents_NewDocumentEventHandler NewDocument;
        public event IDocumentEvents_OpenDocumentEventHandler OpenDocument;
        public event IDocumentEvents_CloseDocumentEventHandler CloseDocument;

        public MxDocumentClass(IApplication app, string title)
        {
            m_app = app;
            Title = title;
            IMap map = m_maps.Create();
            m_maps.Add(map);
            MapFrameClass frame = new MapFrameClass { Map = map };
            IEnvelope env = new EnvelopeClass();
            env.PutCoords(0.5, 0.5, 8, 10.5);
            frame.Geometry = env;
            ((IGraphicsContainer)m_pageLayout).AddElement(frame, 0);
            m_activeView = (IActiveView)map;
        }

        public string Title { get; private set; }

        /// <summary>The document's file: its title (the .mxd name it was opened under).</summary>
        public string DocumentFilename { get { return Title; } }
        object IMapDocument.PageLayout { get { return m_pageLayout; } }
        public IApplication Parent { get { return m_app; } }
        public ICommandBars CommandBars { get { return m_app is ApplicationClass ? ((ApplicationClass)m_app).CommandBars : null; } }
        /// <summary>
        /// Null in this stub; ArcMap's document returns its accelerator table.
        /// </summary>
        public object Accelerators { get { return null; } }

        public IMap FocusMap
        {
            get { return m_activeView is IMap ? (IMap)m_activeView : ((IActiveView)m_pageLayout).FocusMap; }
        }

        public IActiveView ActiveView
        {
            get { return m_activeView; }
            set { m_activeView = value; }
        }

        /// <summary>The map activated in the layout, or the data view.</summary>
        public IActiveView ActivatedView { get { return m_activeView is IPageLayout ? (IActiveView)FocusMap : m_activeView; } }

        public IPageLayout PageLayout
        {
            get { return m_pageLayout; }
            set { m_pageLayout = value; }
        }

        public IMaps Maps { get { return m_maps; } }
        public int SearchTolerancePixels { get; set; } = 3;
        public double SearchTolerance { get { return FocusMap == null ? 0 : ((IActiveView)FocusMap).ScreenDisplay.DisplayTransformation.FromPoints(SearchTolerancePixels * 72.0 / 96.0); } }
        public IContentsView CurrentContentsView { get { return m_contents; } }
        /// <summary>
        /// Every index gives the same single view here, whereas ArcMap's table of contents has
        /// several views, one per tab, picked by index.
        /// </summary>
        public IContentsView get_ContentsView(int Index) { return m_contents; }
        public int ContentsViewCount { get { return 1; } }
        public object SelectedItem { get { return m_contents.SelectedItem; } }
        public ILayer SelectedLayer { get { return m_contents.SelectedItem as ILayer; } }
        /// <summary>
        /// Does nothing in this stub; in ArcMap it refreshes the table of contents.
        /// </summary>
        public void UpdateContents() { }
        public void AddLayer(ILayer layer) { FocusMap.AddLayer(layer); }
        public ESRI.ArcGIS.Display.IStyleGallery StyleGallery { get; } = new StyleGalleryClass();

        /// <summary>The datasets of the focus map's layers and tables.</summary>
        public IEnumDataset Datasets
        {
            get
            {
                List<IDataset> list = new List<IDataset>();
                IEnumLayer layers = FocusMap.get_Layers(null, true);
                layers.Reset();
                for (ILayer l = layers.Next(); l != null; l = layers.Next())
                {
                    IFeatureLayer fl = l as IFeatureLayer;
                    if (fl != null && fl.FeatureClass != null) list.Add((IDataset)fl.FeatureClass);
                }
                IStandaloneTableCollection tables = (IStandaloneTableCollection)FocusMap;
                for (int i = 0; i < tables.StandaloneTableCount; i++) list.Add((IDataset)tables.get_StandaloneTable(i).Table);
                return new EnumDatasetClass(list);
            }
        }

        public bool Dirty { get; private set; }
        public void SetDirty() { Dirty = true; }

        public void RaiseNewDocument() { if (NewDocument != null) NewDocument(); }
        public void RaiseOpenDocument() { if (OpenDocument != null) OpenDocument(); }
        public void RaiseCloseDocument() { if (CloseDocument != null) CloseDocument(); }
    }
}
