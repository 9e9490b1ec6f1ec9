/*
 * Provides an ArcMap command that shows or hides every BSB link element on the page layout by
 * flipping the transparency of its marker symbol's color. The command is enabled only while the
 * page layout is the active view. A click hands the map document to a worker that is created once
 * in the constructor. The worker collects the links, switches each one between fully opaque and
 * fully transparent, and redraws only the area around each marker.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Desktop;
using System.Windows.Forms;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical.Commands
{
    [ComVisible(true)]
    [Guid("AEE11915-A1FE-4D73-BD66-2377235D7D40")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.BSBToggleLinksVisibilityCommand")]
    public class BSBToggleLinksVisibilityCommand : PLTSBaseMxCommand
    {
        public BSBToggleLinksVisibilityWorker BSBToggleLinksVisibilityWorker { get; private set; }

        public BSBToggleLinksVisibilityCommand()
            : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_name = "NauticalBSB_ToggleBSBLinks";
            m_caption = Resources.BSBToggleLinksVisibilityCommandCaption;
            m_toolTip = Resources.BSBToggleLinksVisibilityCommandToolTip;
            m_message = Resources.BSBToggleLinksVisibilityCommandMessage;
            m_category = Resources.NauticalBSBComponentCategory;
            m_helpFile = Resources.HelpFileName;
            m_bitmap = Resources.BSBToggleLinksVisibilityBitmap;

            BSBToggleLinksVisibilityWorker = new BSBToggleLinksVisibilityWorker();
        }

        public override void OnClick()
        {
            BSBToggleLinksVisibilityWorker.Run((IMxDocument)Application.Document);
        }

        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                // Links live on the page layout, so the command stays disabled in data view even
                // when the base checks pass.
                return ((IMxDocument)Application.Document).ActiveView is IPageLayout;
            }
        }
    }

    [Guid("56F19DE3-C94A-45BA-8B12-EFE2313C1D75")]
    public class BSBToggleLinksVisibilityWorker
    {
        /// <summary>
        /// Reads the symbol and its color and changes the transparency. It then assigns the color
        /// back to the symbol and the symbol back to the element, so the element ends up holding
        /// the new value.
        /// </summary>
        private void SetTransparencyToLink(IMarkerElement markerElement, byte transparency)
        {
            IMarkerSymbol symbol = markerElement.Symbol;
            IColor color = symbol.Color;
            color.Transparency = transparency;
            symbol.Color = color;
            markerElement.Symbol = symbol;
        }

        private bool ElementIsVisible(IMarkerElement markerElement)
        {
            // Only full opacity counts as visible. Any other value, such as 128, is treated as
            // hidden, so Run sets it to 255.
            return markerElement.Symbol.Color.Transparency == 255;
        }

        public void Run(IMxDocument mxDocument)
        {
            IPageLayout layout = mxDocument.PageLayout;
            IElement[] elements = BSBUtilities.GetLinks(layout).ToArray();

            if (elements.Length == 0)
            {
                // After the message, execution falls through to a loop that has nothing to do.
                MessageBox.Show(Resources.ErrorNoBSBLinksInMapDocumentMessage, Resources.ErrorNoBSBLinksInMapDocumentCaption);
            }

            foreach (IElement element in elements)
            {
                IMarkerElement markerElement = (IMarkerElement)element;
                // Read before the toggle and used only for its Size when sizing the redraw area.
                IMarkerSymbol symbol = markerElement.Symbol;

                // toggle visibility

                byte transparency = (byte)(ElementIsVisible(markerElement) ? 0 : 255);
                // For example, an opaque link at 255 becomes 0, and a hidden one at 0 becomes 255.
                SetTransparencyToLink(markerElement, transparency);

                // partial refresh using envelope

                IEnvelope partialRefreshEnvelope = element.Geometry.Envelope;
                // A marker's point geometry has an envelope with no area, so it is grown
                // additively (not as a ratio) by the symbol size to cover the drawn marker.
                partialRefreshEnvelope.Expand(symbol.Size, symbol.Size, false);
                ((IActiveView)layout).PartialRefresh(esriViewDrawPhase.esriViewGraphics, element, partialRefreshEnvelope);
            }
        }
    }
}
