/*
 * Builds a page-layout table of restricted airspace rows and keeps it as one grouped graphic on
 * the layout. BuildElement first checks that the focus map holds a layer named by SourceClassName
 * and that the layer passes ModUtilities.IsSpecialAirspace. It then collects catalog MapIDs for
 * the work unit's product and for other products in the same series that share its reference code,
 * and queries the RASPanelLUT table with those MapIDs. The title, header and rows are drawn into a
 * fresh group element. Each row's height comes from MakeTextFit, which wraps text using
 * NumberOfWords, GetWord and BreakWord. Save and Load write and read the envelope, name, type,
 * custom property, lock flag, map index and map ID in a fixed, versioned order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.Production;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Utilities;

using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;

using stdole;

namespace ESRI.Production.Aviation.WelreTo.RasOverflowBox
{
    /// <summary>
    /// COM-visible graphic element. Its cells and text live in m_pElementCollection, which is
    /// handed to the base element at the end of BuildElement.
    /// </summary>
    [Guid("B1362984-B8C4-453D-BCB8-425A40DAD489")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class RestrictedAirspaceElement : AeroBaseElement, ESRI.Production.Aviation.WelreTo.IRestrictedAirspc
    {
        #region variables
        /// <summary>
        /// Name of the feature class that BuildElement looks for in the focus map. It starts as
        /// "specialuseairspace" and can be changed through SourceClassName. The layer is only
        /// checked; the table rows come from RASPanelLUT.
        /// </summary>
        String m_sClassName;
        /// <summary>
        /// Starts at -1 in the constructor and is restored by Load from streams of version 2 or
        /// later.
        /// </summary>
        int m_lMapIndex;
        /// <summary>
        /// Focus map captured at the start of BuildElement. Save turns it into a map index, and the
        /// delete handler compares deleted map frames against it.
        /// </summary>
        IMap m_pMap;
        /// <summary>
        /// Catalog path restored by Load. BuildElement uses it to find the catalog instance only
        /// when the focus map has none of its own.
        /// </summary>
        String m_sMapId;
        /// <summary>
        /// Layout sizes in page units, all filled by BuildElement through MetersToPage. Rows,
        /// header cells and text offsets are positioned from these values.
        /// </summary>
        double m_dRowHeight ;
        double m_dHeaderHeight ;
        double m_dNumberWidth ;
        double m_dAltitudeWidth ;
        double m_dDaysWidth ;
        double m_dHoursWidth ;
        double m_dWeatherWidth ;
        double m_dControlWidth ;
        double m_dLocationWidth ;
        /// <summary>
        /// Width of the three time columns together: days plus hours plus weather. BuildElement
        /// sets all three to the same width.
        /// </summary>
        double m_dTimeWidth ;
        double m_dTimeHeight ;
        double m_dyOffset ;
        double m_dxOffset ;
        /// <summary>
        /// Hollow fill drawn with the 0.2-width black line symbol. Every header and row cell is
        /// drawn with it, so cells show only their outline.
        /// </summary>
        ISimpleFillSymbol m_pFillSym ;
        ISimpleLineSymbol m_pLineSym ;
        /// <summary>
        /// Header text symbol. DrawHeader switches it to top alignment for the upper label of
        /// two-line headings and sets it back to baseline afterwards, because later labels reuse
        /// the same symbol.
        /// </summary>
        ITextSymbol m_pHeaderSymbol ;
        /// <summary>
        /// Row text symbol. DrawRow rebuilds it for every row so that each row can carry its own
        /// colour.
        /// </summary>
        ITextSymbol m_pRowSymbol ;
        ITextSymbol m_pTitleSymbol ;
        ITextSymbol m_pSubTitleSymbol ;
        /// <summary>
        /// Collects every polygon and text element of one build. BuildElement creates a new one
        /// each time, so elements from an earlier build are not carried over.
        /// </summary>
        IGroupElement m_pElementCollection ;
        IMxDocument m_pMxDoc;
        /// <summary>
        /// Preferred font name, passed to GetDefaultFontName when each text symbol is built.
        /// </summary>
        String m_cFontName = "Tw Cen MT";
        /// <summary>
        /// Stream version written by Save. Load reads the base fields when the version is above 0,
        /// and the map index and map ID only when it is above 1.
        /// </summary>
        int m_cVersion = 2;
        /// <summary>
        /// Anchor envelope for the table. The constructor gives it a default size at the origin,
        /// BuildElement reads its XMin and YMax before drawing and then replaces it with the
        /// group's envelope, and Save persists it.
        /// </summary>
        IEnvelope m_pGeometry;
        String m_name;
        String m_type;
        ISelectionTracker m_pSelectionTracker;
        /// <summary>
        /// Opaque value that is only saved and loaded, through the persist-stream helper.
        /// </summary>
        object m_customProperty;
        bool m_bLocked;
        IPLTSUtils m_pPLTSUtils;
        /// <summary>
        /// Row text colours: black for ordinary rows and brown for rows whose Subtype is 1. DrawRow
        /// clones them before use.
        /// </summary>
        IColor m_ipBlackColor;
        IColor m_ipBrownColor;
        /// <summary>
        /// Tolerance added to measured text widths in MakeTextFit. A line must be at least this
        /// much narrower than its column to accept another word.
        /// </summary>
        double m_dPrecision;
        #endregion

        #region Class Constructor
        /// <summary>
        /// Sets the class ID and builds the line, fill and text symbols, the element name and a
        /// default envelope. Any exception is passed to ExceptionHandler, so the object is still
        /// created.
        /// </summary>
        public RestrictedAirspaceElement()
        {
            m_pPLTSUtils = new PLTSUtilsClass();

            try
            {
                // Set before the page-layout check, so the base element gets its class ID even
                // when construction stops early.
                base.m_guidCLSID = GetType().GUID;
                // With no page layout open, construction returns here and every symbol and the
                // default envelope stay null.
                if (DotNetArcApplicationProperties.PageLayout == null)
                    return;
          
                //build the rectangle
                IColor ipBlack = DisplayUtilities.Color_BuildCMYK(0, 0, 0, 100);
                // CMYK colours: 100 black, and the brown mix described in DrawRow.
                m_ipBlackColor = DisplayUtilities.Color_BuildCMYK(0, 0, 0, 100);
                m_ipBrownColor = DisplayUtilities.Color_BuildCMYK(0, 35, 50, 45);
                m_pLineSym = DisplayUtilities.Symbol_BuildLineSymbol(0.2,
                                                                    esriSimpleLineStyle.esriSLSSolid,
                                                                    0, 0, 0);
                m_pLineSym.Color = ipBlack;

                // Hollow style, so the fill colour set on the next line does not paint the cell
                // interiors.
                m_pFillSym = DisplayUtilities.Symbol_BuildFillSymbol(m_pLineSym, esriSimpleFillStyle.esriSFSHollow, 0,0,0);
                m_pFillSym.Color = DisplayUtilities.Color_BuildCMYK(0, 0, 0, 0);

                m_pMxDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument;
                // Gives the element a name that no element in the active view's graphics container
                // already has.
                m_name = NewElementName(m_pMxDoc);
                ElementName = m_name;

                // One font object is reused for all three symbols and resized between ApplyFont
                // calls: 10.5 for the title, 6 for the subtitle and 5 for the header.
                IFontDisp pFont;
                pFont=new StdFontClass();
                pFont.Name = AeroDesktopUtilities.GetDefaultFontName(m_cFontName);
                pFont.Size = Convert.ToDecimal(10.5);
                m_pTitleSymbol = new TextSymbol();
                m_pTitleSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
                m_pTitleSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                m_pTitleSymbol.Color = ipBlack;
                ModUtilities.ApplyFont(ref m_pTitleSymbol, pFont);

                pFont.Size = Convert.ToDecimal(6);
                m_pSubTitleSymbol = new TextSymbol();
                m_pSubTitleSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
                m_pSubTitleSymbol .VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                m_pSubTitleSymbol.Color = ipBlack;
               
                ModUtilities.ApplyFont(ref m_pSubTitleSymbol, pFont);

                pFont.Size = Convert.ToDecimal(5);
                m_pHeaderSymbol = new TextSymbol();
                m_pHeaderSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                m_pHeaderSymbol.Color = ipBlack;
                ModUtilities.ApplyFont(ref m_pHeaderSymbol, pFont);

                if (DotNetArcApplicationProperties.PageLayout != null)
                {
                    // Default envelope size, built with its lower-left corner at page origin 0,0.
                    // BuildElement replaces it with the drawn table's bounds.
                    double dWidth = m_pPLTSUtils.MetersToPage(0.02791498, DotNetArcApplicationProperties.PageLayout.Page);
                    double dHight = m_pPLTSUtils.MetersToPage(0.04066137, DotNetArcApplicationProperties.PageLayout.Page);
                    m_pGeometry = GeometryUtilities.Polygon_BuildPolygon( 0, 0, dWidth, dHight).Envelope;

                }
                // Default source class, and -1 as the map index until Load supplies one.
                m_sClassName = "specialuseairspace";
                m_lMapIndex = -1;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        #endregion

        #region AeroBaseelement implementation
        /// <summary>
        /// Runs in a fixed order: base build, checks, layout sizes, overhang measuring, title,
        /// header, catalog where clause, sorted query, de-duplication by RAS number, then rows
        /// drawn top to bottom. The group's bounds become the element geometry. Each early return
        /// leaves the element without a new group.
        /// </summary>
        public override void BuildElement()
        {
            base.BuildElement();
     
            try
            {
                if (DotNetArcApplicationProperties.PageLayout == null)
                    return;

                IElement pElement = null;

                // Everything below draws against the current focus map.
                m_pMap = DotNetArcApplicationProperties.FocusMap;
                IGraphicsContainer pGraphicsCont = null;
                // With no focus map, the element deletes itself from the page layout's graphics
                // container and stops.
                if (m_pMap == null)
                {
                    pGraphicsCont = (IGraphicsContainer)DotNetArcApplicationProperties.PageLayout;
                    pGraphicsCont.DeleteElement(this);
                    return;
                }

                //check if the feature class exists
                IFeatureLayer pFeatureLayer = m_pPLTSUtils.Map_GetFeatureLayerFromFeatureClassName(m_pMap, m_sClassName, esriGeometryType.esriGeometryAny,false);
                // Stops with a message when no layer for the source class name exists in the focus
                // map.
                if (pFeatureLayer == null)
                {
                    MessageBox.Show(Properties.Resources.SourceClassNotFound);
                    return;
                }

                //check whether the feature class is a special airspace

                if (!ModUtilities.IsSpecialAirspace(pFeatureLayer.FeatureClass))
                {
                    // The layer exists but ModUtilities.IsSpecialAirspace rejects its feature
                    // class, so the message adds the required-fields text.
                    MessageBox.Show(Properties.Resources.SourceClassNotFound + System.Environment.NewLine + Properties.Resources.ContainRequiredFields);
                    return;
                }


                IPage pPage = DotNetArcApplicationProperties.PageLayout.Page;

                // Margin added to half the page height in the page-break test of the row loop.
                double dMinSize= m_pPLTSUtils.MetersToPage(0.017018000000000002,pPage);

                double dOffset;       
                double dOffsetx;
                double dOffsety;

                // dOffset is the extra downward gap inserted once when rows pass the middle of the
                // page. dOffsetx is the gap between the title block and the header.
                dOffset = m_pPLTSUtils.MetersToPage(0.1143, pPage);
                dOffsetx= m_pPLTSUtils.MetersToPage(0.004, pPage);

                // Minimum row height. MakeTextFit also uses it as the height of one wrapped line.
                m_dRowHeight = m_pPLTSUtils.MetersToPage(0.0030480000000000004, pPage);
                m_dHeaderHeight = m_pPLTSUtils.MetersToPage(0.00762, pPage);
                m_dNumberWidth = m_pPLTSUtils.MetersToPage(0.017018000000000002, pPage);
                m_dAltitudeWidth = m_pPLTSUtils.MetersToPage(0.017018000000000002, pPage);
                m_dDaysWidth = m_pPLTSUtils.MetersToPage(0.013970000000000003, pPage); 
                // Hours and weather columns share the days width, which lets DrawRow swap these
                // widths freely.
                m_dHoursWidth = m_dDaysWidth;
                m_dWeatherWidth = m_dDaysWidth;
                m_dControlWidth = m_pPLTSUtils.MetersToPage(0.024891999999999997, pPage);
                m_dLocationWidth = m_pPLTSUtils.MetersToPage(0.011937999999999999, pPage); 
                // Width of the three time columns together, over which the title, subtitle and
                // TIMES USED label are centred.
                m_dTimeWidth = m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth;
                m_dTimeHeight = m_pPLTSUtils.MetersToPage(0.00381, pPage); 
                m_dxOffset = m_pPLTSUtils.MetersToPage(0.00025400000000000005,pPage);
                m_dyOffset = m_pPLTSUtils.MetersToPage(0.00025400000000000005, pPage);

                // Tolerance used by MakeTextFit in its width comparisons.
                m_dPrecision = m_pPLTSUtils.MetersToPage(0.0005, pPage);

                // A new group per build, so DrawTitle, DrawHeader and DrawRow all add to this one.
                m_pElementCollection = new GroupElementClass();

                //expand if title wider than the table
                double dExtraSpace = 0;

                // The title is centred over the middle of the time columns. If its measured left
                // edge falls left of the envelope, the table is shifted right by the overhang.
                // Example: XMin 1.0 and a title envelope XMin of 0.8 give dExtraSpace 0.2.
                IPoint pPoint = new PointClass();
                pPoint.X = m_pGeometry.XMin + m_dNumberWidth + m_dAltitudeWidth + m_dTimeWidth /2;
                pPoint.Y = m_pGeometry.YMin;
                IEnvelope pEnvelope = GetTextEnvelope(CachedDisplay, pPoint, m_pTitleSymbol, Properties.Resources.RasOverFlowProhibited + System.Environment.NewLine + Properties.Resources.RasOverFlowAlert);
               
                // Only an overhang to the left is handled. Text that reaches past the right side
                // does not move the table.
                if (pEnvelope.XMin < m_pGeometry.XMin)
                    dExtraSpace = m_pGeometry.XMin - pEnvelope.XMin;
                
                pPoint = new PointClass();
                pPoint.X = m_pGeometry.XMin + m_dNumberWidth + m_dAltitudeWidth + m_dTimeWidth/2;
                pPoint.Y = m_pGeometry.YMin;
                // The subtitle is measured at the same centre point. Its overhang replaces
                // dExtraSpace only if it is larger, so the widest overhang wins.
                pEnvelope = GetTextEnvelope(CachedDisplay, pPoint, m_pSubTitleSymbol, Properties.Resources.RasOverFlowInfoTabulated);
                if (pEnvelope.XMin < m_pGeometry.XMin)
                    if (m_pGeometry.XMin - pEnvelope.XMin > dExtraSpace)
                        dExtraSpace = m_pGeometry.XMin - pEnvelope.XMin;

                //expand if a number of the table is wider than the table
                pPoint = new PointClass();
                // The Number heading is centred on the first column and can also widen the left
                // margin.
                pPoint.PutCoords(m_pGeometry.XMin + m_dNumberWidth/2, m_pGeometry.YMin );
                pEnvelope = GetTextEnvelope(CachedDisplay, pPoint, m_pHeaderSymbol, Properties.Resources.Number);
                if (pEnvelope.XMin < m_pGeometry.XMin)
                    if (m_pGeometry.XMin - pEnvelope.XMin > dExtraSpace)
                        dExtraSpace = m_pGeometry.XMin - pEnvelope.XMin;

                
                // The title, header and every row start from this left edge.
                double dXMinTable = m_pGeometry.XMin + dExtraSpace;
                double dMaxYOffset = m_pPLTSUtils.MetersToPage(0.002, DotNetArcApplicationProperties.PageLayout.Page);
                // DrawTitle returns the height it used, so the header starts below the title
                // block.
                double dYMaxTable = m_pGeometry.YMax -  DrawTitle(CachedDisplay, m_pMxDoc, dXMinTable, m_pGeometry.YMax);
                // The header is drawn dOffsetx below the title block, and its cells hang down from
                // that line.
                DrawHeader(CachedDisplay, m_pMxDoc, dXMinTable, dYMaxTable - dOffsetx);

                // Top of the first data row, directly under the header.
                dYMaxTable = dYMaxTable - dOffsetx - m_dHeaderHeight;
                // Kept so the page-break test can tell whether any row has been drawn yet.
                double dyMaxInitial = dYMaxTable;
                double dRowHeight; 
                bool bOffset = false;

                double dMapWidth, dMapHeight;
                // Only the page height is used, for the half-page test in the row loop.
                pPage.QuerySize(out dMapWidth, out dMapHeight); 

                string sWhereProd="";
                string sWhereRel="";

                IPCatInstance pPCatInst;
                IPCatProduct pPCatProduct;

                //getting MapId for the work unit
                pPCatInst = Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment.FocusMapPCatInstance;
                
                // With no catalog instance on the focus map, the saved map ID from Load is used.
                // If that is empty too, the user is asked to set the catalog instance and the
                // build stops.
                if (pPCatInst == null)
                {
                    if (String.IsNullOrEmpty(m_sMapId))
                    {
                        MessageBox.Show(Properties.Resources.SetProductCatalogInstance);
                        return;
                    }

                    // Looks up the saved catalog path through PCatEnvironment.GetPCatEntryByPath.
                    pPCatInst = (IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath(m_sMapId);
                }

                // All MapID filters below come from this product and from its parent series.
                pPCatProduct = pPCatInst.ParentProduct;

                IPCatInstanceCollection pPCatInstanceCollection;

                //building where clause for the row with same reference code as work unit map
                pPCatInstanceCollection = pPCatProduct.RelatedInstances;

                // ORs one MapID test for each instance of the work unit's product. EscapeSqlValue
                // doubles any quote. Example: instances A and B give MapID ='A' or MapID ='B'.
                for (int iMap = 0; iMap <= pPCatInstanceCollection.Count - 1; iMap++)
                {
                    pPCatInst = pPCatInstanceCollection.Item(iMap);
                    if (sWhereProd != "")
                        sWhereProd = sWhereProd + " or MapID ='" + EscapeSqlValue(pPCatInst.PCatID.Path) + "'";
                    else
                        sWhereProd = "MapID ='" + EscapeSqlValue(pPCatInst.PCatID.Path) + "'";
                }


                // building where clause for the row with other reference code but same series
                int iMapItem;
                IPCatProductCollection pPCatProdCol;

                string sRefCode = pPCatProduct.ReferenceCode;

                pPCatProdCol = pPCatProduct.ParentSeries.RelatedProducts;

                // Scans the series for products with a different name but the same reference code
                // as the work unit's product. The MapIDs of their instances go into sWhereRel.
                for (int iMap = 0; iMap <= pPCatProdCol.Count - 1; iMap++)
                {
                    IPCatProduct pTempPcatProduct;
                    pTempPcatProduct = pPCatProdCol.Item(iMap);
                    // Comparing names as well keeps the work unit's own product out of sWhereRel,
                    // because its MapIDs are already in sWhereProd.
                    if ((pTempPcatProduct.Name != pPCatProduct.Name) && (pTempPcatProduct.ReferenceCode == pPCatProduct.ReferenceCode))
                    {
                        IPCatProduct pPCatProd;
                        IPCatInstanceCollection pPCatInstCol;

                        pPCatProd = pTempPcatProduct;
                        pPCatInstCol = pPCatProd.RelatedInstances;

                        // Same OR-chaining as the product clause, over each matching product's
                        // instances.
                        for (iMapItem = 0; iMapItem <= pPCatInstCol.Count - 1; iMapItem++)
                        {
                            pPCatInst = pPCatInstCol.Item(iMapItem);
                            if (sWhereRel != "")
                                sWhereRel = sWhereRel + " or MapID ='" + EscapeSqlValue(pPCatInst.PCatID.Path) + "'";
                            else
                                sWhereRel = " MapID ='" + EscapeSqlValue(pPCatInst.PCatID.Path) + "'";
                        }
                    }
                }

                // a table row is either from a current work unit or from one of the other maps in the same series with the same reference code as work unit`s reference code
                IDataset pDataset= (IDataset)pFeatureLayer.FeatureClass;
                IFeatureWorkspace pWorkspace = (IFeatureWorkspace)pDataset.Workspace;

                //select statements
                ITable pTable = GeodatabaseUtilities.Workspace_OpenTable(AeroReferenceUtilities.ProductionDatabase.Workspace, "RASPanelLUT");
                // The LUT table is queried with the MapID filter and sorted, so rows that share a
                // RAS number arrive together with the smallest panel_loc first.
                ITableSort pTableSort = new TableSortClass();
                IQueryFilter pCFilter = new QueryFilterClass();
                // When no related product matched, only the work unit's clause is used.
                pCFilter.WhereClause = sWhereRel != "" ? sWhereProd + " Or " + sWhereRel : sWhereProd;
                pTableSort.Fields = "ras_number,panel_loc";
                pTableSort.set_Ascending("ras_number", true);
                pTableSort.set_CaseSensitive("ras_number", false);
                pTableSort.set_Ascending("panel_loc", true);
                pTableSort.set_CaseSensitive("panel_loc", false);
                pTableSort.QueryFilter = pCFilter;
                pTableSort.Table = pTable;
                // Sort must run before Rows is read. Rows returns a cursor over the filtered,
                // sorted result.
                pTableSort.Sort(null);

                ICursor pCursor = pTableSort.Rows;
                IRow pRow = pCursor.NextRow();
                Dictionary<string, IRow> dicNumber = new Dictionary<string, IRow>();
                Dictionary<string, IRow> dicPanel = new Dictionary<string, IRow>();
                 
                // Field index from the LUT table. It reads ras_number both while de-duplicating
                // and while fetching panel rows.
                int dRasNum = pTable.Fields.FindField("ras_number"); 

                // Keeps at most two rows per RAS number: the first goes to dicNumber and the
                // second to dicPanel, and later ones are skipped. Example: rows 5/A, 5/B, 5/C give
                // dicNumber[5] = 5/A and dicPanel[5] = 5/B.
                while (pRow != null)
                {
                    string sRasNumber = pRow.Value[dRasNum].ToString();
                    if (dicNumber.ContainsKey(sRasNumber))
                    {
                        if (!dicPanel.ContainsKey(sRasNumber))
                        {
                            dicPanel.Add(sRasNumber, pRow);
                        }
                    }
                    else
                    {
                        dicNumber.Add(sRasNumber, pRow);
                    }

                    pRow = pCursor.NextRow();
                }

                // The cursor is released once all rows are read; the kept IRow objects are still
                // used below.
                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
                IRow pRow1 = null;

                // One table row is drawn for each distinct RAS number, picked by its position in
                // the dictionary's key sequence.
                for (int i = 0; i <= dicNumber.Count - 1; i++)
                {
                    // Applied once (bOffset). When the next row top drops below half the page
                    // height plus dMinSize, an extra dOffset gap is inserted, unless no row has
                    // been drawn yet. Example: height 10 and dMinSize 0.5 give a threshold of 5.5,
                    // so a top at 5.2 drops by dOffset.
                    if (dYMaxTable < dMapHeight / 2 + dMinSize && !bOffset)
                    {
                        if (dYMaxTable != dyMaxInitial)
                        {
                            dYMaxTable = dYMaxTable - dOffset;
                            bOffset = true;
                        }
                        else
                        {
                            bOffset = true;
                        }

                    }

                    // The first row stored for the i-th RAS number.
                    pRow = dicNumber[Convert.ToString((dicNumber.Keys.ElementAt(i)))];
                    // A second row with the same number adds its panel_loc to the panel column,
                    // after this row's own panel.
                    if (dicPanel.ContainsKey(Convert.ToString((pRow.Value[dRasNum]))))
                    {
                        pRow1 = dicPanel[Convert.ToString((pRow.Value[dRasNum]))];
                        dRowHeight = DrawRow(m_pMxDoc, CachedDisplay, pRow, dXMinTable, dYMaxTable, Convert.ToString(pRow1.Value[pRow1.Fields.FindField("panel_loc")]));
                    }
                    else
                    {
                        dRowHeight = DrawRow(m_pMxDoc, CachedDisplay, pRow, dXMinTable, dYMaxTable, "");
                    }  
                    // DrawRow returns the height it used, and the next row starts directly below
                    // it.
                    dYMaxTable = dYMaxTable - dRowHeight;

                    // The second row's COM object is released after each iteration and set to
                    // null, so the next number without a second row does not reuse it.
                    if ( pRow1 != null)
                    { 
                        Marshal.ReleaseComObject(pRow1);
                        pRow1 = null;
                    }
                }

                // Element used below to read the group's geometry.
                pElement = m_pElementCollection;


                IEnvelope pEnv = new EnvelopeClass() as IEnvelope;

                ((m_pElementCollection as GroupElementClass) as IElement).QueryBounds(CachedDisplay, pEnv);
                // The stored anchor becomes the drawn table's envelope, which Save then persists.
                // The element geometry takes the bounds queried from the cached display.
                m_pGeometry = pElement.Geometry.Envelope;
                
                // Sets the base element's geometry to the display bounds of the group.
                Geometry = pEnv;

                // Hands the finished group to the base element.
                Add(m_pElementCollection as IElement);  

                // Releases the last row still referenced from the loop.
                if (pRow != null)
                {
                    Marshal.ReleaseComObject(pRow);
                    pRow = null;
                }
                if (pRow1 != null)
                {
                    Marshal.ReleaseComObject(pRow1);
                    pRow1 = null;
                }
                
                pPage = null;
                pPoint = null;
                pEnvelope = null;
                pFeatureLayer = null; 

                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
     
                pDataset = null;
                pWorkspace = null;
                pTable = null;
                pTableSort = null;
                pCFilter = null;
                dicNumber = null;
                dicPanel = null;
                pElement = null;
                pGraphicsCont = null;

            }
            catch
            {
            }

        }
 
        /// <summary>
        /// Reads fields in exactly the order Save writes them, after the base element's own data. A
        /// version-1 stream stops after the lock flag and leaves the map index and map ID
        /// unchanged.
        /// </summary>
        public override void Load(IStream pstm)
        {
            try
            {
                base.Load(pstm);
                // Version number written by Save; it decides which blocks follow.
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);

                // Version 1 and later: envelope, name, type, custom property and lock flag.
                if (iVersion > 0)
                {
                    m_pGeometry = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IEnvelope;
                    m_name  = m_oPersistStreamHelper.ReadString(pstm);
                    m_type = m_oPersistStreamHelper.ReadString(pstm);
                    m_customProperty = m_oPersistStreamHelper.ReadObjectSafely(pstm);
                    m_bLocked = m_oPersistStreamHelper.ReadBoolean(pstm);

                }
                // Version 2 and later add the map index and the focus map's catalog path.
                if (iVersion > 1)
                {
                    //Read in the index of this map.
                    m_lMapIndex = m_oPersistStreamHelper.ReadInt32(pstm);
                    //Reading focus map id
                    m_sMapId = m_oPersistStreamHelper.ReadString(pstm);
                }

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Writes version 2 data in the order Load reads it. The map index is -1 when BuildElement
        /// never captured a map. The catalog path is taken from the current focus map at save time,
        /// or written as an empty string, which BuildElement later treats as not set.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            try
            {
                // Base element data comes first, matching Load.
                base.Save(pstm, fClearDirty);
                //Save version info.
                m_oPersistStreamHelper.SaveInt32(pstm, m_cVersion);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_pGeometry as IPersist);
                m_oPersistStreamHelper.SaveString(pstm, m_name);
                m_oPersistStreamHelper.SaveString(pstm, m_type);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_customProperty as IPersist);
                m_oPersistStreamHelper.SaveBoolean(pstm, m_bLocked);

                //Save out map index.
                if (m_pMap != null)
                {
                    int lMapIndex;
                    // Index computed from the current document when saving.
                    lMapIndex = ModUtilities.GetMapIndex(m_pMxDoc,m_pMap);
                    m_oPersistStreamHelper.SaveInt32(pstm, lMapIndex);
                }
                else
                    m_oPersistStreamHelper.SaveInt32(pstm, -1);

                //Saving MapId
                if (AeroReferenceUtilities.PCatEnvironment.FocusMapPCatInstance != null)
                    m_oPersistStreamHelper.SaveString(pstm, AeroReferenceUtilities.PCatEnvironment.FocusMapPCatInstance.PCatID.Path);
                else
                    m_oPersistStreamHelper.SaveString(pstm, "");

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Doubles single quotes so a path can sit inside a quoted SQL literal. Example: O'Hare
        /// becomes O''Hare. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string sValue)
        {
            return sValue == null ? sValue : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Tries "Restricted Airspace", then "Restricted Airspace2", "Restricted Airspace3" and so
        /// on. It rescans the whole graphics container for each candidate and returns the first
        /// name no element carries, or an empty string if an exception occurs.
        /// </summary>
        private string NewElementName(IMxDocument pMxDoc)
        {
            try
            {
                IGraphicsContainer pGraphicsCont = pMxDoc.ActiveView.GraphicsContainer;
                bool bFinished = false;
                int lcount = 0;
                bool bFound = false;
                object pObj;
                string strName = string.Empty;

                // Each pass tests one candidate name. The loop ends on the first pass that finds
                // no match.
                while (!bFinished)
                {
                  // The first candidate has no number, and numbering starts at 2.
                  lcount = lcount+1;
                    if (lcount == 1)
                        strName = "Restricted Airspace";
                    else
                        strName = "Restricted Airspace" + lcount.ToString();

                    // Reset restarts enumeration so each candidate is checked against every
                    // element.
                    pGraphicsCont.Reset();

                    while ((pObj = pGraphicsCont.Next()) != null)
                    {
                        if (pObj is IElement)
                        {
                            IElementProperties elementProperties = (IElementProperties)pObj;
                            // The inner loop breaks on a match, so bFound stays true. Otherwise it
                            // ends holding the last element's false result.
                            bFound = (elementProperties.Name.CompareTo(strName) == 0);

                            if (bFound)
                                break;
                        }
                    }
                    // A candidate with no match ends the search.
                    bFinished = !bFound;
                }
                return strName;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Drops the reference to the current group. BuildElement creates a new one on its next
        /// run.
        /// </summary>
        private void FreeElementCache()
        {
                m_pElementCollection = null;
        }

        /// <summary>
        /// Adds the title and subtitle, both top-aligned and centred over the time columns. Returns
        /// the title height plus the subtitle height plus 3 * m_dyOffset, or 0 on error. Example:
        /// 0.30 + 0.10 + 3 * 0.01 = 0.43. The small gap between the two lines is not included in
        /// the return value.
        /// </summary>
        private double DrawTitle(IDisplay pDisplay, IMxDocument m_pMxDoc, double XMin, double YMax)
        {
            try
            {
                double widthOfTitle;
                // Small vertical gap placed between the title and subtitle.
                double dExtraSpaceTitle = m_pPLTSUtils.MetersToPage(0.001, m_pMxDoc.PageLayout.Page);

                IPoint pPoint = new PointClass();
                pPoint.X = XMin + m_dNumberWidth + m_dAltitudeWidth + m_dTimeWidth / 2;
                pPoint.Y = YMax;
                // The title and alert resources go into one text element, separated by a newline.
                ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pTitleSymbol, Properties.Resources.RasOverFlowProhibited + System.Environment.NewLine + Properties.Resources.RasOverFlowAlert, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                IEnvelope pEnvelope = GetTextEnvelope(pDisplay, pPoint, m_pTitleSymbol, Properties.Resources.RasOverFlowProhibited + System.Environment.NewLine + Properties.Resources.RasOverFlowAlert);
                // The title's measured height, despite the variable name. It sets both where the
                // subtitle goes and the total returned.
                widthOfTitle = pEnvelope.Height;

                pPoint = new PointClass();
                pPoint.X = XMin + m_dNumberWidth + m_dAltitudeWidth + m_dTimeWidth / 2;
                // The subtitle's top sits one title height plus the gap below YMax.
                pPoint.Y = YMax - pEnvelope.Height - dExtraSpaceTitle;
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pSubTitleSymbol, Properties.Resources.RasOverFlowInfoTabulated, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                pEnvelope = GetTextEnvelope(pDisplay, pPoint, m_pSubTitleSymbol, Properties.Resources.RasOverFlowInfoTabulated);
                // Adds the subtitle height and a margin of three y-offsets.
                widthOfTitle = widthOfTitle + pEnvelope.Height + 3 * m_dyOffset;

                return widthOfTitle;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return 0;
            }

        }

        /// <summary>
        /// Draws the header cells left to right: Number, Altitude, the time group, Control and
        /// Location. Every Polygon_BuildPolygon call here and in DrawRow passes a left x, bottom y,
        /// width and height. YMax is the header's top edge. Two-line labels put one line on the
        /// baseline near the bottom and one top-aligned near the top.
        /// </summary>
        private void DrawHeader(IDisplay pDisplay, IMxDocument m_pMxDoc, double XMin, double YMax)
        {
            try
            {

                // Small inset between labels and the cell edges.
                double dExtraSpaceTitle = m_pPLTSUtils.MetersToPage(0.001, DotNetArcApplicationProperties.PageLayout.Page);

                // Each full-height cell spans m_dHeaderHeight downward from YMax.
                IPolygon pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin, YMax - m_dHeaderHeight, m_dNumberWidth, m_dHeaderHeight);
                IFillShapeElement pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement); 

                IPoint pPoint = new PointClass();
                // Baseline labels sit just above the cell's bottom edge.
                pPoint.PutCoords(XMin + m_dNumberWidth / 2, YMax - m_dHeaderHeight + dExtraSpaceTitle);
                ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.Number, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth, YMax - m_dHeaderHeight, m_dAltitudeWidth, m_dHeaderHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth / 2, YMax - m_dHeaderHeight + dExtraSpaceTitle);
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol,Properties.Resources.ALTITUDE, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth / 2, YMax - dExtraSpaceTitle);
                // Temporary top alignment so EFFECTIVE hangs from the top of the altitude cell.
                // The next statement restores baseline alignment, which later labels rely on.
                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.EFFECTIVE, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;

                // The upper half of the time group spans all three time columns. It starts at the
                // header's midpoint with m_dTimeHeight as its height.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth, YMax - m_dHeaderHeight / 2, m_dTimeWidth, m_dTimeHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                pPoint = new PointClass();
                // TIMES USED sits on the baseline just above the upper cell's bottom edge.
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dTimeWidth / 2, YMax - m_dHeaderHeight + m_dTimeHeight + dExtraSpaceTitle);
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.TIMESUSED, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                pPoint = new PointClass();
                // TIME is centred on the boundary between the days and hours columns, which is the
                // middle of the combined lower-left cell.
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth, YMax - m_dHeaderHeight + dExtraSpaceTitle);
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.TIME, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                // Lower-left time cell. Its width, weather plus days, equals days plus hours
                // because BuildElement sets the three widths equal.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth, YMax - m_dHeaderHeight, m_dWeatherWidth + m_dDaysWidth, m_dTimeHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                // Lower-right time cell under the weather column, labelled WEATHER.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth, YMax - m_dHeaderHeight, m_dWeatherWidth, m_dTimeHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth / 2, YMax - m_dHeaderHeight + dExtraSpaceTitle);
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.WEATHER, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                // The control column and its two-line label: AG_CALL on the baseline and
                // CONTROLLING_AGENCY at the top.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth, YMax - m_dHeaderHeight, m_dControlWidth, m_dHeaderHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth / 2, YMax - m_dHeaderHeight + dExtraSpaceTitle);
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.AG_CALL, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth / 2, YMax - dExtraSpaceTitle);
                // Alignment is switched to top only for this label and restored right after.
                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.CONTROLLING_AGENCY, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);
                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;

                // The location column, the last one, labelled LOCATION below and PANEL above.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth, YMax - m_dHeaderHeight, m_dLocationWidth, m_dHeaderHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth + m_dLocationWidth / 2, YMax - m_dHeaderHeight + dExtraSpaceTitle);
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.LOCATION, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);

                pPoint = new PointClass();
                pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth + m_dLocationWidth / 2, YMax - dExtraSpaceTitle);
                // The same top-alignment switch for PANEL, which ends with baseline restored for
                // the next user of the symbol.
                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVATop;
                pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pHeaderSymbol, Properties.Resources.PANEL, 0);
                m_pElementCollection.AddElement(pTextElement as IElement);
                m_pHeaderSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                        
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Formats one LUT row and wraps each column with MakeTextFit. The row height is the larger
        /// of m_dRowHeight and every column's wrapped height. Six equal-height cells are then drawn
        /// below YMax. Returns that height, or 0 on error, in which case the caller does not move
        /// down.
        /// </summary>
        private double DrawRow(IMxDocument m_pMxDoc, IDisplay pDisplay, IRow pRow, double XMin, double YMax, string strPanel)
        {
            try
            {
                string sNumber = string.Empty;
                string sAltitude = string.Empty;
                string sTimeValue = string.Empty;
                string sWeatherValue = string.Empty;
                string sAG_CallValue = string.Empty;
                string strPanelNum = string.Empty;

                // Read before the colour choice because an empty RAS number blanks the Number
                // column.
                string strRASNum = Convert.ToString(pRow.Value[pRow.Fields.FindField("ras_number")]).Trim();
                // Each row works on a clone, so changes to pColor do not reach the shared black
                // colour.
                IColor pColor = (IColor)((IClone)m_ipBlackColor).Clone();

                // Number column text: blank for an empty RAS number, the name field in brown for
                // Subtype 1, otherwise the RAS number in black.
                if (Utilities.GetValueIsNull(strRASNum))
                    sNumber = "";
                else if (Convert.ToInt32(pRow.Value[pRow.Fields.FindField("Subtype")]) == 1)
                {
                    sNumber = Convert.ToString(pRow.Value[pRow.Fields.FindField("name")]).Trim();
                    pColor = (IColor)((IClone)m_ipBrownColor).Clone(); //igmTemp = [cyan] 0 [magenta] 35 [yellow] 50 [black] 45 [linear] 0
                }
                else
                    sNumber = strRASNum;

                // Weather text is copied as is when present.
                string strWeather = Convert.ToString(pRow.Value[pRow.Fields.FindField("ras_weather")]).Trim();
                if (Utilities.GetValueIsNull(strWeather))
                    sWeatherValue = "";
                else
                    sWeatherValue = strWeather;


                // UNLTD in any case is shown unchanged. Any other altitude is placed into the To
                // resource format.
                string strAlt = Convert.ToString(pRow.Value[pRow.Fields.FindField("eff_altitude")]).Trim();
                if (Utilities.GetValueIsNull(strAlt))
                    sAltitude = "";
                else if (strAlt.ToUpper() != "UNLTD")
                    sAltitude = string.Format(Properties.Resources.To, strAlt);
                else
                    sAltitude = strAlt;
                

                // ag_call values of UNK or NULL, in any case, are shown blank.
                string strAGCall = Convert.ToString(pRow.Value[pRow.Fields.FindField("ag_call")]).Trim();
                if (Utilities.GetValueIsNull(strAGCall))
                    sAG_CallValue = "";
                else if (strAGCall.ToUpper() == "UNK")
                    sAG_CallValue = "";
                else if (strAGCall.ToUpper() == "NULL")
                    sAG_CallValue = "";
                else
                    sAG_CallValue = strAGCall;

                string strRASTime = Convert.ToString(pRow.Value[pRow.Fields.FindField("ras_time")]);
                if (Utilities.GetValueIsNull(strRASTime))
                    sTimeValue = "";
                else
                    sTimeValue = strRASTime.Trim();

                // Panel text combines this row's panel_loc with the second row's. Example: A and B
                // give "A,B". With no own value only the second row's panel is shown, or blank if
                // there is none.
                string strPanelLoc = Convert.ToString(pRow.Value[pRow.Fields.FindField("panel_loc")]);
                if (Utilities.GetValueIsNull(strPanelLoc))
                    strPanelNum = strPanel == null?"":strPanel;
                else
                    if (strPanel != "")
                        strPanelNum = strPanelLoc.Trim() + "," + strPanel;
                    else
                        strPanelNum = strPanelLoc.Trim();

                // The row symbol is rebuilt with size 5.5 and this row's colour, then shared by
                // every column drawn below.
                IFontDisp pFont;
                pFont = new StdFontClass();
                pFont.Name = AeroDesktopUtilities.GetDefaultFontName(m_cFontName);
                pFont.Size = Convert.ToDecimal(5.5);
                m_pRowSymbol = new TextSymbolClass();
                m_pRowSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                m_pRowSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABaseline;
                m_pRowSymbol.Color = pColor;
                ModUtilities.ApplyFont(ref m_pRowSymbol, pFont);

                IScreenDisplay pDisp = new ScreenDisplay();
                // Device context of the active view's window, used by GetTextSize for every
                // measurement until ReleaseDC after the last column.
                IntPtr p = new System.IntPtr(m_pMxDoc.ActiveView.ScreenDisplay.hWnd);
                int lDC = (int)GetDC(p); 

                List<string> collStrings = new List<string>();
                // The height starts at the minimum row height and grows to the tallest wrapped
                // column.
                double dRowHeight = m_dRowHeight;
                double dNoOfSpace = MakeTextFit(sNumber, out collStrings, m_dNumberWidth, m_pRowSymbol, m_dxOffset, m_pMxDoc.ActiveView.ScreenDisplay, lDC);
                if (dNoOfSpace > dRowHeight)
                    dRowHeight = dNoOfSpace;

                List<string> collStrings2 = new List<string>();
                dNoOfSpace = MakeTextFit(sAltitude, out collStrings2, m_dAltitudeWidth, m_pRowSymbol, m_dxOffset, m_pMxDoc.ActiveView.ScreenDisplay, lDC);
                if (dNoOfSpace > dRowHeight)
                    dRowHeight = dNoOfSpace;

                List<string> collStrings3 = new List<string>();
                // The time text wraps to m_dTimeWidth minus m_dDaysWidth. With equal widths this
                // matches the days-plus-hours cell drawn for it.
                dNoOfSpace = MakeTextFit(sTimeValue, out collStrings3, m_dTimeWidth - m_dDaysWidth, m_pRowSymbol, m_dxOffset, m_pMxDoc.ActiveView.ScreenDisplay, lDC);
                if (dNoOfSpace > dRowHeight)
                    dRowHeight = dNoOfSpace;

                List<string> collStrings4 = new List<string>();
                dNoOfSpace = MakeTextFit(sWeatherValue, out collStrings4, m_dWeatherWidth, m_pRowSymbol, m_dxOffset, m_pMxDoc.ActiveView.ScreenDisplay, lDC);
                if (dNoOfSpace > dRowHeight)
                    dRowHeight = dNoOfSpace;

                List<string> collStrings5 = new List<string>();
                dNoOfSpace = MakeTextFit(sAG_CallValue, out collStrings5, m_dControlWidth, m_pRowSymbol, m_dxOffset, m_pMxDoc.ActiveView.ScreenDisplay, lDC);
                if (dNoOfSpace > dRowHeight)
                    dRowHeight = dNoOfSpace;

                List<string> collStrings6 = new List<string>();
                dNoOfSpace = MakeTextFit(strPanelNum, out collStrings6, m_dLocationWidth, m_pRowSymbol, m_dxOffset, m_pMxDoc.ActiveView.ScreenDisplay, lDC);
                if (dNoOfSpace > dRowHeight)
                    dRowHeight = dNoOfSpace;
                // Releases the context obtained with GetDC once all six columns are measured.
                ReleaseDC(p, (IntPtr)lDC);

                // Each cell runs from YMax down by the shared dRowHeight, so all cells in the row
                // line up.
                IPolygon pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin, YMax - dRowHeight, m_dNumberWidth, dRowHeight);
                IFillShapeElement pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);

                IPoint pPoint;
                // Text lines are placed bottom-up. The last line sits near the bottom edge.
                double dTempYMax = YMax - dRowHeight + m_dyOffset;
               
                // Goes from the last wrapped line to the first, raising each earlier line by
                // m_dRowHeight. Example: three lines give offsets of 0, 1 and 2 row heights above
                // the bottom, first line on top.
                for (int x = collStrings.Count(); x >= 1; x += -1)
                {
                    if (x < collStrings.Count())
                        dTempYMax = dTempYMax + m_dRowHeight;
                    pPoint = new PointClass();
                    pPoint.PutCoords(XMin + m_dxOffset, dTempYMax + m_dyOffset);
                    ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pRowSymbol, collStrings[x - 1], 0);
                    m_pElementCollection.AddElement(pTextElement as IElement);
                }

                // The same cell-and-lines pattern repeats for altitude, time, weather, control and
                // location, with only x positions and text lists changing.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth, YMax - dRowHeight, m_dAltitudeWidth, dRowHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);
                dTempYMax = YMax - dRowHeight + m_dyOffset;
                for (int x = collStrings2.Count(); x >= 1; x += -1)
                {
                    if (x < collStrings2.Count())
                        dTempYMax = dTempYMax + m_dRowHeight;
                    pPoint = new PointClass();
                    pPoint.PutCoords(XMin + m_dNumberWidth + m_dxOffset, dTempYMax + m_dyOffset);
                    ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pRowSymbol, collStrings2[x - 1], 0);
                    m_pElementCollection.AddElement(pTextElement as IElement);
                }

                // The time cell covers the days and hours columns, and the weather cell follows
                // it.
                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth, YMax - dRowHeight, m_dDaysWidth + m_dHoursWidth, dRowHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);
                dTempYMax = YMax - dRowHeight + m_dyOffset;
                 for (int x = collStrings3.Count(); x >= 1; x += -1)
                {
                    if (x < collStrings3.Count())
                        dTempYMax = dTempYMax + m_dRowHeight;
                    pPoint = new PointClass();
                    pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dxOffset, dTempYMax + m_dyOffset);
                    ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pRowSymbol, collStrings3[x - 1], 0);
                    m_pElementCollection.AddElement(pTextElement as IElement);
                }

                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth, YMax - dRowHeight, m_dWeatherWidth, dRowHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);
                dTempYMax = YMax - dRowHeight + m_dyOffset;
                for (int x = collStrings4.Count(); x >= 1; x += -1)
                {
                    if (x < collStrings4.Count())
                        dTempYMax = dTempYMax + m_dRowHeight;
                    pPoint = new PointClass();

                    pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dxOffset, dTempYMax + m_dyOffset);
                    ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pRowSymbol, collStrings4[x - 1], 0);
                    m_pElementCollection.AddElement(pTextElement as IElement);
                }

                pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth, YMax - dRowHeight, m_dControlWidth, dRowHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);
                dTempYMax = YMax - dRowHeight + m_dyOffset;
                for (int x = collStrings5.Count(); x >= 1; x += -1)
                {
                    if (x < collStrings5.Count())
                        dTempYMax = dTempYMax + m_dRowHeight;

                    pPoint = new PointClass();
                    pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dxOffset, dTempYMax + m_dyOffset);
                    ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pRowSymbol, collStrings5[x - 1], 0);
                    m_pElementCollection.AddElement(pTextElement as IElement);
                }

                 pPolygon = m_pPLTSUtils.Polygon_BuildPolygon(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth, YMax - dRowHeight, m_dLocationWidth, dRowHeight);
                pFillShapeElement = m_pPLTSUtils.Element_BuildPolygonElement(pPolygon, m_pFillSym as IFillSymbol);
                m_pElementCollection.AddElement(pFillShapeElement as IElement);
                dTempYMax = YMax - dRowHeight + m_dyOffset;
                // Panel text is centred in the location column. Left alignment is restored after
                // the loop for the next row's symbol.
                m_pRowSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHACenter;
                for (int x = collStrings6.Count(); x >= 1; x += -1)
                {
                    if (x < collStrings6.Count())
                        dTempYMax = dTempYMax + m_dRowHeight;
                    pPoint = new PointClass();
                    pPoint.PutCoords(XMin + m_dNumberWidth + m_dAltitudeWidth + m_dDaysWidth + m_dHoursWidth + m_dWeatherWidth + m_dControlWidth + m_dxOffset + m_dLocationWidth / 2, dTempYMax + m_dyOffset);
                    ITextElement pTextElement = m_pPLTSUtils.Element_BuildTextElement(pPoint, m_pRowSymbol, collStrings6[x - 1], 0);
                    m_pElementCollection.AddElement(pTextElement as IElement);
                }
                // Restores the alignment that the next DrawRow call would otherwise see.
                m_pRowSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                // The caller subtracts this value to place the next row.
                return dRowHeight;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return 0;
            }
        }

        /// <summary>
        /// Splits strText into lines that fit ColWidth and returns them in colStrings. The return
        /// value is 0 for a single word that fits. Otherwise it is m_dRowHeight times the number of
        /// lines produced. Example: three lines give 3 * m_dRowHeight. An empty string yields one
        /// empty line and 0.
        /// </summary>
        private double MakeTextFit(string strText, out List<string> colStrings, double ColWidth, ITextSymbol pTextSymbol, double m_dxOffset, IDisplay pDisplay, int lDC)
        {
            colStrings = new List<string>();
            try
            {
                colStrings = new List<string>();
                // Word count by single spaces, so an empty string counts as one word.
                int lTextLength = strText.Length;
                int lNoOfWords = NumberOfWords(strText);
                int i;
                String sWord = string.Empty;
                String sFinal = string.Empty;
                String sTempFinal = string.Empty;
                double dWidth, dHeight;

                double dExtraRows = 0;
                double dNo = 1;
                string strfinal;

                // A single word is measured whole. If it fits it becomes the only line with no
                // extra height; if not, BreakWord inserts a break and the multi-word path below
                // handles the result.
                if (lNoOfWords == 1)
                {
                    ITransformation pTransformation = pDisplay.DisplayTransformation;
                    // GetTextSize reports points, which FromPoints turns into page units
                    // comparable with ColWidth.
                    pTextSymbol.GetTextSize(lDC, pTransformation, strText, out dWidth, out dHeight);
                    dWidth = pDisplay.DisplayTransformation.FromPoints(dWidth);
                    if (dWidth > ColWidth)
                    {
                        strText = BreakWord(strText, ColWidth, pTextSymbol, lDC, pDisplay);
                        lNoOfWords = NumberOfWords(strText);
                    }
                    else
                    {
                        colStrings.Add(strText);
                        return dExtraRows;
                    }
                }

                // From here on at least one line is produced, so the height starts at one row.
                dExtraRows = m_dRowHeight;

                sFinal = "";
                sWord = "";

                // Words are 1-based for GetWord.
                for (i = 1; i <= lNoOfWords; i++)
                {
                    sWord = GetWord(strText, i);

                    pTextSymbol.GetTextSize(lDC, pDisplay.DisplayTransformation, sWord, out dWidth, out dHeight);
                    dWidth = pDisplay.DisplayTransformation.FromPoints(dWidth);

                    // A word too wide for the column on its own is broken. Every occurrence of it
                    // in the text is replaced and the whole text is wrapped again from the start,
                    // so earlier lines are rebuilt.
                    if (dWidth + m_dPrecision > ColWidth)
                    {
                        strfinal = sWord;
                        sWord = BreakWord(sWord, ColWidth, pTextSymbol, lDC, pDisplay);
                        // An empty result from BreakWord keeps the original word unbroken, and it
                        // may overflow its line.
                        if (sWord.Length == 0)
                            sWord = strfinal;
                        else
                        {
                            strText = strText.Replace(strfinal, sWord);

                            // The recursive call rewrites colStrings, and its height is returned
                            // directly.
                            return MakeTextFit(strText, out colStrings, ColWidth, pTextSymbol, m_dxOffset, pDisplay,lDC);
                        }
                    }

                    // Measures the current line with the next word added.
                    pTextSymbol.GetTextSize(lDC, pDisplay.DisplayTransformation, sFinal + sWord, out dWidth, out dHeight);
                    dWidth = pDisplay.DisplayTransformation.FromPoints(dWidth);

                    // The word joins the line only if the combined width plus m_dPrecision stays
                    // under ColWidth.
                    if (dWidth + m_dPrecision < ColWidth)
                        sFinal = string.IsNullOrEmpty(sFinal) ? sWord : sFinal + " " + sWord;
                    else
                    {
                        // Otherwise the current line is closed and the height grows by one row.
                        // Example: the first break gives 2 * m_dRowHeight, the second 3 *
                        // m_dRowHeight.
                        dExtraRows = m_dRowHeight + dNo * m_dRowHeight;
                        colStrings.Add(sFinal);
                        sFinal = sWord;
                        dNo = dNo + 1;
                    }
                }

                // The last open line is added unless it is blank.
                if (sFinal.Trim().Length > 0)
                    colStrings.Add(sFinal);

                return dExtraRows;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return 0;
            }
        }

        /// <summary>
        /// Counts pieces split on single spaces, so repeated spaces add empty words. Example: "A
        /// B" gives 3. Returns 0 on error.
        /// </summary>
        private int NumberOfWords(string strText)
        {
            try
            {
                // Split keeps empty entries, matching GetWord's indexing.
                int iNum = strText.Split(" ".ToCharArray()).Length;
                return iNum;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return 0;
            }
        }

        /// <summary>
        /// Finds the shortest prefix wider than ColWidth and cuts two characters before it,
        /// inserting " -" so the remainder becomes a separate space-delimited word. Example: if
        /// "ABCDE" overflows in "ABCDEFGH", the result is "ABC -DEFGH". Returns an empty string
        /// when no prefix overflows or on error.
        /// </summary>
        private string BreakWord(string strWord, double ColWidth, ITextSymbol pTextSymbol, int lDC, IDisplay pDisplay)
        {
            try
            {
                int lAlterLength = strWord.Length;
                int i;
                double dWidth = 0;
                double dHeight = 0;
                String sFinal=string.Empty;
                String sLast = string.Empty;
                string sTemp = string.Empty;
                string sTemp2 = string.Empty;
            
                // Prefixes grow one character at a time until one measures wider than the column.
                for (i = 1; i <= lAlterLength; i++)
                {
                    sFinal = strWord.Substring(0, i);
                    pTextSymbol.GetTextSize(lDC, pDisplay.DisplayTransformation, sFinal, out dWidth, out dHeight);
                    dWidth = pDisplay.DisplayTransformation.FromPoints(dWidth);

                    // The first overflowing prefix has length i. The kept part is two characters
                    // shorter, which leaves room for the hyphen.
                    if (dWidth > ColWidth)
                    {
                        // When even the first character overflows (i is 1), Substring(0, -1)
                        // throws. The handler returns an empty string and MakeTextFit keeps the
                        // word as it was.
                        sTemp = strWord.Substring(0, i - 2);
                        // The tail starts at index i-2, the first character not kept, prefixed by
                        // a space and hyphen.
                        sTemp2 = " -" + strWord.Substring(strWord.Length - (lAlterLength - i + 2));
                        pTextSymbol.GetTextSize(lDC, pDisplay.DisplayTransformation, sTemp2, out dWidth, out dHeight);
                        dWidth = pDisplay.DisplayTransformation.FromPoints(dWidth);

                        // A tail still too wide is broken again recursively, so long words can
                        // turn into several hyphenated pieces.
                        if (dWidth > ColWidth)
                        {
                            return sTemp + BreakWord(sTemp2, ColWidth, pTextSymbol, lDC, pDisplay);
                        }

                        return sTemp + sTemp2;
                    }
                    sLast = sFinal;
                }

                // Reached only when the whole word fits the column.
                return string.Empty;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return string.Empty;
            }

        }

        /// <summary>
        /// Returns the WordNumber-th space-separated piece, counted from 1. An out-of-range number
        /// is caught and gives an empty string.
        /// </summary>
        private string GetWord(string strText, int WordNumber)
        {
            try
            {
                // Uses the same split as NumberOfWords, so the indexes agree.
                String sWord = strText.Split(" ".ToCharArray())[WordNumber - 1];
                
                return sWord;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Measures text by building a throwaway text element at pPoint with the given symbol and
        /// asking PLTSUtils for its envelope on pDisplay. Returns null on error.
        /// </summary>
        private IEnvelope GetTextEnvelope(IDisplay pDisplay, IPoint pPoint, ITextSymbol pTextSymbol, string sText)
        {
            try
            {
                ITextElement pTextElement = new TextElementClass();
                IElement pElement = (IElement)pTextElement;
                pElement.Geometry = pPoint;
                pTextElement.Symbol = pTextSymbol;
                pTextElement.Text = sText;

                // The element is never added to a container; it exists only for measuring.
                return m_pPLTSUtils.Element_GetTextElementEnvelope(pTextElement, pDisplay);

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                return null;
            }

        }

        /// <summary>
        /// Removes this element from the page layout when the deleted element is the map frame of
        /// the map captured by BuildElement.
        /// </summary>
        private void GraphicEvents_ElementDeleted(IElement Element)
        {
            try
            {

                // Only map frames matter, and only after BuildElement has set m_pMap.
                if (m_pMap != null & Element is IMapFrame)
                {
                    IMapFrame pMapFrame = (IMapFrame)Element;
                    // The map is compared with Equals, so only a frame holding this same map
                    // triggers the removal.
                    if (pMapFrame.Map.Equals(m_pMap))
                    {
                        IGraphicsContainer pGraphicsCont = (IGraphicsContainer)m_pMxDoc.PageLayout;
                        pGraphicsCont.DeleteElement(this);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }
        #endregion
        #region DLLIMPORT
        /// <summary>
        /// Win32 calls that get and release the window device context DrawRow uses for text
        /// measuring. Every GetDC is paired with a ReleaseDC.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr GetDC(IntPtr ptr);
        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        #endregion

        #region interface implementation

        /// <summary>
        /// Class name checked by BuildElement. Setting it before a build changes which focus-map
        /// layer must exist and pass the special-airspace check.
        /// </summary>
        public string SourceClassName
        {
            get
            {
                return m_sClassName;
            }
            set
            {
                m_sClassName = value;
            }

        }
        #endregion      

    }
}
