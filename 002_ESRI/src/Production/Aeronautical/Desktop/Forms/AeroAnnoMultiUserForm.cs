/*
 * Fills a checked list with the map's top-level annotation layers, all of them checked, and keeps
 * a colour in a swatch panel that the Color button changes. On OK, UpdateBackgroundSymbols opens
 * one edit session for each checked class. It walks every feature through an update cursor and,
 * where the text symbol has a balloon callout, a line callout or a symbol background with a fill,
 * recolours that fill and stores the feature. The view's graphics are then refreshed and the count
 * is shown on the status bar. Initialize must run before the form is shown, because it sets the
 * map and the application that OK uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Desktop.Forms
{
    /// <summary>
    /// Works on the annotation classes of the focus map that the user checks, in an edit session
    /// of its own: with the update background symbol color caption it gives the background of each
    /// annotation's text (balloon callout, line callout border or symbol background) the colour
    /// chosen.
    /// </summary>
    public class AeroAnnoMultiUserForm : Form
    {
        private readonly CheckedListBox m_lstAnnotationLayers = new CheckedListBox();
        private readonly Panel m_pnlColor = new Panel();
        /// <summary>
        /// Both are set by Initialize and may be null; OK then skips the status message or the
        /// refresh.
        /// </summary>
        private IApplication m_ipApplication;
        private IMap m_ipMap;

        public AeroAnnoMultiUserForm()
        {
            m_lstAnnotationLayers.Dock = DockStyle.Fill;
            m_lstAnnotationLayers.CheckOnClick = true;
            m_pnlColor.BackColor = Color.Black;
            m_pnlColor.BorderStyle = BorderStyle.FixedSingle;
            m_pnlColor.Size = new Size(24, 24);
            Button btnColor = new Button();
            btnColor.Text = "Color...";
            btnColor.Click += btnColor_Click;
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel oButtons = new FlowLayoutPanel();
            oButtons.Dock = DockStyle.Bottom;
            oButtons.FlowDirection = FlowDirection.RightToLeft;
            oButtons.Height = 35;
            oButtons.Controls.Add(btnCancel);
            oButtons.Controls.Add(btnOK);
            oButtons.Controls.Add(btnColor);
            oButtons.Controls.Add(m_pnlColor);
            Controls.Add(m_lstAnnotationLayers);
            Controls.Add(oButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 260);
        }

        /// <summary>The colour given to the backgrounds.</summary>
        public Color BackgroundColor
        {
            get { return m_pnlColor.BackColor; }
            set { m_pnlColor.BackColor = value; }
        }

        /// <summary>
        /// Lists the annotation layers of the map, checked.
        /// </summary>
        public void Initialize(IApplication ipApplication, IMap ipMap, string sCaption)
        {
            m_ipApplication = ipApplication;
            m_ipMap = ipMap;
            Text = sCaption;
            m_lstAnnotationLayers.Items.Clear();
            if (ipMap == null)
            {
                return;
            }
            // Only top-level layers are examined; a group layer is not an IFeatureLayer, so
            // annotation layers inside one are not listed.
            for (int i = 0; i < ipMap.LayerCount; i++)
            {
                IFeatureLayer ipFeatureLayer = ipMap.get_Layer(i) as IFeatureLayer;
                if (ipFeatureLayer != null && ipFeatureLayer.FeatureClass != null &&
                    ipFeatureLayer.FeatureClass.FeatureType == esriFeatureType.esriFTAnnotation)
                {
                    m_lstAnnotationLayers.Items.Add(new LayerItem(ipFeatureLayer), true);
                }
            }
        }

        /// <summary>
        /// Gives the backgrounds of the checked annotation classes the colour; returns the number
        /// of annotation features changed.
        /// </summary>
        public int UpdateBackgroundSymbols()
        {
            // Only the red, green and blue of the chosen colour are used; its alpha is dropped.
            IRgbColor ipColor = DisplayUtilities.Color_BuildRGB(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B);
            int iUpdated = 0;
            foreach (LayerItem oItem in m_lstAnnotationLayers.CheckedItems)
            {
                IFeatureClass ipFeatureClass = oItem.Layer.FeatureClass;
                IWorkspaceEdit ipWorkspaceEdit = (IWorkspaceEdit)((IDataset)ipFeatureClass).Workspace;
                // Each class gets its own session with undo, saved as soon as its features are
                // done: if a later class fails, the classes before it stay saved and only the
                // failing class's edits are discarded.
                ipWorkspaceEdit.StartEditing(true);
                ipWorkspaceEdit.StartEditOperation();
                try
                {
                    // A null filter takes every feature of the class; the cursor is non-recycling,
                    // so each feature is a separate object.
                    IFeatureCursor ipCursor = ipFeatureClass.Update(null, false);
                    for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null; ipFeature = ipCursor.NextFeature())
                    {
                        IAnnotationFeature ipAnnotationFeature = ipFeature as IAnnotationFeature;
                        ITextElement ipTextElement = ipAnnotationFeature == null ? null : ipAnnotationFeature.Annotation as ITextElement;
                        ITextSymbol ipTextSymbol = ipTextElement == null ? null : ipTextElement.Symbol;
                        // A feature is skipped and not counted when it is not annotation, its
                        // annotation is not a text element, or its symbol has no supported
                        // background with a fill; e.g. two classes of 10 and 5 features, 3 of them
                        // without a background, give 12.
                        if (ipTextSymbol == null || !SetBackgroundColor(ipTextSymbol as IFormattedTextSymbol, ipColor))
                        {
                            continue;
                        }
                        // The element takes the changed symbol back before the feature stores it
                        ipTextElement.Symbol = ipTextSymbol;
                        ipAnnotationFeature.Annotation = ipTextElement as IElement;
                        ipCursor.UpdateFeature(ipFeature);
                        iUpdated++;
                    }
                    ipWorkspaceEdit.StopEditOperation();
                    ipWorkspaceEdit.StopEditing(true);
                }
                catch (Exception)
                {
                    // Undoes this class's operation, ends its session without saving and passes
                    // the exception on to the OK handler.
                    ipWorkspaceEdit.AbortEditOperation();
                    ipWorkspaceEdit.StopEditing(false);
                    throw;
                }
            }
            return iUpdated;
        }

        private static bool SetBackgroundColor(IFormattedTextSymbol ipSymbol, IColor ipColor)
        {
            // A null or non-formatted symbol, or one without a background, ends with false and
            // nothing changed.
            ITextBackground ipBackground = ipSymbol == null ? null : ipSymbol.Background;
            IFillSymbol ipFillSymbol = null;
            // The kinds are tried in this order and the first match decides which fill is
            // recoloured: a balloon's symbol, a line callout's border or a symbol background's
            // fill.
            if (ipBackground is IBalloonCallout)
            {
                ipFillSymbol = ((IBalloonCallout)ipBackground).Symbol;
            }
            else if (ipBackground is ILineCallout)
            {
                ipFillSymbol = ((ILineCallout)ipBackground).Border;
            }
            else if (ipBackground is ISymbolBackground)
            {
                ipFillSymbol = ((ISymbolBackground)ipBackground).FillSymbol;
            }
            if (ipFillSymbol == null)
            {
                return false;
            }
            // After the colour is set, each object is set back on its holder in turn: the fill on
            // its background, then the background on the text symbol.
            ipFillSymbol.Color = ipColor;
            // The background takes the changed fill symbol back
            if (ipBackground is IBalloonCallout)
            {
                ((IBalloonCallout)ipBackground).Symbol = ipFillSymbol;
            }
            else if (ipBackground is ILineCallout)
            {
                ((ILineCallout)ipBackground).Border = ipFillSymbol;
            }
            else
            {
                ((ISymbolBackground)ipBackground).FillSymbol = (ISimpleFillSymbol)ipFillSymbol;
            }
            // The background goes back on the text symbol, which UpdateBackgroundSymbols in turn
            // sets on the element.
            ipSymbol.Background = ipBackground;
            return true;
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog oColorDialog = new ColorDialog())
            {
                // The dialog opens on the current colour; cancelling it leaves the colour as it
                // was.
                oColorDialog.Color = BackgroundColor;
                if (oColorDialog.ShowDialog(this) == DialogResult.OK)
                {
                    BackgroundColor = oColorDialog.Color;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                int iUpdated = UpdateBackgroundSymbols();
                IActiveView ipActiveView = m_ipMap as IActiveView;
                if (ipActiveView != null)
                {
                    ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
                }
                if (m_ipApplication != null && m_ipApplication.StatusBar != null)
                {
                    // The count covers all checked classes together.
                    m_ipApplication.StatusBar.set_Message(0, iUpdated + " annotation feature(s) updated");
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The error is reported and the form stays open; classes whose sessions finished
                // before the failure keep their changes.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>A layer in the list, shown by its name.</summary>
        private class LayerItem
        {
            public LayerItem(IFeatureLayer ipLayer)
            {
                Layer = ipLayer;
            }

            public IFeatureLayer Layer { get; private set; }

            public override string ToString()
            {
                // The CheckedListBox shows each item through ToString, so each entry reads as its
                // layer's name.
                return Layer.Name;
            }
        }
    }
}
