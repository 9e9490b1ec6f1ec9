/*
 * Builds a page-layout graphic that lists reporting points from a point feature class under a
 * title, inside a bounding box, as two columns of identifier, latitude and longitude text. The
 * constructor sets default symbols, a starting envelope and a unique element name, but only when a
 * page layout exists. BuildElement then does the work in order: it resolves the map (from a
 * persisted index when one was loaded), checks the required fields, and counts and sorts the
 * qualifying rows. It then resizes the envelope to fit the row count and hands the sorted cursor
 * to AddReportingPoints, which places the text. The envelope m_pGeometry, the two rotation fields
 * and the cached group are shared across these calls, and the Map and SourceClassName setters drop
 * the cache. Save and Load write and read the envelope, naming, rotation, map index, source class
 * and map ID in one fixed order behind a version number.
 */
namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
    using System;
    using System.Runtime.InteropServices;

    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geometry;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Editor;

    using ESRI.Production.Engine;
    using ESRI.Production.Aeronautical.Engine;
    using ESRI.Production.Aeronautical.Engine.Utilities;
    using ESRI.Production.Desktop;
    using ESRI.Production.Aeronautical.Desktop;
    using ESRI.Production.Aeronautical.Desktop.Utilities;


    /// <summary>
    /// COM-visible element registered under a fixed GUID and ProgId. Its BuildElement, Load and
    /// Save each call the AeroBaseElement versions first and then do their own work.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("70DDBA1C-2C3A-4AAF-B31B-992CE3747D8A"),
       ProgId("ReportingPoints_NET.ReportingPoints"), ComVisible(true)]
    public class ReportingPoints : AeroBaseElement, IReportingPoints
    {
        private IApplication m_pApp;
        private IPLTSUtils m_pPLTSUtils;
        private IVBCloneHelper m_pCloneHelper;
        private ITraceDebugger      m_pTraceDebugger;
        /// <summary>
        /// Envelope of the element in page units. BuildElement resizes it to fit the rows and
        /// AlterGeometryHeight reshapes it. It is the first object Save writes after the version.
        /// </summary>
        private IEnvelope m_pGeometry;
        private string m_name;
        private string m_type;
        private ISelectionTracker m_pSelectionTracker;
        /// <summary>
        /// Read and written by Load and Save; nothing else here reads or sets it.
        /// </summary>
        private object m_customProperty;
        private bool m_bLocked;
        private IDisplay m_pCachedDisplay;
        private ITextSymbol m_pTextSymbol;
        private ISimpleFillSymbol m_pFillSym;
        private ISimpleLineSymbol m_pSimpleLineSymbol;
        private string m_sSourceClassName;
        private IMap m_pMap;
        /// <summary>
        /// Map index read by Load, where -1 means no lookup is pending. BuildElement turns any
        /// other value into m_pMap once and then resets it to -1.
        /// </summary>
        private int m_lMapIndex;
        /// <summary>
        /// Total rotation of the text elements. Each build adds the pending m_dRotation to it, and
        /// Save persists it.
        /// </summary>
        private double m_dOverallRotation;
        /// <summary>
        /// Pending rotation increment. BuildElement applies it to the bounding box and resets it to
        /// 0 at the end of every successful build.
        /// </summary>
        private double m_dRotation;
        /// <summary>
        /// Group element holding the last built graphic. FreeElementCache sets it to null, and
        /// BuildElement replaces it with a new group.
        /// </summary>
        private IGroupElement m_pElementCollection;
        private IProductLibrary m_pProductLibrary;
        private IPCatEnvironment m_pPCatEnvironment;
        /// <summary>
        /// Mapsheet name seen on the last build; when it changes, BuildElement drops the cached
        /// group.
        /// </summary>
        private string m_sMapName;
        /// <summary>
        /// Row height and box width are in meters. They are converted with MetersToPage before any
        /// layout math: 0.004 m per row and 0.097 m across.
        /// </summary>
        private double m_dRowHeight;
        private double m_dWidth;
        private IEditor m_pEditor;
        /// <summary>
        /// Map ID read from version 2 streams. It is used in the query only when the PCat
        /// environment has no focus map instance.
        /// </summary>
        private string m_sMapId;

        //font used for the text symbols
        private string m_sFontName;

        //version
        private const int c_Version = 2;

        //events
        private Editor EditEvents;
        private GraphicsContainerEvents GraphicEvents;
        #region Constructor

        /// <summary>
        /// Sets up symbols first, because they do not need ArcMap. Everything that depends on the
        /// application, document or editor comes after the page layout check.
        /// </summary>
        public ReportingPoints()
        {			
            m_sFontName = AeroDesktopUtilities.GetDefaultFontName("Tw Cen MT");
            m_pTextSymbol = new TextSymbolClass();
            IColor pColor = DisplayUtilities.Color_BuildNullColor();
            m_blnCanRotate = true;
            m_blnCanResize = false;
            m_pFillSym = new SimpleFillSymbolClass();
            m_pFillSym.Color = pColor;
            pColor = DisplayUtilities.Color_BuildCMYK(0, 0, 0, 100);
            // Replaces the TextSymbol created above with an 8.25-point text symbol centred both
            // ways. BuildElement uses it to measure the title height and AddReportingPoints uses
            // it to draw the title.
            m_pTextSymbol = Utilities_Generic.ApplyFont(m_sFontName, Convert.ToDecimal("8.25"), pColor, esriTextHorizontalAlignment.esriTHACenter, esriTextVerticalAlignment.esriTVACenter);
            try
            {
                //make sure arcmap is up
                if (DotNetArcApplicationProperties.PageLayout == null)
                {
                    // Returning here leaves the application, utilities, tracer, editor, name,
                    // tracker and envelope fields at their defaults (null or zero).
                    return;
                }
                         
                m_pApp = FrameworkUtilities.GetCurrentApplication();
                m_pPLTSUtils = new PLTSUtilsClass();

                //create loggingfile
                m_pTraceDebugger = new TraceDebuggerClass();
                // The tracer starts switched off, yet it still gets a log file path built from the
                // debug log folder.
                m_pTraceDebugger.TurnOff();
                m_pTraceDebugger.SetDebugFile(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.ReportingPointslog, AeroLogPaths.GetDebugLogPath()));
                // -1 means no persisted map index is waiting to be resolved by BuildElement.
                m_lMapIndex = -1;
                m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
                if (m_pProductLibrary != null)
                {
                    m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
                }
                m_sMapId = string.Empty;
                IMxDocument pMxDoc = (IMxDocument)FrameworkUtilities.GetCurrentDocument();

                // Looks up the Editor extension by its ProgID. BuildElement later reads its
                // EditState and casts it to IEditLayers.
                UID pEditUID = new UIDClass();
                pEditUID.Value = "esriEditor.Editor";
                m_pEditor = (IEditor)m_pApp.FindExtensionByCLSID(pEditUID);
                EditEvents = (Editor)m_pEditor;

                // Picks a name not already used by another reporting points element on the active
                // view, and gives it to the base class as well.
                m_name = NewElementName(pMxDoc);
                base.ElementName = m_name;

                //initialize member variables
                m_bLocked = false;
                m_type = "";
                m_pCloneHelper = new CloneHelperClass();
                
                if (pMxDoc.PageLayout != null)
                {                
                    // Starting envelope at the page origin, 0.095 m wide and 0.084 m high,
                    // converted to page units. It is only created when the document has a page
                    // layout.
                    m_pGeometry = m_pPLTSUtils.Polygon_BuildPolygon(0, 0, m_pPLTSUtils.MetersToPage(0.095, pMxDoc.PageLayout.Page),
                        m_pPLTSUtils.MetersToPage(0.084, pMxDoc.PageLayout.Page)).Envelope;
                }

                // Outline of width 1, solid style, with a null-style fill. The bounding box
                // polygon therefore draws only its border.
                m_pSimpleLineSymbol = DisplayUtilities.Symbol_BuildLineSymbol(1, esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
                m_pFillSym = DisplayUtilities.Symbol_BuildFillSymbol(m_pSimpleLineSymbol, esriSimpleFillStyle.esriSFSNull, 0, 0, 0);
                // Default name of the point feature class searched for in the map; SourceClassName
                // can change it.
                m_sSourceClassName = "Waypoints";
                m_dRowHeight = 0.004;
                m_dWidth = 0.097;
                // The tracker is locked with handles shown; RefreshTracker gives it the element
                // outline and display.
                m_pSelectionTracker = new EnvelopeTrackerClass();
                m_pSelectionTracker.Locked = true;
                m_pSelectionTracker.ShowHandles = true;

                pMxDoc = null;
            }
            catch (Exception ex)
            {
                // An exception here leaves the object partly set up, with whichever fields were
                // assigned before the failure.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region Properties

        public IMap Map
        {
            get
            {
                return m_pMap;
            }
            // Changing the map drops the cached group so the next build starts from the new map.
            set
            {
                try
                {
                    m_pMap = value;
                    FreeElementCache();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        public string SourceClassName
        {
            get
            {
                return m_sSourceClassName;
            }
            // Changing the source class drops the cached group for the same reason as the Map
            // setter.
            set
            {
                try
                {
                    m_sSourceClassName = value;
                    FreeElementCache();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }
        #endregion

        #region IElement Implementation

        /// <summary>
        /// Regenerates the whole graphic. First it creates the bounding box polygon, then it either
        /// places an error element or queries, sizes and fills the table. Finally it rotates the
        /// parts and stores the group and its bounds in the base class.
        /// </summary>
        public override void BuildElement()
        {
            base.BuildElement();

            Int32 i;
            IGraphicsContainer pGC;
            IMxDocument pMxDoc;
            Boolean bError = false;
            Double dNumberOfRows;
            IElement pElement = null;
            IFeatureClass pFeatureClass = null;
            ISpatialFilter pSpatialFilter;
            IActiveView pActiveView;
            IPolygon pPolygon;
            ITransform2D pTransform2D;
            IArea pArea;
            string sMapName, sMapID;
            IFeatureLayer pFeatureLayer = null;
            bool bIsEditing = false;
            IField pField;
            IEditLayers pEditLayers;
            IEnvelope pBoxEnv = null;
            
            try
            {
                if (DotNetArcApplicationProperties.PageLayout == null)
                {
                    return;
                }

                pMxDoc = (IMxDocument)FrameworkUtilities.GetCurrentApplication().Document;
                GraphicEvents = pMxDoc.PageLayout as GraphicsContainerEvents;


                // Adds the pending increment to the running total before any element is placed, so
                // the text is rotated by the new total.
                m_dOverallRotation = m_dOverallRotation + m_dRotation;

                m_pTraceDebugger.PrintDebug("IElement Draw");

                // The bounding box is always element 0 of the group. Its CustomProperty tag
                // "Bounding Box" is how the rotation loop below tells it apart from the text
                // elements.
                IFillShapeElement _newFilledElement = new PolygonElementClass();
                _newFilledElement.Symbol = (IFillSymbol)m_pFillSym;
                IElement _newPolygonElement = _newFilledElement as IElement;

                m_pGeometry.SpatialReference = pMxDoc.FocusMap.SpatialReference;
                _newPolygonElement.Geometry = GeometryUtilities.Envelope_GetPolygon(m_pGeometry) as IGeometry;

                IElementProperties _newElementProperties = _newPolygonElement as IElementProperties;
                _newElementProperties.CustomProperty = "Bounding Box";
                IGroupElement groupElem = new GroupElement();
                groupElem.AddElement(_newPolygonElement);

                //get the map
                if (m_lMapIndex != -1)
                {
                    // Resolves a map index loaded from a stream into a map object once; resetting
                    // to -1 stops later builds from overriding a map set through the property.
                    m_pMap = Utilities_Generic.GetMapAtIndex(pMxDoc, m_lMapIndex);
                    m_lMapIndex = -1;
                }

                // With no map, the element removes itself from the page layout graphics container
                // and stops before adding anything.
                if (m_pMap == null)
                {
                    pGC = (IGraphicsContainer)pMxDoc.PageLayout;
                    pGC.DeleteElement(this);
                    return;
                }

                //get the source featureclass
                m_sSourceClassName = m_sSourceClassName.ToString().Trim();
                if (m_sSourceClassName != null)
                {
                    // Finds a point layer in the map whose feature class has the given name;
                    // pFeatureClass stays null when no layer matches.
                    pFeatureLayer = m_pPLTSUtils.Map_GetFeatureLayerFromFeatureClassName(m_pMap, m_sSourceClassName, esriGeometryType.esriGeometryPoint, true);
                    if (pFeatureLayer != null)
                    {
                        pFeatureClass = pFeatureLayer.FeatureClass;
                    }
                }
                pArea = (IArea)m_pGeometry;

                // Error path: an error element with the missing-fields message is drawn over the
                // current envelope into the group. The rest of the method still rotates and stores
                // the group.
                if (pFeatureClass == null || m_pMap == null)
                {
                    m_pTraceDebugger.PrintDebug("Map or Feature Class not found");
                    Utilities_Generic.BuildErrorElement(Properties.Resources.class_doesnotcontainalloftherequiredfields, this.CachedDisplay, m_pPLTSUtils.Envelope_GetPolygon(m_pGeometry), groupElem, m_pPLTSUtils);                    
                    bError = true;
                }
                else
                {
                    sMapName = Utilities_Generic.GetMapsheetName(m_pMap);

                    // A different mapsheet name drops the cached group and records the new name.
                    if (sMapName != m_sMapName)
                    {
                        FreeElementCache();
                        m_sMapName = sMapName;
                    }

                    // During an edit session, records in bIsEditing whether the source layer is
                    // one of the editable layers.
                    if (m_pEditor.EditState == esriEditState.esriStateEditing)
                    {
                        m_pTraceDebugger.PrintDebug("Editing");
                        
                        pEditLayers = (IEditLayers) m_pEditor;
                        //check if feature class is inside edit session.
                        if (pEditLayers.IsEditable(pFeatureLayer))
                        {
                            m_pTraceDebugger.PrintDebug("Source is editable i.e. features may have changed");
                            bIsEditing = true;
                        }
                    }

                    // Each required field is located and type-checked. The index is set to -1 when
                    // the field is missing or has the wrong type: Abbrit must be an integer, and
                    // the rest must be strings.
                    int nAbbrIt = pFeatureClass.FindField("Abbrit");
                    if (nAbbrIt != -1)
                    {
                        pField = pFeatureClass.Fields.get_Field(nAbbrIt);
                        if (pField.Type != esriFieldType.esriFieldTypeInteger)
                        {
                            nAbbrIt = -1; // Error wih field
                        }
                    }

                    int nWPT_IDENT = pFeatureClass.FindField("WPT_IDENT");
                    if (nWPT_IDENT != -1)
                    {
                        pField = pFeatureClass.Fields.get_Field(nWPT_IDENT);
                        if(pField.Type != esriFieldType.esriFieldTypeString)
                        {
                            nWPT_IDENT = -1; // Error wih field
                        }
                    }

                    int nWGS_Lat = pFeatureClass.FindField("WGS_LAT");
                    if (nWGS_Lat != -1)
                    {
                        pField = pFeatureClass.Fields.get_Field(nWGS_Lat);
                        if (pField.Type != esriFieldType.esriFieldTypeString)
                        {
                            nWGS_Lat = -1; // Error wih field
                        }
                    }

                    int nWGS_Long = pFeatureClass.FindField("WGS_LONG");
                    if (nWGS_Long != -1)
                    {
                        pField = pFeatureClass.Fields.get_Field(nWGS_Long);
                        if (pField.Type != esriFieldType.esriFieldTypeString)
                        {
                            nWGS_Long = -1; // Error wih field
                        }
                    }

                    int nMapID = pFeatureClass.FindField("MapID");
                    if (nMapID != -1)
                    {
                        pField = pFeatureClass.Fields.get_Field(nMapID);
                        if (pField.Type != esriFieldType.esriFieldTypeString)
                        {
                            nMapID = -1; // Error wih field
                        }
                    }

                    // Only Abbrit, WGS_LAT, WGS_LONG and MapID decide the error path here.
                    if ((nAbbrIt == -1) || (nWGS_Lat == -1) || (nWGS_Long == -1) || (nMapID == -1))
                    {
                        m_pTraceDebugger.PrintDebug("[Abbrit] or [WPT_IDENT] doesn't exist");
                        Utilities_Generic.BuildErrorElement(Properties.Resources.class_doesnotcontainalloftherequiredfields, this.CachedDisplay, m_pPLTSUtils.Envelope_GetPolygon(m_pGeometry), groupElem, m_pPLTSUtils);                        
                        bError = true;
                    }
                    else
                    {
                        m_pTraceDebugger.PrintDebug("Processing element");
                    
                        pActiveView = (IActiveView) m_pMap;
                     
                        m_pTraceDebugger.PrintDebug("Querying for Abbrit = 1 and intersecting the extent");
                        // Builds a polygon from the map's visible extent and rotates it by the
                        // negative of the display rotation about its centroid, so it lines up with
                        // the rotated data frame.
                        pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(pActiveView.Extent.XMin, pActiveView.Extent.YMin, pActiveView.Extent.Width, pActiveView.Extent.Height);
                        pPolygon.SpatialReference = pMxDoc.FocusMap.SpatialReference;
                        pTransform2D = (ITransform2D)pPolygon;
                        pArea = (IArea)pPolygon;
                        pTransform2D.Rotate(pArea.Centroid, (-1 * m_pPLTSUtils.DegreesToRadians(pActiveView.ScreenDisplay.DisplayTransformation.Rotation)));

                        //Build the query string
                        pSpatialFilter = new SpatialFilterClass();

                        // Without a PCat environment the method ends here, before any table or
                        // bounds are added to the base element.
                        if (m_pPCatEnvironment == null)
                            return;

                        //the map being built is the same...
                        if (m_pPCatEnvironment.FocusMapPCatInstance == null)
                        {
                            // The focus map instance's PCatID path takes priority. Otherwise the
                            // map ID persisted by Load is used.
                            if (m_sMapId == null)
                                return;
                            sMapID = m_sMapId;
                        }
                        else
                        {
                            sMapID = m_pPCatEnvironment.FocusMapPCatInstance.PCatID.Path;
                        }
                        // Doubles single quotes so the ID can sit inside a SQL string literal, for
                        // example a'b becomes a''b. A null ID becomes an empty string.
                        sMapID = (sMapID ?? string.Empty).Replace("'", "''");

                        pSpatialFilter.WhereClause = "(Abbrit = 1 OR Abbrit = 3) and MapID = '" + sMapID + "'";
                        pSpatialFilter.Geometry = pPolygon;
                        pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                        

                        IQueryFilter pQueryFilter = new QueryFilterClass();
                        // Counts only rows with Abbrit 1 or 3, the current map ID, and ShowIt = 1.
                        // The same filter later drives the sorted cursor.
                        pQueryFilter.WhereClause = "(Abbrit = 1 OR Abbrit = 3) and MapID = '" + sMapID + "' and ShowIt = 1";
                        ITable pTable = (ITable) pFeatureClass;
                        dNumberOfRows = pTable.RowCount(pQueryFilter);
                        
                        // Rounds an odd count up to even so the rows split evenly into two
                        // columns. For example, 5 rows becomes 6, which gives 3 rows per column.
                        if ((dNumberOfRows % 2) != 0)
                        {
                            dNumberOfRows = dNumberOfRows + 1;
                        }

                        // A count of zero becomes 1. The box then keeps half a row of height below
                        // the title instead of collapsing to the title alone.
                        if (dNumberOfRows == 0)
                            dNumberOfRows = 1;

                        double dHeightOfTitle;
                        // Height of one column: the row height in page units times the row count,
                        // halved. With 6 rows of height h this gives 3h.
                        double dTitleHeight = (Convert.ToDouble(m_pPLTSUtils.MetersToPage(m_dRowHeight, pMxDoc.PageLayout.Page)) * dNumberOfRows) / 2;
                        pArea = (IArea)m_pGeometry;
                        // The title is built here only to measure its height on the cached
                        // display; it is not added to the group.
                        IElement pTitleElement = ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pArea.Centroid, m_pTextSymbol, "Reporting Points", 0) as IElement;
                        IEnvelope pEnvelope = new EnvelopeClass();
  
                        // QueryBounds needs CachedDisplay to be available.
                        pTitleElement.QueryBounds(this.CachedDisplay, pEnvelope);

                        dHeightOfTitle = pEnvelope.Height;

                        double dNewHeight;
                        dNewHeight = dTitleHeight + dHeightOfTitle;

                        // Reshapes the envelope to the fixed 0.097 m width and the new total
                        // height (column plus title), keeping the same centre.
                        m_pGeometry = AlterGeometryHeight(m_pGeometry, m_pPLTSUtils.MetersToPage(m_dWidth, pMxDoc.PageLayout.Page), dNewHeight, 0, m_dOverallRotation);

                        pArea = (IArea)m_pGeometry;

                        // Moves the selection tracker to the resized outline.
                        RefreshTracker();

                        IClone pClone;
                        // Cloning keeps m_pGeometry at full height while pBoxEnv is reshaped
                        // separately.
                        pClone = (IClone) m_pGeometry;
                        pBoxEnv = (IEnvelope) pClone.Clone();
                        // The box is made shorter by the title height and moved down by half the
                        // title height. With full height H and title height t around centre c, it
                        // spans from c - H/2 up to c + H/2 - t, which leaves the title strip
                        // outside the box.
                        pBoxEnv = AlterGeometryHeight(pBoxEnv, m_pPLTSUtils.MetersToPage(m_dWidth, pMxDoc.PageLayout.Page), (dNewHeight - dHeightOfTitle), (dHeightOfTitle * -1), m_dOverallRotation);
  
                        // Element 0 is the bounding box polygon added at the start; it now takes
                        // the shorter box shape.
                        pElement = groupElem.get_Element(0);
                        pElement.Geometry = m_pPLTSUtils.Envelope_GetPolygon(pBoxEnv);

                        // Sorts the filtered rows by identifier, ascending and case-insensitive,
                        // so the columns read in order.
                        ITableSort pTableSort = new TableSortClass();
                        pTableSort.Fields = "wpt_ident";
                        pTableSort.set_Ascending("wpt_ident", true);
                        pTableSort.set_CaseSensitive("wpt_ident", false);
                        pTableSort.QueryFilter = pQueryFilter;
                        pTableSort.Table = pTable;
                        pTableSort.Sort(null);
                        
                        ICursor pCursor = pTableSort.Rows;

                        // Passes the full height and the measured title height, and gives the row
                        // height in page units so AddReportingPoints uses the same scale as the
                        // sizing above.
                        this.AddReportingPoints(pMxDoc, dNewHeight, dHeightOfTitle, m_pTextSymbol, m_pPLTSUtils.MetersToPage(m_dRowHeight, pMxDoc.PageLayout.Page), dNumberOfRows, groupElem, pArea.Centroid, pCursor);
                    }
                }

                // Picks the rotation pivot: the shortened box's centre after a successful build,
                // or the unchanged envelope's centre on the error path.
                if (!bError)
                {
                    pArea = (IArea)pBoxEnv;
                }
                else
                {
                    pArea = (IArea)m_pGeometry;
                }

                //rotate the bounding box and element collection background
                for (i = 0; i <= (groupElem.ElementCount - 1); i++)
                {
                    // The bounding box is rotated only by the pending increment m_dRotation, while
                    // every text element is rotated by the full m_dOverallRotation.
                    pElement = groupElem.get_Element(i);
                    IElementProperties _tmpEP = (IElementProperties)pElement;
                    if (object.Equals(_tmpEP.CustomProperty, "Bounding Box"))
                    {
                        pElement = groupElem.get_Element(i);
                        pTransform2D = (ITransform2D)pElement;
                        pTransform2D.Rotate(pArea.Centroid, m_dRotation);
                        _tmpEP.Name = "";

                        if (bError)
                        {
                            // On the error path the envelope takes the rotated box's extent, and
                            // the tracker is refreshed to match.
                            m_pGeometry = pElement.Geometry.Envelope;
                            RefreshTracker();
                        }
                    }

                    else
                    {
                        pElement = groupElem.get_Element(i);
                        pTransform2D = (ITransform2D)pElement;
                        pTransform2D.Rotate(pArea.Centroid, m_dOverallRotation);
                    }
                }

                //create the element collection
                m_pElementCollection = new GroupElementClass();
                // Copies the built elements into a fresh group, which becomes the cached element
                // collection.
                for (i = 0; i <= (groupElem.ElementCount - 1); i++)
                {
                    pElement = groupElem.get_Element(i);
                    m_pElementCollection.AddElement(pElement);
                }

                //compute the bounds
                pElement = m_pElementCollection as IElement;
                // The group's bounds on the cached display become the base geometry. m_pGeometry
                // takes the group's own geometry envelope.
                IEnvelope pEnv;
                pEnv = new EnvelopeClass() as IEnvelope;
                (m_pElementCollection as IElement).QueryBounds(this.CachedDisplay, pEnv);

                m_pGeometry = pElement.Geometry.Envelope;

                base.Geometry = pEnv as IGeometry;
                // Adds the finished group to the base element.
                base.Add(m_pElementCollection as IElement);

                // The pending rotation has been applied, so it is cleared; the next build only
                // adds new increments.
                m_dRotation = 0;
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        /// <summary>
        /// Reads values in exactly the order Save writes them. A version 1 stream stops before the
        /// map ID and leaves m_sMapId at its constructor value.
        /// </summary>
        public override void Load(ESRI.ArcGIS.esriSystem.IStream pstm)
        {
            try
            {
                base.Load(pstm);
                if (pstm != null)
                {
                    // A version of 0 or less skips every field, leaving the constructor values in
                    // place.
                    Int32 lVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                    if (lVersion > 0)
                    {
                        m_pGeometry = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IEnvelope;
                        m_name = m_oPersistStreamHelper.ReadString(pstm);
                        m_type = m_oPersistStreamHelper.ReadString(pstm);
                        m_customProperty = m_oPersistStreamHelper.ReadObjectSafely(pstm);
                        m_bLocked = m_oPersistStreamHelper.ReadBoolean(pstm);
                        m_dOverallRotation = m_oPersistStreamHelper.ReadDouble(pstm);
                        m_lMapIndex = m_oPersistStreamHelper.ReadInt32(pstm);
                        m_sSourceClassName = m_oPersistStreamHelper.ReadString(pstm);
                    }
                    // The map ID was added at version 2, so it is read only from streams of
                    // version 2 or higher.
                    if (lVersion > 1)
                    {
                        m_sMapId = m_oPersistStreamHelper.ReadString(pstm);
                    }
                }
            }
            catch (Exception ex)
            {
                // A read failure drops the cached group so that any fields already loaded get
                // rebuilt on the next draw.
                FreeElementCache();
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        /// <summary>
        /// Writes the fields in the order Load reads them, behind the current version constant of
        /// 2.
        /// </summary>
        public override void Save(ESRI.ArcGIS.esriSystem.IStream pstm, Int32 fClearDirty)
        {
            
            try
            {
                base.Save(pstm, fClearDirty);

                if (pstm != null)
                {
                    m_oPersistStreamHelper.SaveInt32(pstm, c_Version);
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pGeometry as IPersist);
                    m_oPersistStreamHelper.SaveString(pstm, m_name);
                    m_oPersistStreamHelper.SaveString(pstm, m_type);
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, m_customProperty as IPersist);
                    m_oPersistStreamHelper.SaveBoolean(pstm, m_bLocked);
                    m_oPersistStreamHelper.SaveDouble(pstm, m_dOverallRotation);
                    //save index
                    if (m_pApp != null && m_pMap != null)
                    {
                        // Persists the map's index in the document rather than the map object;
                        // Load keeps it in m_lMapIndex until BuildElement resolves it.
                        Int32 lIndex = Utilities_Generic.GetMapIndex( (IMxDocument)m_pApp.Document, m_pMap);
                        m_oPersistStreamHelper.SaveInt32(pstm, lIndex);
                    }
                    else
                    {
                        // -1 is written when there is no application or map, which Load and
                        // BuildElement treat as no pending index.
                        m_oPersistStreamHelper.SaveInt32(pstm, -1);
                    }
                    m_oPersistStreamHelper.SaveString(pstm, m_sSourceClassName);

                    //added to mxd persistence file at version 2
                    if (m_pPCatEnvironment != null && m_pPCatEnvironment.FocusMapPCatInstance != null)
                    {
                        // The map ID saved is the current focus map instance's path, not m_sMapId.
                        // Without an instance an empty string is written.
                        m_oPersistStreamHelper.SaveString(pstm, m_pPCatEnvironment.FocusMapPCatInstance.PCatID.Path);
                    }
                    else
                    {
                        m_oPersistStreamHelper.SaveString(pstm, "");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region "Private Functions"

        /// <summary>
        /// Returns the first candidate name that no reporting points element in the active view's
        /// graphics container uses. Candidate 1 is the plain resource name, and later candidates
        /// format the index into a second resource. For example, if names 1 and 2 are taken, the
        /// name for 3 is returned.
        /// </summary>
        private string NewElementName(IMxDocument pMxDoc)
        {
            try
            {
                IGraphicsContainer pGC = pMxDoc.ActiveView.GraphicsContainer;
                bool found = false;
                int idx = 0;
                bool bNameExists = false;
                object obj;
                IElementProperties elemProps;
                string sElementName = "";
                while (!found)
                {
                    idx += 1;
                    if (idx == 1) //idx is never zero...
                    {
                        sElementName = ESRI.Production.Aviation.WelreTo.Properties.Resources.ReportingPoints;
                    }
                    else
                    {
                        sElementName = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.RepPointsElementName, idx); 
                    }

                    // Restarts the container enumeration for each candidate name.
                    pGC.Reset();
                    while ((obj = pGC.Next()) != null)
                    {
                        if (obj is IReportingPoints)
                        {
                            elemProps = (IElementProperties)obj;
                            // Only reporting points elements are compared, so other graphics with
                            // the same name do not block a candidate.
                            bNameExists = elemProps.Name.CompareTo(sElementName) == 0;
                            if (bNameExists)
                            {
                                break;
                            }
                        }
                    }
                    found = !(bNameExists);
                }
                return sElementName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            // Reached only after an exception, giving an empty name.
            return "";
        }

        /// <summary>
        /// Points the selection tracker at the element's current outline. It does nothing until a
        /// cached display and a tracker both exist.
        /// </summary>
        private void RefreshTracker()
        {
            try
            {
                if (m_pCachedDisplay == null || m_pSelectionTracker == null)
                {
                    return;
                }

                // The tracker only takes a screen display; with any other display type it keeps
                // its previous display.
                if (m_pCachedDisplay is IScreenDisplay)
                {
                    m_pSelectionTracker.Display = m_pCachedDisplay as IScreenDisplay;
                }
                IPolygon NewPolygon;
                NewPolygon = new PolygonClass();
                // The outline comes from QueryOutline on the cached display, so it reflects the
                // last geometry given to the base element.
                this.QueryOutline(m_pCachedDisplay, NewPolygon);
                m_pSelectionTracker.Geometry = NewPolygon as IGeometry;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Adds the title and, for each row, up to three text elements (identifier, latitude,
        /// longitude) to the group. The first half of the rows goes in the left column and the rest
        /// in the right. Rows are placed downward from the top of the box, below the title.
        /// </summary>
        private void AddReportingPoints(IMxDocument pMxDoc, double dBoxHeight, double dTitleHeight, ITextSymbol pTitleSymbol, double dRowHeight, double dNumberOfRows, IGroupElement pGE, IPoint pCenterPoint, ICursor pCursor)
        {
            try
            {
                IRow pRow = null;
                m_pTraceDebugger.PrintDebug(ESRI.Production.Aviation.WelreTo.Properties.Resources.AddingRepPoint);
                // With no rows only the title is added, and the null check just logs it.
                pRow = pCursor.NextRow();
                if (pRow == null) //null check
                {
                    m_pTraceDebugger.PrintDebug(ESRI.Production.Aviation.WelreTo.Properties.Resources.NoResFromQuery);
                }
                int nWPT_IDENT = 0,
                    nWGS_Lat = 0,
                    nWGS_Long = 0;
                int nAbbrIt = 0;
                IElement pElement, pTitleElement;
                double dUpperY, dLowerY, dIncCursor, dHeight;

                IColor pColor = DisplayUtilities.Color_BuildRGB(0, 0, 0);

                ITextSymbol pTextSymbolRepPoints = Utilities_Generic.ApplyFont(m_sFontName, Convert.ToDecimal("9"), pColor, esriTextHorizontalAlignment.esriTHALeft, esriTextVerticalAlignment.esriTVABottom);
                // Column X positions relative to the box centre, in meters converted to page
                // units. The left column sits at -0.047, -0.0335 and -0.0175 m; the right column
                // at 0.0042, 0.016 and 0.032 m.
                double dXOffset_Ident = m_pPLTSUtils.MetersToPage(-0.047, pMxDoc.PageLayout.Page);
                double dXOffset_Lat = m_pPLTSUtils.MetersToPage(-0.0335, pMxDoc.PageLayout.Page);
                double dXOffset_Lon = m_pPLTSUtils.MetersToPage(-0.0175, pMxDoc.PageLayout.Page);
                double dUpperXOffset_Ident = m_pPLTSUtils.MetersToPage(0.0042, pMxDoc.PageLayout.Page);
                double dUpperXOffset_Lat = m_pPLTSUtils.MetersToPage(0.016, pMxDoc.PageLayout.Page);
                double dUpperXOffset_Lon = m_pPLTSUtils.MetersToPage(0.032, pMxDoc.PageLayout.Page);

                
                IPoint pPoint;
                // dHeight is the per-row step downward. The left column starts one row below the
                // top and the right column starts at the top; the right column also drops a row
                // when the switch happens, so both start at the same height.
                dHeight = dRowHeight * -1;
                dIncCursor = 0;
                dLowerY = dRowHeight * -1;
                dUpperY = dLowerY + dRowHeight;
                double dSpacingUnderTitle = m_pPLTSUtils.MetersToPage(0.002,pMxDoc.PageLayout.Page);
                pPoint = new PointClass();
                pPoint.X = pCenterPoint.X;
                // The title is centred horizontally, one row below the box top, and raised by
                // 0.002 m.
                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + (dLowerY) + (dSpacingUnderTitle);
                //Add title
                pTitleElement = ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTitleSymbol, ESRI.Production.Aviation.WelreTo.Properties.Resources.ReportingPoints.ToUpper(), 0) as IElement;
                pGE.AddElement(pTitleElement);
                if (pRow != null)
                {
                    // Field indices are looked up once from the first row's fields and reused for
                    // every row of the cursor.
                    nWPT_IDENT = pRow.Fields.FindField("wpt_ident");
                    nWGS_Lat = pRow.Fields.FindField("wgs_lat");
                    nWGS_Long = pRow.Fields.FindField("wgs_long");
                    nAbbrIt = pRow.Fields.FindField("AbbrIt");
                  
                }
                while (pRow != null)
                {
                    // A row whose Abbrit is null adds no text, but the counter and the Y position
                    // still advance below, leaving an empty slot.
                    if (Utilities.GetValueIsNull(pRow.get_Value(nAbbrIt)) == false)
                    {
                        // Trace with 4 rows: rows 0 and 1 go left at -h and -2h, and rows 2 and 3
                        // go right at -h and -2h, measured from the top minus the title height.
                        if (dIncCursor < (dNumberOfRows / 2))
                        {
                            if ((nWPT_IDENT != -1) && (Utilities.GetValueIsNull(pRow.get_Value(nWPT_IDENT)) == false))
                            {
                                pPoint = new PointClass();
                                pPoint.X = pCenterPoint.X + dXOffset_Ident;
                                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + dLowerY - dTitleHeight;
                                pElement = ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTextSymbolRepPoints, pRow.get_Value(nWPT_IDENT).ToString(), 0) as IElement;
                                pGE.AddElement(pElement);
                            }
                            if ((nWGS_Lat != -1) && (Utilities.GetValueIsNull(pRow.get_Value(nWGS_Lat)) == false))
                            {
                                pPoint = new PointClass();
                                pPoint.X = pCenterPoint.X + dXOffset_Lat;
                                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + dLowerY - dTitleHeight;
                                pElement = (IElement)ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTextSymbolRepPoints, pRow.get_Value(nWGS_Lat).ToString(), 0);
                                pGE.AddElement(pElement);
                            }
                            if ((nWGS_Long != -1) && (Utilities.GetValueIsNull(pRow.get_Value(nWGS_Long)) == false))
                            {
                                pPoint = new PointClass();
                                pPoint.X = pCenterPoint.X + dXOffset_Lon;
                                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + dLowerY - dTitleHeight;
                                pElement = (IElement)ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTextSymbolRepPoints, pRow.get_Value(nWGS_Long).ToString(), 0);
                                pGE.AddElement(pElement);
                            }
                        }
                        else
                        {
                            // Right-column rows use the positive X offsets and the dUpperY
                            // position.
                            if ((nWPT_IDENT != -1) && (Utilities.GetValueIsNull(pRow.get_Value(nWPT_IDENT)) == false))
                            {
                                pPoint = new PointClass();
                                pPoint.X = pCenterPoint.X + dUpperXOffset_Ident;
                                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + dUpperY - dTitleHeight;
                                pElement = (IElement)ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTextSymbolRepPoints, pRow.get_Value(nWPT_IDENT).ToString(), 0);
                                pGE.AddElement(pElement);
                            }
                            if ((nWGS_Lat != -1) && (Utilities.GetValueIsNull(pRow.get_Value(nWGS_Lat)) == false))
                            {
                                pPoint = new PointClass();
                                pPoint.X = pCenterPoint.X + dUpperXOffset_Lat;
                                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + dUpperY - dTitleHeight;
                                pElement = (IElement)ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTextSymbolRepPoints, pRow.get_Value(nWGS_Lat).ToString(), 0);
                                pGE.AddElement(pElement);
                            }
                            if ((nWGS_Long != -1) && (Utilities.GetValueIsNull(pRow.get_Value(nWGS_Long)) == false))
                            {
                                pPoint = new PointClass();
                                pPoint.X = pCenterPoint.X + dUpperXOffset_Lon;
                                pPoint.Y = pCenterPoint.Y + (dBoxHeight / 2) + dUpperY - dTitleHeight;
                                pElement = (IElement)ESRI.Production.Engine.CartoUtilities.Element_BuildTextElement(pPoint, pTextSymbolRepPoints, pRow.get_Value(nWGS_Long).ToString(), 0);
                                pGE.AddElement(pElement);
                            }
                        }
                    }
                    // The counter is compared again after incrementing, so the column switch
                    // happens on the row that reaches half the total.
                    dIncCursor++;

                    if (dIncCursor < (dNumberOfRows / 2))
                    {
                        dLowerY = dLowerY + dHeight;
                    }
                    else
                    {
                        dUpperY = dUpperY + dHeight;
                    }
                    if (pRow != null)
                    {
                        // Releases each row's COM object before fetching the next.
                        Marshal.ReleaseComObject(pRow);
                        pRow = null;
                    }
                    pRow = pCursor.NextRow();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Drops only the cached group; the next BuildElement replaces it with a new one.
        /// </summary>
        private void FreeElementCache()
        {
            try
            {
                m_pElementCollection = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns an envelope of the given width and height, centred where the given envelope was
        /// centred, then moved vertically by half of yOffset. For example, a height of 10 with
        /// yOffset -2 ends up centred 1 unit lower. It returns null if any step throws.
        /// </summary>
        private IEnvelope AlterGeometryHeight(IEnvelope pEnvelope, double dblWidth, double dblNewHeight, double yOffset, double dblRotationAngle)
        {
            try
            {
                // The input envelope's spatial reference is replaced with an unknown coordinate
                // system before the shape is converted to a polygon.
                ISpatialReference pSpatialReference = new UnknownCoordinateSystemClass() as ISpatialReference;
                pEnvelope.SpatialReference = pSpatialReference;
                IPolygon pPolygon = m_pPLTSUtils.Envelope_GetPolygon(pEnvelope);
                // The new rectangle is built at the origin and only then moved, so its position
                // comes entirely from the two Move calls.
                IPolygon pNewPolygon = GeometryUtilities.Polygon_BuildPolygon(0, 0, dblWidth, dblNewHeight);
                ITransform2D _moveGeom = (ITransform2D)pNewPolygon;
                IArea _newArea = pNewPolygon  as IArea;
                IArea _oldArea = pPolygon as IArea;
                // Moves the new rectangle's centroid onto the old one, which keeps the centre
                // fixed while the height changes.
                _moveGeom.Move((_oldArea.Centroid.X - _newArea.Centroid.X), (_oldArea.Centroid.Y - _newArea.Centroid.Y));
                _moveGeom.Move(0, (yOffset/2));
                return pNewPolygon.Envelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return null;
        }
        #endregion

    }
}
