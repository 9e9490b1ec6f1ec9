/*
 * Draws point features in ArcMap, either at their own location or at a displaced position so they
 * do not sit on top of features from a fixed layer. By default that layer is the one named
 * NAVAIDS. On a projected map with no cache, Draw searches fixed-layer features around each point
 * at two radii scaled by the map scale and records each drawn position in a per-OID cache. Later
 * draws reuse that cache until PropertyPageToggle or ResetFeatureCache clears it. Two one-shot
 * flags make a cache-building pass also write the displacement into an offset field or move the
 * stored geometry. Settings, symbols and the map index live in static fields shared by every
 * instance, and Save and Load write and read them in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;

namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    /// <summary>
    /// A COM-visible renderer registered under the same ProgId that the ID property returns. It
    /// combines the feature renderer, legend, rotation and symbol lookup interfaces. Its legend and
    /// symbol answers come from a unique value renderer when one is set, and otherwise from the
    /// single class of its own legend group.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("2A02B5DC-59E1-49DF-A4B4-AF8278C90385")]
    [ProgId("PointOffsetRenderer.OffsetRenderer")]
    public class OffsetRenderer : StorableObject, ESRI.ArcGIS.Carto.IFeatureRenderer, IOffsetRenderer, ESRI.ArcGIS.Carto.ILegendInfo, ESRI.ArcGIS.Carto.IRotationRenderer, ESRI.ArcGIS.Carto.ILookupSymbol
    {
        #region Private Members

        /// <summary>
        /// Application whose document supplies the map in the constructor, in Draw, and when Load
        /// and Save translate between the map and its index.
        /// </summary>
        private IApplication m_pApp;
        private IPLTSUtils m_pPLTSUtils;
        /// <summary>
        /// Map whose extent, scale, rotation and spatial reference drive the offset search. It is
        /// static, so every instance reads and replaces the same map.
        /// </summary>
        private static IMap m_pMap = null;
        /// <summary>
        /// Index of the map in the document. While it is -1, Draw keeps the map it already holds.
        /// Any other value, or a null map, makes Draw fetch the map at this index on every call.
        /// </summary>
        private static int m_lMapIndex;
        /// <summary>
        /// When set, this supplies the per-feature symbol and every legend answer. When null, class
        /// 0 of m_pLegendGroup is used for all features.
        /// </summary>
        private static IUniqueValueRenderer m_pUniqueValueRenderer = null;
        private static ISimpleMarkerSymbol m_pDefaultSym = null;
        private ISimpleMarkerSymbol m_pSearchSym = null;
        /// <summary>
        /// Layer whose features are the positions to move away from. Before each cache build it is
        /// looked up again in the map by its name.
        /// </summary>
        private static IFeatureLayer m_pFixedLayer = null;
        private static ILegendGroup m_pLegendGroup = null;
        /// <summary>
        /// Cache from feature OID to the point the feature was drawn at. Null means the next Draw
        /// on a projected map rebuilds it, and setting it to null is how the property page and
        /// ResetFeatureCache force a recomputation.
        /// </summary>
        private static Dictionary<int, IPoint> m_pFeatureDict = null;
        /// <summary>
        /// Feature class the cache was built from. Later draws use cached points only for features
        /// of this same class object, because the dictionary is keyed by OID alone.
        /// </summary>
        private static IFeatureClass m_pCacheFC = null;
        /// <summary>
        /// Toggle value exposed through PropertyPageToggle and persisted. Any assignment through
        /// the property also clears the draw cache.
        /// </summary>
        private static bool m_bToggle;
        private static esriSymbolRotationType m_RotationType;
        /// <summary>
        /// The three distance settings are unscaled. Draw divides each by 100 and by the coordinate
        /// unit's meters per unit, then multiplies by the map scale, so the same setting covers
        /// more ground at smaller scales.
        /// </summary>
        private static double m_dExactSearchDist;
        private static double m_dOffsetSearchDist;
        private static double m_dOffsetDist;
        private static string m_sRotationField = null;
        private static string m_sOffsetField = null;
        /// <summary>
        /// One-shot flag. The next cache-building Draw writes each feature's displacement into the
        /// offset field, and the flag is cleared as soon as Draw reads it.
        /// </summary>
        private static bool m_bUpdateOffsetField = false;
        /// <summary>
        /// One-shot flag. The next Draw moves each stored point to where it is drawn, and the flag
        /// is cleared before any feature is processed.
        /// </summary>
        private static bool m_bSaveGeometryField = false;
        /// <summary>
        /// Draw appends 1 to this list each time it consumes the save-geometry flag.
        /// </summary>
        private static List<int> m_reDraw = null;
        /// <summary>
        /// Stream format version written first by Save. Load reads the remaining settings only when
        /// it finds this value.
        /// </summary>
        private const int c_Version = 1;
        private int nFileNum1;
        private long E_FAIL = 2147500037L;

        #endregion

        #region Constructor

        /// <summary>
        /// Every construction resets the shared static settings: search distances 0.05 and 0.25,
        /// offset distance 0.35, map index -1, toggle off and a new legend group. A new instance
        /// therefore overwrites what another instance had set until Load runs.
        /// </summary>
        public OffsetRenderer()
        {
            try
            {
                // The CLSID is taken from the Guid attribute on this class.
                m_guidCLSID = this.GetType().GUID;
                m_pApp = FrameworkUtilities.GetCurrentApplication();
                m_pPLTSUtils = new PLTSUtilsClass();

                // Builds a size 6 square marker that becomes the symbol of the single legend
                // class.
                m_pDefaultSym = m_pPLTSUtils.Symbol_BuildMarkerSymbol(6, esriSimpleMarkerStyle.esriSMSSquare, 0, 0, 0);

                // Single-class legend group. Draw and the symbol lookups use its class 0 whenever
                // no unique value renderer is set.
                m_pLegendGroup = new LegendGroupClass();
                m_pLegendGroup.Heading = ESRI.Production.Aviation.WelreTo.Properties.Resources.OffsetRenderer;
                ILegendClass newClass = new LegendClassClass();
                newClass.Symbol = m_pDefaultSym as ISymbol;
                newClass.Label = ESRI.Production.Aviation.WelreTo.Properties.Resources.Airport;
                m_pLegendGroup.AddClass(newClass);
                m_pLegendGroup.Visible = true;

                m_reDraw = new List<int>();

                m_dExactSearchDist = 0.05;
                m_dOffsetSearchDist = 0.25;
                m_dOffsetDist = 0.35;
                m_bToggle = false;
                m_lMapIndex = -1;
                m_RotationType = default(esriSymbolRotationType);

                // The map, fixed layer and field names are only set up when the document is an
                // ArcMap document. Otherwise they keep the static values they already had.
                if (m_pApp.Document is IMxDocument)
                {
                    // get map
                    m_pMap = Utilities.GetMapAtIndex((IMxDocument)m_pApp.Document, 0);
                    // The name lookup for the fixed layer is skipped for an empty map, which
                    // leaves m_pFixedLayer unchanged.
                    if ((m_pMap != null) && (m_pMap.LayerCount > 0))
                        m_pFixedLayer = CartoUtilities.Map_GetLayerFromName(m_pMap, "NAVAIDS", false) as IFeatureLayer;
                    // Default field names are "Angle" for symbol rotation and "offset" for stored
                    // displacements.
                    m_sRotationField = "Angle";
                    m_sOffsetField = "offset";
                }
            }
            catch (Exception ex)
            {
                // Errors are reported rather than thrown, so the object is still created with
                // whatever was set before the failure.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region IFeatureRenderer Implementations

        /// <summary>
        /// Accepts only point feature classes. Any error while reading the shape type is answered
        /// with false.
        /// </summary>
        public bool CanRender(IFeatureClass featClass, IDisplay Display)
        {
            try
            {
                if (featClass.ShapeType != esriGeometryType.esriGeometryPoint)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return false;
            }
        }

        /// <summary>
        /// Draws the cursor's features. On the first call against a projected map after the cache
        /// is cleared, it decides each feature's position from nearby fixed-layer features and
        /// fills m_pFeatureDict. Later calls only look positions up. When the offset field is being
        /// written, the incoming cursor is swapped for an update cursor. Feature COM objects are
        /// released one by one as the loop advances.
        /// </summary>
        public void Draw(IFeatureCursor Cursor, esriDrawPhase DrawPhase, IDisplay Display, ITrackCancel TrackCancel)
        {
            EditSessionHelper session = null;
            IWorkspace workspace = null;
            try
            {
                // Refreshes the map when a saved index exists or no map is held. Outside ArcMap
                // the draw stops here.
                if (m_lMapIndex != -1 || m_pMap == null)
                {
                    if (m_pApp.Document is IMxDocument)
                    {
                        ESRI.ArcGIS.ArcMapUI.IMxDocument mxdoc = (ESRI.ArcGIS.ArcMapUI.IMxDocument)FrameworkUtilities.GetCurrentDocument();
                        m_pMap = Utilities.GetMapAtIndex(mxdoc, m_lMapIndex);
                    }
                    else { return; }
                }

                if (Display == null)
                    return;

                if (Cursor == null)
                    return;

                // Only the geography and selection phases are drawn. Other phases return without
                // reading the cursor.
                if (DrawPhase != esriDrawPhase.esriDPGeography && DrawPhase != esriDrawPhase.esriDPSelection)
                    return;

                IActiveView activeView = m_pMap as IActiveView;

                // The first feature is read up front so its table, workspace and spatial reference
                // can be used. An empty cursor returns at once.
                IFeature pFeature = Cursor.NextFeature();
                if (pFeature == null) { return; }
                ITable pTable = pFeature.Table;
                IFeatureClass pFC = pFeature.Table as IFeatureClass;
                IDataset pDataSet = pFC as IDataset;
                workspace = pDataSet.Workspace;

                // The helper is created on every draw, but editing starts only when the offset
                // field is written. The catch block also uses it to stop editing.
                session = new EditSessionHelper(workspace as IWorkspaceEdit);

                // Consumes the save-geometry flag, so only this one draw moves stored geometry.
                bool bFinalSaveGeometry = false;
                if (m_bSaveGeometryField == true)
                {
                    m_bSaveGeometryField = false;
                    bFinalSaveGeometry = true;
                    m_reDraw.Add(1);
                }

                // Builds the visible extent as a polygon, then rotates it about its centroid by
                // minus the display rotation (converted from degrees to radians). The search area
                // then follows a rotated map display.
                IPolygon visible_poly = m_pPLTSUtils.Polygon_BuildPolygon(activeView.Extent.XMin, activeView.Extent.YMin, activeView.Extent.Width, activeView.Extent.Height);
                visible_poly.SpatialReference = m_pMap.SpatialReference;
                ITransform2D trans = visible_poly as ITransform2D;
                IArea vpArea = visible_poly as IArea;
                trans.Rotate(vpArea.Centroid, -1 * m_pPLTSUtils.DegreesToRadians(activeView.ScreenDisplay.DisplayTransformation.Rotation));

                // Set to false when TrackCancel reports cancellation. Both feature loops then stop
                // at the next feature.
                bool cont = true;

                // The cache is rebuilt only for a projected map that has no cache. In every other
                // case the plain loop below draws from the cache or at the original positions.
                if (m_pMap != null && (m_pMap.SpatialReference is IProjectedCoordinateSystem) && m_pFeatureDict == null)
                {
                    // do the offseting
                    if (m_pFixedLayer != null)
                        m_pFixedLayer = m_pPLTSUtils.Map_GetFeatureLayer(m_pMap, m_pFixedLayer.Name, esriGeometryType.esriGeometryPoint, true);

                    if (m_pFixedLayer != null)
                    {
                        // The cache and its owning class are set before the first feature is
                        // processed.
                        m_pFeatureDict = new Dictionary<int, IPoint>();
                        m_pCacheFC = pFC;

                        IProjectedCoordinateSystem pProjCS = pFeature.Shape.SpatialReference as IProjectedCoordinateSystem;

                        // Worked example at 1:50,000 in a meter-based system: 0.05/100/1*50000 =
                        // 25, 0.25/100/1*50000 = 125 and 0.35/100/1*50000 = 175 map units for the
                        // exact search, offset search and offset distances.
                        double exactSearchDist = m_dExactSearchDist / 100 / (pProjCS.CoordinateUnit.MetersPerUnit) * m_pMap.MapScale;
                        double offsetSearchDist = m_dOffsetSearchDist / 100 / (pProjCS.CoordinateUnit.MetersPerUnit) * m_pMap.MapScale;
                        double offsetDist = m_dOffsetDist / 100 / (pProjCS.CoordinateUnit.MetersPerUnit) * m_pMap.MapScale;

                        IPoint intersectPoint = null;
                        IPolygon exactSearchPoly = null;
                        IPolygon offsetSearchPoly = null;

                        ISpatialReference pSpatRef = pFeature.Shape.SpatialReference;

                        // Fixed-layer features inside the visible polygon are collected once into
                        // a dictionary. It serves as the candidate set for every feature's search
                        // in this pass.
                        Dictionary<int, IFeature> dictFixedFeat = Utilities.GetIntersectingNavaids(m_pFixedLayer.FeatureClass, visible_poly, m_pMap);

                        // IF TRUE - save the offset field in the feature class

                        bool bEditingSession = false;
                        int fieldIndex = -1;
                        // Consumes the update-offset flag. The write happens only if the feature
                        // class has the offset field.
                        if (m_bUpdateOffsetField == true)
                        {
                            m_bUpdateOffsetField = false;
                            fieldIndex = pFeature.Fields.FindField(m_sOffsetField);
                            if (fieldIndex != -1)
                            {
                                bEditingSession = true;

                                // Editing starts before the update cursor is opened and stays open
                                // until the loop has finished.
                                session.StartEditing(false);

                                // APPLY FILTERS / SET CURSOR

                                ISpatialFilter pSpatialFilter = new SpatialFilterClass();
                                // The update cursor covers the same rotated visible area and
                                // returns shapes in the first feature's spatial reference.
                                pSpatialFilter.Geometry = visible_poly;
                                pSpatialFilter.set_OutputSpatialReference(pFC.ShapeFieldName, pSpatRef);
                                pSpatialFilter.GeometryField = pFC.ShapeFieldName;
                                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                                // Finds the layer by its dataset-less class name. Its definition
                                // expression becomes the where clause only when the class has a
                                // MAPID field. If no layer is found, a message is shown and every
                                // feature in the area is updated.
                                string sDataSetLessFCName = ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser((object)pFC as IDataset);
                                ESRI.ArcGIS.Carto.IFeatureLayer activeFLayer = m_pPLTSUtils.Map_GetFeatureLayerFromFeatureClassName(m_pMap, sDataSetLessFCName, esriGeometryType.esriGeometryPoint, false /* sel set */);
                                if (activeFLayer != null)
                                {
                                    IFeatureLayerDefinition pFeatLyrDef = (IFeatureLayerDefinition)activeFLayer;
                                    string sLayerDef = pFeatLyrDef.DefinitionExpression;

                                    int fidx = pFeature.Fields.FindField("MAPID");
                                    if (fidx != (-1))
                                    {
                                        pSpatialFilter.WhereClause = sLayerDef;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.Problem + sDataSetLessFCName);
                                }

                                // The original cursor and first feature are released and replaced,
                                // so the loop walks the update cursor from its first row.
                                if (Cursor != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Cursor);
                                    Cursor = null;
                                }

                                Cursor = pFC.Update(pSpatialFilter, false);

                                if (pFeature != null)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                                    pFeature = null;
                                }

                                pFeature = Cursor.NextFeature();
                            }
                        }

                        // Cache-building loop. Each branch adds the feature's OID to the cache
                        // once, and a repeated OID makes Dictionary.Add throw, ending the draw in
                        // the catch block.
                        while (pFeature != null && cont)
                        {
                            ISymbol symbol = null;
                            // Symbol choice matches LookupSymbol. The rotation from
                            // m_sRotationField is applied per feature.
                            if (m_pUniqueValueRenderer == null)
                                symbol = m_pLegendGroup.get_Class(0).Symbol;
                            else
                                symbol = Utilities.GetSymbol(pFeature, m_pUniqueValueRenderer);

                            IMarkerSymbol rotatedSym = Utilities.RotatedSymbol(m_pPLTSUtils, pFeature, m_sRotationField, symbol as IMarkerSymbol);

                            // Stored offsets are used only when an offset field name is set and
                            // the field is not being rewritten. In a writing pass, every point is
                            // recomputed from the fixed layer.
                            if (m_sOffsetField != "" && bEditingSession == false)
                            {
                                // GetOffsetPoint is given the feature, a copy of its point, the
                                // field name, the map scale and meters per unit. A non-null result
                                // is drawn and cached, and the fixed-layer search is skipped.
                                intersectPoint = Utilities.GetOffsetPoint(pFeature, pFeature.ShapeCopy as IPoint, m_sOffsetField, m_pMap.MapScale, pProjCS.CoordinateUnit.MetersPerUnit);

                                if (intersectPoint != null)
                                {
                                    Utilities.DrawSymbol(rotatedSym as ISymbol, intersectPoint, Display);
                                    m_pFeatureDict.Add(pFeature.OID, intersectPoint);

                                    if (pFeature != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                                        pFeature = null;
                                    }
                                    // The release, next-feature and cancel steps are repeated here
                                    // because the continue below skips the copies at the end of
                                    // the loop.
                                    pFeature = Cursor.NextFeature();

                                    if (TrackCancel != null)
                                        cont = TrackCancel.Continue();

                                    continue;  // Continue the While loop here so as to not override the offset point being added to m_pFeatureDict below...
                                }
                            }

                            // Builds search shapes around a copy of the point at the exact and
                            // offset radii. The spatial reference is set only when creation
                            // succeeds.
                            if (Utilities.CreateSearchShape(exactSearchDist, pFeature.ShapeCopy as IPoint, out exactSearchPoly))
                                exactSearchPoly.SpatialReference = pSpatRef;

                            if (Utilities.CreateSearchShape(offsetSearchDist, pFeature.ShapeCopy as IPoint, out offsetSearchPoly))
                                offsetSearchPoly.SpatialReference = pSpatRef;

                            // IF THIS IS A FILTERED LAYER
                            if (pFC.AliasName == m_pFixedLayer.FeatureClass.AliasName)
                                intersectPoint = Utilities.GetClosestIntersectingPoint(dictFixedFeat, offsetSearchPoly, pFeature.OID, true, offsetDist);
                            else
                                intersectPoint = Utilities.GetClosestIntersectingPoint(dictFixedFeat, offsetSearchPoly, -1, true, offsetDist);

                            IPoint offsetPoint = null;

                            // IF EQUAL
                            if (intersectPoint != null)
                            {
                                // A hit in the first search: the found point is projected into the
                                // feature's spatial reference, and OffsetAirport adjusts a copy of
                                // the feature's point using it and offsetDist. The result is
                                // cached and drawn.
                                intersectPoint.Project(pSpatRef);

                                offsetPoint = pFeature.ShapeCopy as IPoint;
                                offsetPoint.SpatialReference = pFeature.Shape.SpatialReference;

                                Utilities.OffsetAirport(offsetPoint, intersectPoint, offsetDist);
                                m_pFeatureDict.Add(pFeature.OID, offsetPoint);

                                // HERE, SAVE THE OFFSET FROM THE ORIGINAL POSITION AS A STRING IN THE GIVEN FIELD
                                if (bEditingSession == true && fieldIndex != -1)
                                {
                                    // intersectPoint is reused to hold the original location, so
                                    // the difference measures the displacement.
                                    intersectPoint = pFeature.ShapeCopy as IPoint;

                                    pFeature.set_Value(fieldIndex, Convert.ToString(Math.Round((offsetPoint.X - intersectPoint.X) * (pProjCS.CoordinateUnit.MetersPerUnit) * 100 / m_pMap.MapScale, 5)) + ", " + Convert.ToString(Math.Round((offsetPoint.Y - intersectPoint.Y) * (pProjCS.CoordinateUnit.MetersPerUnit) * 100 / m_pMap.MapScale, 5)));

                                    int nLastUpdateIndex = -1;
                                    if (pFeature != null)
                                    {
                                        // LastUpdate is set to the current time when that field
                                        // exists. The update cursor then writes the row.
                                        nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                        if (nLastUpdateIndex != -1)
                                            pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                    }
                                    Cursor.UpdateFeature(pFeature);
                                }

                                // Moves stored geometry: a set holding only this feature is moved
                                // along a line from the original point to the drawn point and then
                                // stored. The stored position becomes the displayed one.
                                if (bFinalSaveGeometry)
                                {
                                    ISet pSet = new ESRI.ArcGIS.esriSystem.SetClass();
                                    pSet.Add(pFeature);
                                    pSet.Reset();

                                    IPoint pFromPt = pFeature.ShapeCopy as IPoint;
                                    IPoint pToPt = offsetPoint;

                                    ILine pLine = new LineClass();
                                    pLine.PutCoords(pFromPt, pToPt);
                                    pLine.SpatialReference = pFeature.Shape.SpatialReference;

                                    IFeatureEdit pFEdit = pSet.Next() as IFeatureEdit;
                                    // The set holds only pFeature, so this loop works on that one
                                    // feature.
                                    while (pFEdit != null)
                                    {
                                        pFEdit.MoveSet(pSet, pLine);

                                        int nLastUpdateIndex = -1;
                                        if (pFeature != null)
                                        {
                                            nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                            if (nLastUpdateIndex != -1)
                                                pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                        }

                                        pFeature.Store();

                                        pFEdit = pSet.Next() as IFeatureEdit;
                                    }
                                }

                                // The feature is drawn at its displaced position.
                                Utilities.DrawSymbol(rotatedSym as ISymbol, offsetPoint, Display);
                            }
                            else  // The point is NOT equal!
                            {
                                // IF THIS IS A FILTERED LAYER
                                if (pFC.AliasName == m_pFixedLayer.FeatureClass.AliasName)
                                    intersectPoint = Utilities.GetClosestIntersectingPoint(dictFixedFeat, exactSearchPoly, pFeature.OID, false, offsetDist);
                                else
                                    intersectPoint = Utilities.GetClosestIntersectingPoint(dictFixedFeat, exactSearchPoly, -1, false, offsetDist);

                                // Nothing within the exact radius, so the wider radius is searched
                                // again, this time passing false.
                                if (intersectPoint == null)
                                {
                                    // IF THIS IS A FILTERED LAYER
                                    if (pFC.AliasName == m_pFixedLayer.FeatureClass.AliasName)
                                        intersectPoint = Utilities.GetClosestIntersectingPoint(dictFixedFeat, offsetSearchPoly, pFeature.OID, false, offsetDist);
                                    else
                                        intersectPoint = Utilities.GetClosestIntersectingPoint(dictFixedFeat, offsetSearchPoly, -1, false, offsetDist);

                                    // A hit in the wider fallback search is handled like the first
                                    // search: project, offset with OffsetAirport, cache,
                                    // optionally write or move, then draw.
                                    if (intersectPoint != null)
                                    {
                                        intersectPoint.Project(pFeature.Shape.SpatialReference);

                                        offsetPoint = pFeature.ShapeCopy as IPoint;
                                        offsetPoint.SpatialReference = pFeature.Shape.SpatialReference;

                                        Utilities.OffsetAirport(offsetPoint, intersectPoint, offsetDist);
                                        m_pFeatureDict.Add(pFeature.OID, offsetPoint);

                                        if (bEditingSession == true && fieldIndex != -1)
                                        {
                                            intersectPoint = pFeature.ShapeCopy as IPoint;

                                            pFeature.set_Value(fieldIndex, Convert.ToString(Math.Round((offsetPoint.X - intersectPoint.X) * (pProjCS.CoordinateUnit.MetersPerUnit) * 100 / m_pMap.MapScale, 5)) + ", " + Convert.ToString(Math.Round((offsetPoint.Y - intersectPoint.Y) * (pProjCS.CoordinateUnit.MetersPerUnit) * 100 / m_pMap.MapScale, 5)));

                                            int nLastUpdateIndex = -1;
                                            if (pFeature != null)
                                            {
                                                nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                                if (nLastUpdateIndex != -1)
                                                    pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                            }
                                            Cursor.UpdateFeature(pFeature);
                                        }

                                        if (bFinalSaveGeometry)
                                        {
                                            ISet pSet = new ESRI.ArcGIS.esriSystem.SetClass();
                                            pSet.Add(pFeature);
                                            pSet.Reset();

                                            IPoint pFromPt = pFeature.ShapeCopy as IPoint;
                                            IPoint pToPt = offsetPoint;

                                            ILine pLine = new LineClass();
                                            pLine.PutCoords(pFromPt, pToPt);
                                            pLine.SpatialReference = pFeature.Shape.SpatialReference;

                                            IFeatureEdit pFEdit = pSet.Next() as IFeatureEdit;
                                            while (pFEdit != null)
                                            {
                                                pFEdit.MoveSet(pSet, pLine);

                                                int nLastUpdateIndex = -1;
                                                if (pFeature != null)
                                                {
                                                    nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                                    if (nLastUpdateIndex != -1)
                                                        pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                                }

                                                pFeature.Store();

                                                pFEdit = pSet.Next() as IFeatureEdit;
                                            }
                                        }

                                        Utilities.DrawSymbol(rotatedSym as ISymbol, offsetPoint, Display);
                                    }
                                    else
                                    {
                                        // No fixed feature at either radius: the feature keeps its
                                        // own position, its offset field gets "0, 0", and a
                                        // save-geometry pass moves it along a zero-length line.
                                        m_pFeatureDict.Add(pFeature.OID, pFeature.ShapeCopy as IPoint);

                                        if (bEditingSession == true && fieldIndex != -1)
                                        {
                                            pFeature.set_Value(fieldIndex, "0, 0");
                                            int nLastUpdateIndex = -1;
                                            if (pFeature != null)
                                            {
                                                nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                                if (nLastUpdateIndex != -1)
                                                    pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                            }
                                            Cursor.UpdateFeature(pFeature);
                                        }

                                        if (bFinalSaveGeometry)
                                        {
                                            ISet pSet = new ESRI.ArcGIS.esriSystem.SetClass();
                                            pSet.Add(pFeature);
                                            pSet.Reset();

                                            IPoint pFromPt = pFeature.ShapeCopy as IPoint;
                                            IPoint pToPt = pFeature.ShapeCopy as IPoint;

                                            ILine pLine = new LineClass();
                                            pLine.PutCoords(pFromPt, pToPt);
                                            pLine.SpatialReference = pFeature.Shape.SpatialReference;

                                            IFeatureEdit pFEdit = pSet.Next() as IFeatureEdit;
                                            while (pFEdit != null)
                                            {
                                                pFEdit.MoveSet(pSet, pLine);

                                                int nLastUpdateIndex = -1;
                                                if (pFeature != null)
                                                {
                                                    nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                                    if (nLastUpdateIndex != -1)
                                                        pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                                }

                                                pFeature.Store();

                                                pFEdit = pSet.Next() as IFeatureEdit;
                                            }
                                        }

                                        Utilities.DrawSymbol(rotatedSym as ISymbol, pFeature.ShapeCopy, Display);
                                    }
                                }
                                else
                                {
                                    // A hit within the exact radius: the feature is drawn at the
                                    // returned point itself, projected into the feature's spatial
                                    // reference, rather than shifted by OffsetAirport.
                                    offsetPoint = intersectPoint;
                                    offsetPoint.Project(pFeature.Shape.SpatialReference);
                                    m_pFeatureDict.Add(pFeature.OID, offsetPoint);

                                    // This is for the exactSearchPoly section of the else statement
                                    if (bEditingSession == true && fieldIndex != -1)
                                    {
                                        // offsetPoint and intersectPoint are the same object here,
                                        // so intersectPoint is reassigned to the original location
                                        // before the difference is taken.
                                        intersectPoint = pFeature.ShapeCopy as IPoint;

                                        pFeature.set_Value(fieldIndex, Convert.ToString(Math.Round((offsetPoint.X - intersectPoint.X) * (pProjCS.CoordinateUnit.MetersPerUnit) * 100 / m_pMap.MapScale, 5)) + ", " + Convert.ToString(Math.Round((offsetPoint.Y - intersectPoint.Y) * (pProjCS.CoordinateUnit.MetersPerUnit) * 100 / m_pMap.MapScale, 5)));

                                        int nLastUpdateIndex = -1;
                                        if (pFeature != null)
                                        {
                                            nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                            if (nLastUpdateIndex != -1)
                                                pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                        }
                                        Cursor.UpdateFeature(pFeature);
                                    }

                                    if (bFinalSaveGeometry)
                                    {
                                        ISet pSet = new ESRI.ArcGIS.esriSystem.SetClass();
                                        pSet.Add(pFeature);
                                        pSet.Reset();

                                        IPoint pFromPt = pFeature.ShapeCopy as IPoint;
                                        IPoint pToPt = offsetPoint;

                                        ILine pLine = new LineClass();
                                        pLine.PutCoords(pFromPt, pToPt);
                                        pLine.SpatialReference = pFeature.Shape.SpatialReference;

                                        IFeatureEdit pFEdit = pSet.Next() as IFeatureEdit;
                                        while (pFEdit != null)
                                        {
                                            pFEdit.MoveSet(pSet, pLine);

                                            int nLastUpdateIndex = -1;
                                            if (pFeature != null)
                                            {
                                                nLastUpdateIndex = pFeature.Fields.FindField("LastUpdate");
                                                if (nLastUpdateIndex != -1)
                                                    pFeature.set_Value(pFeature.Fields.FindField("LastUpdate"), System.DateTime.Now);
                                            }

                                            pFeature.Store();

                                            pFEdit = pSet.Next() as IFeatureEdit;
                                        }
                                    }

                                    Utilities.DrawSymbol(rotatedSym as ISymbol, offsetPoint, Display);
                                }
                            }

                            // Each feature's COM reference is released before the next row is
                            // read.
                            if (pFeature != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                                pFeature = null;
                            }
                            pFeature = Cursor.NextFeature();

                            if (TrackCancel != null)
                                cont = TrackCancel.Continue();
                        }
                        // Edits are saved only when this draw opened the session.
                        if (bEditingSession == true && fieldIndex != -1)
                        {
                            session.StopEditing(true);
                        }
                        // The cache-building pass ends here and skips the plain drawing loop.
                        return;
                    }
                }

                // IF WE HAVENT BEEN RETURNED YET, THEN THE FEATURES ARENT GETTING OFFSET
                if ((m_pMap.SpatialReference is IProjectedCoordinateSystem) == false)
                    m_pFeatureDict = null;

                // Reached when the map is not projected, no fixed layer was found, or the cache
                // already exists. For an unprojected map the cache was dropped just above, so
                // every feature is drawn at its own point.
                while (pFeature != null && cont)
                {
                    ISymbol symbol = null;
                    if (m_pUniqueValueRenderer == null)
                        symbol = m_pLegendGroup.get_Class(0).Symbol;
                    else
                        symbol = Utilities.GetSymbol(pFeature, m_pUniqueValueRenderer);

                    IMarkerSymbol rotatedSym = Utilities.RotatedSymbol(m_pPLTSUtils, pFeature, m_sRotationField, symbol as IMarkerSymbol);

                    if (m_pFeatureDict == null)
                        Utilities.DrawSymbol(rotatedSym as ISymbol, pFeature.ShapeCopy as IPoint, Display);
                    else
                    {
                        // A cached point is used only for features of the class the cache was
                        // built from. Features absent from the cache are drawn at their own
                        // location.
                        if (pFC == m_pCacheFC && m_pFeatureDict.ContainsKey(pFeature.OID))
                            Utilities.DrawSymbol(rotatedSym as ISymbol, m_pFeatureDict[pFeature.OID], Display);
                        else
                            Utilities.DrawSymbol(rotatedSym as ISymbol, pFeature.ShapeCopy as IPoint, Display);
                    }

                    if (pFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                        pFeature = null;
                    }
                    pFeature = Cursor.NextFeature();

                    if (TrackCancel != null)
                        cont = TrackCancel.Continue();
                }

                // RELEASE
                if (pFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                    pFeature = null;
                }

                // The cursor is released once the plain loop finishes.
                if (Cursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Cursor);
                    Cursor = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);

                // On error, editing is stopped with a save whenever the workspace supports
                // editing.
                if (workspace is IWorkspaceEdit)
                {
                    session.StopEditing(true);
                }
            }
        }

        /// <summary>
        /// The exclusion set is ignored, so every feature the cursor returns is drawn.
        /// </summary>
        public IFeatureIDSet ExclusionSet { set { } }

        /// <summary>
        /// Requests all fields, so the rotation, offset, MAPID and LastUpdate fields are present on
        /// every feature Draw receives.
        /// </summary>
        public void PrepareFilter(IFeatureClass fc, IQueryFilter queryFilter)
        {
            try
            {
                queryFilter.SubFields = "*";
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Reports only the geography phase, although Draw also draws when called for the selection
        /// phase.
        /// </summary>
        public bool get_RenderPhase(esriDrawPhase DrawPhase)
        {
            try
            {
                return DrawPhase == esriDrawPhase.esriDPGeography;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the same symbol Draw uses: the unique-value symbol or legend class 0, rotated by
        /// the feature's rotation field. The drawn position plays no part.
        /// </summary>
        public ISymbol get_SymbolByFeature(IFeature Feature)
        {
            try
            {
                if (Feature == null)
                    return null;

                ISymbol symbol = null;
                if (m_pUniqueValueRenderer == null)
                    symbol = m_pLegendGroup.get_Class(0).Symbol;
                else
                    symbol = Utilities.GetSymbol(Feature, m_pUniqueValueRenderer);

                IMarkerSymbol rotatedSym = Utilities.RotatedSymbol(m_pPLTSUtils, Feature, m_sRotationField, symbol as IMarkerSymbol);

                return rotatedSym as ISymbol;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return null;
            }
        }

        #endregion

        #region Implementation of IPersistVariant

        /// <summary>
        /// Returns a new UID on each call, holding the ProgId from the class attribute.
        /// </summary>
        public ESRI.ArcGIS.esriSystem.UID ID
        {
            get
            {
                ESRI.ArcGIS.esriSystem.UID clsid = new UIDClass();
                clsid.Value = "PointOffsetRenderer.OffsetRenderer";
                return clsid;
            }
        }

        /// <summary>
        /// Reads the settings in exactly the order Save writes them. A stream with any other
        /// version leaves every setting as it was, after only the version number has been read.
        /// </summary>
        public override void Load(IStream pstm)
        {
            try
            {
                base.Load(pstm);

                if (pstm != null)
                {
                    int version = m_oPersistStreamHelper.ReadInt32(pstm);
                    if (version == 1)
                    {
                        // Restores the map index and, when the application is available, looks the
                        // map up at that index.
                        m_lMapIndex = m_oPersistStreamHelper.ReadInt32(pstm);
                        if (m_pApp != null)
                            m_pMap = Utilities.GetMapAtIndex((IMxDocument)m_pApp.Document, m_lMapIndex);
                        // The legend group, fixed layer and unique value renderer come back as
                        // persisted objects. The draw cache is not part of the stream.
                        m_pLegendGroup = (ILegendGroup)m_oPersistStreamHelper.ReadObjectSafely(pstm);
                        m_pFixedLayer = (IFeatureLayer)m_oPersistStreamHelper.ReadObjectSafely(pstm);
                        m_dExactSearchDist = m_oPersistStreamHelper.ReadDouble(pstm);
                        m_dOffsetSearchDist = m_oPersistStreamHelper.ReadDouble(pstm);
                        m_dOffsetDist = m_oPersistStreamHelper.ReadDouble(pstm);
                        m_bToggle = m_oPersistStreamHelper.ReadBoolean(pstm);
                        m_sRotationField = m_oPersistStreamHelper.ReadString(pstm);
                        m_sOffsetField = m_oPersistStreamHelper.ReadString(pstm);
                        m_bUpdateOffsetField = m_oPersistStreamHelper.ReadBoolean(pstm);
                        m_pUniqueValueRenderer = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IUniqueValueRenderer;
                        m_RotationType = (esriSymbolRotationType)m_oPersistStreamHelper.ReadInt32(pstm);

                        // The save-geometry flag is read last, matching the last value Save
                        // writes.
                        m_bSaveGeometryField = m_oPersistStreamHelper.ReadBoolean(pstm);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Writes the version and then every setting in Load's order. A new setting must be added
        /// at the same position in both methods, and Load accepts only version 1.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            try
            {
                base.Save(pstm, fClearDirty);

                if (pstm != null)
                {
                    m_oPersistStreamHelper.SaveInt32(pstm, c_Version);

                    // The map is stored as its index in the document, or -1 when no map is held.
                    if (m_pMap != null)
                        m_oPersistStreamHelper.SaveInt32(pstm, Utilities.GetMapIndex(m_pApp.Document as IMxDocument, m_pMap));
                    else
                        m_oPersistStreamHelper.SaveInt32(pstm, -1);

                    m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pLegendGroup as ESRI.ArcGIS.esriSystem.IPersist);
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pFixedLayer as ESRI.ArcGIS.esriSystem.IPersist);
                    m_oPersistStreamHelper.SaveDouble(pstm, m_dExactSearchDist);
                    m_oPersistStreamHelper.SaveDouble(pstm, m_dOffsetSearchDist);
                    m_oPersistStreamHelper.SaveDouble(pstm, m_dOffsetDist);
                    m_oPersistStreamHelper.SaveBoolean(pstm, m_bToggle);
                    m_oPersistStreamHelper.SaveString(pstm, m_sRotationField);
                    m_oPersistStreamHelper.SaveString(pstm, m_sOffsetField);
                    m_oPersistStreamHelper.SaveBoolean(pstm, m_bUpdateOffsetField);
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pUniqueValueRenderer as ESRI.ArcGIS.esriSystem.IPersist);
                    m_oPersistStreamHelper.SaveInt32(pstm, (int)m_RotationType);

                    m_oPersistStreamHelper.SaveBoolean(pstm, m_bSaveGeometryField);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region IOffsetRenderer Implementations

        /// <summary>
        /// Replaces the shared map. Draw fetches the map from the document again whenever the map
        /// index is not -1.
        /// </summary>
        public IMap Map
        {
            get
            {
                return m_pMap;
            }
            set
            {
                m_pMap = value;
            }
        }

        /// <summary>
        /// Draw looks this layer up again by name before each cache build, so its name is what
        /// matters.
        /// </summary>
        public IFeatureLayer FixedLayer
        {
            get
            {
                return m_pFixedLayer;
            }
            set
            {
                m_pFixedLayer = value;
            }
        }

        /// <summary>
        /// Exposes the exact search distance (default 0.05), which Draw scales like the other two
        /// distances.
        /// </summary>
        public double CoincidentalSearchDistance
        {
            get
            {
                return m_dExactSearchDist;
            }
            set
            {
                m_dExactSearchDist = value;
            }
        }

        /// <summary>
        /// Distance OffsetAirport receives after scaling (default 0.35).
        /// </summary>
        public double OffsetDistance
        {
            get
            {
                return m_dOffsetDist;
            }
            set
            {
                m_dOffsetDist = value;
            }
        }

        /// <summary>
        /// Radius of the wider search (default 0.25), scaled like the other distances.
        /// </summary>
        public double OffsetSearchDistance
        {
            get
            {
                return m_dOffsetSearchDist;
            }
            set
            {
                m_dOffsetSearchDist = value;
            }
        }


        /// <summary>
        /// Setting this switches both per-feature symbols and every legend answer to the given
        /// renderer.
        /// </summary>
        public IUniqueValueRenderer UniqueValueRenderer
        {
            get
            {
                return m_pUniqueValueRenderer;
            }
            set
            {
                m_pUniqueValueRenderer = value;
            }
        }

        /// <summary>
        /// An empty string stops Draw from reading stored offsets.
        /// </summary>
        public string OffsetField
        {
            get
            {
                return m_sOffsetField;
            }
            set
            {
                m_sOffsetField = value;
            }
        }

        /// <summary>
        /// One-shot flag that Draw clears when it starts writing the offset field.
        /// </summary>
        public bool UpdateOffsetField
        {
            get
            {
                return m_bUpdateOffsetField;
            }
            set
            {
                m_bUpdateOffsetField = value;
            }
        }

        /// <summary>
        /// Returns OID-to-point pairs for cached points inside the envelope of the given geometry.
        /// For example, with cache {5: (10,10), 7: (90,90)} and an envelope from 0 to 50, only OID
        /// 5 is returned. Returns null when the cache is missing or empty.
        /// </summary>
        public System.Collections.IDictionary QueryDrawCache(IGeometry SearchGeoemetry)
        {
            try
            {
                if ((m_pFeatureDict != null) && (m_pFeatureDict.Count > 0))
                {
                    Dictionary<int, IGeometry> outDic = new Dictionary<int, IGeometry>();

                    IRelationalOperator selectRelOp = SearchGeoemetry.Envelope as IRelationalOperator;
                    for (int i = 0; i <= m_pFeatureDict.Count - 1; i++)
                    {
                        IGeometry eachOffsetPoint = m_pFeatureDict[m_pFeatureDict.Keys.ElementAt(i)] as IGeometry;
                        if (selectRelOp.Contains(eachOffsetPoint))
                            outDic.Add(m_pFeatureDict.Keys.ElementAt(i), eachOffsetPoint);
                    }
                    return outDic;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Replaces the cached point only for an OID already present and returns true. An unknown
        /// OID or a missing cache returns false and adds nothing.
        /// </summary>
        public bool UpdateFeatureCache(int OID, IPoint pPoint)
        {
            try
            {
                if ((m_pFeatureDict != null) && (m_pFeatureDict.ContainsKey(OID)))
                {
                    m_pFeatureDict.Remove(OID);
                    m_pFeatureDict.Add(OID, pPoint);

                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return false;
            }
        }

        public bool PropertyPageToggle
        {
            get
            {
                return m_bToggle;
            }
            set
            {
                // The property pages are showing, so force a re-calculation.  This is VERY IMPORTANT!!!
                m_bToggle = value;
                // Any assignment clears the cache, whatever the new value, so the next draw
                // recomputes every position.
                m_pFeatureDict = null;
            }
        }

        public void ResetFeatureCache()
        {
            try
            {
                // Dropping the cache makes the next Draw on a projected map rebuild it from the
                // fixed layer.
                m_pFeatureDict = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region Legen Info

        /// <summary>
        /// One-shot flag that Draw clears at the start of the pass that moves stored geometry.
        /// </summary>
        public bool SaveGeometryField
        {
            get
            {
                return m_bSaveGeometryField;
            }
            set
            {
                m_bSaveGeometryField = value;
            }
        }


        /// <summary>
        /// Without a unique value renderer this is 1, or 0 if no legend group exists. Otherwise the
        /// count comes from that renderer.
        /// </summary>
        public int LegendGroupCount
        {
            get
            {
                if (m_pUniqueValueRenderer == null)
                {
                    if (m_pLegendGroup == null)
                        return 0;
                    else
                        return 1;
                }
                else
                {
                    ILegendInfo pLegendInfo = m_pUniqueValueRenderer as ILegendInfo;
                    return pLegendInfo.LegendGroupCount;
                }
            }
        }

        /// <summary>
        /// No legend item is supplied.
        /// </summary>
        public ILegendItem LegendItem
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Without a unique value renderer the symbols are never graduated, and the setter does
        /// nothing.
        /// </summary>
        public bool SymbolsAreGraduated
        {
            get
            {
                if (m_pUniqueValueRenderer == null)
                    return false;
                else
                {
                    ILegendInfo pLegendInfo = m_pUniqueValueRenderer as ILegendInfo;
                    return pLegendInfo.SymbolsAreGraduated;
                }
            }
            set
            {
                if (m_pUniqueValueRenderer != null)
                {
                    ILegendInfo pLegendInfo = m_pUniqueValueRenderer as ILegendInfo;
                    pLegendInfo.SymbolsAreGraduated = value;
                }
            }
        }

        /// <summary>
        /// Without a unique value renderer the index is ignored and the single legend group is
        /// returned.
        /// </summary>
        public ILegendGroup get_LegendGroup(int Index)
        {
            try
            {
                if (m_pUniqueValueRenderer == null)
                    return m_pLegendGroup;
                else
                {
                    ILegendInfo pLegendInfo = m_pUniqueValueRenderer as ILegendInfo;
                    return pLegendInfo.get_LegendGroup(Index);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return null;
            }
        }
        #endregion

        #region IRotationRenderer Implementations

        /// <summary>
        /// Name of the field that RotatedSymbol reads for each feature in Draw and in the symbol
        /// lookups.
        /// </summary>
        public string RotationField
        {
            get
            {
                return m_sRotationField;
            }
            set
            {
                m_sRotationField = value;
            }
        }

        /// <summary>
        /// The rotation type is stored and persisted as an integer.
        /// </summary>
        public esriSymbolRotationType RotationType
        {
            get
            {
                return m_RotationType;
            }
            set
            {
                m_RotationType = value;
            }
        }


        #endregion

        #region ILookupSymbol Implementations

        /// <summary>
        /// firstPass is ignored, and the result is the same as get_SymbolByFeature.
        /// </summary>
        public ISymbol LookupSymbol(bool firstPass, IFeature Feature)
        {
            try
            {
                if (Feature == null)
                    return null;

                ISymbol symbol = null;
                if (m_pUniqueValueRenderer == null)
                    symbol = m_pLegendGroup.get_Class(0).Symbol;
                else
                    symbol = Utilities.GetSymbol(Feature, m_pUniqueValueRenderer);

                IMarkerSymbol rotatedSym = Utilities.RotatedSymbol(m_pPLTSUtils, Feature, m_sRotationField, symbol as IMarkerSymbol);

                return rotatedSym as ISymbol;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Nothing is cached per symbol, so there is nothing to reset.
        /// </summary>
        public void ResetLookupSymbol(ISymbol Symbol) { }


        #endregion
    }
}
