/*
 * Lets an editor reshape nautical light-sector lines in ArcMap: a click or a dragged rectangle
 * selects LightSectorsL features, and a drag that starts on a light sector scales the gathered
 * sectors about their light position, then stores the new shapes in one edit operation. OnClick
 * must run first, since it resolves the layer, the AidsToNavigationP class, the spatial reference
 * and the empty rectangle that the mouse handlers use. The mouse handlers share state: the
 * mouse-down point marks a pressed button, m_blnReadyToResize chooses between rubber-band
 * selection and resizing, and m_oLightSectors holds the snapshot that Resize updates and SaveEdits
 * writes. Arcs snap their ends onto the ends of other, unselected arcs that lie along the same
 * radial lines. In layout view, coordinates are converted to the focus map's frame before queries
 * and measurements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;
using IPoint = ESRI.ArcGIS.Geometry.IPoint;
using Cursor = System.Windows.Forms.Cursor;
using Color = System.Drawing.Color;

namespace ESRI.Production.Nautical.Tools
{
    /// <summary>
    /// The tool  allows User to edit Light Sectors.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A855EDD7-B642-4D88-A9BB-6592760BBFAD")]
    [ComVisible(true)]  
    public sealed class LightSectorsEditingTool : BaseTool
    {

        #region Constructor

        /// <summary>
        /// Fills the BaseTool display fields from localized resources and builds both cursors from
        /// embedded cursor bytes; the Cursor objects stay in fields so the handles passed to ArcMap
        /// keep an owner for the tool's lifetime.
        /// </summary>
        public LightSectorsEditingTool()
        {
            m_oLightSectors = new List<LightSector>();
            m_category = Resources.NauticalCartographyComponentCategory; //localizable text 
            m_caption = Resources.ELT_ToolCaption;  //localizable text 
            m_message = Resources.ELT_ToolMessage;  //localizable text 
            m_toolTip = Resources.ELT_Tooltip;  //localizable text
            m_name = "NauticalCartography_EditLightSector"; //unique id, non-localizable (e.g. "MyCategory_MyTool")
            m_bitmap = Resources.LightSectorsEditingToolBitmap;

            m_oCursorEdit = new Cursor(new MemoryStream(Resources.LightSectorsEditingCursor));
            m_intCursorEdit = m_oCursorEdit.Handle.ToInt32();
            m_oCursorResize = new Cursor(new MemoryStream(Resources.LightSectorsEditingResizeCursor));
            m_intCursorResize = m_oCursorResize.Handle.ToInt32();
        }

        /// <summary>
        /// Runs when the assembly is registered for COM and adds the class to the ArcMap command
        /// category; UnregisterFunction below undoes it.
        /// </summary>
        [ComRegisterFunction]
        [ComVisible(true)]
        static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction]
        [ComVisible(true)]
        static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }

        static void ArcGISCategoryRegistration(Type registerType)
        {
            // The doubled braces in the format string are literal, so a GUID G yields the key
            // HKEY_CLASSES_ROOT\CLSID\{G}.
            MxCommands.Register(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }

        static void ArcGISCategoryUnregistration(Type registerType)
        {
            MxCommands.Unregister(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }

        #endregion

        #region Overriden Class Methods

        /// <summary>
        /// Occurs when this tool is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            // Caches the application, its document and the shared editor wrapper, which the other
            // overrides read.
            m_ipApplication = hook as IApplication;
            m_ipMxDocument = (IMxDocument)m_ipApplication.Document;
            m_oEditorWrapper = EditorWrapper.GetInstance(m_ipApplication);
        }

        /// <summary>
        /// Hovering over a light sector, tracked by OnMouseMove while no button is down, switches
        /// to the resize cursor; otherwise the edit cursor is shown.
        /// </summary>
        public override int Cursor
        {
            get
            {
                if (!m_blnReadyToResize)
                    return m_intCursorEdit;

                return m_intCursorResize;
            }
        } 

        public override void OnClick()
        {
            try
            {
                // Only a LightSectorsL layer whose data lives in the workspace being edited is
                // accepted, the same test Enabled applies; without one the tool deactivates
                // itself.
                m_ipLightSectorsLFeatureLayer = m_ipMxDocument.FocusMap.FindFeatureLayersByName(c_strLightSectorsFeatureClassName, true).FirstOrDefault(fl => ((IDataset)fl.FeatureClass).Workspace == m_oEditorWrapper.EditWorkspace);
                if (m_ipLightSectorsLFeatureLayer == null)
                {
                    m_ipApplication.CurrentTool = null;
                    return;
                }

                m_ipLightSectorsLFeatureClass = m_ipLightSectorsLFeatureLayer.FeatureClass;
                IWorkspace ipWorkspace = ((IDataset)m_ipLightSectorsLFeatureClass).Workspace;

                // The anchors of non-sector features are looked up in AidsToNavigationP from the
                // same workspace; when it is absent a message is shown and the remaining state is
                // left unset.
                if (!ipWorkspace.DatasetExists(c_strAidsToNavigationFeatureClassName))
                {
                    System.Windows.Forms.MessageBox.Show(Resources.ELT_AidsToNavigationIsMissing, Resources.ELT_Caption);
                    return;
                }

                m_ipAidsToNavigationPFeatureClass = ipWorkspace.OpenTable(c_strAidsToNavigationFeatureClassName) as IFeatureClass;

                // The light-sector spatial reference is the common frame for tolerances, projected
                // mouse points and scaling; the rectangle starts empty, and an empty rectangle
                // later means a plain click rather than a drag.
                m_ipLightSectorsLSpatialReference = ((IGeoDataset)m_ipLightSectorsLFeatureClass).SpatialReference;
                m_ipPolygon = new PolygonClass();
                m_ipPolygon.SetEmpty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.ToString(), ex);
            }
        } 

        /// <summary>
        /// Converts the pixel to map coordinates of the application's display and keeps it as the
        /// drag start, which also marks the button as pressed for OnMouseMove. In resize mode the
        /// sectors to move are snapshotted now, before any movement.
        /// </summary>
        public override void OnMouseDown(int Button, int Shift, int X, int Y)
        {
            try
            {
                m_ipMouseDownLocation = ((IMxApplication)m_ipApplication).Display.DisplayTransformation.ToMapPoint(X, Y); 
                m_blnReadyToResize = IsReadyToResize(m_ipMouseDownLocation, Shift);

                if (m_blnReadyToResize)
                    SetSelectedLightSectors();

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.ToString(), ex);
            }
        }

        public override void OnMouseMove(int Button, int Shift, int X, int Y)
        {
            try
            {
                IPoint ipCurrentLocation = ((IMxApplication)m_ipApplication).Display.DisplayTransformation.ToMapPoint(X, Y);

                // A non-null drag start means a button is held: the move either grows the
                // selection rectangle or rescales the snapshot. With no button held, only the
                // hover state behind the Cursor property is refreshed.
                if (m_ipMouseDownLocation != null)
                {
                    if (!m_blnReadyToResize)
                        DrawPolygon(ipCurrentLocation);
                    else
                        Resize(ipCurrentLocation);
                }
                else
                    m_blnReadyToResize = IsReadyToResize(ipCurrentLocation, Shift);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.ToString(), ex);
            } 
        }

        /// <summary>
        /// Ends a gesture: a resize is written back, anything else becomes a selection. The shared
        /// state is then reset, and the hover test is repeated at the release point so the cursor
        /// is right before the mouse moves again.
        /// </summary>
        public override void OnMouseUp(int Button, int Shift, int X, int Y)
        {
            if (m_blnReadyToResize)
                SaveEdits();
            else
                // Select active layer objects
                SelectFeatures(Shift);

            // Removes the rubber band or stretched preview drawn straight to the screen during the
            // drag.
            DisplayUtility.ClearScreen(m_ipApplication);
            m_ipPolygon.SetEmpty();
            m_ipMouseDownLocation = null;
            IPoint ipCurrentLocation = ((IMxApplication)m_ipApplication).Display.DisplayTransformation.ToMapPoint(X, Y);
            m_blnReadyToResize = IsReadyToResize(ipCurrentLocation, Shift);
        }

        public override bool Enabled
        {
            get
            {
                // The checks short-circuit in order: extension enabled, edit session running, then
                // a LightSectorsL layer from the edit workspace in the focus map.
                return ExtensionUtility.IsExtensionEnabled(typeof (NauticalSolutionExtension), m_ipApplication) &&
                       m_oEditorWrapper.IsEditSessionStarted &&
                       m_ipMxDocument.FocusMap.FindFeatureLayersByName(c_strLightSectorsFeatureClassName, true).Any(fl => ((IDataset)fl.FeatureClass).Workspace == m_oEditorWrapper.EditWorkspace);
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Builds an intersects filter on the light-sector shape field. With blnDoBuffer the
        /// geometry is first buffered by the search tolerance, so a click point becomes a small
        /// disc that can hit a thin line; results are requested in the geometry's own spatial
        /// reference.
        /// </summary>
        private ISpatialFilter CreateSpatialFilter(IGeometry ipGeometry, bool blnDoBuffer = false)
        {
            ipGeometry = blnDoBuffer ? ((ITopologicalOperator)ipGeometry).Buffer(GetTolerance()) : ipGeometry;
            ISpatialFilter ipSpatialFilter = new SpatialFilterClass();
            ipSpatialFilter.GeometryField = m_ipLightSectorsLFeatureClass.ShapeFieldName;
            ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            ipSpatialFilter.Geometry = ipGeometry;
            ipSpatialFilter.set_OutputSpatialReference(m_ipLightSectorsLFeatureClass.ShapeFieldName, ipGeometry.SpatialReference);

            return ipSpatialFilter;
        }

        /// <summary>
        /// Starts from the document's search tolerance; in layout view the value is taken as inches
        /// and converted with ConvertUnit against the light-sector spatial reference, so the buffer
        /// is expressed in that reference's units.
        /// </summary>
        private double GetTolerance()
        {
            double dTolerance = ((IMxDocument)m_ipApplication.Document).SearchTolerance;
            if (m_ipMxDocument.ActiveView is IPageLayout)
                dTolerance = dTolerance.ConvertUnit(esriUnits.esriInches, m_ipLightSectorsLSpatialReference);
            
            return dTolerance;
        }

        /// <summary>
        /// Turns the finished gesture into a selection on the light-sector layer; a layer that is
        /// not selectable is left alone.
        /// </summary>
        private void SelectFeatures(int intShift)
        {
            if (!m_ipLightSectorsLFeatureLayer.Selectable)
                return;

            ISpatialFilter ipSpatialFilter = null;

            // In layout view both the rectangle and the click point are still page coordinates and
            // are moved into the focus map's frame first; in data view both calls return at once.
            TransformPolygon();
            TransformPoint(m_ipMouseDownLocation);

            // The rectangle is non-empty only when DrawPolygon ran, meaning the pointer moved with
            // the button down outside resize mode; otherwise the click point, buffered by the
            // tolerance, is used. With neither, nothing is selected.
            if (!m_ipPolygon.IsEmpty) 
            {
                // Simplify makes the ring topologically valid, whatever direction the drag took,
                // before it serves as the filter geometry.
                m_ipPolygon.Simplify();
                ipSpatialFilter = CreateSpatialFilter(m_ipPolygon);
            }
            else if (m_ipMouseDownLocation != null) 
            {
                ipSpatialFilter = CreateSpatialFilter(m_ipMouseDownLocation, true);
            }

            if (ipSpatialFilter == null)
                return;

            ((IFeatureSelection)m_ipLightSectorsLFeatureLayer).SelectFeatures(ipSpatialFilter, intShift == c_intShift 
                                                                                    ? esriSelectionResultEnum.esriSelectionResultXOR
                                                                                    : esriSelectionResultEnum.esriSelectionResultNew, false);
            ((IActiveView)m_ipMxDocument.FocusMap).PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, ((IActiveView)m_ipMxDocument.FocusMap).Extent);
        }

        /// <summary>
        /// Converts the rectangle from page-layout coordinates to the focus map's coordinates by
        /// going through device pixels: the page transformation writes the envelope into
        /// ipRectangle, and the map transformation writes that pixel rectangle back into the same
        /// envelope as map coordinates.
        /// </summary>
        private void TransformPolygon()
        {
            if (!(m_ipMxDocument.ActiveView is IPageLayout) || m_ipPolygon.IsEmpty)
                return;

            tagRECT ipRectangle = new tagRECT();
            IEnvelope ipEnvelope = m_ipPolygon.Envelope;
            IDisplayTransformation ipPageDisplayTransformation = ((IActiveView)m_ipMxDocument.PageLayout).ScreenDisplay.DisplayTransformation;
            IDisplayTransformation ipMapDisplayTransformation = ((IActiveView)m_ipMxDocument.FocusMap).ScreenDisplay.DisplayTransformation;
            ipPageDisplayTransformation.TransformRect(ipEnvelope, ref ipRectangle, (int)(esriDisplayTransformationEnum.esriTransformToDevice | esriDisplayTransformationEnum.esriTransformPosition));
            ipMapDisplayTransformation.TransformRect(ipEnvelope, ref ipRectangle, (int)(esriDisplayTransformationEnum.esriTransformToMap | esriDisplayTransformationEnum.esriTransformPosition));
            // When the map and the light sectors use different coordinate systems the envelope is
            // also projected, so the filter geometry is in the light-sector reference.
            if (!CoordinateSystemsCoincide(m_ipMxDocument.FocusMap.SpatialReference)) 
                ipEnvelope.Project(m_ipLightSectorsLSpatialReference); 

            ((ISegmentCollection)m_ipPolygon).SetRectangle(ipEnvelope);
        }

        /// <summary>
        /// Same page-to-map round trip as TransformPolygon, applied to the point's degenerate
        /// envelope. The point is changed in place; a null point or data view leaves it untouched.
        /// </summary>
        private void TransformPoint(IPoint ipPoint)
        {
            if (!(m_ipMxDocument.ActiveView is IPageLayout) || ipPoint == null)
                return;

            tagRECT ipRectangle = new tagRECT();
            IEnvelope ipEnvelope = ipPoint.Envelope;
            IDisplayTransformation ipPageDisplayTransformation = ((IActiveView)m_ipMxDocument.PageLayout).ScreenDisplay.DisplayTransformation;
            IDisplayTransformation ipMapDisplayTransformation = ((IActiveView)m_ipMxDocument.FocusMap).ScreenDisplay.DisplayTransformation;
            ipPageDisplayTransformation.TransformRect(ipEnvelope, ref ipRectangle, (int)(esriDisplayTransformationEnum.esriTransformToDevice | esriDisplayTransformationEnum.esriTransformPosition));
            ipMapDisplayTransformation.TransformRect(ipEnvelope, ref ipRectangle, (int)(esriDisplayTransformationEnum.esriTransformToMap | esriDisplayTransformationEnum.esriTransformPosition));
            if (!CoordinateSystemsCoincide(m_ipMxDocument.FocusMap.SpatialReference))
                ipEnvelope.Project(m_ipLightSectorsLSpatialReference);

            // For a point the envelope's XMin and YMin are the converted coordinates, now on a
            // whole-pixel position after the round trip.
            ipPoint.PutCoords(ipEnvelope.XMin, ipEnvelope.YMin);
        }

        /// <summary>
        /// Compares the given reference with the light-sector reference through IClone.IsEqual.
        /// </summary>
        private bool CoordinateSystemsCoincide(ISpatialReference ipSpatialReference)
        {
            var ipMapClone = ipSpatialReference as IClone;
            var ipLightSectorsClone = m_ipLightSectorsLSpatialReference as IClone;
            return ipMapClone.IsEqual(ipLightSectorsClone);
        }

        /// <summary>
        /// Rebuilds the selection rectangle from the drag start and the current point and draws its
        /// outline as a temporary screen graphic, replacing the previous one.
        /// </summary>
        private void DrawPolygon(IPoint ipMouseCurrentLocation)
        {
            IEnvelope ipEnvelope = new EnvelopeClass();
            ipEnvelope.SpatialReference = ipMouseCurrentLocation.SpatialReference;
            // The corners come from both points: a start of (0, 10) and a current point of (5, 2)
            // give an envelope spanning X 0 to 5 and Y 2 to 10.
            ipEnvelope.PutCoords(m_ipMouseDownLocation.X, ipMouseCurrentLocation.Y, ipMouseCurrentLocation.X, m_ipMouseDownLocation.Y);
            ((ISegmentCollection)m_ipPolygon).SetRectangle(ipEnvelope);

            DisplayUtility.ClearScreen(m_ipApplication);

            // In data view with a reference scale the outline width is MapScale divided by
            // ReferenceScale, e.g. 1:50,000 over 1:25,000 gives 2; a reference scale of 0 means
            // none and keeps the width at 1, avoiding a division by zero.
            double dLineSymbolWidth = 1;
            if (!(m_ipMxDocument.ActiveView is IPageLayout))
            {
                IMap ipMap = m_ipMxDocument.ActiveView.FocusMap;
                if (ipMap.ReferenceScale != 0)
                    dLineSymbolWidth = ipMap.MapScale / ipMap.ReferenceScale;
            }

            // Transparent fill with a not-XOR outline, so the line inverts the pixels beneath it
            // and stays visible over any background.
            var ipSymbol = new SimpleFillSymbolClass() 
            {
                Color = DisplayUtility.ConvertToEsriColor(Color.Transparent, true),
                Outline = new SimpleLineSymbolClass() { Color = DisplayUtility.ConvertToEsriColor(Color.Black, true), ROP2 = esriRasterOpCode.esriROPNotXOrPen, Width = dLineSymbolWidth }
            };
            DisplayUtility.DrawGraphicGeometry(m_ipApplication, ipSymbol, m_ipPolygon);
        }

        /// <summary>
        /// Gets the Light Sectors which are selected to transforms.
        /// </summary>
        private void SetSelectedLightSectors()
        {
            // Rebuilds the snapshot of sectors that Resize will scale and SaveEdits will write,
            // pairing each feature with the point it scales about.
            m_oLightSectors.Clear();

            foreach (IRow ipRow in m_ipLightSectorsLFeatureLayer.FindRows(null, true)) 
            {
                int clmSymbol  = m_ipLightSectorsLFeatureClass.FindField(c_strSymbolFieldName);
                int clmAidLnam = m_ipLightSectorsLFeatureClass.FindField(Constants.COMMON_FIELD_LNAM);

                string     strAidLnam = (string)ipRow.GetValue(clmAidLnam);
                // SYMBOL is read as a double and compared with c_dSectorSymbol (101) and
                // c_dArcSymbol (102); any value other than 101 goes down the aid-lookup branch.
                double     dSymbol    = (double)ipRow.GetValue(clmSymbol);
                IPolyline  ipLightSectorsLPolyline = ((IFeature)ipRow).ShapeCopy as IPolyline;
                IPoint     ipLightSectorPoint      = null;

                if (dSymbol == c_dSectorSymbol) 
                {
                    // If feature is a sector, take its from point. 
                    ipLightSectorPoint = ipLightSectorsLPolyline.FromPoint;
                }
                else 
                {
                    // If feature is an arc, find its sector. 
                    IQueryFilter ipQueryFilter = new QueryFilterClass();
                    // Single quotes inside the LNAM value are doubled so it stays one SQL literal:
                    // a value ab'c becomes 'ab''c'. The first matching aid point becomes the
                    // anchor; with no match the row gets no anchor and is skipped below.
                    ipQueryFilter.WhereClause = Constants.COMMON_FIELD_LNAM + " = '" + (strAidLnam ?? string.Empty).Replace("'", "''") + "'";
                    IFeature ipAidFeature = m_ipAidsToNavigationPFeatureClass.FindFeatures(ipQueryFilter, true).
                                                                          FirstOrDefault();
                    if (ipAidFeature != null)
                        ipLightSectorPoint = ipAidFeature.ShapeCopy as IPoint;
                }

                // Adds the light sector/symbol pair to internal list. 
                IFeatureRenderer ipRenderer = ((IGeoFeatureLayer)m_ipLightSectorsLFeatureLayer).Renderer;
                if (ipLightSectorPoint != null)
                {
                    // The renderer's symbol for this feature is cloned so the preview draws with
                    // the feature's own look through a separate instance.
                    ISymbol symbol = ((IClone)ipRenderer.get_SymbolByFeature((IFeature)ipRow)).Clone() as ISymbol;

                    LightSector lightSector;

                    // Only features with the arc symbol get snap points; every other anchored
                    // feature becomes a plain LightSector that scales freely.
                    if (dSymbol == c_dArcSymbol)
                    {
                        lightSector = new ArcLightSector(ipRow.OID, ipLightSectorPoint, ipLightSectorsLPolyline,
                            symbol, GetArcSnapPoints(ipLightSectorPoint, ipLightSectorsLPolyline));
                    }
                    else
                    {
                        lightSector = new LightSector(ipRow.OID, ipLightSectorPoint, ipLightSectorsLPolyline, symbol);                        
                    } 
                    
                    m_oLightSectors.Add(lightSector);
                }
            }
        }

        /// <summary>
        /// Writes every snapshot polyline back by OID inside one edit operation; an OID no longer
        /// found is skipped. A snapshot never resized still holds a clone of its original shape, so
        /// it is stored unchanged.
        /// </summary>
        private void SaveEdits()
        {
            try
            {
                m_oEditorWrapper.StartEditOperation();
                if (m_oEditorWrapper.IsEditOperationStarted)
                {
                    for (int i = 0; i < m_oLightSectors.Count; i++)
                    {
                        var feature = m_ipLightSectorsLFeatureClass.GetFeature(m_oLightSectors[i].Oid);
                        if (feature != null)
                        {
                            feature.Shape = m_oLightSectors[i].NewPolyline;
                            feature.Store();                        
                        }
                    }  
                }
            }
            catch (Exception ex)
            {
                // Failures are reported here, and the finally block still refreshes and stops the
                // edit operation, so a failed write does not leave the operation open.
                ExceptionHandler.HandleException(ToString(), ex);
            }
            finally
            {
                // Refreshes geography and selection for the light-sector layer only when the
                // snapshot held any sector.
                if (m_oLightSectors.Count > 0)
                    ((IActiveView)m_ipMxDocument.FocusMap).PartialRefresh(esriViewDrawPhase.esriViewGeography | esriViewDrawPhase.esriViewGeoSelection, m_ipLightSectorsLFeatureLayer, ((IActiveView)m_ipMxDocument.FocusMap).Extent);
                if (m_oEditorWrapper.IsEditOperationStarted)
                    m_oEditorWrapper.StopEditOperation(Resources.VerifySelectedFeatures);
            }
        }

        /// <summary>
        /// Decides whether the point is over a light sector: a buffered search there finds any
        /// intersecting row. A Shift value equal to c_intShift returns false before searching, so
        /// Shift gestures stay selections.
        /// </summary>
        private bool IsReadyToResize(IPoint ipPoint, int intShift)
        {
            if (intShift == c_intShift)
                return false;

            // Cloned because TransformPoint overwrites its argument, and from OnMouseDown the
            // argument is the stored drag start.
            IPoint ipTransformedPoint = (IPoint)ipPoint.Clone();
            TransformPoint(ipTransformedPoint);
            var ipSpatialFilter = CreateSpatialFilter(ipTransformedPoint, true);

            return m_ipLightSectorsLFeatureLayer.FindRows(ipSpatialFilter, true).Any();
        }

        /// <summary>
        /// Scales each snapshot sector about its anchor by how far the pointer has moved from the
        /// anchor relative to where the drag began, snaps arcs onto nearby arc ends, then redraws
        /// the preview. An empty snapshot does nothing.
        /// </summary>
        private void Resize(IPoint ipMouseCurrentLocation)
        {
            if (m_oLightSectors.Count == 0)
                return;

            // The editor's snap tolerance bounds how close a scaled arc end must come to a snap
            // target; distances are measured through the focus map's display, which in layout view
            // is the map frame rather than the page.
            double dTolerance = ((ISnapEnvironment)m_oEditorWrapper.Editor).SnapTolerance;
            IDisplayTransformation ipDisplayTransformation = ((IMxApplication)m_ipApplication).Display.DisplayTransformation;
            if (m_ipMxDocument.ActiveView is IPageLayout)
                ipDisplayTransformation = ((IActiveView)m_ipMxDocument.FocusMap).ScreenDisplay.DisplayTransformation;

            // Both mouse points go through the same projection into the light-sector reference and
            // the same page conversion, so the two distances below are measured alike.
            IPoint ipMouseCurrentLocationProjected = ipMouseCurrentLocation.ProjectGeometry(m_ipLightSectorsLSpatialReference) as IPoint;
            TransformPoint(ipMouseCurrentLocationProjected);

            IPoint ipMouseDownLocationProjected = m_ipMouseDownLocation.ProjectGeometry(m_ipLightSectorsLSpatialReference) as IPoint;
            TransformPoint(ipMouseDownLocationProjected);

            // Calculates New Polylines for every Sector.
            for (int i = 0; i < m_oLightSectors.Count; i++)
            {
                double dStartDistance = GetDistance(m_oLightSectors[i].Anchor, ipMouseDownLocationProjected);
                double dEndDistance = GetDistance(m_oLightSectors[i].Anchor, ipMouseCurrentLocationProjected);
                // E.g. a drag starting 200 units from the anchor and now 300 away gives 1.5, and a
                // pointer 100 away gives 0.5.
                double dCurrentScaleRation = dEndDistance / dStartDistance;

                ArcLightSector arcLightSector = m_oLightSectors[i] as ArcLightSector;
                if (arcLightSector != null && arcLightSector.SnapPoints.Length > 0)
                {
                    // Snap points are sorted by ratio, so this picks the nearest snap ratio below
                    // the current one and the lookup below picks the nearest above; a missing
                    // neighbour gets double.MaxValue so it never wins.
                    SnapPoint previousSnapPoint = arcLightSector.SnapPoints
                        .LastOrDefault(sp => sp.ScaleRation < dCurrentScaleRation);

                    double dPreviousSnapDistance = previousSnapPoint != null ?
                        GetDistance(arcLightSector.Anchor, previousSnapPoint.OriginalPoint, previousSnapPoint.Point, m_ipMxDocument.FocusMap.SpatialReference,
                                dCurrentScaleRation, ipDisplayTransformation) : double.MaxValue;

                    SnapPoint nextSnapPoint = arcLightSector.SnapPoints
                        .FirstOrDefault(sp => sp.ScaleRation > dCurrentScaleRation);

                    double dNextSnapDistance = nextSnapPoint != null ?
                        GetDistance(arcLightSector.Anchor, nextSnapPoint.OriginalPoint, nextSnapPoint.Point, m_ipMxDocument.FocusMap.SpatialReference,
                                dCurrentScaleRation, ipDisplayTransformation) : double.MaxValue;

                    // The nearer neighbour within tolerance replaces the ratio, the lower one
                    // winning a tie. E.g. snap ratios 0.8 and 1.25 with current 1.2: if the arc
                    // end at 1.2 lies within tolerance of the 1.25 target and farther from the 0.8
                    // one, the ratio becomes 1.25.
                    if (dPreviousSnapDistance <= dTolerance && dPreviousSnapDistance <= dNextSnapDistance)
                        dCurrentScaleRation = previousSnapPoint.ScaleRation;
                    else if (dNextSnapDistance <= dTolerance && dNextSnapDistance < dPreviousSnapDistance)
                        dCurrentScaleRation = nextSnapPoint.ScaleRation;
                }

                // Creates Sector's clone
                IPolyline scaledPolyline = m_oLightSectors[i].OriginalPolyline.Clone() as IPolyline;
                // Stretches/squeezes the Sector. 
                ((ITransform2D)scaledPolyline).Scale(m_oLightSectors[i].Anchor, dCurrentScaleRation, dCurrentScaleRation);
                
                // Each move scales a fresh clone of the original shape rather than the previous
                // result, so repeated moves do not compound; a ratio of 1.5 puts every vertex 1.5
                // times as far from the anchor.
                m_oLightSectors[i].NewPolyline = scaledPolyline;
            }

            DrawStretching();
        }

        /// <summary>
        /// Places the arc end where the current ratio would put it, anchor + (end − anchor) ×
        /// ratio, e.g. anchor (0, 0), end (10, 0), ratio 1.5 gives (15, 0); that point and the snap
        /// target are projected into the map reference and measured through
        /// DisplayUtility.GetDistance with the given display transformation.
        /// </summary>
        private double GetDistance(IPoint ipAnchorPoint, IPoint ipSnapOriginPoint, 
                IPoint ipSnapPoint, ISpatialReference ipMapSpatialReference, double dCurrentScaleRation, IDisplayTransformation ipDisplayTransformation)
        {
            double dNewSnapOriginPointX = ipAnchorPoint.X + (ipSnapOriginPoint.X - ipAnchorPoint.X) * dCurrentScaleRation;
            double dNewSnapOriginPointY = ipAnchorPoint.Y + (ipSnapOriginPoint.Y - ipAnchorPoint.Y) * dCurrentScaleRation;

            IPoint newSnapOriginPoint = new PointClass() { X = dNewSnapOriginPointX, Y = dNewSnapOriginPointY, SpatialReference = m_ipLightSectorsLSpatialReference }.
                ProjectGeometry(ipMapSpatialReference) as IPoint;

            IPoint snapPoint = ipSnapPoint.ProjectGeometry(ipMapSpatialReference) as IPoint;

            return DisplayUtility.GetDistance(ipDisplayTransformation, newSnapOriginPoint, snapPoint);
        }

        /// <summary>
        /// Straight-line distance in the points' own coordinates, through IProximityOperator.
        /// </summary>
        private double GetDistance(IPoint ipFromPoint, IPoint ipToPoint)
        {
            IProximityOperator ipFromProximityOperator = (IProximityOperator)ipFromPoint;
            return ipFromProximityOperator.ReturnDistance(ipToPoint);
        }

        /// <summary>
        /// Replaces the previous preview with every sector's current polyline, projected into the
        /// map reference and drawn with its cloned renderer symbol.
        /// </summary>
        private void DrawStretching()
        {
            DisplayUtility.ClearScreen(m_ipApplication);
            
            foreach (var lightSector in m_oLightSectors)
            {
                IGeometry geometry = lightSector.NewPolyline.ProjectGeometry(m_ipMxDocument.FocusMap.SpatialReference);
                DrawGraphicGeometry(lightSector.PolylineSymbol, geometry);
            }
        }

        /// <summary>
        /// Draws directly into the window without a screen cache, on the focus map's display when
        /// the layout is active, so the line is a temporary graphic and not a map feature.
        /// </summary>
        private void DrawGraphicGeometry(ISymbol symbol, IGeometry geometry)
        {
            IActiveView pActiveView = m_ipMxDocument.ActiveView;
            IScreenDisplay2 pScreenDisplay = (IScreenDisplay2)pActiveView.ScreenDisplay;
            if (pActiveView is IPageLayout)
                pScreenDisplay = ((IActiveView)m_ipMxDocument.FocusMap).ScreenDisplay as IScreenDisplay2;

            pScreenDisplay.StartDrawing(pScreenDisplay.WindowDC, (Int16)(esriScreenCache.esriNoScreenCache));
            pScreenDisplay.SetSymbol(symbol);
            pScreenDisplay.DrawPolyline(geometry);
            pScreenDisplay.UpdateWindow();
            pScreenDisplay.FinishDrawing();
            pScreenDisplay.Validate((short)(esriScreenCache.esriAllScreenCaches));
        }

        /// <summary>
        /// Collects snap targets for one arc from the ends of other arc features, wrapping the
        /// field name in the workspace's SQL delimiters; with delimiters [ and ] the clause reads
        /// [SYMBOL]=102.
        /// </summary>
        private SnapPoint[] GetRaySnapPoints(IPolyline ipRay1, IPolyline ipRay2)
        {
            ISQLSyntax         ipSqlSyntax      = ((IDataset)m_ipLightSectorsLFeatureClass).Workspace as ISQLSyntax;
            IQueryFilter       ipLightFilter    = new QueryFilterClass() { WhereClause = 
                string.Format("{0}{1}{2}={3}", DatabaseUtility.GetSqlFieldPrefix(ipSqlSyntax), c_strSymbolFieldName, 
                    DatabaseUtility.GetSqlFieldSuffix(ipSqlSyntax), c_dArcSymbol) };
            int[]              oSelectedOIDs    = ((IFeatureSelection)m_ipLightSectorsLFeatureLayer).SelectionSet.GetSelectedOIDs().ToArray();

            // Only features with the arc symbol are taken, and features in the current selection
            // are left out, so an arc never snaps to itself or to an arc that moves with it. Each
            // arc's FromPoint feeds ray1 and its ToPoint feeds ray2 through GetSnapPoints.
            var oRays = m_ipLightSectorsLFeatureClass.FindFeatures(ipLightFilter, false).Where(f => !oSelectedOIDs.Contains(f.OID)).
                                Select(f => f.ShapeCopy as IPolyline).Select(p => new[] { p.FromPoint, p.ToPoint }).ToArray();

            // The light-sector reference's XY tolerance decides whether a candidate end lies on a
            // ray.
            double dXYTolerance = ((ISpatialReferenceTolerance)m_ipLightSectorsLSpatialReference).XYTolerance;

            var ipFirstPointsCollection  = GetSnapPoints(ipRay1, oRays.Select(p => p[0]).ToArray(), dXYTolerance);
            var ipSecondPointsCollection = GetSnapPoints(ipRay2, oRays.Select(p => p[1]).ToArray(), dXYTolerance);

            return ipFirstPointsCollection.Concat(ipSecondPointsCollection).ToArray();
        }

        /// <summary>
        /// Yields a snap point for each candidate on the ray's line: CalculateCoeff and CreatePoint
        /// give a point on that line for the candidate, which counts only when within tolerance of
        /// it in both X and Y. The ratio is that point's distance from the anchor over the ray
        /// length, so a ray 100 long and a match 150 from the anchor give 1.5. Evaluation is lazy
        /// until GetRaySnapPoints calls ToArray.
        /// </summary>
        private IEnumerable<SnapPoint> GetSnapPoints(IPolyline ipPolyline, IPoint[] oPoints, double dXYTolerance)
        {
            double originalDistance = GetDistance(ipPolyline.FromPoint, ipPolyline.ToPoint);

            foreach (IPoint ipPoint in oPoints)
            {
                double dCoeff = ipPolyline.FromPoint.CalculateCoeff(ipPolyline.ToPoint, ipPoint);
                IPoint ipResultPoint = ipPolyline.FromPoint.CreatePoint(ipPolyline.ToPoint, dCoeff);
                if (Math.Abs(ipPoint.X - ipResultPoint.X) < dXYTolerance && Math.Abs(ipPoint.Y - ipResultPoint.Y) < dXYTolerance)
                {
                    double distance = GetDistance(ipPolyline.FromPoint, ipResultPoint);

                    // Point is the other arc's end to land on and OriginalPoint is this arc's
                    // unscaled end, the pair Resize measures between.
                    yield return new SnapPoint(distance / originalDistance, ipPoint, ipPolyline.ToPoint);
                }
            }
        }

        private SnapPoint[] GetArcSnapPoints(IPoint ipAnchorPoint, IPolyline ipArc)
        {
            // ray1 runs from the light to the arc's ToPoint, and ray2 runs to its FromPoint. Each
            // arc end is therefore matched against the opposite ends of other arcs, where neighbouring
            // sectors meet on the leg they share.
            var ray1 = new PolylineClass()
            {
                FromPoint = ipAnchorPoint.Clone() as IPoint,
                ToPoint = ipArc.ToPoint.Clone() as IPoint
            };

            var ray2 = new PolylineClass()
            {
                FromPoint = ipAnchorPoint.Clone() as IPoint,
                ToPoint = ipArc.FromPoint.Clone() as IPoint
            };

            var snapPoints = GetRaySnapPoints(ray1, ray2);
            // Sorted ascending by ratio, which the neighbour lookups in Resize rely on.
            return snapPoints.OrderBy(sp => sp.ScaleRation).ToArray();
        }


        #endregion


        /// <summary>
        /// One feature in the snapshot: its OID, the anchor it scales about, the shape read at
        /// snapshot time, the shape to preview and store, and its renderer symbol. NewPolyline
        /// starts as a clone of the original.
        /// </summary>
        class LightSector
        {
            public int Oid { get; private set; }
            public IPoint Anchor { get; private set; }
            public IPolyline OriginalPolyline { get; private set; }
            public IPolyline NewPolyline { get; set; }
            public ISymbol PolylineSymbol { get; private set; }

            public LightSector(int oid, IPoint anchor, IPolyline originalPolyline, ISymbol polylineSymbol)
            {
                Anchor = anchor;
                Oid = oid;
                OriginalPolyline = originalPolyline;
                NewPolyline = originalPolyline.Clone() as IPolyline;
                PolylineSymbol = polylineSymbol;
            }
        }

        /// <summary>
        /// A ratio at which a scaled arc end lands on another arc's end. Equals compares
        /// ScaleRation only, and == defers to object.Equals, which handles null operands.
        /// </summary>
        class SnapPoint
        {
            public double ScaleRation;
            public IPoint Point;
            public IPoint OriginalPoint;

            public SnapPoint(double scaleRation, IPoint point, IPoint originalPoint) 
            {
                ScaleRation = scaleRation;
                Point = point;
                OriginalPoint = originalPoint;
            }

            public override bool Equals(object obj)
            {
                var point = obj as SnapPoint;
                return point != null && point.ScaleRation == ScaleRation;
            }

            public override int GetHashCode()
            {
                return Point.GetHashCode() ^ ScaleRation.GetHashCode();
            }

            public static bool operator !=(SnapPoint sn1, SnapPoint sn2)
            {
                return !(sn1 == sn2);
            }

            public static bool operator ==(SnapPoint sn1, SnapPoint sn2)
            {
                return object.Equals(sn1, sn2);
            }
        }

        /// <summary>
        /// An arc with its sorted snap points; in this file it is built only from GetArcSnapPoints,
        /// so SnapPoints is never null where Resize reads it.
        /// </summary>
        class ArcLightSector : LightSector
        {
            public SnapPoint[] SnapPoints;

            public ArcLightSector(int oid, IPoint anchor, IPolyline polyline, ISymbol polylineSymbol, SnapPoint[] snapPoints = null) 
                : base(oid, anchor, polyline, polylineSymbol)
            {
                SnapPoints = snapPoints;
            }
        }

        #region Class Members

        const string                                      c_strSymbolFieldName                     = "SYMBOL";
        const string                                      c_strLightSectorsFeatureClassName        = "LightSectorsL";
        const string                                      c_strAidsToNavigationFeatureClassName    = "AidsToNavigationP";
        /// <summary>
        /// Values of the SYMBOL field that mark sector features and arc features.
        /// </summary>
        const double                                      c_dSectorSymbol                          = 101;
        const double                                      c_dArcSymbol                             = 102;
        /// <summary>
        /// The Shift argument value for the Shift key alone; only an exact match selects XOR and
        /// blocks resizing.
        /// </summary>
        const int                                         c_intShift                               = 1;

        IApplication                                      m_ipApplication;
        IMxDocument                                       m_ipMxDocument;
        IFeatureClass                                     m_ipAidsToNavigationPFeatureClass;
        IFeatureClass                                     m_ipLightSectorsLFeatureClass;
        IFeatureLayer                                     m_ipLightSectorsLFeatureLayer;
        ISpatialReference                                 m_ipLightSectorsLSpatialReference;
        EditorWrapper                                     m_oEditorWrapper;
        /// <summary>
        /// Snapshot filled on mouse down in resize mode and read by Resize, DrawStretching and
        /// SaveEdits.
        /// </summary>
        IList<LightSector>                                m_oLightSectors;
        /// <summary>
        /// Non-null only between mouse down and mouse up; OnMouseMove treats it as the
        /// pressed-button flag.
        /// </summary>
        IPoint                                            m_ipMouseDownLocation;
        /// <summary>
        /// The selection rectangle; empty except while a selection drag is being drawn.
        /// </summary>
        IPolygon                                          m_ipPolygon;
        /// <summary>
        /// True when the current gesture or hover is over a light sector; it picks the cursor and
        /// whether a drag resizes.
        /// </summary>
        bool                                              m_blnReadyToResize;
        Cursor                                            m_oCursorEdit;
        Cursor                                            m_oCursorResize;
        int                                               m_intCursorEdit;
        int                                               m_intCursorResize;

        #endregion
    }
}
