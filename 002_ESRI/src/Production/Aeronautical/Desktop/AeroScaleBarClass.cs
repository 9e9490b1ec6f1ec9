/*
 * Draws a scale bar as polygon and text elements built from the bar's fields and its settings
 * object. Each setter stores its value and then calls ElementChanged. BuildElement reads the map
 * scale, the page units and the settings, adds each part through Add, and makes every label in
 * BuildText from a cloned symbol. The division length is kept in the bar itself and copied from
 * the settings only at construction.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The aeronautical scale bar element. Its divisions are measured in nautical miles at the scale
    /// of its map frame's map and laid out, in page units, from the lower left of the element's
    /// geometry: a bar of alternately filled divisions, the letter at both ends, and place name A
    /// under the left end and place name B under the right end (above them for a bottom bar).
    /// </summary>
    [ComVisible(true)]
    [Guid("4BA20E1D-544F-4ED4-879A-424E69C80C05")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AeroScaleBarClass : AeroBaseElement, IAeroScaleBar, IMapSurroundFrame
    {
        /// <summary>
        /// The bar height in points, converted to page units at build time; 4 points is about 0.056
        /// inch.
        /// </summary>
        private const double c_dBarHeightPoints = 4;
        /// <summary>
        /// This point size is set on the place-name symbol whatever size the symbol it is cloned
        /// from has.
        /// </summary>
        private const double c_dPlacenameSizePoints = 8;

        private IPLTSUtils m_pPLTSUtils = new PLTSUtilsClass();
        private IMapFrame m_ipMapFrame;
        private IAeroScaleBarSettings m_ipSettings = new AeroScaleBarSettings();
        private double m_dDivisionValue;
        private string m_sLetter = "";
        private string m_sPlacenameA = "";
        private string m_sPlacenameB = "";
        private bool m_bOrientationTop = true;

        public AeroScaleBarClass()
        {
            // Only the division length is copied here, so replacing the settings later leaves it
            // unchanged. The division count and the symbols are read from the settings at each
            // build.
            m_dDivisionValue = m_ipSettings.DivisionValue;
        }

        #region IAeroScaleBar Members

        public IAeroScaleBarSettings AeroScaleBarSettings
        {
            get { return m_ipSettings; }
            set { m_ipSettings = value; ElementChanged(); }
        }

        public double DivisionValue
        {
            get { return m_dDivisionValue; }
            set { m_dDivisionValue = value; ElementChanged(); }
        }

        public string Letter
        {
            get { return m_sLetter; }
            // Null is stored as empty text so that the Length checks in BuildElement cannot fail.
            set { m_sLetter = value ?? ""; ElementChanged(); }
        }

        public string PlacenameA
        {
            get { return m_sPlacenameA; }
            set { m_sPlacenameA = value ?? ""; ElementChanged(); }
        }

        public string PlacenameB
        {
            get { return m_sPlacenameB; }
            set { m_sPlacenameB = value ?? ""; ElementChanged(); }
        }

        public bool OrientationTop
        {
            get { return m_bOrientationTop; }
            set { m_bOrientationTop = value; ElementChanged(); }
        }

        #endregion

        #region IMapSurroundFrame Members

        public IMapFrame MapFrame
        {
            get { return m_ipMapFrame; }
            set { m_ipMapFrame = value; ElementChanged(); }
        }

        /// <summary>The bar draws itself; it holds no host map surround.</summary>
        public IMapSurround MapSurround
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Without a map frame whose map has a scale there is nothing to measure, and the element
        /// keeps its placeholder rectangle.
        /// </summary>
        public override void BuildElement()
        {
            try
            {
                // A zero or negative scale is excluded because the division length below is
                // divided by it.
                if (BuildGeometry == null || m_ipMapFrame == null || m_ipMapFrame.Map == null || m_ipMapFrame.Map.MapScale <= 0)
                {
                    return;
                }

                IPageLayout ipPageLayout = DotNetArcApplicationProperties.PageLayout;
                esriUnits ePageUnits = ipPageLayout == null ? esriUnits.esriInches : ipPageLayout.Page.Units;
                IUnitConverter ipUnitConverter = new UnitConverterClass();
                // Turns the map distance of one division into page distance. 10 NM is 18,520 m,
                // about 729,134 inches, so at 1:500,000 a division is about 1.458 inches.
                double dDivision = ipUnitConverter.ConvertUnits(m_dDivisionValue, esriUnits.esriNauticalMiles, ePageUnits) / m_ipMapFrame.Map.MapScale;
                double dHeight = ipUnitConverter.ConvertUnits(c_dBarHeightPoints, esriUnits.esriPoints, ePageUnits);
                // The count is a double, so it is truncated and kept from going negative: 5.7
                // gives 5 divisions and -2 gives none.
                int iDivisions = Math.Max(0, (int)m_ipSettings.NumberOfDivisions);
                IPoint ipOrigin = BuildGeometry.Envelope.LowerLeft;
                // Five divisions of 1.458 inches make a bar 7.29 inches long; this is also the X
                // offset of the right-end labels.
                double dLength = iDivisions * dDivision;

                // The divisions, alternately black and white
                ILineSymbol ipOutline = m_pPLTSUtils.Symbol_BuildLineSymbol(0.5, esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
                for (int i = 0; i < iDivisions; i++)
                {
                    IFillSymbol ipFill = m_pPLTSUtils.Symbol_BuildFillSymbol(ipOutline, esriSimpleFillStyle.esriSFSSolid, 0, 0, 0);
                    // Even divisions get a K of 100 and odd ones a K of 0, so the leftmost
                    // division is the black one.
                    ipFill.Color = i % 2 == 0 ? m_pPLTSUtils.Color_BuildCMYK(0, 0, 0, 100) as IColor : m_pPLTSUtils.Color_BuildCMYK(0, 0, 0, 0) as IColor;
                    IPolygon ipDivision = m_pPLTSUtils.Polygon_BuildPolygon(ipOrigin.X + i * dDivision, ipOrigin.Y, dDivision, dHeight);
                    Add(m_pPLTSUtils.Element_BuildPolygonElement(ipDivision, ipFill) as IElement);
                }

                // The letter at both ends
                if (m_sLetter.Length > 0)
                {
                    Add(BuildText(ipOrigin.X, ipOrigin.Y + dHeight / 2, m_ipSettings.LetterATextSymbol, m_sLetter));
                    // The default alignments (right for the left letter, left for the right
                    // letter) put the letters outside the bar ends, with their bottom at half the
                    // bar height.
                    Add(BuildText(ipOrigin.X + dLength, ipOrigin.Y + dHeight / 2, m_ipSettings.LetterARightTextSymbol, m_sLetter));
                }

                // The place names, on the chart's side of the bar
                ITextSymbol ipPlacenameSymbol = (m_ipSettings.LetterATextSymbol as IClone).Clone() as ITextSymbol;
                // Working on a clone keeps the size and alignment changes below off the settings'
                // own symbol.
                ipPlacenameSymbol.Size = c_dPlacenameSizePoints;
                ipPlacenameSymbol.VerticalAlignment = m_bOrientationTop ? esriTextVerticalAlignment.esriTVATop : esriTextVerticalAlignment.esriTVABottom;
                // For a top bar the text hangs from the bar's lower edge; otherwise it stands on
                // the upper edge.
                double dPlacenameY = m_bOrientationTop ? ipOrigin.Y : ipOrigin.Y + dHeight;
                if (m_sPlacenameA.Length > 0)
                {
                    ipPlacenameSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHALeft;
                    Add(BuildText(ipOrigin.X, dPlacenameY, ipPlacenameSymbol, m_sPlacenameA));
                }
                if (m_sPlacenameB.Length > 0)
                {
                    ipPlacenameSymbol.HorizontalAlignment = esriTextHorizontalAlignment.esriTHARight;
                    Add(BuildText(ipOrigin.X + dLength, dPlacenameY, ipPlacenameSymbol, m_sPlacenameB));
                }
            }
            catch (Exception ex)
            {
                // Failures are reported rather than thrown, and parts added before the failure are
                // not removed here.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private IElement BuildText(double dX, double dY, ITextSymbol ipSymbol, string sText)
        {
            IPoint ipPoint = new PointClass();
            ipPoint.PutCoords(dX, dY);
            // Cloning here lets BuildElement change the shared symbol's alignment between the two
            // place names without altering a text element already built.
            ITextSymbol ipTextSymbol = (ipSymbol as IClone).Clone() as ITextSymbol;
            return m_pPLTSUtils.Element_BuildTextElement(ipPoint, ipTextSymbol, sText, 0) as IElement;
        }
    }
}
