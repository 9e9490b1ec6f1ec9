/*
 * Shows every stored metadata version of a product catalog entry as a tree of editions and their
 * updates, and lets permitted users publish, unpublish or delete the newest version. Initialize
 * resolves the environment, loads all versions through the metadata manager and calls
 * PopulateTreeView, so it must run before the dialog is shown. Selecting a node loads that
 * version's metadata into the embedded metadata control. A right-click stores the clicked version
 * in m_ipClickedVersion, which the context menu builder and the publish and delete handlers then
 * read. Publishing and deleting write back through the shared metadata manager, and deleting
 * rebuilds the whole tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Metadata
{
    /// <summary>
    /// Dialog that shows the metadata versions of a product.
    /// </summary>
    [Guid("2FB9EF3C-6865-4044-9935-4E709AB7E242")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class MetadataViewerDialog : ESRI.Production.Engine.BaseDialog, ESRI.Production.Desktop.IPCatDialog
    {
        /// <summary>
        /// Version enumerator returned by GetAllVersions; PopulateTreeView walks it with Next, so
        /// it must be Reset before each population.
        /// </summary>
        private INauticalMetadataInfoCollection m_ipNauticalMetadataInfoColl;
        /// <summary>
        /// Records copied from the enumerator and sorted so that the versions of one edition sit
        /// together; rebuilt on every population.
        /// </summary>
        private List<MetadataInfoCollection> m_listMetadataInfo;
        private IPCatEntry m_ipPCatEntry;
        private IPCatProduct m_ipPCatProduct;
        private IProductLibrary m_ipProductLibrary;
        private ESRI.Production.Engine.IPCatEnvironment m_ipPCatEnvironment;
        /// <summary>
        /// Created with the dialog and used for chart-type, solution-type and BSB checks, so it is
        /// available even before Initialize runs.
        /// </summary>
        private INauticalEngineUtils m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();
        /// <summary>
        /// Created once in Initialize and shared by the context menu, publish, delete and reload
        /// code; it stays null if the entry is not a product.
        /// </summary>
        private IProductMetadataManager m_ipProductMetadataManager;

        private System.Windows.Forms.ContextMenu m_oContextMenu;
        private System.Windows.Forms.MenuItem m_oPublishMenuItem;
        private System.Windows.Forms.MenuItem m_oUnpublishMenuItem;
        private System.Windows.Forms.MenuItem m_oDeleteMenuItem;
        /// <summary>
        /// Captured once in Initialize and not refreshed, so the publish check sees the check-in
        /// state from when the dialog opened.
        /// </summary>
        private bool m_bIsProductCheckedIn;
        private bool m_bIsChartProduct;

        /// <summary>
        /// Version behind the last right-clicked node; null until the first right-click, and the
        /// menu handlers act on it.
        /// </summary>
        private INauticalMetadataInfo m_ipClickedVersion;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView m_oMetadataTreeView;
        private System.Windows.Forms.Button m_btnCancel;

        private System.Windows.Forms.Panel panel2;
        private ESRI.Production.Nautical.Controls.MetadataControl m_metadataControl;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Dialog.
        /// </summary>
        public MetadataViewerDialog()
        {
            // The context menu is built in code after the designer controls, and PopulateTreeView
            // attaches it only to the newest version's node.
            InitializeComponent();

            //
            // ContextMenu 

            m_oContextMenu = new ContextMenu();
            // Items are not added here; ContextMenu_Opening rebuilds the item list on each popup
            // from the user's permissions and the clicked version's state.
            m_oContextMenu.Popup += new EventHandler(ContextMenu_Opening);

            m_oPublishMenuItem = new MenuItem(Properties.Resources.PublishCommand);
            m_oPublishMenuItem.Click += new EventHandler(PublishToolStripMenuItem_Click);

            m_oUnpublishMenuItem = new MenuItem(Properties.Resources.UnpublishCommand);
            m_oUnpublishMenuItem.Click += new EventHandler(DeleteToolStripMenuItem_Click);

            m_oDeleteMenuItem = new MenuItem(Properties.Resources.Delete);
            m_oDeleteMenuItem.Click += new EventHandler(DeleteToolStripMenuItem_Click);

        }

        /// <summary>
        /// Initialize the dialog.
        /// </summary>
        /// <param name="ipProductLibrary"></param>
        /// <param name="ipPCatEntry"></param>
        public void Initialize(IProductLibrary ipProductLibrary, IPCatEntry ipPCatEntry)
        {
            try
            {
                m_ipProductLibrary = ipProductLibrary;
                m_ipPCatEntry = ipPCatEntry;

                IProductComponent ipProductComponent;
                // The catalog environment is looked up by component name; the cast leaves null if
                // the component is not a catalog environment.
                ipProductComponent = ((IProductEnvironment)m_ipProductLibrary).FindComponentByName("PCatEnvironment");
                m_ipPCatEnvironment = ipProductComponent as IPCatEnvironment;

                // Only products have metadata versions; for any other entry nothing is loaded and
                // the tree keeps its current nodes.
                if (m_ipPCatEntry is IPCatProduct)
                {
                    m_ipPCatProduct = m_ipPCatEntry as IPCatProduct;
                    m_ipProductMetadataManager = new ProductMetadataManagerClass();
                    m_ipProductMetadataManager.Initialize();
                    m_ipNauticalMetadataInfoColl = m_ipProductMetadataManager.GetAllVersions(m_ipPCatProduct);
                    // Rewinds the enumerator so the Next calls in PopulateTreeView start at the
                    // first version.
                    m_ipNauticalMetadataInfoColl.Reset();
                    m_oMetadataTreeView.Nodes.Clear();
                    m_listMetadataInfo = new List<MetadataInfoCollection>();
                    // Check-in state and chart type are computed now because the publish handler
                    // tests both before it writes anything.
                    m_bIsProductCheckedIn = NauticalUtils.IsProductCheckedIn(m_ipPCatProduct);
                    m_bIsChartProduct = m_ipNauticalEngineUtils.IsChartType(m_ipNauticalEngineUtils.GetSolutionTypeFromPCatEntry(m_ipPCatProduct));

                    PopulateTreeView();
                }
            }
            catch (Exception ex)
            {
                //Send exception to handler
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Invokes the window synchronously.
        /// </summary>
        /// <param name="iHWndParent">The i H WND parent.</param>
        public override void DoModal(int iHWndParent)
        {
            try
            {
                // Wraps the base modal display so any failure goes to the shared exception handler
                // instead of escaping to the caller.
                base.DoModal(iHWndParent);
            }
            catch (Exception ex)
            {
                //Send exception to handler
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void m_btnCancel_Click(object oSender, System.EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void MetadataTreeView_AfterSelect(object oSender, System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                // Shows the hourglass while the selected version's metadata is fetched and the
                // control is rebuilt.
                IMouseCursor ipFormerCursor = NauticalUtils.SetHourglassMouseCursor();

                // Each node's Tag holds the metadata info of its version, set in PopulateTreeView.
                INauticalMetadataInfo ipNauticalMetadataInfo = e.Node.Tag as INauticalMetadataInfo;
                
                // Uses its own freshly initialized manager instead of the shared field, so
                // selection also works when Initialize created none.
                IProductMetadataManager ipProductMetadataManager = new ProductMetadataManagerClass();
                ipProductMetadataManager.Initialize();

                INauticalMetadata ipNauticalMetadata = ipProductMetadataManager.GetMetadataByInfo(ipNauticalMetadataInfo);
                // BSB availability decides whether the metadata control allows offset editing.
                bool editOffsetEnabled = m_ipNauticalEngineUtils.IsBsbEnabled(this.m_ipPCatProduct);

                m_metadataControl.InitializeForWholeProductDisplay(m_ipPCatProduct, ipNauticalMetadata, true, editOffsetEnabled);

                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipFormerCursor);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Turns the sorted version list into a two-level tree: one top-level node per edition and
        /// one child per update under it.
        /// </summary>
        private void PopulateTreeView()
        {
            try
            {
                //Obtain and sort all versions for a given product
                int iCurEdition = -1;
                int iCurUpdate = -1;
                TreeNode ipEditionNode = null;
                TreeNode ipUpdateNode = null;
                pltsNauticalCreationType ePltsNauticalCreationType;
                // Loops exactly Count times, calling Next once per pass, which is why the
                // enumerator must have been Reset first.
                for (int j = 0; j < m_ipNauticalMetadataInfoColl.Count; j++)
                {
                    INauticalMetadataInfo ipNauticalMetadataInfo = m_ipNauticalMetadataInfoColl.Next();
                    m_listMetadataInfo.Add(
                        new MetadataInfoCollection(
                            ipNauticalMetadataInfo.Edition,
                            ipNauticalMetadataInfo.Update,
                            ipNauticalMetadataInfo.CreationType,
                            ipNauticalMetadataInfo)
                        );

                }
                // The grouping below depends on this sort placing the records of one edition next
                // to each other.
                m_listMetadataInfo.Sort(new S57ExportSorter());

                for (int i = 0; i < m_listMetadataInfo.Count; i++)
                {
                    //Obtain Nautical Creation Type
                    ePltsNauticalCreationType = m_listMetadataInfo[i].CreationType;
                    // A record starts a top-level node when its edition differs from the current
                    // one, or when it repeats the current edition and update. Sorted
                    // (1,0),(1,1),(1,2),(2,0) gives node Edition 1 with children Update 1 and
                    // Update 2, then node Edition 2.
                    if (m_listMetadataInfo[i].Edition != iCurEdition ||
                        (m_listMetadataInfo[i].Edition == iCurEdition &&
                        m_listMetadataInfo[i].Update == iCurUpdate))
                    {
                        //It's a new edition
                        iCurEdition = m_listMetadataInfo[i].Edition;
                        // iCurUpdate is set only here, so later updates of the same edition keep
                        // comparing against the update that opened the edition node.
                        iCurUpdate = m_listMetadataInfo[i].Update;
                        //Assign the right string for the creation type
                        string type;
                        // Edition-level nodes are labelled with the creation types that start an
                        // edition; update types fall to the default label.
                        switch (ePltsNauticalCreationType)
                        {
                            case pltsNauticalCreationType.Cancel:
                                type = "Cancel";
                                break;
                            case pltsNauticalCreationType.Imported:
                                type = "Import";
                                break;
                            case pltsNauticalCreationType.NewCell:
                                type = "New Cell";
                                break;
                            case pltsNauticalCreationType.NewDataSet:
                                type = "New Dataset";
                                break;
                            case pltsNauticalCreationType.NewEdition:
                                type = "New Edition";
                                break;
                            default:
                                type = "Unexpected Creation Type";
                                break;
                        }
                        // Label is the localized edition word, the edition number and the creation
                        // type in parentheses, for example Edition 2 (New Edition).
                        ipEditionNode = m_oMetadataTreeView.Nodes.Add(Resources.Edition + " " + m_listMetadataInfo[i].Edition.ToString() + " (" + type + ")");
                        // The tag lets the selection and right-click handlers recover this node's
                        // version.
                        ipEditionNode.Tag = m_listMetadataInfo[i].NauticalMetadataInfo;

                        //Add context menu to enable Publishing, Cancelling, and Deleting
                        if ((i == m_listMetadataInfo.Count - 1) && //Only on the last version of the product
                            (ePltsNauticalCreationType != pltsNauticalCreationType.NewCell) && //...is not NewCell
                            (ePltsNauticalCreationType != pltsNauticalCreationType.Imported)) //...is not the initial NewDataset
                        {
                            // Only the last record in sorted order gets the menu, and not when it
                            // is a new cell or an import, so older versions cannot be published or
                            // deleted from here.
                            ipEditionNode.ContextMenu = m_oContextMenu;
                        }
                    }
                    else
                    {
                        //It's a new update of the same edition
                        INauticalMetadataInfo ipNauticalMetadataInfo = null;
                        // An update arriving before any edition node has nowhere to go and is left
                        // out.
                        if (ipEditionNode != null)
                        {
                            ipNauticalMetadataInfo = (INauticalMetadataInfo)ipEditionNode.Tag;
                            // Only records of the edition held by the current edition node with a
                            // nonzero update become child nodes; any other record is left out of
                            // the tree.
                            if (m_listMetadataInfo[i].Edition == ipNauticalMetadataInfo.Edition &&
                                m_listMetadataInfo[i].Update != 0)
                            {
                                //Assign the right string for the creation type
                                string type;
                                switch (ePltsNauticalCreationType)
                                {
                                    case pltsNauticalCreationType.Update:
                                        type = "Update";
                                        break;
                                    case pltsNauticalCreationType.Reissue:
                                        type = "Reissue";
                                        break;
                                    default:
                                        type = "Unexpected Creation Type";
                                        break;
                                }
                                // Label is the localized update word, the update number and the
                                // creation type, for example Update 3 (Update).
                                ipUpdateNode = ipEditionNode.Nodes.Add(Resources.Update + " " + m_listMetadataInfo[i].Update.ToString() + " (" + type + ")");
                                ipUpdateNode.Tag = m_listMetadataInfo[i].NauticalMetadataInfo;

                                //Add context menu to enable Publishing, Cancelling, and Deleting
                                if ((i == m_listMetadataInfo.Count - 1) && //Only on the last version of the product
                                    (ePltsNauticalCreationType != pltsNauticalCreationType.NewCell) && //...is not NewCell
                                    (ePltsNauticalCreationType != pltsNauticalCreationType.Imported)) //...is not the initial NewDataset
                                {
                                    // Same rule as for edition nodes: only the newest version,
                                    // when it is not a new cell or an import, gets the menu.
                                    ipUpdateNode.ContextMenu = m_oContextMenu;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Send exception to handler
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void m_oMetadataTreeView_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            // Selecting on any click, right-clicks included, raises AfterSelect so the control
            // shows the clicked version.
            m_oMetadataTreeView.SelectedNode = e.Node;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // The right-clicked version is remembered for the context menu and its handlers.
                m_ipClickedVersion = e.Node.Tag as INauticalMetadataInfo;
            }
        }

        private void ContextMenu_Opening(object sender, EventArgs e)
        {
            // Items are cleared first so repeated popups do not accumulate duplicates; if none of
            // the checks below pass, the menu stays empty.
            m_oContextMenu.MenuItems.Clear();

            bool isUserPermitted = false;
            ICKBUser ipCKBUser;

            //get the current user
            IProductComponent ipProductComponent;
            // The current user comes from the product library environment, found by component
            // name.
            ipProductComponent = ((IProductEnvironment)m_ipProductLibrary).FindComponentByName("PLEnvironment");
            IPLEnvironment ipPLEnvironment = ipProductComponent as IPLEnvironment;
            ipCKBUser = ipPLEnvironment.CurrentUser;

            IPCatPermission ipPCatPermission = null;
            if (ipCKBUser != null)
            {
                // Permission is resolved recursively for the product, so a permission set on a
                // containing catalog entry can apply. Without a current user no permission is
                // looked up.
                ipPCatPermission = m_ipPCatEnvironment.PCatPermissionManager.GetPermissionByUserAndEntryRecursive(ipCKBUser, m_ipPCatProduct);
            }
            // Creation type is read from the stored metadata of the clicked version rather than
            // from the tree record.
            IProductCommonMetadata ipProductCommonMetadata = m_ipProductMetadataManager.GetMetadataByInfo(m_ipClickedVersion) as IProductCommonMetadata; 
            // Administrators, or users whose permission is above read-only, may change versions at
            // all.
            if (m_ipPCatEnvironment.IsAdministrator ||
                ((ipPCatPermission != null) && (ipPCatPermission.Permission != pcatPermissionLevel.pcatPermissionReadOnly)))
            {
                // An unpublished version may be published or deleted unless its stored creation
                // type is Imported or NewCell.
                if (m_ipClickedVersion.Published == Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE &&
                    (pltsNauticalCreationType)ipProductCommonMetadata.CreationType.Value != pltsNauticalCreationType.Imported &&
                    (pltsNauticalCreationType)ipProductCommonMetadata.CreationType.Value != pltsNauticalCreationType.NewCell)
                {
                    //If it is unpublished, we can publish or delete it
                    m_oContextMenu.MenuItems.Add(m_oPublishMenuItem);
                    m_oContextMenu.MenuItems.Add(m_oDeleteMenuItem);
                }
                // Only administrators may unpublish, and only versions already marked as
                // published.
                if (m_ipPCatEnvironment.IsAdministrator &&
                    m_ipClickedVersion.Published == Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE)
                {
                    //If it is published and user is admin, he can unpublish it
                    m_oContextMenu.MenuItems.Add(m_oUnpublishMenuItem);
                }
            }
        }

        private void PublishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // For chart products, publishing requires the product to have been checked in when the
            // dialog opened; otherwise the user is told and nothing changes.
            if (m_bIsChartProduct && !this.m_bIsProductCheckedIn)
            {
                System.Windows.Forms.MessageBox.Show(Resources.PublishImpossibleMessage,
                    Resources.PublishCommand);
                return;
            }

            if (m_ipClickedVersion != null)
            {
                // Loads the stored metadata of the clicked version through the shared manager.
                INauticalMetadata ipNauticalMetadata = m_ipProductMetadataManager.GetMetadataByInfo(m_ipClickedVersion);
                IProductCommonMetadata ipProductCommonMetadata = ipNauticalMetadata as IProductCommonMetadata;  
                IMetadataItem ipMetadataItem = ipProductCommonMetadata.Published;
                // Sets the published flag on the metadata item, then writes the item back into the
                // metadata so SetMetadata below stores it.
                ipMetadataItem.Value = Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE;
                ipNauticalMetadata.SetItem(ipMetadataItem.ElementName, ipMetadataItem);
                // Converts the stored creation type value to the enum through its string form, so
                // both an enum name and a numeric value parse.
                pltsNauticalCreationType ePltsNauticalCreationType = (pltsNauticalCreationType)Enum.Parse(typeof(pltsNauticalCreationType), ipProductCommonMetadata.CreationType.Value.ToString());
                // Saves the metadata under the version's own edition and update with the published
                // flag set.
                m_ipProductMetadataManager.SetMetadata(m_ipPCatProduct, m_ipClickedVersion.Edition, m_ipClickedVersion.Update, true, ePltsNauticalCreationType, ipNauticalMetadata);
                // Re-initializes the cached info object in place; it is the same object as the
                // node's Tag, so the next context menu sees the version as published without a
                // reload.
                m_ipClickedVersion.Initialize(m_ipPCatProduct, m_ipClickedVersion.Edition, m_ipClickedVersion.Update,
                    ePltsNauticalCreationType, Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE);
                //Only if it is a cancellation, mark the product name, so that the ENC exporter can know.
                if (ePltsNauticalCreationType == pltsNauticalCreationType.Cancel)
                {
                    // Appending the cancellation suffix to the alias marks the product, and the
                    // environment is saved so the new alias persists.
                    m_ipPCatProduct.Alias = m_ipPCatProduct.Alias + Resources.CancelledProductNameAppend;
                    ((IProductEnvironment)m_ipProductLibrary).Save((ESRI.ArcGIS.esriSystem.ITrackCancel)null, (ESRI.ArcGIS.Geodatabase.IGPMessages)null);
                }

                System.Windows.Forms.MessageBox.Show(
                    String.Format(Resources.PublishedProductEditionUpdateMessage, m_ipClickedVersion.Edition, m_ipClickedVersion.Update),
                    Resources.NauticalPublisherTitle,
                    System.Windows.Forms.MessageBoxButtons.OK);

                // Reloads the metadata control with the updated metadata so the published state
                // shows at once.
                bool editOffsetEnabled = m_ipNauticalEngineUtils.IsBsbEnabled(this.m_ipPCatProduct);
                m_metadataControl.InitializeForWholeProductDisplay(m_ipPCatProduct, ipNauticalMetadata, true, editOffsetEnabled);
            }
        }

        /// <summary>
        /// Handles both the delete and unpublish items: it removes the last exported metadata and
        /// zip file, undoes any cancellation suffix and rebuilds the tree.
        /// </summary>
        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_ipClickedVersion != null)
            {
                //Get confirmation
                if (System.Windows.Forms.MessageBox.Show(Resources.DeleteExportPrompt,
                    Resources.DeleteCaption, System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                    return;

                IDesktopUtils ipDesktopUtils = new DesktopUtilsClass();
                // The desktop utility works on the product's last export, not on a version passed
                // in.
                ipDesktopUtils.DeleteLastExportedMetadataAndZipFile(m_ipPCatProduct);

                //Only if the product is canceled, delete the name appendix
                string sProductName = m_ipPCatProduct.Alias;
                // Only an alias that ends with the suffix added at publish time is changed. If the
                // suffix is S, alias nameS becomes name and the environment is saved.
                if (sProductName.EndsWith(Resources.CancelledProductNameAppend))
                {
                    // Because the alias ends with the suffix, LastIndexOf finds that trailing copy
                    // and Remove cuts from there to the end.
                    m_ipPCatProduct.Alias = sProductName.Remove(sProductName.LastIndexOf(Resources.CancelledProductNameAppend));
                    ((IProductEnvironment)m_ipProductLibrary).Save((ESRI.ArcGIS.esriSystem.ITrackCancel)null, (ESRI.ArcGIS.Geodatabase.IGPMessages)null);
                }

                //everything was removed, so re-populate tree view
                m_ipNauticalMetadataInfoColl = m_ipProductMetadataManager.GetAllVersions(m_ipPCatProduct);
                // The fresh enumerator must be rewound before PopulateTreeView reads it, as in
                // Initialize.
                m_ipNauticalMetadataInfoColl.Reset();
                // Old nodes and records are discarded so the rebuilt tree reflects only the
                // versions that remain.
                m_oMetadataTreeView.Nodes.Clear();
                m_listMetadataInfo = new List<MetadataInfoCollection>();
                // Repopulating also decides afresh which node, if any, gets the context menu.
                PopulateTreeView();

                //select root node to refresh the metadata control
                m_oMetadataTreeView.SelectedNode = m_oMetadataTreeView.Nodes[0];
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetadataViewerDialog));
            this.m_oMetadataTreeView = new System.Windows.Forms.TreeView();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_metadataControl = new ESRI.Production.Nautical.Controls.MetadataControl();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_oMetadataTreeView
            // 
            resources.ApplyResources(this.m_oMetadataTreeView, "m_oMetadataTreeView");
            this.m_oMetadataTreeView.Name = "m_oMetadataTreeView";
            this.m_oMetadataTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MetadataTreeView_AfterSelect);
            this.m_oMetadataTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_oMetadataTreeView_NodeMouseClick);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.m_oMetadataTreeView);
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.m_metadataControl);
            this.panel1.Name = "panel1";
            // 
            // m_metadataControl
            // 
            resources.ApplyResources(this.m_metadataControl, "m_metadataControl");
            this.m_metadataControl.Name = "m_metadataControl";
            // 
            // MetadataViewerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MetadataViewerDialog";
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
