/*
 * Builds a dockable editor for the text margins of annotation. RefreshAnnotations rebuilds the
 * tree from the focus map each time the control becomes visible. Each node's Tag holds a
 * ModifyMarginAnnoNodeFeature that the spinners edit in memory. ApplyMargins later writes the
 * updated entries into the feature classes, one edit operation per layer. Initialize must supply
 * the application first, or the tree stays empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// The content of the annotation margins window: a tree with a node for each annotation layer
    /// of the focus map and, under it, a node for each selected annotation of that layer; the
    /// margins of the node picked are shown and edited, and Apply writes them. A layer's margins go
    /// to every annotation of the layer, a single annotation's margins to that annotation only.
    /// Only annotation whose text has a background has margins.
    /// </summary>
    public class ModifyMarginsControl : UserControl
    {
        #region Private members
        /// <summary>
        /// Stays null until Initialize is called, and RefreshAnnotations then leaves the tree
        /// empty.
        /// </summary>
        private IApplication m_ipApplication;
        private UltraTree m_treeMargins;
        private NumericUpDown m_numTop;
        private NumericUpDown m_numBottom;
        private NumericUpDown m_numLeft;
        private NumericUpDown m_numRight;
        private Button m_btnApply;
        private Button m_btnRefresh;
        /// <summary>
        /// Set while ShowNode loads a node into the spinners, so numMargin_ValueChanged ignores
        /// those programmatic changes instead of writing them back into the entry.
        /// </summary>
        private bool m_bShowingNode;
        #endregion Private members

        public ModifyMarginsControl()
        {
            m_treeMargins = new UltraTree();
            m_treeMargins.Name = "treeMargins";
            m_treeMargins.Dock = DockStyle.Fill;
            m_treeMargins.HideSelection = false;
            // Sort in RefreshAnnotations orders the nodes with this comparer.
            m_treeMargins.TreeViewNodeSorter = new ModifyMarginNodeComparer();
            m_treeMargins.AfterSelect += treeMargins_AfterSelect;

            // The grid is laid out as label and spinner pairs: Top and Bottom on row 0, Left and
            // Right on row 1, and Refresh and Apply in the two right-hand cells of row 2.
            TableLayoutPanel oValues = new TableLayoutPanel();
            oValues.Dock = DockStyle.Bottom;
            oValues.ColumnCount = 4;
            oValues.RowCount = 3;
            oValues.Height = 95;
            for (int i = 0; i < oValues.ColumnCount; i++)
                oValues.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            m_numTop = AddMargin(oValues, "numTop", "Top", 0, 0);
            m_numBottom = AddMargin(oValues, "numBottom", "Bottom", 2, 0);
            m_numLeft = AddMargin(oValues, "numLeft", "Left", 0, 1);
            m_numRight = AddMargin(oValues, "numRight", "Right", 2, 1);

            m_btnRefresh = new Button();
            m_btnRefresh.Name = "btnRefresh";
            m_btnRefresh.Text = "Refresh";
            m_btnRefresh.Click += btnRefresh_Click;
            m_btnApply = new Button();
            m_btnApply.Name = "btnApply";
            m_btnApply.Text = "Apply";
            m_btnApply.Click += btnApply_Click;
            oValues.Controls.Add(m_btnRefresh, 2, 2);
            oValues.Controls.Add(m_btnApply, 3, 2);

            Controls.Add(m_treeMargins);
            Controls.Add(oValues);
            Size = new Size(320, 360);
            // With no node, all spinners show 0 and stay disabled until a node is picked.
            ShowNode(null);
            // The tree is filled each time the window is shown, from the map as it is then.
            VisibleChanged += (sender, e) =>
            {
                if (Visible)
                    RefreshAnnotations();
            };
        }

        /// <summary>
        /// Puts the label in iColumn and the spinner in iColumn + 1, so "Top" at column 0 has its
        /// value in column 1.
        /// </summary>
        private NumericUpDown AddMargin(TableLayoutPanel oPanel, string sName, string sLabel, int iColumn, int iRow)
        {
            Label oLabel = new Label();
            oLabel.Text = sLabel;
            oLabel.TextAlign = ContentAlignment.MiddleRight;
            oLabel.Dock = DockStyle.Fill;
            NumericUpDown oValue = new NumericUpDown();
            oValue.Dock = DockStyle.Fill;
            oValue.Name = sName;
            oValue.DecimalPlaces = 2;
            oValue.Increment = 0.5m;
            // Spinners accept 0 to 1000, with the default minimum of 0, in steps of 0.5 and with
            // two decimals.
            oValue.Maximum = 1000;
            oValue.ValueChanged += numMargin_ValueChanged;
            oPanel.Controls.Add(oLabel, iColumn, iRow);
            oPanel.Controls.Add(oValue, iColumn + 1, iRow);
            return oValue;
        }

        /// <summary>
        /// Keeps the application whose focus map is listed.
        /// </summary>
        public void Initialize(IApplication ipApplication)
        {
            // Only stores the application and does not fill the tree. Filling happens when the
            // control becomes visible.
            m_ipApplication = ipApplication;
        }

        /// <summary>
        /// Lists the annotation layers of the focus map and their selected annotations.
        /// </summary>
        public void RefreshAnnotations()
        {
            // BeginUpdate and EndUpdate pair up through finally, even on the early return below.
            m_treeMargins.BeginUpdate();
            try
            {
                m_treeMargins.Nodes.Clear();
                IMxDocument ipDocument = m_ipApplication == null ? null : m_ipApplication.Document as IMxDocument;
                IMap ipMap = ipDocument == null ? null : ipDocument.FocusMap;
                // Without a document or focus map, the tree is left empty.
                if (ipMap == null)
                    return;
                for (int iLayer = 0; iLayer < ipMap.LayerCount; iLayer++)
                {
                    // Only the map's top-level layers are walked. Non-annotation layers give null
                    // and are skipped, as are layers with no feature class.
                    IAnnotationLayer ipAnnoLayer = ipMap.get_Layer(iLayer) as IAnnotationLayer;
                    IFeatureLayer ipFeatureLayer = ipAnnoLayer as IFeatureLayer;
                    if (ipFeatureLayer == null || ipFeatureLayer.FeatureClass == null)
                        continue;
                    // The map index is passed so the node keys stay unique per layer.
                    AddLayerNode(ipAnnoLayer, iLayer);
                }
                m_treeMargins.Sort();
                m_treeMargins.ExpandAll();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                m_treeMargins.EndUpdate();
                // Shows whichever node is active after the rebuild. With none, the spinners are
                // zeroed and disabled.
                ShowNode(m_treeMargins.ActiveNode);
            }
        }

        private void AddLayerNode(IAnnotationLayer ipAnnoLayer, int iLayer)
        {
            IFeatureLayer ipFeatureLayer = (IFeatureLayer)ipAnnoLayer;
            List<ModifyMarginAnnoNodeFeature> oSelected = new List<ModifyMarginAnnoNodeFeature>();
            ModifyMarginAnnoNodeFeature oFirstValid = null;

            // The layer starts with the margins of its first annotation that has them.
            IFeatureCursor ipCursor = ipFeatureLayer.FeatureClass.Search(null, false);
            // Reads the whole feature class, not the selection, and stops at the first annotation
            // with margins. When no annotation has margins, every feature is read.
            for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null && oFirstValid == null; ipFeature = ipCursor.NextFeature())
            {
                ModifyMarginAnnoNodeFeature oEntry = new ModifyMarginAnnoNodeFeature(ipFeature);
                if (oEntry.Valid)
                    oFirstValid = oEntry;
            }

            // The selected annotations of the layer are listed one by one.
            IFeatureSelection ipFeatureSelection = ipFeatureLayer as IFeatureSelection;
            ISelectionSet ipSelectionSet = ipFeatureSelection == null ? null : ipFeatureSelection.SelectionSet;
            // A layer with nothing selected gets a node with no children.
            if (ipSelectionSet != null && ipSelectionSet.Count > 0)
            {
                ICursor ipSelected;
                ipSelectionSet.Search(null, false, out ipSelected);
                for (IRow ipRow = ipSelected.NextRow(); ipRow != null; ipRow = ipSelected.NextRow())
                {
                    ModifyMarginAnnoNodeFeature oEntry = new ModifyMarginAnnoNodeFeature(ipRow);
                    // A selected annotation without margins is not listed, so it cannot be edited
                    // on its own.
                    if (oEntry.Valid)
                        oSelected.Add(oEntry);
                }
            }

            // For example, if the first annotation with margins has Left 1, Top 2, Right 1 and
            // Bottom 2, the layer node starts with those values. With none, it starts at zero.
            ModifyMarginAnnoNodeFeature oLayerEntry = (oFirstValid == null)
                ? new ModifyMarginAnnoNodeFeature(ipAnnoLayer, iLayer, 0, 0, 0, 0)
                : new ModifyMarginAnnoNodeFeature(ipAnnoLayer, iLayer, oFirstValid.Left, oFirstValid.Top, oFirstValid.Right, oFirstValid.Bottom);
            UltraTreeNode oLayerNode = new UltraTreeNode("Layer" + iLayer, oLayerEntry.ToString());
            oLayerNode.Tag = oLayerEntry;
            foreach (ModifyMarginAnnoNodeFeature oEntry in oSelected)
            {
                // Keys look like "Layer3_17" for OID 17 in layer 3. The child text starts with the
                // OID, which numMargin_ValueChanged rebuilds the same way.
                UltraTreeNode oNode = new UltraTreeNode("Layer" + iLayer + "_" + oEntry.OID, oEntry.OID + " " + oEntry.ToString());
                oNode.Tag = oEntry;
                oLayerNode.Nodes.Add(oNode);
            }
            m_treeMargins.Nodes.Add(oLayerNode);
        }

        /// <summary>
        /// Writes the margins changed: a layer's to each of its annotations (but those given margins
        /// of their own), an annotation's to it. Returns the number of annotations written.
        /// </summary>
        public int ApplyMargins()
        {
            int iUpdated = 0;
            foreach (UltraTreeNode oLayerNode in m_treeMargins.Nodes)
            {
                ModifyMarginAnnoNodeFeature oLayerEntry = (ModifyMarginAnnoNodeFeature)oLayerNode.Tag;
                Dictionary<int, ModifyMarginAnnoNodeFeature> oFeatureEntries = new Dictionary<int, ModifyMarginAnnoNodeFeature>();
                foreach (UltraTreeNode oNode in oLayerNode.Nodes)
                {
                    ModifyMarginAnnoNodeFeature oEntry = (ModifyMarginAnnoNodeFeature)oNode.Tag;
                    if (oEntry.Updated)
                        oFeatureEntries[oEntry.OID] = oEntry;
                }
                // A layer with neither its own edit nor an edited child opens no edit session.
                if (!oLayerEntry.Updated && oFeatureEntries.Count == 0)
                    continue;

                IFeatureClass ipFeatureClass = ((IFeatureLayer)oLayerEntry.AnnoLayer).FeatureClass;
                IWorkspaceEdit ipWorkspaceEdit = (IWorkspaceEdit)((IDataset)ipFeatureClass).Workspace;
                // Within the user's edit session the changes are one edit operation; otherwise
                // they are saved in an edit session of their own.
                bool bOwnSession = !ipWorkspaceEdit.IsBeingEdited();
                if (bOwnSession)
                    ipWorkspaceEdit.StartEditing(false);
                ipWorkspaceEdit.StartEditOperation();
                try
                {
                    // Walks the whole class. For example, with the layer set to 2 and annotation
                    // 17 set to 5, feature 17 gets 5 and every other feature gets 2. Without a
                    // layer edit, only the edited children are written.
                    IFeatureCursor ipCursor = ipFeatureClass.Update(null, false);
                    for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null; ipFeature = ipCursor.NextFeature())
                    {
                        ModifyMarginAnnoNodeFeature oEntry;
                        if (!oFeatureEntries.TryGetValue(ipFeature.OID, out oEntry))
                        {
                            if (!oLayerEntry.Updated)
                                continue;
                            oEntry = oLayerEntry;
                        }
                        // Features whose text has no background are neither stored nor counted.
                        if (PutMargins(ipFeature, oEntry))
                        {
                            ipCursor.UpdateFeature(ipFeature);
                            iUpdated++;
                        }
                    }
                    // The operation is closed, and an own session saved, only after every feature
                    // of this layer has been written.
                    ipWorkspaceEdit.StopEditOperation();
                    if (bOwnSession)
                        ipWorkspaceEdit.StopEditing(true);
                }
                catch (Exception)
                {
                    // A failure discards this layer's operation and, if the session was its own,
                    // the whole session unsaved. Layers written earlier stay written, and the
                    // exception passes on to btnApply_Click.
                    ipWorkspaceEdit.AbortEditOperation();
                    if (bOwnSession)
                        ipWorkspaceEdit.StopEditing(false);
                    throw;
                }
            }
            // Counts features stored across all layers.
            return iUpdated;
        }

        /// <summary>
        /// Puts the margins where ModifyMarginAnnoNodeFeature reads them: on the text element when
        /// it has margins, else on its background. False when the text has no background.
        /// </summary>
        private static bool PutMargins(IFeature ipFeature, ModifyMarginAnnoNodeFeature oEntry)
        {
            IAnnotationFeature ipAnnoFeature = ipFeature as IAnnotationFeature;
            ITextElement ipTextElement = ipAnnoFeature == null ? null : ipAnnoFeature.Annotation as ITextElement;
            ISymbolCollectionElement ipSymbolCollEle = ipTextElement as ISymbolCollectionElement;
            // Annotation with no background has no margins to set.
            if (ipSymbolCollEle == null || ipSymbolCollEle.Background == null)
                return false;
            // Margins go on the text element itself when it takes them, and otherwise on its
            // background.
            ITextMargins ipTextMargins = ipTextElement as ITextMargins;
            if (ipTextMargins == null)
            {
                ITextBackground ipTextBg = ipSymbolCollEle.Background;
                ipTextMargins = ipTextBg as ITextMargins;
                if (ipTextMargins == null)
                    return false;
                ipTextMargins.PutMargins(oEntry.Left, oEntry.Top, oEntry.Right, oEntry.Bottom);
                // The background takes the changed margins back
                ipSymbolCollEle.Background = ipTextBg;
            }
            else
            {
                ipTextMargins.PutMargins(oEntry.Left, oEntry.Top, oEntry.Right, oEntry.Bottom);
            }
            // The changed element is put back on the feature so UpdateFeature in ApplyMargins
            // stores it.
            ipAnnoFeature.Annotation = ipTextElement as IElement;
            return true;
        }

        private void ShowNode(UltraTreeNode oNode)
        {
            ModifyMarginAnnoNodeFeature oEntry = oNode == null ? null : oNode.Tag as ModifyMarginAnnoNodeFeature;
            m_bShowingNode = true;
            // The flag is cleared in finally, so an error while setting a value cannot leave edits
            // ignored.
            try
            {
                m_numTop.Value = oEntry == null ? 0 : (decimal)oEntry.Top;
                m_numBottom.Value = oEntry == null ? 0 : (decimal)oEntry.Bottom;
                m_numLeft.Value = oEntry == null ? 0 : (decimal)oEntry.Left;
                m_numRight.Value = oEntry == null ? 0 : (decimal)oEntry.Right;
            }
            finally
            {
                m_bShowingNode = false;
            }
            // Spinners are enabled only while a node with an entry is shown.
            m_numTop.Enabled = m_numBottom.Enabled = m_numLeft.Enabled = m_numRight.Enabled = oEntry != null;
        }

        private void treeMargins_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowNode(e.Node as UltraTreeNode);
        }

        private void numMargin_ValueChanged(object sender, EventArgs e)
        {
            // Edits always go to the entry of the active node.
            UltraTreeNode oNode = m_treeMargins.ActiveNode;
            ModifyMarginAnnoNodeFeature oEntry = oNode == null ? null : oNode.Tag as ModifyMarginAnnoNodeFeature;
            if (m_bShowingNode || oEntry == null)
                return;
            // Only the margin changed is set, so the others keep their values as read.
            if (sender == m_numTop)
                oEntry.Top = (double)m_numTop.Value;
            else if (sender == m_numBottom)
                oEntry.Bottom = (double)m_numBottom.Value;
            else if (sender == m_numLeft)
                oEntry.Left = (double)m_numLeft.Value;
            else
                oEntry.Right = (double)m_numRight.Value;
            // Layer entries carry an AnnoLayer. Entries without one are annotation nodes and keep
            // their OID prefix.
            oNode.Text = oEntry.AnnoLayer != null ? oEntry.ToString() : oEntry.OID + " " + oEntry.ToString();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshAnnotations();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes first, then redraws the graphics phase and reports the count. The tree is
                // then rebuilt from the map, so nodes hold fresh entries read from the stored
                // values.
                int iUpdated = ApplyMargins();
                IMxDocument ipDocument = m_ipApplication == null ? null : m_ipApplication.Document as IMxDocument;
                if (ipDocument != null)
                    ipDocument.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
                if (m_ipApplication != null && m_ipApplication.StatusBar != null)
                    m_ipApplication.StatusBar.set_Message(0, iUpdated + " annotation feature(s) updated");
                RefreshAnnotations();
            }
            catch (Exception ex)
            {
                // When writing fails, the tree is not rebuilt, and the edited entries stay as they
                // were.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
