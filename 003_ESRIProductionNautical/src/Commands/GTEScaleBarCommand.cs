/*
 * Adds a scale bar graphic table to the page layout of the current map document. On click, the
 * table comes from GTEScaleBarManager, is added to the layout, centered, redrawn in the graphics
 * phase and activated on the layout's screen display. The command is enabled only while the base
 * command is enabled and the active view is the page layout.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.GTE;
using ESRI.Production.Nautical.Properties;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands
{
    [ComVisible(true)]
    [Guid("AC87D70C-8E3F-4536-9E7D-A5D2B4D251D8")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GTEScaleBarCommand : PLTSBaseMxCommand
    {
        public GTEScaleBarCommand()
            : base(string.Empty, Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_name = "NauticalCartography_Int2ScaleBar";
            m_caption = Properties.Resources.GteScaleBarCommandCaption;
            m_message = Resources.GteScaleBarDescription;
            m_toolTip = Properties.Resources.GteScaleBarCommandTooltip;
            m_category = Resources.NauticalCartographyComponentCategory;
            m_helpFile = Resources.HelpFileName;
            m_bitmap = Properties.Resources.GTEScaleBarsBitmap;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override void OnClick()
        {
            // Nothing is added when the manager returns null.
            var ipGraphicTable = GTEScaleBarManager.GenerateGraphicTable(true);

            if (ipGraphicTable == null)
                return;
            
            // Only a result that is also an IElement can go into the graphics container, so any
            // other kind is ignored.
            if (ipGraphicTable is IElement)
            {
                IPageLayout ipPLayout = ((IMxDocument)Application.Document).PageLayout;
                ((IGraphicsContainer)ipPLayout).AddElement(ipGraphicTable, 0);
                // The element is centered before the partial refresh, so the redrawn envelope is
                // the one at its final position.
                PageLayoutUtility.MoveElementToCenterPageLayout(ipPLayout, ipGraphicTable);
                ((IActiveView)ipPLayout).PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, ipGraphicTable.Geometry.Envelope);
                ipGraphicTable.Activate(((IActiveView)ipPLayout).ScreenDisplay);
            }
        }

        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }
                // False in data view, so the table can only be placed while the layout view is
                // active.
                return ((IMxDocument)Application.Document).ActiveView is IPageLayout;
            }
        }
    }
}
