/*
 * Builds an elevation legend on the page layout and gives the elevation layer a matching
 * class-breaks renderer. CreateElevationLegend checks the layer and field, then gathers the
 * minimum and maximum of that field over the features that intersect the focus map's visible
 * extent. It passes both values to CreateAndRender. CreateAndRender maps each value to one of four
 * bands: up to 5000, up to 7000, up to 9000, and above. It stacks one filled polygon and one label
 * per band from the lowest band to the highest, groups them, centers the group on the visible page
 * and adds it to the layout. Last, it sets renderer breaks for the same band range. All sizes are
 * written in meters and turned into page units with MetersToPage, and errors go to
 * ExceptionHandler.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;

using ESRI.ArcGIS;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.ADF.CATIDs;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;
using stdole;
using System.Windows.Forms;
namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
    /// <summary>
    /// Holds only static members. The fixed Guid and ComVisible attribute give the type a stable
    /// COM identity, and ClassInterfaceType.None stops a class interface from being generated.
    /// </summary>
    [Guid("230E9D76-3B53-433F-886F-C81F447DB146")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Utilities_ArrivalLengend
    {
        /// <summary>
        /// Entry point. The layer must be non-null, the field name non-blank and the field present
        /// in the feature class. Each failed check shows an information box and returns before the
        /// layout or renderer is touched. A null field name throws on Trim, and the catch block
        /// below handles it.
        /// </summary>
        public static void CreateElevationLegend(ESRI.Production.Engine.IPLTSUtils pPLTSUtils, ESRI.ArcGIS.ArcMapUI.IMxDocument pMxDocument,
            ESRI.ArcGIS.Carto.IFeatureLayer pElevationLayer, string sElevationField, string sTitle,
            string sPlaceName)
        {
            try
            {
                if (pElevationLayer == null)
                {
                    System.Windows.Forms.MessageBox.Show(Resources.ElevationLayerNotDefined,
                        Resources.MissingElevationLayer, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Whitespace-only names count as missing because the comparison runs on the
                // trimmed text.
                if (sElevationField.Trim() == "")
                {
                    System.Windows.Forms.MessageBox.Show(Resources.ElevationFieldNotDefined,
                        Resources.MissingElevationField, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // find index of Elevation field, this value will be used for calculating statistics
                int iElevFieldIndex = pElevationLayer.FeatureClass.FindField(sElevationField);

                //if specified elevation field not found
                if (iElevFieldIndex == -1)
                {
                    // FindField returns -1 when the feature class has no field of that name.
                    System.Windows.Forms.MessageBox.Show(Resources.SpecifiedElevationFieldNotFound,
                        Resources.UnexpectedProgramError, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                IFeatureClass pElevLayerFc = pElevationLayer.FeatureClass;

                // The focus map's Extent is the part of the map on screen now, so the statistics
                // cover only the features in view, not the whole feature class.
                IActiveView pActiveView = (IActiveView)pMxDocument.FocusMap;

                // Keeps any feature whose shape intersects the visible extent, including ones that
                // only cross its edge.
                ISpatialFilter pSpatialFil = new SpatialFilter();
                pSpatialFil.GeometryField = pElevLayerFc.ShapeFieldName;
                pSpatialFil.Geometry = pActiveView.Extent;
                pSpatialFil.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                // A recycling cursor is enough here because DataStatistics reads each row once and
                // keeps no row objects.
                ICursor pCursor = (ICursor)pElevLayerFc.Search(pSpatialFil, true);

                IDataStatistics pElevDataStats = new DataStatistics();
                pElevDataStats.Field = pElevLayerFc.Fields.get_Field(iElevFieldIndex).Name;
                pElevDataStats.Cursor = pCursor;

                // Statistics walks the cursor set above and computes its results from the named
                // field only.
                IStatisticsResults pElevStats = pElevDataStats.Statistics;
                double dElevMin = pElevStats.Minimum; //IStatisticsResults.Minimum : Retrieves the minimum value.
                double dElevMax = pElevStats.Maximum; //IStatisticsResults.Maximum : Retrieves the maximum value.
                // Only the maximum is rounded, because it is printed as a label and used in a
                // break value. The minimum is used only to pick the lowest band. Math.Round with
                // no mode rounds halves to even, so 9123.6 becomes 9124 and 9124.5 also becomes
                // 9124.
                dElevMax = Math.Round(dElevMax, 0);
                // The layer, field name, title and place name are passed through unchanged. The
                // last two arguments are the raw minimum and the rounded maximum.
                CreateAndRender(pPLTSUtils, pMxDocument, pElevationLayer, sElevationField, sTitle, sPlaceName, dElevMin, dElevMax);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities_ArrivalLengend).Namespace, ex);
            }
        }

        /// <summary>
        /// Runs in a fixed order: it makes the symbols, then the legend polygons and text, then
        /// adds the grouped graphic to the layout, then replaces the layer renderer. Because the
        /// graphic is added before the renderer is built, a return or exception in the renderer
        /// part leaves the legend on the page while the layer keeps its old renderer.
        /// </summary>
        private static void CreateAndRender(ESRI.Production.Engine.IPLTSUtils pPLTSUtils, ESRI.ArcGIS.ArcMapUI.IMxDocument pMxDocument,
            ESRI.ArcGIS.Carto.IFeatureLayer pElevationLayer, string sElevationField, string sTitle,
            string sCity, double dLowElevation, double dHighElevation)
        {
            try
            {
                //below values are in meters
                double dFSizeHt = 0.02; //'font size height
                // These meter values become the width and height handed to Polygon_BuildPolygon
                // once they are converted below.
                double dFSizeWd = 0.01; //'font size width

                //convert above dimensions to page units
                dFSizeWd = pPLTSUtils.MetersToPage(dFSizeWd, pMxDocument.PageLayout.Page);
                dFSizeHt = pPLTSUtils.MetersToPage(dFSizeHt, pMxDocument.PageLayout.Page);

                //'-------------------------------------------------------------------------------------------
                //'Set Renderer
                //'-------------------------------------------------------------------------------------------

                //'Create CMYK colors for Classified Renderer
                ICmykColor pC1 = new CmykColorClass(); //'5000ft
                // The four fill colors are used in band order, pC1 for band 1 through pC4 for band
                // 4. The legend polygons and the renderer classes both use them, so the legend
                // matches the map.
                pC1.Cyan = 0;
                pC1.Magenta = 0;
                pC1.Yellow = 14;
                pC1.Black = 0;

                ICmykColor pC2 = new CmykColorClass(); //'7000ft
                pC2.Cyan = 0;
                pC2.Magenta = 0;
                pC2.Yellow = 27;
                pC2.Black = 0;

                ICmykColor pC3 = new CmykColorClass(); //'9000ft
                pC3.Cyan = 0;
                pC3.Magenta = 10;
                pC3.Yellow = 25;
                pC3.Black = 12;

                ICmykColor pC4 = new CmykColorClass(); //'>9000ft
                pC4.Cyan = 0;
                pC4.Magenta = 20;
                pC4.Yellow = 50;
                pC4.Black = 25;

                // pCBorder is the color of the legend polygon outlines, of the low-elevation line
                // and of all label text except the title.
                ICmykColor pCBorder = new CmykColorClass(); //'border
                pCBorder.Cyan = 0;
                pCBorder.Magenta = 35;
                pCBorder.Yellow = 50;
                pCBorder.Black = 45;

                Collection<IFillShapeElement> fillShapeElementCol = new Collection<IFillShapeElement>();

                //'-------------------------------------------------------------------------------------------
                // create Symbol for Renderer
                //'-------------------------------------------------------------------------------------------


                ISimpleLineSymbol pLineSymBorder = new SimpleLineSymbolClass();
                pLineSymBorder.Color = pCBorder;
                pLineSymBorder.Style = esriSimpleLineStyle.esriSLSSolid;
                // Every legend polygon shares this one outline symbol.
                pLineSymBorder.Width = 0.2;


                //variable declarations
                int iCtr = 0;
                IFillShapeElement pFillShapeElem;
                ISimpleFillSymbol pSimpleFillSymbol;
                // Builds one polygon element per band, in order, so the collection index iCtr - 1
                // holds band iCtr. All four are built even when only some are drawn.
                for (iCtr = 1; iCtr <= 4; iCtr++)
                {
                    pSimpleFillSymbol = new SimpleFillSymbolClass();
                    switch (iCtr)
                    {
                        case 1:
                            {
                                pSimpleFillSymbol.Color = pC1;
                                break;
                            }
                        case 2:
                            {
                                pSimpleFillSymbol.Color = pC2;
                                break;
                            }
                        case 3:
                            {
                                pSimpleFillSymbol.Color = pC3;
                                break;
                            }
                        case 4:
                            {
                                pSimpleFillSymbol.Color = pC4;
                                break;
                            }
                    }
                    pSimpleFillSymbol.Style = esriSimpleFillStyle.esriSFSSolid;
                    pSimpleFillSymbol.Outline = pLineSymBorder;
                    pFillShapeElem = new PolygonElement();
                    pFillShapeElem.Symbol = pSimpleFillSymbol;

                    fillShapeElementCol.Add(pFillShapeElem);
                }
                //'-------------------------------------------------------------------------------------------
                //' create polygons
                //'-------------------------------------------------------------------------------------------
                int iLowestSymbolIdx = 0;
                // Maps the minimum to a band, and the maximum uses the same thresholds below.
                // Limits are inclusive: 5000 falls in band 1, 5000.5 in band 2 and 9000 in band 3.
                // Any value above 9000 reaches the last branch. For example, a minimum of 6001
                // gives band 2.
                if (dLowElevation <= 5000)
                {
                    iLowestSymbolIdx = 1;
                }
                else if (dLowElevation <= 7000)
                {
                    iLowestSymbolIdx = 2;
                }
                else if (dLowElevation <= 9000)
                {
                    iLowestSymbolIdx = 3;
                }
                else if (dLowElevation >= 9000)
                {
                    iLowestSymbolIdx = 4;
                }

                int iHighestSymbolIdx = 0;
                // Same mapping for the rounded maximum. For example, 9124 gives band 4, and the
                // highest band decides how many polygons and labels are drawn.
                if (dHighElevation <= 5000)
                {
                    iHighestSymbolIdx = 1;
                }
                else if (dHighElevation <= 7000)
                {
                    iHighestSymbolIdx = 2;
                }
                else if (dHighElevation <= 9000)
                {
                    iHighestSymbolIdx = 3;
                }
                else if (dHighElevation >= 9000)
                {
                    iHighestSymbolIdx = 4;
                }

                IGraphicsContainer pGraphicsCon = (IGraphicsContainer)pMxDocument.PageLayout;
                IGraphicsContainerSelect pGraphicsCondSel = (IGraphicsContainerSelect)pGraphicsCon;
                // Clears any current selection on the layout before the new legend group is added.
                pGraphicsCondSel.UnselectAllElements();

                // The group collects every polygon, line and text element, so the whole legend can
                // be measured, moved and named as one graphic.
                IGroupElement pGroupElem = new GroupElementClass();

                //'Assign X & Y Values, so as to position the Arrival box which includes the polygons.
                //' ex: dLowElev = 6001, then iLowestSymbolIdx will be = 2, dHighElevat = 7000, iHighestSymbolIdx=2
                //'Polygons to be drawn will range from the array position 2 to 2. all text elements will also be drawn accordingly.


                IPolygon pPolygon;
                IElement pElem;
                double dYPolygonOffset = 0;
                // Stacks one polygon per band in the range, starting at y = 0, with each next one
                // 0.01 m (in page units) higher. For example, bands 2 to 4 give three polygons at
                // offsets 0, 0.01 m and 0.02 m.
                for (iCtr = iLowestSymbolIdx; iCtr <= iHighestSymbolIdx; iCtr++)
                {
                    pPolygon = pPLTSUtils.Polygon_BuildPolygon(0, dYPolygonOffset, dFSizeWd, dFSizeHt);
                    //' create polygon with assigned values
                    pElem = (IElement)fillShapeElementCol[iCtr - 1];
                    pElem.Geometry = pPolygon;
                    pGroupElem.AddElement(pElem);
                    double dOffset = 0.01;
                    dOffset = pPLTSUtils.MetersToPage(dOffset, pMxDocument.PageLayout.Page);
                    dYPolygonOffset += dOffset;  // +poly height
                }

                //'-------------------------------------------------------------------------------------------
                //'draw line representing 3000ft, look at the below diagram and draw for clear understanding
                //'the below line is representing th eelevation that does not exist. It is a 3000 level which
                //'does not exists in the diagram.
                #region "Create Text Area"
                ILineElement pLineElem;
                // The wavy line is added only when the visible minimum falls in band 1, meaning it
                // is at or below 5000. It sits about 0.0041 to 0.0053 m above the base, near the
                // "3000" label.
                if (iLowestSymbolIdx == 1)
                {
                    pLineElem = new LineElementClass();
                    pLineElem.Symbol = pLineSymBorder;
                    pElem = (IElement)pLineElem;
                    pElem.Geometry = BuildLowElevationPolyline(pPLTSUtils, pMxDocument);
                    pGroupElem.AddElement(pElem);
                }


                //'-------------------------------------------------------------------------------------------
                //'Setup Font properties
                //'-------------------------------------------------------------------------------------------
                stdole.IFontDisp pFont = new stdole.StdFont();
                // The font name comes from the shared helper, given "Tw Cen MT" as its argument.
                pFont.Name = AeroDesktopUtilities.GetDefaultFontName("Tw Cen MT");
                pFont.Size = (decimal)7.875;

                // pFormSym is the shared template for the band labels, the place text and the
                // title. Later steps change its size, color and alignment in place.
                IFormattedTextSymbol pFormSym = new TextSymbolClass();

                pFormSym.Font = pFont;
                pFormSym.Color = pCBorder;
                pFormSym.Angle = 0;
                pFormSym.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
                pFormSym.VerticalAlignment = esriTextVerticalAlignment.esriTVACenter;

                // Every text element built from this symbol gets a halo mask of size 0.9.
                IMask pMask = (IMask)pFormSym;
                pMask.MaskSize = 0.9;
                pMask.MaskStyle = esriMaskStyle.esriMSHalo;

                //'-------------------------------------------------------------------------------------------
                //'This section creates the text elements that appear in the Elevation Legend
                //'   - These are the "3000" and "7000" labels which appear at the bottom of the legend
                //'-------------------------------------------------------------------------------------------

                ITextElement pTextElem;
                IPoint pPoint;
                double dXPos = 0.01;
                dXPos = pPLTSUtils.MetersToPage(dXPos, pMxDocument.PageLayout.Page);
                // The band labels start at 0.01 m, one step above the first polygon's base, so
                // each label sits at the upper edge of its band's polygon.
                dYPolygonOffset = pPLTSUtils.MetersToPage(0.01, pMxDocument.PageLayout.Page);
                double dYOffsetToAddToPolygonPosFor3000 = 0.0044;
                // The "3000" label sits 0.0044 m above the base, which is below the first band
                // label.
                dYOffsetToAddToPolygonPosFor3000 = pPLTSUtils.MetersToPage(dYOffsetToAddToPolygonPosFor3000, pMxDocument.PageLayout.Page);

                pPoint = new Point();
                pPoint.X = dXPos;
                pPoint.Y = dYOffsetToAddToPolygonPosFor3000;

                // The clone gets the -4 angle, so tilting the "3000" label does not tilt the later
                // labels built from pFormSym.
                IClone pClone = (IClone)pFormSym;
                IFormattedTextSymbol _pFormSym = (IFormattedTextSymbol)pClone.Clone();
                _pFormSym.Angle = -4;

                pTextElem = new TextElementClass();
                pTextElem.ScaleText = false;
                pTextElem.Symbol = _pFormSym;
                pTextElem.Text = "3000";

                pElem = (IElement)pTextElem;
                pElem.Geometry = pPoint;
                ITransform2D pTrans = (ITransform2D)pTextElem;
                // Rotate expects radians, so the angle in degrees is divided by 180/3.14159. For
                // example, -4 degrees becomes about -0.0698 radians, turned around the label's own
                // point.
                pTrans.Rotate(pPoint, _pFormSym.Angle / (180 / 3.14159));

                pGroupElem.AddElement(pElem);

                // One label per drawn band. Every band but the highest shows its fixed upper
                // limit: band 2 shows "7000" and band 3 shows "9000". Band 1 shows the FontDesc
                // resource text instead, lowered by 0.00128 m. The highest band shows the rounded
                // maximum. For example, bands 2 to 4 with a maximum of 9124 give "7000" at 0.01 m,
                // "9000" at 0.02 m and "9124" at 0.03 m.
                for (iCtr = iLowestSymbolIdx; iCtr <= iHighestSymbolIdx; iCtr++)
                {
                    pPoint = new Point();
                    pPoint.X = dXPos;
                    pPoint.Y = dYPolygonOffset;
                    pTextElem = new TextElementClass();
                    pTextElem.ScaleText = false;
                    pTextElem.Symbol = pFormSym;

                    if (iCtr != iHighestSymbolIdx)
                    {
                        // Lower band labels use size 7 and the top label uses size 8. The size is
                        // set on the shared symbol and then assigned again to the element.
                        pFormSym.Size = 7;
                        pTextElem.Symbol = pFormSym;
                        switch (iCtr)
                        {
                            case 1:
                                {
                                    pPoint.Y = pPoint.Y - pPLTSUtils.MetersToPage(0.00128, pMxDocument.PageLayout.Page);
                                    pTextElem.Text = string.Format(Resources.FontDesc,Environment.NewLine);
                                    break;
                                }
                            case 2:
                                {
                                    pTextElem.Text = "7000";
                                    break;
                                }
                            case 3:
                                {
                                    pTextElem.Text = "9000";
                                    break;
                                }
                        }
                    }
                    else
                    {
                        pFormSym.Size = 8;
                        pTextElem.Symbol = pFormSym;
                        // Because the maximum was rounded earlier, this prints a whole number such
                        // as "9124". If the highest band is 1 or 2, this number takes the place of
                        // the fixed limit text.
                        pTextElem.Text = Convert.ToString(dHighElevation);
                    }

                    pElem = (IElement)pTextElem;
                    pElem.Geometry = pPoint;

                    pGroupElem.AddElement(pElem);
                    double dOffset = 0.01;
                    dOffset = pPLTSUtils.MetersToPage(dOffset, pMxDocument.PageLayout.Page);
                    dYPolygonOffset += dOffset;  // +poly height
                }
                //'-------------------------------------------------------------------------------------------
                ///'This section creates the city name which appears at the top of the Elevation Legend
                //'-------------------------------------------------------------------------------------------

                double dYOffsetForArrivalLegendPlaceText = 0.0025;
                dYOffsetForArrivalLegendPlaceText = pPLTSUtils.MetersToPage(dYOffsetForArrivalLegendPlaceText, pMxDocument.PageLayout.Page);
                dYPolygonOffset -= dYOffsetForArrivalLegendPlaceText;
                pPoint = new Point();
                pPoint.X = dXPos;
                pPoint.Y = dYPolygonOffset;

                pTextElem = new TextElementClass();
                pTextElem.ScaleText = false;
                pFormSym.Size = 8;
                pTextElem.Symbol = pFormSym;
                // The place format is filled with the place name and a newline, so it can span two
                // lines.
                pTextElem.Text = string.Format(Resources.ArrivalLegendPlaceText, sCity, Environment.NewLine);
                pElem = (IElement)pTextElem;
                pElem.Geometry = pPoint;

                pGroupElem.AddElement(pElem);

                // The title goes 0.0005 m above the place text, at 0.038 m in the example above.
                // It is bottom-aligned, so it grows upward from that point.
                dYOffsetForArrivalLegendPlaceText = 0.0005;
                dYOffsetForArrivalLegendPlaceText = pPLTSUtils.MetersToPage(dYOffsetForArrivalLegendPlaceText, pMxDocument.PageLayout.Page);
                dYPolygonOffset += dYOffsetForArrivalLegendPlaceText;
                pPoint.Y = dYPolygonOffset;

                ICmykColor pCRed = new CmykColorClass();
                pCRed.Cyan = 100;
                pCRed.Magenta = 79;
                pCRed.Yellow = 0;
                pCRed.Black = 0;

                // The title is the last user of pFormSym, so changing its color, size and
                // alignment here does not affect the text elements already made.
                pFormSym.Color = pCRed;
                pFormSym.Size = 10;
                pFormSym.VerticalAlignment = esriTextVerticalAlignment.esriTVABottom;

                pTextElem = new TextElementClass();
                pTextElem.Symbol = pFormSym;
                pTextElem.ScaleText = false;
                pTextElem.Text = sTitle;

                pElem = (IElement)pTextElem;
                pElem.Geometry = pPoint;

                pGroupElem.AddElement(pElem);
                #endregion
                //'-------------------------------------------------------------------------------------------


                IElementProperties pElemProp;
                pElemProp = (IElementProperties)pGroupElem;
                // The group gets a fixed name from the resources, so every legend made by this
                // code carries the same element name.
                pElemProp.Name = Resources.AreaArrivalElevationLegend;

                IActiveView pPLActiveView = (IActiveView)pMxDocument.PageLayout;
                pElem = (IElement)pGroupElem;
                // The group is activated on the layout's screen display before its envelope is
                // read for placement.
                pElem.Activate(pPLActiveView.ScreenDisplay);
                // FittedBounds is the page area shown on screen, and its centroid is where the
                // legend is placed.
                IArea pArea = ((IArea)pPLActiveView.ScreenDisplay.DisplayTransformation.FittedBounds);

                IPoint pPt = pArea.Centroid;
                pTrans = (ITransform2D)pElem;
                // The horizontal move aligns the group's center with the centroid. The vertical
                // move treats the group as starting at y = 0, where the polygon stack began, so
                // its middle ends up near the centroid's Y.
                pTrans.Move(pPt.X - ((pElem.Geometry.Envelope.XMin + (pElem.Geometry.Envelope.Width / 2))), pPt.Y - (pElem.Geometry.Envelope.Height / 2));

                // Inserts the group into the layout's graphics.
                pGraphicsCon.AddElement(pElem, 0);
                // Redraws only the graphics phase around each child element instead of refreshing
                // the whole layout.
                for (iCtr = 0; iCtr <= pGroupElem.ElementCount - 1; iCtr++)
                {
                    pElem = pGroupElem.get_Element(iCtr);
                    pMxDocument.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, pElem, null);
                }
                //*************************************************************************************************
                IClassBreaksRenderer pClassBreaksRenderer = new ClassBreaksRenderer();

                // The renderer uses the field name as the caller gave it, not the name looked up
                // from the field index.
                pClassBreaksRenderer.Field = sElevationField;


                //'Matching polygon generation from 'iLowestSymbolIdx' to 'iHighestSymbolIdx'. So fix the value of pClassBreaksRenderer.BreakCount
                //' accordingly.

                if ((iHighestSymbolIdx - iLowestSymbolIdx) + 1 < 1)
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.ErrWhileCalculatingBreaks, ESRI.Production.Aviation.WelreTo.Properties.Resources.UnexpectedProgramError,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    pClassBreaksRenderer.BreakCount = (iHighestSymbolIdx - iLowestSymbolIdx) + 1;
                }
                int jCtr = 0;
                // iCtr walks the bands and jCtr is the 0-based break slot. Each break is the upper
                // limit of its class. For example, bands 2 to 4 give slot 0 at 7000, slot 1 at
                // 9000 and slot 2 at the maximum plus 0.5.
                for (iCtr = iLowestSymbolIdx, jCtr = 0; iCtr <= iHighestSymbolIdx; jCtr++, iCtr++)
                {
                    pSimpleFillSymbol = new SimpleFillSymbolClass();
                    pSimpleFillSymbol.Style = esriSimpleFillStyle.esriSFSSolid;
                    // Each class gets a new outline in its own fill color, unlike the legend
                    // polygons, which share the darker border color.
                    pLineSymBorder = new SimpleLineSymbolClass();

                    switch (iCtr)
                    {
                        case 1:
                            {
                                pClassBreaksRenderer.set_Break(jCtr, 5000);
                                pClassBreaksRenderer.set_Label(jCtr, Resources.Below5000ft);
                                pLineSymBorder.Color = pC1;
                                pSimpleFillSymbol.Outline = pLineSymBorder;
                                pSimpleFillSymbol.Color = pC1;
                                pClassBreaksRenderer.set_Symbol(jCtr, (ISymbol)pSimpleFillSymbol);
                                break;
                            }
                        case 2:
                            {
                                pClassBreaksRenderer.set_Break(jCtr, 7000);
                                pClassBreaksRenderer.set_Label(jCtr, Resources.ft50017000);
                                pLineSymBorder.Color = pC2;
                                pSimpleFillSymbol.Outline = pLineSymBorder;
                                pSimpleFillSymbol.Color = pC2;
                                pClassBreaksRenderer.set_Symbol(jCtr, (ISymbol)pSimpleFillSymbol);
                                break;
                            }
                        case 3:
                            {
                                pClassBreaksRenderer.set_Break(jCtr, 9000);
                                pClassBreaksRenderer.set_Label(jCtr, Resources.ft70019000);
                                pLineSymBorder.Color = pC3;
                                pSimpleFillSymbol.Outline = pLineSymBorder;
                                pSimpleFillSymbol.Color = pC3;
                                pClassBreaksRenderer.set_Symbol(jCtr, (ISymbol)pSimpleFillSymbol);
                                break;
                            }
                        case 4:
                            {
                                // The top band's break is half a foot above the rounded maximum, so
                                // the real maximum stays inside it. Features above it that lie
                                // outside the extent may be left without a class.
                                pClassBreaksRenderer.set_Break(jCtr, dHighElevation + 0.5);
                                // The top class label is built from the ft9001 format and the
                                // rounded maximum.
                                pClassBreaksRenderer.set_Label(jCtr, string.Format(Resources.ft9001, Convert.ToString(dHighElevation)));
                                pLineSymBorder.Color = pC4;
                                pSimpleFillSymbol.Outline = pLineSymBorder;
                                pSimpleFillSymbol.Color = pC4;
                                pClassBreaksRenderer.set_Symbol(jCtr, (ISymbol)pSimpleFillSymbol);
                                break;
                            }
                    }

                }
                //' Set ClassBreakRenderer to FeatureLayer Renderer
                IGeoFeatureLayer pGeoFeatureLayer = (IGeoFeatureLayer)pElevationLayer;
                // Replaces the layer's existing renderer with the new class breaks.
                pGeoFeatureLayer.Renderer = (IFeatureRenderer)pClassBreaksRenderer;
                pPLActiveView = (IActiveView)pMxDocument.FocusMap;
                // UpdateContents refreshes the table of contents so the new class labels appear
                // there. The focus map view, now held in pPLActiveView, is then redrawn with the
                // new symbols.
                pMxDocument.UpdateContents();

                pPLActiveView.Refresh();

                //'-------------------------------------------------------------------------------------------
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities_ArrivalLengend).Namespace, ex);
            }
        }

        /// <summary>
        /// Makes an eight-point line starting at x = 0 and ending at 0.02 m, with y between 0.0041
        /// and 0.0053 m. The points are converted to page units and then smoothed into a curve. If
        /// anything throws, the error is handled and null is returned, and the caller assigns that
        /// null as the geometry.
        /// </summary>
        private static ESRI.ArcGIS.Geometry.IPolyline BuildLowElevationPolyline(ESRI.Production.Engine.IPLTSUtils pPLTSUtils, ESRI.ArcGIS.ArcMapUI.IMxDocument pMxDocument)
        {
            try
            {
                double dPolyXVal = 0.0;

                double dPolyXValue_3 = 0.0035;
                double dPolyYValue_3 = 0.0049;

                double dPolyXValue_4 = 0.0057;
                double dPolyYValue_4 = 0.0051;

                double dPolyXValue_5 = 0.0064;
                double dPolyYValue_5 = 0.0047;

                double dPolyXValue_6 = 0.01;
                double dPolyYValue_6 = 0.0043;

                double dPolyXValue_7 = 0.015;
                double dPolyYValue_7 = 0.0041;

                double dPolyXValue_8 = 0.018;
                double dPolyYValue_8 = 0.0053;

                double dPolyXValue_9 = 0.02;
                double dPolyYValue_9 = 0.005;
                // dPolyYVal is the y of the first point, paired with dPolyXVal. The numbered pairs
                // _3 to _9 give the other seven points in order.
                double dPolyYVal = 0.0048;

                dPolyXVal = pPLTSUtils.MetersToPage(dPolyXVal, pMxDocument.PageLayout.Page);
                dPolyYVal = pPLTSUtils.MetersToPage(dPolyYVal, pMxDocument.PageLayout.Page);

                dPolyXValue_3 = pPLTSUtils.MetersToPage(dPolyXValue_3, pMxDocument.PageLayout.Page);
                dPolyYValue_3 = pPLTSUtils.MetersToPage(dPolyYValue_3, pMxDocument.PageLayout.Page);

                dPolyXValue_4 = pPLTSUtils.MetersToPage(dPolyXValue_4, pMxDocument.PageLayout.Page);
                dPolyYValue_4 = pPLTSUtils.MetersToPage(dPolyYValue_4, pMxDocument.PageLayout.Page);

                dPolyXValue_5 = pPLTSUtils.MetersToPage(dPolyXValue_5, pMxDocument.PageLayout.Page);
                dPolyYValue_5 = pPLTSUtils.MetersToPage(dPolyYValue_5, pMxDocument.PageLayout.Page);

                dPolyXValue_6 = pPLTSUtils.MetersToPage(dPolyXValue_6, pMxDocument.PageLayout.Page);
                dPolyYValue_6 = pPLTSUtils.MetersToPage(dPolyYValue_6, pMxDocument.PageLayout.Page);

                dPolyXValue_7 = pPLTSUtils.MetersToPage(dPolyXValue_7, pMxDocument.PageLayout.Page);
                dPolyYValue_7 = pPLTSUtils.MetersToPage(dPolyYValue_7, pMxDocument.PageLayout.Page);

                dPolyXValue_8 = pPLTSUtils.MetersToPage(dPolyXValue_8, pMxDocument.PageLayout.Page);
                dPolyYValue_8 = pPLTSUtils.MetersToPage(dPolyYValue_8, pMxDocument.PageLayout.Page);

                dPolyXValue_9 = pPLTSUtils.MetersToPage(dPolyXValue_9, pMxDocument.PageLayout.Page);
                dPolyYValue_9 = pPLTSUtils.MetersToPage(dPolyYValue_9, pMxDocument.PageLayout.Page);

                double dPolySmoothTolerance = 0.00000001;
                // The tolerance is 1e-8 m in page units, small enough that the smoothed curve
                // stays very close to the eight points.
                dPolySmoothTolerance = pPLTSUtils.MetersToPage(dPolySmoothTolerance, pMxDocument.PageLayout.Page);

                IPointCollection pPointCol = new Polyline();
                IPoint pPoint;
                // Adds the points in order of rising x, so the line runs left to right: case 1
                // uses the first pair and cases 2 to 8 use pairs _3 to _9.
                for (int iCtr = 1; iCtr <= 8; iCtr++)
                {
                    pPoint = new Point();
                    switch (iCtr)
                    {
                        case 1:
                            {
                                pPoint.X = dPolyXVal;
                                pPoint.Y = dPolyYVal;
                                break;
                            }
                        case 2:
                            {
                                pPoint.X = dPolyXValue_3;
                                pPoint.Y = dPolyYValue_3;
                                break;
                            }
                        case 3:
                            {
                                pPoint.X = dPolyXValue_4;
                                pPoint.Y = dPolyYValue_4;
                                break;
                            }
                        case 4:
                            {
                                pPoint.X = dPolyXValue_5;
                                pPoint.Y = dPolyYValue_5;
                                break;
                            }
                        case 5:
                            {
                                pPoint.X = dPolyXValue_6;
                                pPoint.Y = dPolyYValue_6;
                                break;
                            }
                        case 6:
                            {
                                pPoint.X = dPolyXValue_7;
                                pPoint.Y = dPolyYValue_7;
                                break;
                            }
                        case 7:
                            {
                                pPoint.X = dPolyXValue_8;
                                pPoint.Y = dPolyYValue_8;
                                break;
                            }
                        case 8:
                            {
                                pPoint.X = dPolyXValue_9;
                                pPoint.Y = dPolyYValue_9;
                                break;
                            }
                    }
                    pPointCol.AddPoint(pPoint);   //collect the point created
                }

                IPolyline pSmoothPoly = (IPolyline)pPointCol;
                // Smooth turns the straight segments between the points into curves within the
                // given tolerance, changing the polyline in place before it is returned.
                pSmoothPoly.Smooth(dPolySmoothTolerance);

                return pSmoothPoly;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Utilities_ArrivalLengend).Namespace, ex);
                return null;
            }
        }
    }
}
