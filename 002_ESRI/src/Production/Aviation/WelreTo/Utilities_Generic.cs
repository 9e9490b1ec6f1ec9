/*
 * Static helpers for ArcMap aviation charting, exposed to COM, plus Win32 declarations for window
 * and registry calls. BuildErrorElement puts a red box with a black, centred error message into a
 * caller-supplied group element, and rebuilds itself wider when the text overflows.
 * getChartBoundary reads the page-layout extent of the focus map's frame. GetMapIndex and
 * GetMapAtIndex convert between a map and its position in the document's map collection. ApplyFont
 * builds a text symbol from a font name, size, colour and alignments. The methods share no state
 * and can be called in any order.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aviation.WelreTo
{
    #region "WIN32 API Code"
    /// <summary>
    /// Exposed to COM under a fixed GUID with no generated class interface, so COM clients reach it
    /// only through interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("9FC363C3-6D2A-4E25-9886-08ED809D301D")]

    public class Utilities_Generic
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true)]
        static extern long GetDC(long hWnd);

        public const short GWL_HWNDPARENT = -8;

        /// <summary>
        /// The RDW values are bit flags meant to be ORed together, e.g. RDW_INVALIDATE | RDW_ERASE
        /// | RDW_ALLCHILDREN gives 1 + 4 + 128 = 133.
        /// </summary>
        public const short RDW_ERASE = 4;
        public const short RDW_INVALIDATE = 1;
        public const short RDW_UPDATENOW = 256;
        public const short RDW_ALLCHILDREN = 128;

        [DllImport("user32.dll", EntryPoint = "BringWindowToTop", ExactSpelling = true, SetLastError = true)]
        public static extern long BringWindowToTop(long hWnd);

        [DllImport("kernel32.dll", EntryPoint = "Sleep")]
        public static extern void Sleep(long dwMilliseconds);

        [DllImport("user32.dll")]
        static extern bool RedrawWindow(IntPtr hWnd, [In]ref ESRI.Production.Engine.Structs.RECT lprcUpdate, IntPtr hrgnUpdate, ESRI.Production.Engine.WindowHelper.RedrawWindowFlags flags);

        #region "API Declarations for Regisry"

        //Registry Function Return Value...
        //---------------------------------------
        //If successful, returns ERROR_SUCCESS(0)
        //If unsuccessful, returns a non-zero error code defined in WINERROR.H
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern UInt32 RegSetValueEx(
            UIntPtr hKey,
            [MarshalAs(UnmanagedType.LPStr)] string lpValueName,
            Int32 Reserved,
            Microsoft.Win32.RegistryValueKind dwType,
            IntPtr lpData,
            Int32 cbData);

        [DllImport("advapi32.dll", EntryPoint = "RegSetValueExA")] //Ansi
        static extern long RegSetValueExString(long hKey,
        string lpValueName,
        long Reserved,
        long dwType,
        string lpData,
        long cbData);

        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey")]
        static extern long RegCloseKey(long hKey);

        [DllImport("advapi32.dll", EntryPoint = "RegNotifyChangeKeyValue")]
        public static extern long RegNotifyChangeKeyValue(
            long hKey,
            long bWatchSubtree,
            long dwNotifyFilter,
            long hEvent,
            long fAsynchronus
        );
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyA")]
        public static extern long RegOpenKey(
            long /*HKEY*/ hKey,
            String /*LPCTSTR*/ lpSubKey,
            long /*PHKEY*/ phkResult
        );
        #endregion "API Declarations for Registry"
        #endregion

        /// <summary>
        /// Adds a red filled polygon with a thin black outline and a black 10-point text element to
        /// pGroupElement, and does not add the group anywhere itself. The text is the resource
        /// Error string, a line break, then sError. Any exception goes to the shared handler and is
        /// swallowed, so a failure part way can leave some elements already in the group.
        /// </summary>
        public static void BuildErrorElement(string sError, IDisplay Display, IPolygon pPolygon, IGroupElement pGroupElement, ESRI.Production.Engine.IPLTSUtils pPLTSUtils)
        {
            try
            {
                ILineSymbol pLineSymbol = pPLTSUtils.Symbol_BuildLineSymbol(0.2, ESRI.ArcGIS.Display.esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
                IFillSymbol pFillSymbol = pPLTSUtils.Symbol_BuildFillSymbol(pLineSymbol, ESRI.ArcGIS.Display.esriSimpleFillStyle.esriSFSSolid, 255, 0, 0);
                IElement pElement = pPLTSUtils.Element_BuildPolygonElement(pPolygon, pFillSymbol) as IElement;
                pGroupElement.AddElement(pElement);

                ITextSymbol pTextSymbol = new ESRI.ArcGIS.Display.TextSymbol() as ITextSymbol;
                pTextSymbol.Size = 10;
                pTextSymbol.Color = pPLTSUtils.Color_BuildRGB(0, 0, 0);
                pTextSymbol.HorizontalAlignment = ESRI.ArcGIS.Display.esriTextHorizontalAlignment.esriTHACenter;
                pTextSymbol.VerticalAlignment = ESRI.ArcGIS.Display.esriTextVerticalAlignment.esriTVACenter;

                ESRI.ArcGIS.Geometry.IPoint pPoint = new ESRI.ArcGIS.Geometry.Point() as IPoint;
                // Centre of the polygon's envelope, e.g. XMin 10 and Width 40 give x = 10 + 20 =
                // 30, so the centre-aligned text sits in the middle of the box.
                pPoint.PutCoords(pPolygon.Envelope.XMin + pPolygon.Envelope.Width / 2, pPolygon.Envelope.YMin + pPolygon.Envelope.Height / 2);
                ESRI.ArcGIS.Carto.IElement pTempElement = pPLTSUtils.Element_BuildTextElement(pPoint, pTextSymbol, Properties.Resources.Error + System.Environment.NewLine + sError, 0) as IElement;
                pGroupElement.AddElement(pTempElement);

                // The width is measured against Display, so it depends on that display's current
                // transformation, and it can only be taken after the text element exists.
                double dTextWidth = pPLTSUtils.Element_GetTextElementEnvelope(pTempElement as ITextElement, Display).Width;
                // When the message is wider than the box, the box is rebuilt from the same
                // lower-left corner and height, 1% wider than the text (text 50 wide gives 50.5),
                // and the whole element is built again into the same group element in place of
                // the first box and text.
                if (dTextWidth > pElement.Geometry.Envelope.Width)
                {
                    pPolygon = pPLTSUtils.Polygon_BuildPolygon(pPolygon.Envelope.XMin,
                        pPolygon.Envelope.YMin, 1.01 * dTextWidth,
                        pPolygon.Envelope.Height);

                    pGroupElement.DeleteElement(pElement);
                    pGroupElement.DeleteElement(pTempElement);
                    // The second call measures the same text again against a box 1% wider than it,
                    // so the width test normally fails and the recursion ends after one level.
                    BuildErrorElement(sError, Display, pPolygon, pGroupElement, pPLTSUtils);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(Utilities_Generic).Namespace, ex);
            }
        }

        //get chart boundary: extent of the focus map's frame on the page layout
        public static IEnvelope getChartBoundary(ESRI.ArcGIS.ArcMapUI.IMxDocument pMxDoc)
        {
            try
            {
                // The result is a new envelope built from the frame's bounds, in page-layout units
                // rather than map units.
                IEnvelope pExtent = new EnvelopeClass();
                IMap pMap = pMxDoc.FocusMap;
                IGraphicsContainer pGraphicsContainer = pMxDoc.PageLayout as IGraphicsContainer;
                pGraphicsContainer.Reset();
                // FindFrame gives the frame element for pMap. If the focus map has no frame,
                // pElement is null, the next line throws, and the catch returns null.
                IElement pElement = pGraphicsContainer.FindFrame(pMap) as IElement;
                double xmin = pElement.Geometry.Envelope.XMin;
                double xmax = pElement.Geometry.Envelope.XMax;
                double ymin = pElement.Geometry.Envelope.YMin;
                double ymax = pElement.Geometry.Envelope.YMax;

                pExtent.PutCoords(xmin, ymin, xmax, ymax);
               
                return pExtent;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(Utilities_Generic).Namespace, ex);
                return null;
            }
        }
        /// <summary>
        /// Returns the zero-based position of the first entry in the document's map collection that
        /// is the same reference as pMap, e.g. 1 when pMap is the second of three maps. A null
        /// argument, no match, or an exception all give -1.
        /// </summary>
        public static int GetMapIndex(ESRI.ArcGIS.ArcMapUI.IMxDocument pMxDoc, ESRI.ArcGIS.Carto.IMap pMap)
        {
            int lIndex = -1;
            try
            {

                if (pMap == null || pMxDoc == null) { return -1; }
                for (int i = 0; i < pMxDoc.Maps.Count; i++)
                {
                    if (pMxDoc.Maps[i] == pMap)
                    {
                        lIndex = i;
                        return lIndex;
                    }
                }
                return lIndex;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(Utilities_Generic).Namespace, ex);
                return -1;
            }
        }
        /// <summary>
        /// The font is never bold. Size is the point size passed in, and the colour and alignments
        /// are copied onto a new TextSymbol.
        /// </summary>
        public static ESRI.ArcGIS.Display.ITextSymbol ApplyFont(string strDefFontName, decimal dblFontSize, ESRI.ArcGIS.Display.IColor pColor, ESRI.ArcGIS.Display.esriTextHorizontalAlignment eTextHorizontalAlignment, ESRI.ArcGIS.Display.esriTextVerticalAlignment eTextVerticalAlignment)
        {
            ESRI.ArcGIS.Display.ITextSymbol pTextSymbol = new ESRI.ArcGIS.Display.TextSymbol() as ESRI.ArcGIS.Display.ITextSymbol;
            stdole.IFontDisp pFont = new stdole.StdFont() as stdole.IFontDisp;
            try
            {
                pFont.Name = strDefFontName;
                pFont.Size = (decimal)dblFontSize;
                pFont.Bold = false;
                // The font, colour and alignments go onto this new TextSymbol, which is the one
                // returned.
                pTextSymbol = new TextSymbol();
                pTextSymbol.HorizontalAlignment = eTextHorizontalAlignment;
                pTextSymbol.VerticalAlignment = eTextVerticalAlignment;
                pTextSymbol.Color = pColor;
                pTextSymbol.Font = pFont;
            }
            catch (Exception ex)
            {
                // The symbol is still returned after an error, so a caller may get one whose font,
                // colour or alignment were never set.
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(Utilities_Generic).Namespace, ex);
            }
            return pTextSymbol;
        }
        /// <summary>
        /// Inverse of GetMapIndex, but with no range check: an index outside the collection,
        /// including the -1 that GetMapIndex gives for no match, goes straight to the Maps
        /// collection.
        /// </summary>
        public static ESRI.ArcGIS.Carto.IMap GetMapAtIndex(ESRI.ArcGIS.ArcMapUI.IMxDocument pMxDocument, int lIndex)
        {
            if (pMxDocument == null) { return null; }
            return pMxDocument.Maps[lIndex];
        }

        /// <summary>
        /// Returns the map's Name as the mapsheet name. A null pMap throws here, because this
        /// method has no null check or handler.
        /// </summary>
        public static string GetMapsheetName(ESRI.ArcGIS.Carto.IMap pMap)
        {
            return pMap.Name;
        }
    }
}
