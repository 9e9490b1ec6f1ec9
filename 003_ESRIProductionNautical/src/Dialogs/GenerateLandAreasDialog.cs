/*
 * Presents a COM-visible dialog in which the user picks the feature classes or subtypes for land
 * areas, coastline, metadata coverage, depth contours and a list of other classes, each with an
 * optional where clause, plus an area-of-interest option. After construction the caller must call
 * Initialize with a product configuration. Initialize fills five popup trees from the visible
 * feature layers of the focus map whose classes belong to the configuration's workspace, drops
 * classes of the wrong geometry, and preselects defaults looked up by object code. Each tree lives
 * in a popup container behind a drop-down button, and mouse, key and popup events keep the tree
 * selection, a remembered node field and the button caption in step. Query buttons open a query
 * builder on the chosen class, Add and Delete edit the comma-separated list of other classes, and
 * OK or Cancel set the inherited cancel flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Desktop.Infragistics;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Point = System.Drawing.Point;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// ClassInterfaceType.None with ComVisible means COM clients reach this form only through the
    /// interfaces it implements, such as IGenerateLandAreasDialog, and the fixed Guid keeps its
    /// class identity stable for registration.
    /// </summary>
    [Guid("5DE912D7-3996-4e6c-B196-75BB84F9123E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class GenerateLandAreasDialog : BaseDialog, IGenerateLandAreasDialog
    {
        /// <summary>
        /// Standard COM HRESULT for an unspecified failure. Initialize attaches it to the
        /// COMException it throws, so a COM caller receives a failing result code.
        /// </summary>
        private int E_FAIL = unchecked((int)0x80004005);
        /// <summary>
        /// Read from ArcApplication when the object is built, so the dialog has to be created
        /// inside a running ArcMap session; the constructor reads this application's document
        /// straight away.
        /// </summary>
        private IApplication m_ipApp = ArcApplication.Application;
        /// <summary>
        /// Subtype name of the configured land areas class, filled by Initialize. It doubles as the
        /// Key of the default land areas tree node so the tree's MouseDown can jump back to that
        /// node, and it is appended to the caption and passed as the subtype whenever a bare land
        /// areas dataset node is involved.
        /// </summary>
        private string m_sLandAreasSubtypeName;
        private IMxDocument m_ipMxDoc;
        private IActiveView m_ipActiveView;
        private IProductConfiguration m_ipProductConfiguration;
        /// <summary>
        /// For each qualifying layer, keyed by its short class name, a comma-separated list of the
        /// object IDs selected in the map when the trees were built, e.g. "3,7,12", or an empty
        /// string when nothing was selected.
        /// </summary>
        private IPropertySet m_ipFCSelSet;
        /// <summary>
        /// Keyed the same way as m_ipFCSelSet, the layer's definition expression at the moment the
        /// trees were built.
        /// </summary>
        private IPropertySet m_ipFCQueryDef;
        /// <summary>
        /// Allowed shape types per tree. CleanupDropDowns removes root dataset nodes whose feature
        /// class shape type is missing from the matching list, so changing these lists widens or
        /// narrows what each drop-down offers.
        /// </summary>
        private List<esriGeometryType> m_listLandAreasFCTypes = new List<esriGeometryType>();
        private List<esriGeometryType> m_listCoastlineFCTypes = new List<esriGeometryType>();
        private List<esriGeometryType> m_listMetadataFCTypes = new List<esriGeometryType>();
        private List<esriGeometryType> m_listOtherFCTypes = new List<esriGeometryType>();
        private List<esriGeometryType> m_listDepthContourFCTypes = new List<esriGeometryType>();
        /// <summary>
        /// Each target has a drop-down button, the popup container that shows its tree, and a
        /// remembered node. The remembered utn fields are written by MouseDown and
        /// SetSelectedInTree and are what the Opening, query and Add handlers act on.
        /// </summary>
        private UltraDropDownButton m_uddbLandAreasFC;
        private UltraPopupControlContainer m_upccLandAreasFC;
        private UltraTreeNode m_utnLandAreasFC;
        private UltraDropDownButton m_uddbCoastlineFC;
        private UltraPopupControlContainer m_upccCoastlineFC;
        private UltraTreeNode m_utnCoastlineFC;
        private UltraDropDownButton m_uddbMetadataFC;
        private UltraPopupControlContainer m_upccMetadataFC;
        private UltraTree m_utMetadataFC;
        private UltraTreeNode m_utnMetadataFC;
        private UltraDropDownButton m_uddbOtherFC;
        private UltraPopupControlContainer m_upccOtherFC;
        private UltraTree m_utOtherFC;
        private UltraTreeNode m_utnOtherFC;
        private UltraDropDownButton m_uddbDepthContourFC;
        private UltraPopupControlContainer m_upccDepthContourFC;
        private UltraTree m_utDepthContourFC;
        private UltraTreeNode m_utnDepthContourFC;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.GroupBox m_grpLandAreasFC;
        private System.Windows.Forms.GroupBox m_grpCoastlineFC;
        private System.Windows.Forms.Button m_btnCoastlineSQL;
        private System.Windows.Forms.TextBox m_txtCoastlineWC;
        private System.Windows.Forms.GroupBox m_grpMetadataFC;
        private System.Windows.Forms.Button m_btnMetadataSQL;
        private System.Windows.Forms.TextBox m_txtMetadataWC;
        private System.Windows.Forms.GroupBox m_grpDepthContourFC;
        private System.Windows.Forms.Button m_btnDepthContourSQL;
        private System.Windows.Forms.TextBox m_txtDepthContourWC;
        private System.Windows.Forms.GroupBox m_grpOtherFC;
        private System.Windows.Forms.Button m_btnOtherSQL;
        private System.Windows.Forms.TextBox m_txtOtherWC;
        /// <summary>
        /// Each item is a string of four comma-separated fields: class name, subtype name, subtype
        /// where clause and extra where clause, any of which can be empty. Defaults from
        /// SetDefaultSelection store the full class name, while the Add button stores the short
        /// name.
        /// </summary>
        private System.Windows.Forms.ListBox m_lbxOtherFCs;
        private System.Windows.Forms.Button m_btnOtherDel;
        private System.Windows.Forms.Button m_btnOtherAdd;
        private UltraTree m_utLandAreasFC;
        private UltraTree m_utCoastlineFC;
        private System.Windows.Forms.GroupBox m_grpAOI;
        private System.Windows.Forms.Panel m_panAOI;
        /// <summary>
        /// Area-of-interest choices; InitializeComponent checks the full database option by
        /// default.
        /// </summary>
        private System.Windows.Forms.RadioButton m_rbFullDatabase;
        private System.Windows.Forms.RadioButton m_rbCurrentExtent;
        private System.Windows.Forms.RadioButton m_rbQueryDefinition;
        private System.Windows.Forms.RadioButton m_rbSelectionSet;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public GenerateLandAreasDialog() : base()
        {
            // Every control has to exist before the lines below, and before Initialize fills the
            // trees.
            InitializeComponent();

            m_sLandAreasSubtypeName = "";
            // Both property sets start empty and receive one entry per qualifying layer in
            // InitializeFeatureClassDropDownButtons.
            m_ipFCSelSet = new PropertySetClass();
            m_ipFCQueryDef = new PropertySetClass();

            // The active document is read here at construction; Initialize reads it again before
            // the trees are built from its focus map.
            m_ipMxDoc = m_ipApp.Document as IMxDocument;
            m_ipActiveView = m_ipMxDoc.ActiveView;

            // Polygons for land areas and metadata, polylines for coastline and depth contours,
            // and both for other classes; CleanupDropDowns reads these lists once the trees are
            // filled.
            m_listLandAreasFCTypes.Add(esriGeometryType.esriGeometryPolygon);

            m_listCoastlineFCTypes.Add(esriGeometryType.esriGeometryPolyline);

            m_listMetadataFCTypes.Add(esriGeometryType.esriGeometryPolygon);

            m_listOtherFCTypes.Add(esriGeometryType.esriGeometryPolyline);
            m_listOtherFCTypes.Add(esriGeometryType.esriGeometryPolygon);

            m_listDepthContourFCTypes.Add(esriGeometryType.esriGeometryPolyline);
        }

        /// <summary>
        /// Initialize with the product configuration object
        /// </summary>
        public void Initialize(IProductConfiguration ipProductConfiguration)
        {
            try
            {
                m_ipProductConfiguration = ipProductConfiguration;

                // Only classes of this workspace can reach the trees; layers of the focus map that
                // come from other workspaces are skipped.
                IWorkspace ipWorkspace = m_ipProductConfiguration.Workspace;
                m_ipMxDoc = m_ipApp.Document as IMxDocument;

                // The trees have to be filled before any default is chosen, because
                // SetDefaultSelection only searches nodes already present in a tree.
                InitializeFeatureClassDropDownButtons(ipWorkspace);

                // SET DEFAULT LAND AREAS FEATURE CLASS
                if (SetDefaultSelection(m_utLandAreasFC, m_uddbLandAreasFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_LandAreas, Resources.GLA_ObjectType_Area, false, ""))
                {
                    // SetDefaultSelection reports true whenever its lookups raise no exception,
                    // even if no tree node matched, which is why ActiveNode is checked for null
                    // below. The class and subtype names are fetched again here only to keep the
                    // subtype name for the land areas handlers.
                    string sFCName, sSubtypeName;
                    ((IGDBManager)ipProductConfiguration).GetFeatureClassNameFromCode(Resources.GLA_ObjectCode_LandAreas, Resources.GLA_ObjectType_Area, out sFCName, out sSubtypeName);

                    m_sLandAreasSubtypeName = sSubtypeName;

                    if (null != m_utLandAreasFC.ActiveNode)
                    {
                        // Keying the active node by the subtype name is what lets the land areas
                        // MouseDown find it again with GetNodeByKey after the user clicks a bare
                        // dataset node.
                        m_utLandAreasFC.ActiveNode.Key = m_sLandAreasSubtypeName;
                    }
                }

                // SET DEFAULT COASTLINE FEATURE CLASS
                SetDefaultSelection(m_utCoastlineFC, m_uddbCoastlineFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Coastline, Resources.GLA_ObjectType_Line, false, "");

                ////// SET DEFAULT METADATA ////////
                string sProduct = m_ipProductConfiguration.Product;
                // The product string is turned into a solution value that decides whether a
                // metadata default is attempted at all.
                pltsSolution sle_Solution = StaticUtilities.StringToEnum.StringToSolution(sProduct);
                switch (sle_Solution)
                {
                    case pltsSolution.pltsSolutionNauticalRaster:
                    case pltsSolution.pltsSolutionNauticalPaper:
                        // do nothing since RNC and RIU dont have a CATALOG_COVERAGE feature class
                        break;
                    default:
                        if (SetDefaultSelection(m_utMetadataFC, m_uddbMetadataFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Metadata, Resources.GLA_ObjectType_Area, false, ""))
                        {
                            // Preset filter for the metadata class, written only when the default
                            // lookup raised no exception; the user can still edit it or rebuild it
                            // with the query button.
                            m_txtMetadataWC.Text = "CATCOV = 1";
                        }
                        break;
                }

                // SET DEFAULT DEPTH CONTOUR FEATURE CLASS
                SetDefaultSelection(m_utDepthContourFC, m_uddbDepthContourFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_DepthContour, Resources.GLA_ObjectType_Line, false, "");

                // SET OTHER PRODUCT CONFIGURATION FEATURE CLASSES
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_ShorelineConstruction, Resources.GLA_ObjectType_Line, true, "");
                // Each call with bOther set to true adds a list entry when its class is found in
                // the Other tree. Gate and dam are tried both as line and as area object types, so
                // each can contribute up to two entries.
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Gate, Resources.GLA_ObjectType_Line, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Dam, Resources.GLA_ObjectType_Line, true, "");

                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Gate, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Dam, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_River, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Tunnel, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_DryDock, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Canal, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Lake, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_LockBasin, Resources.GLA_ObjectType_Area, true, "");
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_DockArea, Resources.GLA_ObjectType_Area, true, "");

                // Extra filter carried as the fourth field of the following six entries; the
                // twelve defaults above leave that field empty.
                string sOtherWhereClause = "WATLEV = 1 OR WATLEV = 2 OR WATLEV = 6";

                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Causeway, Resources.GLA_ObjectType_Area, true, sOtherWhereClause);
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_ShorelineConstruction, Resources.GLA_ObjectType_Area, true, sOtherWhereClause);
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_MooringWarpingFacility, Resources.GLA_ObjectType_Area, true, sOtherWhereClause);
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Wreck, Resources.GLA_ObjectType_Area, true, sOtherWhereClause);
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_Obstruction, Resources.GLA_ObjectType_Area, true, sOtherWhereClause);
                SetDefaultSelection(m_utOtherFC, m_uddbOtherFC, m_ipProductConfiguration, Resources.GLA_ObjectCode_PylonBridgeSupport, Resources.GLA_ObjectType_Area, true, sOtherWhereClause);

                // SET FIRST OTHER FEATURE CLASS
                m_utOtherFC.Nodes[0].Selected = true;
                // Nodes[0] is the blank node that InitializeFeatureClassDropDownButtons adds
                // before any dataset node and that CleanupDropDowns never removes, so the Other
                // drop-down starts empty even though defaults were matched. m_utnOtherFC is not
                // touched here and still holds the node from the last successful default.
                m_utOtherFC.Nodes[0].BringIntoView();
                m_uddbOtherFC.Text = "";
            }
            catch (Exception ex) 
            {
                // The failure is reported through the shared handler and then rethrown as a
                // COMException carrying E_FAIL, so the caller learns that initialization did not
                // complete.
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
                throw new COMException(Resources.GLA_Error_FailedToInitialize, E_FAIL);
            }
        }



        #region LAND AREAS FC

        /// <summary>
        /// Handles clicks in the land areas popup tree. Unlike the other trees, a click on a bare
        /// dataset node is not accepted: the selection moves to the node keyed by
        /// m_sLandAreasSubtypeName and a message is shown, so only a subtype node or the default
        /// node can end up chosen. The chosen node is selected, made active and remembered in
        /// m_utnLandAreasFC.
        /// </summary>
        private void m_utLandAreasFC_MouseDown(object sender, MouseEventArgs eArgs)
        {
            try
            {
                UltraTree ipTempTree = sender as UltraTree;
                // The element under the pointer is taken before the selection changes; it decides
                // further down whether the popup closes.
                Infragistics.Win.UIElement ipUIElement = ipTempTree.UIElement.ElementFromPoint(new Point(eArgs.X, eArgs.Y));
                UltraTreeNode ipBoundNode = m_utLandAreasFC.GetNodeFromPoint(eArgs.X, eArgs.Y);

                if (null != ipBoundNode)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = ipBoundNode as NauticalInfragisticsDatasetNode;
                    if (null != ipDatasetNode)
                    {
                        // GetNodeByKey finds the default node only because Initialize set its Key
                        // to the subtype name; the dataset node that was clicked is replaced by
                        // it.
                        ipBoundNode = m_utLandAreasFC.GetNodeByKey(m_sLandAreasSubtypeName);

                        MessageBox.Show(Resources.IncorrectLandAreaFeatureMessage);
                    }

                    // Clearing first leaves a single selected node, which the Closed handler reads
                    // as SelectedNodes[0].
                    m_utLandAreasFC.SelectedNodes.Clear();
                    ipBoundNode.Selected = true;
                    m_utLandAreasFC.ActiveNode = ipBoundNode;
                    m_utnLandAreasFC = ipBoundNode;
                }

                // With nothing selected, for example after a click on empty space while no node
                // was selected before, the popup simply stays open.
                if (0 == ipTempTree.SelectedNodes.Count)
                {
                    return;
                }

                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(ipTempTree);
                // Only a click on a node's selectable area or text closes the popup; other
                // elements, such as an expansion indicator, leave it open so the user can keep
                // browsing.
                if (ipUIElement is NodeSelectableAreaUIElement || ipUIElement is NodeTextUIElement)
                {
                    if (null != ipPopupCntr)
                    {
                        ipPopupCntr.Close();
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Enter raises the tree's Click event as if it had been clicked. Escape closes the popup
        /// without changing the selection, and the Closed handler still refreshes the caption.
        /// </summary>
        private void m_utLandAreasFC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.InvokeOnClick(m_utLandAreasFC, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(sender as Control);

                if (null != ipPopupCntr)
                {
                    ipPopupCntr.Close();
                }
            }
        }

        /// <summary>
        /// Before the popup shows, the remembered node is reselected through SetSelectedInTree,
        /// which also rewrites the button caption. For a subtype node the parent dataset's name and
        /// workspace are passed together with the subtype node's name; for a dataset node the
        /// stored land areas subtype name is passed instead.
        /// </summary>
        private void m_upccLandAreasFC_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NauticalInfragisticsDatasetNode ipDatasetNode = m_utnLandAreasFC as NauticalInfragisticsDatasetNode;
            NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utnLandAreasFC as NauticalInfragisticsSubtypeNode;

            if (null != ipSubtypeNode)
            {
                ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                if (null != ipDatasetNode)
                {
                    SetSelectedInTree(m_utLandAreasFC, m_uddbLandAreasFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, ipSubtypeNode.SubtypeName);
                }
            }
            else if (null != ipDatasetNode)
            {
                SetSelectedInTree(m_utLandAreasFC, m_uddbLandAreasFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, m_sLandAreasSubtypeName);
            }

            // The designer gives every tree a minimum width of 444, which Windows Forms enforces
            // over this Size, so only the height of 350 changes. Expanding everything shows all
            // subtypes while browsing; Closed collapses the tree again.
            m_utLandAreasFC.Size = new Size(200, 350);
            m_utLandAreasFC.ExpandAll();
        }

        /// <summary>
        /// Focus moves into the tree once the popup is showing, so the tree's KeyDown handler
        /// receives Enter and Escape.
        /// </summary>
        private void m_upccLandAreasFC_Opened(object sender, System.EventArgs e)
        {
            if (true == m_utLandAreasFC.CanFocus)
            {
                m_utLandAreasFC.Focus();
            }
        }

        /// <summary>
        /// Rebuilds the caption from the first selected node. A dataset node shows its text, " : "
        /// and the stored land areas subtype name; a subtype node shows its parent's text, " : "
        /// and its own text. With no selection the caption is left unchanged.
        /// </summary>
        private void m_upccLandAreasFC_Closed(object sender, System.EventArgs eArgs)
        {
            // Update Land Areas Feature Class Drop Down Button Text

            try
            {
                m_utLandAreasFC.CollapseAll();

                if (0 < m_utLandAreasFC.SelectedNodes.Count)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utLandAreasFC.SelectedNodes[0] as NauticalInfragisticsDatasetNode;
                    NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utLandAreasFC.SelectedNodes[0] as NauticalInfragisticsSubtypeNode;

                    string sText = "";

                    if (null != ipDatasetNode)
                    {
                        sText = ipDatasetNode.Text + " : " + m_sLandAreasSubtypeName;

                        IDataset ipDataset = ipDatasetNode.Dataset;
                    }
                    else if (null != ipSubtypeNode)
                    {
                        ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;

                        if (null != ipDatasetNode)
                        {
                            sText = ipDatasetNode.Text + " : " + ipSubtypeNode.Text;

                            IDataset ipDataset = ipDatasetNode.Dataset;
                        }
                    }

                    m_uddbLandAreasFC.Text = sText;
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Clicking the button body closes the popup, after which the Closed handler updates the
        /// caption.
        /// </summary>
        private void m_uddbLandAreasFC_Click(object sender, System.EventArgs e)
        {
            m_upccLandAreasFC.Close();
        }

        #endregion


        #region COASTLINE FC

        /// <summary>
        /// Same click handling as the land areas tree, except that any node, dataset or subtype, is
        /// accepted and remembered in m_utnCoastlineFC.
        /// </summary>
        private void m_utCoastlineFC_MouseDown(object sender, MouseEventArgs eArgs)
        {
            try
            {
                UltraTree ipTempTree = sender as UltraTree;
                Infragistics.Win.UIElement ipUIElement = ipTempTree.UIElement.ElementFromPoint(new Point(eArgs.X, eArgs.Y));
                UltraTreeNode ipBoundNode = m_utCoastlineFC.GetNodeFromPoint(eArgs.X, eArgs.Y);

                if (null != ipBoundNode)
                {
                    m_utCoastlineFC.SelectedNodes.Clear();
                    ipBoundNode.Selected = true;
                    m_utCoastlineFC.ActiveNode = ipBoundNode;
                    m_utnCoastlineFC = ipBoundNode;
                }

                if (0 == ipTempTree.SelectedNodes.Count)
                {
                    return;
                }

                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(ipTempTree);
                if (ipUIElement is NodeSelectableAreaUIElement || ipUIElement is NodeTextUIElement)
                {
                    if (null != ipPopupCntr)
                    {
                        ipPopupCntr.Close();
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Same key handling as the land areas tree: Enter simulates a click, Escape closes the
        /// popup.
        /// </summary>
        private void m_utCoastlineFC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.InvokeOnClick(m_utCoastlineFC, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(sender as Control);

                if (null != ipPopupCntr)
                {
                    ipPopupCntr.Close();
                }
            }
        }

        /// <summary>
        /// Same as the land areas Opening handler, except that a dataset node is reselected with an
        /// empty subtype, which SetSelectedInTree treats as selecting the dataset node itself.
        /// </summary>
        private void m_upccCoastlineFC_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NauticalInfragisticsDatasetNode ipDatasetNode = m_utnCoastlineFC as NauticalInfragisticsDatasetNode;
            NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utnCoastlineFC as NauticalInfragisticsSubtypeNode;

            if (null != ipSubtypeNode)
            {
                ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                if (null != ipDatasetNode)
                {
                    SetSelectedInTree(m_utCoastlineFC, m_uddbCoastlineFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, ipSubtypeNode.SubtypeName);
                }
            }
            else if (null != ipDatasetNode)
            {
                SetSelectedInTree(m_utCoastlineFC, m_uddbCoastlineFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, "");
            }

            m_utCoastlineFC.Size = new Size(200, 350);
            m_utCoastlineFC.ExpandAll();
        }

        private void m_upccCoastlineFC_Opened(object sender, System.EventArgs e)
        {
            if (true == m_utCoastlineFC.CanFocus)
            {
                m_utCoastlineFC.Focus();
            }
        }

        /// <summary>
        /// Unlike land areas, a dataset node's caption is just its text; a subtype node still shows
        /// "dataset : subtype".
        /// </summary>
        private void m_upccCoastlineFC_Closed(object sender, System.EventArgs eArgs)
        {
            // Update Coastline Feature Class Drop Down Button Text

            try
            {
                m_utCoastlineFC.CollapseAll();

                if (0 < m_utCoastlineFC.SelectedNodes.Count)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utCoastlineFC.SelectedNodes[0] as NauticalInfragisticsDatasetNode;
                    NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utCoastlineFC.SelectedNodes[0] as NauticalInfragisticsSubtypeNode;

                    string sText = "";

                    if (null != ipDatasetNode)
                    {
                        sText = ipDatasetNode.Text;

                        IDataset ipDataset = ipDatasetNode.Dataset;
                    }
                    else if (null != ipSubtypeNode)
                    {
                        ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;

                        if (null != ipDatasetNode)
                        {
                            sText = ipDatasetNode.Text + " : " + ipSubtypeNode.Text;

                            IDataset ipDataset = ipDatasetNode.Dataset;
                        }
                    }

                    m_uddbCoastlineFC.Text = sText;
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Closes the coastline popup when the button body is clicked; the caption update happens
        /// in the Closed handler.
        /// </summary>
        private void m_uddbCoastlineFC_Click(object sender, System.EventArgs e)
        {
            m_upccCoastlineFC.Close();
        }

        #endregion


        #region METADATA FC

        /// <summary>
        /// Same click handling as the coastline tree, remembering the node in m_utnMetadataFC.
        /// </summary>
        private void m_utMetadataFC_MouseDown(object sender, MouseEventArgs eArgs)
        {
            try
            {
                UltraTree ipTempTree = sender as UltraTree;
                Infragistics.Win.UIElement ipUIElement = ipTempTree.UIElement.ElementFromPoint(new Point(eArgs.X, eArgs.Y));
                UltraTreeNode ipBoundNode = m_utMetadataFC.GetNodeFromPoint(eArgs.X, eArgs.Y);

                if (null != ipBoundNode)
                {
                    m_utMetadataFC.SelectedNodes.Clear();
                    ipBoundNode.Selected = true;
                    m_utMetadataFC.ActiveNode = ipBoundNode;
                    m_utnMetadataFC = ipBoundNode;
                }

                if (0 == ipTempTree.SelectedNodes.Count)
                {
                    return;
                }

                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(ipTempTree);
                if (ipUIElement is NodeSelectableAreaUIElement || ipUIElement is NodeTextUIElement)
                {
                    if (null != ipPopupCntr)
                    {
                        ipPopupCntr.Close();
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        private void m_utMetadataFC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.InvokeOnClick(m_utMetadataFC, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(sender as Control);

                if (null != ipPopupCntr)
                {
                    ipPopupCntr.Close();
                }
            }
        }

        /// <summary>
        /// Reselects the remembered metadata node before the popup shows; a dataset node is passed
        /// with an empty subtype.
        /// </summary>
        private void m_upccMetadataFC_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            NauticalInfragisticsDatasetNode ipDatasetNode = m_utnMetadataFC as NauticalInfragisticsDatasetNode;
            NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utnMetadataFC as NauticalInfragisticsSubtypeNode;

            if (null != ipSubtypeNode)
            {
                ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                if (null != ipDatasetNode)
                {
                    SetSelectedInTree(m_utMetadataFC, m_uddbMetadataFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, ipSubtypeNode.SubtypeName);
                }
            }
            else if (null != ipDatasetNode)
            {
                SetSelectedInTree(m_utMetadataFC, m_uddbMetadataFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, "");
            }

            m_utMetadataFC.Size = new Size(200, 350);
            m_utMetadataFC.ExpandAll();
        }

        private void m_upccMetadataFC_Opened(object sender, System.EventArgs e)
        {
            if (true == m_utMetadataFC.CanFocus)
            {
                m_utMetadataFC.Focus();
            }
        }

        /// <summary>
        /// Builds the metadata caption the same way as the coastline one: dataset text alone, or
        /// "dataset : subtype".
        /// </summary>
        private void m_upccMetadataFC_Closed(object sender, System.EventArgs eArgs)
        {
            // Update Metadata Feature Class Drop Down Button Text

            try
            {
                m_utMetadataFC.CollapseAll();

                if (0 < m_utMetadataFC.SelectedNodes.Count)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utMetadataFC.SelectedNodes[0] as NauticalInfragisticsDatasetNode;
                    NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utMetadataFC.SelectedNodes[0] as NauticalInfragisticsSubtypeNode;

                    string sText = "";

                    if (null != ipDatasetNode)
                    {
                        sText = ipDatasetNode.Text;

                        IDataset ipDataset = ipDatasetNode.Dataset;
                    }
                    else if (null != ipSubtypeNode)
                    {
                        ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;

                        if (null != ipDatasetNode)
                        {
                            sText = ipDatasetNode.Text + " : " + ipSubtypeNode.Text;

                            IDataset ipDataset = ipDatasetNode.Dataset;
                        }
                    }

                    m_uddbMetadataFC.Text = sText;
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        private void m_uddbMetadataFC_Click(object sender, System.EventArgs e)
        {
            m_upccMetadataFC.Close();
        }

        #endregion


        #region OTHER FCS

        /// <summary>
        /// Same click handling as the coastline tree, remembering the node in m_utnOtherFC, which
        /// the Add button reads later.
        /// </summary>
        private void m_utOtherFC_MouseDown(object sender, MouseEventArgs eArgs)
        {
            try
            {
                UltraTree ipTempTree = sender as UltraTree;
                Infragistics.Win.UIElement ipUIElement = ipTempTree.UIElement.ElementFromPoint(new Point(eArgs.X, eArgs.Y));
                UltraTreeNode ipBoundNode = m_utOtherFC.GetNodeFromPoint(eArgs.X, eArgs.Y);

                if (null != ipBoundNode)
                {
                    m_utOtherFC.SelectedNodes.Clear();
                    ipBoundNode.Selected = true;
                    m_utOtherFC.ActiveNode = ipBoundNode;
                    m_utnOtherFC = ipBoundNode;
                }

                if (0 == ipTempTree.SelectedNodes.Count)
                {
                    return;
                }

                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(ipTempTree);
                if (ipUIElement is NodeSelectableAreaUIElement || ipUIElement is NodeTextUIElement)
                {
                    if (null != ipPopupCntr)
                    {
                        ipPopupCntr.Close();
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        private void m_utOtherFC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.InvokeOnClick(m_utOtherFC, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(sender as Control);

                if (null != ipPopupCntr)
                {
                    ipPopupCntr.Close();
                }
            }
        }

        /// <summary>
        /// The Other tree also holds a blank root node. When the blank node is the remembered one
        /// it is reselected and the caption cleared, and with an empty caption the Add button does
        /// nothing.
        /// </summary>
        private void m_upccOtherFC_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        
            NauticalInfragisticsDatasetNode ipDatasetNode = m_utnOtherFC as NauticalInfragisticsDatasetNode;
            NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utnOtherFC as NauticalInfragisticsSubtypeNode;
            NauticalInfragisticsBlankNode ipBlankNode = m_utnOtherFC as NauticalInfragisticsBlankNode;

            if (null != ipSubtypeNode)
            {
                ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                if (null != ipDatasetNode)
                {
                    SetSelectedInTree(m_utOtherFC, m_uddbOtherFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, ipSubtypeNode.SubtypeName);
                }
            }
            else if (null != ipDatasetNode)
            {
                SetSelectedInTree(m_utOtherFC, m_uddbOtherFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, "");
            }
            else if (null != ipBlankNode)
            {
                ipBlankNode.Selected = true;
                m_uddbOtherFC.Text = "";
            }

            m_utOtherFC.Size = new Size(200, 350);
            m_utOtherFC.ExpandAll();
        }

        private void m_upccOtherFC_Opened(object sender, System.EventArgs e)
        {
            if (true == m_utOtherFC.CanFocus)
            {
                m_utOtherFC.Focus();
            }
        }

        /// <summary>
        /// Builds the Other caption; a selected blank node matches neither node type, so the
        /// caption becomes empty.
        /// </summary>
        private void m_upccOtherFC_Closed(object sender, System.EventArgs eArgs)
        {
            // Update Other Product Configuration Drop Down Button Text

            try
            {
                m_utOtherFC.CollapseAll();

                if (0 < m_utOtherFC.SelectedNodes.Count)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utOtherFC.SelectedNodes[0] as NauticalInfragisticsDatasetNode;
                    NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utOtherFC.SelectedNodes[0] as NauticalInfragisticsSubtypeNode;

                    string sText = "";

                    if (null != ipDatasetNode)
                    {
                        sText = ipDatasetNode.Text;
                        IDataset ipDataset = ipDatasetNode.Dataset;
                    }
                    else if (null != ipSubtypeNode)
                    {
                        ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;

                        if (null != ipDatasetNode)
                        {
                            sText = ipDatasetNode.Text + " : " + ipSubtypeNode.Text;
                            IDataset ipDataset = ipDatasetNode.Dataset;
                        }
                    }

                    m_uddbOtherFC.Text = sText;
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Closes the Other popup when the button body is clicked.
        /// </summary>
        private void m_uddbOtherFC_Click(object sender, System.EventArgs e)
        {
            m_upccOtherFC.Close();
        }

        #endregion


        #region DEPTH CONTOURS FC

        /// <summary>
        /// Same click handling as the coastline tree, remembering the node in m_utnDepthContourFC.
        /// </summary>
        private void m_utDepthContourFC_MouseDown(object sender, MouseEventArgs eArgs)
        {
            try
            {
                UltraTree ipTempTree = sender as UltraTree;
                Infragistics.Win.UIElement ipUIElement = ipTempTree.UIElement.ElementFromPoint(new Point(eArgs.X, eArgs.Y));
                UltraTreeNode ipBoundNode = m_utDepthContourFC.GetNodeFromPoint(eArgs.X, eArgs.Y);

                if (null != ipBoundNode)
                {
                    m_utDepthContourFC.SelectedNodes.Clear();
                    ipBoundNode.Selected = true;
                    m_utDepthContourFC.ActiveNode = ipBoundNode;
                    m_utnDepthContourFC = ipBoundNode;
                }

                if (0 == ipTempTree.SelectedNodes.Count)
                {
                    return;
                }

                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(ipTempTree);
                if (ipUIElement is NodeSelectableAreaUIElement || ipUIElement is NodeTextUIElement)
                {
                    if (null != ipPopupCntr)
                    {
                        ipPopupCntr.Close();
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        private void m_utDepthContourFC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.InvokeOnClick(m_utDepthContourFC, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                UltraPopupControlContainer ipPopupCntr = UltraPopupControlContainer.FromControl(sender as Control);

                if (null != ipPopupCntr)
                {
                    ipPopupCntr.Close();
                }
            }
        }

        /// <summary>
        /// The depth contour tree also holds a blank node, so choosing it clears the caption and
        /// leaves the depth contour choice empty.
        /// </summary>
        private void m_upccDepthContourFC_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        
            NauticalInfragisticsDatasetNode ipDatasetNode = m_utnDepthContourFC as NauticalInfragisticsDatasetNode;
            NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utnDepthContourFC as NauticalInfragisticsSubtypeNode;
            NauticalInfragisticsBlankNode ipBlankNode = m_utnDepthContourFC as NauticalInfragisticsBlankNode;

            if (null != ipSubtypeNode)
            {
                ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                if (null != ipDatasetNode)
                {
                    SetSelectedInTree(m_utDepthContourFC, m_uddbDepthContourFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, ipSubtypeNode.SubtypeName);
                }
            }
            else if (null != ipDatasetNode)
            {
                SetSelectedInTree(m_utDepthContourFC, m_uddbDepthContourFC, ipDatasetNode.Dataset.Name, ipDatasetNode.WorkspaceName, "");
            }
            else if (null != ipBlankNode)
            {
                ipBlankNode.Selected = true;
                m_uddbDepthContourFC.Text = "";
            }

            m_utDepthContourFC.Size = new Size(200, 350);
            m_utDepthContourFC.ExpandAll();
        }

        private void m_upccDepthContourFC_Opened(object sender, System.EventArgs e)
        {
            if (true == m_utDepthContourFC.CanFocus)
            {
                m_utDepthContourFC.Focus();
            }
        }

        /// <summary>
        /// Builds the depth contour caption; as with the Other tree, a selected blank node yields
        /// an empty caption.
        /// </summary>
        private void m_upccDepthContourFC_Closed(object sender, System.EventArgs eArgs)
        {
            // Update Depth Contours Drop Down Button Text

            try
            {
                m_utDepthContourFC.CollapseAll();

                if (0 < m_utDepthContourFC.SelectedNodes.Count)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utDepthContourFC.SelectedNodes[0] as NauticalInfragisticsDatasetNode;
                    NauticalInfragisticsSubtypeNode ipSubtypeNode = m_utDepthContourFC.SelectedNodes[0] as NauticalInfragisticsSubtypeNode;

                    string sText = "";

                    if (null != ipDatasetNode)
                    {
                        sText = ipDatasetNode.Text;
                        IDataset ipDataset = ipDatasetNode.Dataset;
                    }
                    else if (null != ipSubtypeNode)
                    {
                        ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;

                        if (null != ipDatasetNode)
                        {
                            sText = ipDatasetNode.Text + " : " + ipSubtypeNode.Text;

                            IDataset ipDataset = ipDatasetNode.Dataset;
                        }
                    }

                    m_uddbDepthContourFC.Text = sText;
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Closes the depth contour popup when the button body is clicked.
        /// </summary>
        private void m_uddbDepthContourFC_Click(object sender, System.EventArgs e)
        {
            m_upccDepthContourFC.Close();
        }

        #endregion


        #region SQL

        /// <summary>
        /// Opens the ArcGIS query builder on the coastline class so the user can edit the where
        /// clause in m_txtCoastlineWC. A subtype node resolves to its parent dataset, so the
        /// builder works on the whole class and no subtype filter is added automatically.
        /// </summary>
        private void m_btnCoastlineSQL_Click(object sender, System.EventArgs eArgs)
        {
            try
            {
                IQueryBuilderDialog ipQB = new QueryBuilderDialog();

                NauticalInfragisticsDatasetNode ipDatasetNode = null;
                NauticalInfragisticsSubtypeNode ipSubtypeNode = null;

                // The remembered node is consulted only while the tree has a selection; otherwise
                // both node variables stay null and the warning below is shown.
                if (m_utCoastlineFC.SelectedNodes.Count > 0)
                {
                    ipDatasetNode = m_utnCoastlineFC as NauticalInfragisticsDatasetNode;
                    ipSubtypeNode = m_utnCoastlineFC as NauticalInfragisticsSubtypeNode;
                }

                if (null != ipDatasetNode)
                {
                    IDataset ipDataset = ipDatasetNode.Dataset;
                    if (null != ipDataset)
                    {
                        // A hook helper bound to the application supplies the active view, whose
                        // display window handle becomes the owner window of the query builder.
                        IHookHelper ipHook = new HookHelperClass();
                        ipHook.Hook = m_ipApp;

                        // The builder is seeded with the current text, and its result is written
                        // back only when it was not canceled, so canceling keeps the previous
                        // clause.
                        ipQB.WhereClause = m_txtCoastlineWC.Text;
                        ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                        if (false == ipQB.WasCanceled)
                        {
                            m_txtCoastlineWC.Text = ipQB.WhereClause;
                        }
                    }
                }
                else if (null != ipSubtypeNode)
                {
                    ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                    if (null != ipDatasetNode)
                    {
                        IDataset ipDataset = ipDatasetNode.Dataset;
                        if (null != ipDataset)
                        {
                            IHookHelper ipHook = new HookHelperClass();
                            ipHook.Hook = m_ipApp;

                            ipQB.WhereClause = m_txtCoastlineWC.Text;
                            ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                            if (false == ipQB.WasCanceled)
                            {
                                m_txtCoastlineWC.Text = ipQB.WhereClause;
                            }
                        }
                    }
                }
                else if ((null == ipDatasetNode) && (null == ipSubtypeNode))
                {
                    // Reached when nothing is remembered, the tree has no selection, or the
                    // remembered node is neither a dataset nor a subtype node, such as the blank
                    // node.
                    MessageBox.Show(NativeWindow.FromHandle(this.Handle), Resources.GLA_Error_SelectFC, Resources.GLA_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Same flow as the coastline query button, applied to the metadata class and
        /// m_txtMetadataWC.
        /// </summary>
        private void m_btnMetadataSQL_Click(object sender, System.EventArgs eArgs)
        {
            try
            {
                IQueryBuilderDialog ipQB = new QueryBuilderDialog();

                NauticalInfragisticsDatasetNode ipDatasetNode = null;
                NauticalInfragisticsSubtypeNode ipSubtypeNode = null;

                if (m_utMetadataFC.SelectedNodes.Count > 0)
                {
                    ipDatasetNode = m_utnMetadataFC as NauticalInfragisticsDatasetNode;
                    ipSubtypeNode = m_utnMetadataFC as NauticalInfragisticsSubtypeNode;
                }

                if (null != ipDatasetNode)
                {
                    IDataset ipDataset = ipDatasetNode.Dataset;
                    if (null != ipDataset)
                    {
                        IHookHelper ipHook = new HookHelperClass();
                        ipHook.Hook = m_ipApp;

                        ipQB.WhereClause = m_txtMetadataWC.Text;
                        ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                        if (false == ipQB.WasCanceled)
                        {
                            m_txtMetadataWC.Text = ipQB.WhereClause;
                        }
                    }
                }
                else if (null != ipSubtypeNode)
                {
                    ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                    if (null != ipDatasetNode)
                    {
                        IDataset ipDataset = ipDatasetNode.Dataset;
                        if (null != ipDataset)
                        {
                            IHookHelper ipHook = new HookHelperClass();
                            ipHook.Hook = m_ipApp;

                            ipQB.WhereClause = m_txtMetadataWC.Text;
                            ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                            if (false == ipQB.WasCanceled)
                            {
                                m_txtMetadataWC.Text = ipQB.WhereClause;
                            }
                        }
                    }
                }
                else if ((null == ipDatasetNode) && (null == ipSubtypeNode))
                {
                    MessageBox.Show(NativeWindow.FromHandle(this.Handle), Resources.GLA_Error_SelectFC, Resources.GLA_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Same flow as the coastline query button, applied to the Other class and m_txtOtherWC.
        /// </summary>
        private void m_btnOtherSQL_Click(object sender, System.EventArgs eArgs)
        {
            try
            {
                IQueryBuilderDialog ipQB = new QueryBuilderDialog();

                NauticalInfragisticsDatasetNode ipDatasetNode = null;
                NauticalInfragisticsSubtypeNode ipSubtypeNode = null;

                if (m_utOtherFC.SelectedNodes.Count > 0)
                {
                    ipDatasetNode = m_utnOtherFC as NauticalInfragisticsDatasetNode;
                    ipSubtypeNode = m_utnOtherFC as NauticalInfragisticsSubtypeNode;
                }

                if (null != ipDatasetNode)
                {
                    IDataset ipDataset = ipDatasetNode.Dataset;
                    if (null != ipDataset)
                    {
                        IHookHelper ipHook = new HookHelperClass();
                        ipHook.Hook = m_ipApp;

                        // The clause written back here is what the Add button appends as the last
                        // field of the next list entry.
                        ipQB.WhereClause = m_txtOtherWC.Text;
                        ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                        if (false == ipQB.WasCanceled)
                        {
                            m_txtOtherWC.Text = ipQB.WhereClause;
                        }
                    }
                }
                else if (null != ipSubtypeNode)
                {
                    ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                    if (null != ipDatasetNode)
                    {
                        IDataset ipDataset = ipDatasetNode.Dataset;
                        if (null != ipDataset)
                        {
                            IHookHelper ipHook = new HookHelperClass();
                            ipHook.Hook = m_ipApp;

                            ipQB.WhereClause = m_txtOtherWC.Text;
                            ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                            if (false == ipQB.WasCanceled)
                            {
                                m_txtOtherWC.Text = ipQB.WhereClause;
                            }
                        }
                    }
                }
                else if ((null == ipDatasetNode) && (null == ipSubtypeNode))
                {
                    MessageBox.Show(NativeWindow.FromHandle(this.Handle), Resources.GLA_Error_SelectFC, Resources.GLA_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Same flow as the coastline query button, applied to the depth contour class and
        /// m_txtDepthContourWC.
        /// </summary>
        private void m_btnDepthContourSQL_Click(object sender, System.EventArgs eArgs)
        {
            try
            {
                IQueryBuilderDialog ipQB = new QueryBuilderDialog();

                NauticalInfragisticsDatasetNode ipDatasetNode = null;
                NauticalInfragisticsSubtypeNode ipSubtypeNode = null;

                if (m_utDepthContourFC.SelectedNodes.Count > 0)
                {
                    ipDatasetNode = m_utnDepthContourFC as NauticalInfragisticsDatasetNode;
                    ipSubtypeNode = m_utnDepthContourFC as NauticalInfragisticsSubtypeNode;
                }

                if (null != ipDatasetNode)
                {
                    IDataset ipDataset = ipDatasetNode.Dataset;
                    if (null != ipDataset)
                    {
                        IHookHelper ipHook = new HookHelperClass();
                        ipHook.Hook = m_ipApp;

                        ipQB.WhereClause = m_txtDepthContourWC.Text;
                        ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                        if (false == ipQB.WasCanceled)
                        {
                            m_txtDepthContourWC.Text = ipQB.WhereClause;
                        }
                    }
                }
                else if (null != ipSubtypeNode)
                {
                    ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                    if (null != ipDatasetNode)
                    {
                        IDataset ipDataset = ipDatasetNode.Dataset;
                        if (null != ipDataset)
                        {
                            IHookHelper ipHook = new HookHelperClass();
                            ipHook.Hook = m_ipApp;

                            ipQB.WhereClause = m_txtDepthContourWC.Text;
                            ipQB.SelectRows(ipDataset as ITable, new System.IntPtr(ipHook.ActiveView.ScreenDisplay.hWnd));
                            if (false == ipQB.WasCanceled)
                            {
                                m_txtDepthContourWC.Text = ipQB.WhereClause;
                            }
                        }
                    }
                }
                else if ((null == ipDatasetNode) && (null == ipSubtypeNode))
                {
                    MessageBox.Show(NativeWindow.FromHandle(this.Handle), Resources.GLA_Error_SelectFC, Resources.GLA_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        #endregion


        /// <summary>
        /// OK clears the inherited cancel flag and hides the form rather than closing it, so
        /// FormClosed does not run and the flag stays false.
        /// </summary>
        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            this.m_blnWasCanceled = false;
            this.Hide();
        }

        /// <summary>
        /// Cancel sets the flag before Close; FormClosed then sets it again, since a Close call
        /// from code also reports UserClosing.
        /// </summary>
        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            this.m_blnWasCanceled = true;
            this.Close();
        }

        /// <summary>
        /// The flag starts as canceled on every load, so any way out other than OK counts as a
        /// cancel.
        /// </summary>
        private void GenerateLandAreasDialog_Load(object sender, System.EventArgs e)
        {
            this.m_blnWasCanceled = true;
        }

        /// <summary>
        /// Closing through the title bar or Alt+F4 arrives as UserClosing and marks the dialog
        /// canceled.
        /// </summary>
        private void GenerateLandAreasDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (CloseReason.UserClosing == e.CloseReason)
            {
                this.m_blnWasCanceled = true;
            }
        }

        /// <summary>
        /// Adds the current Other choice to the list as one entry of four comma-separated fields.
        /// Nothing happens without an active node and a selection, or when the caption is empty, as
        /// after choosing the blank node.
        /// </summary>
        private void m_btnOtherAdd_Click(object sender, System.EventArgs e)
        {
            if (null != m_utOtherFC.ActiveNode && 0 < m_utOtherFC.SelectedNodes.Count)
            {
                string sOtherFCInfo = "";
                string sTempWhereClause = "";
                NauticalInfragisticsDatasetNode ipDatasetNode = null;
                NauticalInfragisticsSubtypeNode ipSubtypeNode = null;

                // The remembered node takes priority; the tree's active node is the fallback only
                // when no node has been remembered yet.
                if (null != m_utnOtherFC)
                {
                    ipDatasetNode = m_utnOtherFC as NauticalInfragisticsDatasetNode;
                    ipSubtypeNode = m_utnOtherFC as NauticalInfragisticsSubtypeNode;
                }
                else
                {
                    ipDatasetNode = m_utOtherFC.ActiveNode as NauticalInfragisticsDatasetNode;
                    ipSubtypeNode = m_utOtherFC.ActiveNode as NauticalInfragisticsSubtypeNode;
                }

                if ("" != m_uddbOtherFC.Text)
                {
                    if (null != ipDatasetNode && null != ipDatasetNode.Dataset)
                    {
                        // A dataset entry is the short class name followed by three commas,
                        // leaving the subtype name and subtype clause empty before the user's
                        // clause: "Lake" with "WATLEV = 1" in the box gives "Lake,,,WATLEV = 1".
                        sOtherFCInfo += GetShortName(ipDatasetNode.Dataset.Name);

                        sOtherFCInfo += ",";
                        sOtherFCInfo += ",";
                        sOtherFCInfo += ",";
                    }
                    else if (null != ipSubtypeNode)
                    {
                        // A subtype entry holds the parent dataset's short name, the subtype name,
                        // a clause built from the subtype field and code, then the user's clause.
                        // Field FCSUBTYPE, code 3, subtype "Lake area" and an empty box give
                        // "Lake,Lake area,FCSUBTYPE = 3,".
                        ipDatasetNode = ipSubtypeNode.Parent as NauticalInfragisticsDatasetNode;
                        if (null != ipDatasetNode.Dataset)
                        {
                            string sShortName = GetShortName(ipDatasetNode.Dataset.Name);
                        }
                        sOtherFCInfo += GetShortName(ipDatasetNode.Dataset.Name);
                        sOtherFCInfo += ",";
                        sOtherFCInfo += ipSubtypeNode.SubtypeName;
                        sOtherFCInfo += ",";

                        int iSubtypeCode = ipSubtypeNode.SubtypeCode;
                        string sSubtypeFieldName = ipSubtypeNode.SubtypeFieldName;
                        sTempWhereClause = sSubtypeFieldName + " = " + iSubtypeCode.ToString();

                        sOtherFCInfo += sTempWhereClause;
                        sOtherFCInfo += ",";
                    }

                    // The text box is appended in every case, so when the chosen node is of
                    // neither type the entry consists of the where clause alone, and nothing is
                    // added if that is empty too.
                    sOtherFCInfo += m_txtOtherWC.Text;

                    if ("" != sOtherFCInfo)
                    {
                        // An exact string match keeps the same entry from being added twice by
                        // this button.
                        if (false == m_lbxOtherFCs.Items.Contains(sOtherFCInfo))
                        {
                            m_lbxOtherFCs.Items.Add(sOtherFCInfo);
                        }
                    }
                }
            }
        }

        #region Delete Button Event

        /// <summary>
        /// Removes every selected list entry after a Yes/No confirmation, or warns when nothing is
        /// selected.
        /// </summary>
        private void m_btnOtherDel_Click(object sender, System.EventArgs eArgs)
        {
            NativeWindow ipDialogWindow = NativeWindow.FromHandle(this.Handle);

            try
            {
                System.Collections.ICollection ipSelectedItems = m_lbxOtherFCs.SelectedItems;

                if (0 < ipSelectedItems.Count)
                {
                    if (DialogResult.Yes == MessageBox.Show(ipDialogWindow, Resources.GLA_Warning_DeleteFeatureClass, Resources.GLA_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        // Each pass takes the first selected item and removes it by value, then
                        // re-reads SelectedItems, because removal changes the collection and an
                        // enumerator opened over it cannot continue. The loop ends once no item
                        // remains selected.
                        while (0 < ipSelectedItems.Count)
                        {
                            System.Collections.IEnumerator enumerator = ipSelectedItems.GetEnumerator();
                            enumerator.MoveNext();

                            string sObject = enumerator.Current.ToString();
                            m_lbxOtherFCs.Items.Remove(sObject);

                            ipSelectedItems = m_lbxOtherFCs.SelectedItems;
                        }   //  end while
                    }
                }
                else
                {
                    MessageBox.Show(ipDialogWindow, Resources.GLA_Warning_NoSelection, Resources.GLA_Caption);
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }
        #endregion


        #region HELPER METHODS

        /// <summary>
        /// Initialize the Feature Class tree structure
        /// </summary>
        protected void InitializeFeatureClassDropDownButtons(IWorkspace ipWorkspace)
        {
            // LOAD ALL FEATURE CLASSES IN WORKSPACE INTO A LIST

            List<IDataset> ipFDSFCList = new List<IDataset>();

            // Collects every feature class of the workspace, both those inside feature datasets
            // and standalone ones, into one list; a layer qualifies for the trees only if its
            // class is found in it. If this enumeration fails, the error is reported and the
            // method returns before adding anything, not even the blank nodes.
            try
            {
                IEnumDataset ipEnumDataset = ipWorkspace.get_Datasets(esriDatasetType.esriDTFeatureDataset);
                IDataset ipDataset = ipEnumDataset.Next();

                while (null != ipDataset)
                {
                    // get feature classes in feature dataset
                    IEnumDataset ipSubsetEnumDataset = ipDataset.Subsets;
                    IDataset ipSubsetDataset = ipSubsetEnumDataset.Next();
                    while (null != ipSubsetDataset)
                    {
                        ipFDSFCList.Add(ipSubsetDataset);
                        ipSubsetDataset = ipSubsetEnumDataset.Next();
                    }

                    ipDataset = ipEnumDataset.Next();
                }

                // get standalone feature classes
                IEnumDataset ipStandaloneEnumDataset = ipWorkspace.get_Datasets(esriDatasetType.esriDTFeatureClass);
                // Standalone classes follow the feature dataset members in the same list; their
                // order does not matter, because the list is only used for Contains checks.
                IDataset ipStandaloneDataset = ipStandaloneEnumDataset.Next();

                while (null != ipStandaloneDataset)
                {
                    ipFDSFCList.Add(ipStandaloneDataset);
                    ipStandaloneDataset = ipStandaloneEnumDataset.Next();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
                return;
            }
            //  DATABASE FEATURE CLASS LIST LOADED

            // LOAD ALL FEATURE CLASSES IN MAP INTO A LIST

            // attempt to get the focus map for the application
            try
            {
                // get the active maps layers
                IMap ipMap = m_ipMxDoc.FocusMap;

                // The blank nodes are added first, so they are always root node zero of the Other
                // and depth contour trees, which Initialize relies on when it selects Nodes[0].
                NauticalInfragisticsBlankNode ipTempOtherBlankNode = new NauticalInfragisticsBlankNode();
                m_utOtherFC.Nodes.Add(ipTempOtherBlankNode);
                ipTempOtherBlankNode.RefreshNode();

                NauticalInfragisticsBlankNode ipTempDCntrBlankNode = new NauticalInfragisticsBlankNode();
                m_utDepthContourFC.Nodes.Add(ipTempDCntrBlankNode);
                ipTempDCntrBlankNode.RefreshNode();

                UIDClass ipTempUID = new UIDClass();
                ipTempUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
                // The UID limits the enumeration to layers supporting the interface it names, and
                // true makes it descend into group layers.
                IEnumLayer ipEnumLayer = ipMap.get_Layers(ipTempUID, true);
                ILayer ipLayer = ipEnumLayer.Next();

                while (null != ipLayer)
                {
                    bool blnVisible = ipLayer.Visible;
                    IGroupLayer ipGroup = ipLayer as IGroupLayer;
                    // Hidden layers and group layers are skipped; a visible layer inside a group
                    // layer is still reached through the recursive enumeration.
                    if (true == blnVisible && null == ipGroup)
                    {
                        IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                        if (null != ipFeatureLayer)
                        {
                            IFeatureClass ipFC = ipFeatureLayer.FeatureClass;
                            IDataset ipLyrDataset = ipFC as IDataset;

                            // Only layers whose class is found in the workspace list reach the
                            // trees; layers of other workspaces are left out.
                            if (null != ipLyrDataset && ipFDSFCList.Contains(ipLyrDataset))
                            {
                                // get selection set
                                string sFIDList = "";

                                ISelectionSet ipSelSet = (ipFeatureLayer as IFeatureSelection).SelectionSet;
                                ICursor ipCursor = null;
                                // Searching the selection set with a null filter returns every
                                // selected row, and the object IDs are joined with commas: a
                                // selection of 3, 7 and 12 gives "3,7,12".
                                ipSelSet.Search(null, false, out ipCursor);
                                IFeatureCursor ipFCursor = ipCursor as IFeatureCursor;
                                if (null != ipFCursor)
                                {
                                    IFeature ipFeature = ipFCursor.NextFeature();
                                    if (null != ipFeature)
                                    {
                                        sFIDList = ipFeature.OID.ToString();
                                        ipFeature = ipFCursor.NextFeature();
                                        while (null != ipFeature)
                                        {
                                            sFIDList += "," + ipFeature.OID.ToString();
                                            ipFeature = ipFCursor.NextFeature();
                                        }   //  end while
                                    }   //  end if
                                }   //  end if

                                // add FID List to PropertySet
                                string sPropertyName = GetShortName(ipLyrDataset.Name);

                                // Entries are keyed by short name, so two layers of one class, or
                                // same-named classes under different owners, share one entry, and
                                // SetProperty leaves the values of the later layer.
                                m_ipFCSelSet.SetProperty(sPropertyName, sFIDList);

                                // get definition query
                                string sDefQuery = (ipFeatureLayer as IFeatureLayerDefinition).DefinitionExpression;

                                // add definition query to PropertySet
                                m_ipFCQueryDef.SetProperty(sPropertyName, sDefQuery);

                                // add child nodes to the drop down button tree controls
                                NauticalInfragisticsDatasetNode ipLandAreasDatasetNode = new NauticalInfragisticsDatasetNode();
                                // Each of the five trees gets its own dataset node for the layer,
                                // so a class shown by two visible layers appears twice in every
                                // tree.
                                NauticalInfragisticsDatasetNode ipCoastlineDatasetNode = new NauticalInfragisticsDatasetNode();
                                NauticalInfragisticsDatasetNode ipMetadataDatasetNode = new NauticalInfragisticsDatasetNode();
                                NauticalInfragisticsDatasetNode ipOtherDatasetNode = new NauticalInfragisticsDatasetNode();
                                NauticalInfragisticsDatasetNode ipDepthContourDatasetNode = new NauticalInfragisticsDatasetNode();

                                ipLandAreasDatasetNode.Dataset = ipLyrDataset;
                                ipCoastlineDatasetNode.Dataset = ipLyrDataset;
                                ipMetadataDatasetNode.Dataset = ipLyrDataset;
                                ipOtherDatasetNode.Dataset = ipLyrDataset;
                                ipDepthContourDatasetNode.Dataset = ipLyrDataset;

                                m_utLandAreasFC.Nodes.Add(ipLandAreasDatasetNode);
                                m_utCoastlineFC.Nodes.Add(ipCoastlineDatasetNode);
                                m_utMetadataFC.Nodes.Add(ipMetadataDatasetNode);
                                m_utOtherFC.Nodes.Add(ipOtherDatasetNode);
                                m_utDepthContourFC.Nodes.Add(ipDepthContourDatasetNode);

                                ipLandAreasDatasetNode.RefreshNode();
                                ipCoastlineDatasetNode.RefreshNode();
                                ipMetadataDatasetNode.RefreshNode();
                                ipOtherDatasetNode.RefreshNode();
                                ipDepthContourDatasetNode.RefreshNode();

                                // add all subtype features under each dataset node
                                ISubtypes ipSubtypes = ipFC as ISubtypes;

                                if (null != ipSubtypes)
                                {
                                    string sSubtypeFieldName = ipSubtypes.SubtypeFieldName;
                                    // Subtype children are added only when the class reports
                                    // subtypes; a class without them appears as a single dataset
                                    // node.
                                    bool blnHasSubtypes = ipSubtypes.HasSubtype;

                                    IEnumSubtype ipEnumSubtypes = null;
                                    string sSubtypeName = "";
                                    int iSubtypeCode = 0;

                                    if (true == blnHasSubtypes)
                                    {
                                        ipEnumSubtypes = ipSubtypes.Subtypes;

                                        sSubtypeName = ipEnumSubtypes.Next(out iSubtypeCode);
                                        // The loop stops once Next yields an empty name; a null
                                        // from a later Next is turned into an empty string below,
                                        // so the Length test does not fail.
                                        while (0 < sSubtypeName.Length)
                                        {
                                            // create nodes because they cannot be reused
                                            NauticalInfragisticsSubtypeNode ipTempLandAreasNode = new NauticalInfragisticsSubtypeNode();
                                            NauticalInfragisticsSubtypeNode ipTempCstNode = new NauticalInfragisticsSubtypeNode();
                                            NauticalInfragisticsSubtypeNode ipTempMetaNode = new NauticalInfragisticsSubtypeNode();
                                            NauticalInfragisticsSubtypeNode ipTempOthrNode = new NauticalInfragisticsSubtypeNode();
                                            NauticalInfragisticsSubtypeNode ipTempDCNode = new NauticalInfragisticsSubtypeNode();

                                            // load local dictionaries
                                            ipTempLandAreasNode.SubtypeName = sSubtypeName;
                                            // Each subtype node carries name, code and subtype
                                            // field. The code is what SetSelectedInTree matches,
                                            // and the Add button builds its subtype clause from
                                            // field and code.
                                            ipTempLandAreasNode.SubtypeCode = iSubtypeCode;
                                            ipTempLandAreasNode.SubtypeFieldName = sSubtypeFieldName;

                                            ipTempCstNode.SubtypeName = sSubtypeName;
                                            ipTempCstNode.SubtypeCode = iSubtypeCode;
                                            ipTempCstNode.SubtypeFieldName = sSubtypeFieldName;

                                            ipTempMetaNode.SubtypeName = sSubtypeName;
                                            ipTempMetaNode.SubtypeCode = iSubtypeCode;
                                            ipTempMetaNode.SubtypeFieldName = sSubtypeFieldName;

                                            ipTempOthrNode.SubtypeName = sSubtypeName;
                                            ipTempOthrNode.SubtypeCode = iSubtypeCode;
                                            ipTempOthrNode.SubtypeFieldName = sSubtypeFieldName;

                                            ipTempDCNode.SubtypeName = sSubtypeName;
                                            ipTempDCNode.SubtypeCode = iSubtypeCode;
                                            ipTempDCNode.SubtypeFieldName = sSubtypeFieldName;

                                            ipLandAreasDatasetNode.Nodes.Add(ipTempLandAreasNode);
                                            ipLandAreasDatasetNode.RefreshNode();

                                            ipCoastlineDatasetNode.Nodes.Add(ipTempCstNode);
                                            ipCoastlineDatasetNode.RefreshNode();

                                            ipMetadataDatasetNode.Nodes.Add(ipTempMetaNode);
                                            ipMetadataDatasetNode.RefreshNode();

                                            ipOtherDatasetNode.Nodes.Add(ipTempOthrNode);
                                            ipOtherDatasetNode.RefreshNode();

                                            ipDepthContourDatasetNode.Nodes.Add(ipTempDCNode);
                                            ipDepthContourDatasetNode.RefreshNode();

                                            sSubtypeName = ipEnumSubtypes.Next(out iSubtypeCode);
                                            if (null == sSubtypeName)
                                            {
                                                sSubtypeName = "";
                                            }
                                        }   //  end while
                                    }   //  end subtype if
                                }   //  end ISubtypes if
                            }   //  end feature class contained in database if
                        }   //  end IFeatureLayer if
                    }   //  end if

                    ipLayer = ipEnumLayer.Next();
                }   //  end while
                // Geometry filtering runs only after every layer has been added; an exception
                // anywhere in this part is reported, and the trees keep whatever had been added up
                // to that point.
                CleanupDropDowns();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }   //  end InitializeFeatureClassDropDownButtons()

        /// <summary>
        /// Finds the root dataset node matching a class name and workspace, then selects either
        /// that node or one of its subtype nodes, updating the tree's remembered node and the
        /// button caption. Returns true only on a match; a dataset with an empty subtype argument,
        /// or a subtype whose code text equals the argument.
        /// </summary>
        protected bool SetSelectedInTree(UltraTree tree, UltraDropDownButton button, string fcName, string WSName, string fcSubtype)
        {
            try
            {
                // two types of nodes to consider: datasetNode and subtypeNode
                int intDSCnt = tree.Nodes.Count;

                for (int intCnt = 0; intCnt < intDSCnt; intCnt++)
                {
                    // Blank root nodes are skipped, but any other root node that is not a dataset
                    // node ends the search with false.
                    NauticalInfragisticsDatasetNode ipDSTn = tree.Nodes[intCnt] as NauticalInfragisticsDatasetNode;
                    if (null == ipDSTn)
                    {
                        // Check to see if this a blank node
                        NauticalInfragisticsBlankNode ipBlankNode = tree.Nodes[intCnt] as NauticalInfragisticsBlankNode;
                        if (null != ipBlankNode)
                        {
                            continue;   //  blank entry
                        }
                        return false;
                    }

                    // Whether a node matches the name and workspace is decided by the node's own
                    // two-argument Equals.
                    if (ipDSTn.Equals(fcName, WSName))
                    {
                        int intSTCnt = ipDSTn.Nodes.Count;
                        // A subtype request against a dataset node without children fails
                        // immediately; later root nodes are not searched.
                        if (0 == intSTCnt && "" != fcSubtype)
                        {
                            return false;
                        }
                        if ("" == fcSubtype)
                        {
                            // dataset only
                            tree.SelectedNodes.Clear();
                            tree.ActiveNode = ipDSTn;

                            // The tree reference selects which remembered-node field to update;
                            // any tree not listed above falls through to the depth contour field.
                            if (tree == m_utLandAreasFC)
                            {
                                if (m_utnLandAreasFC != ipDSTn)
                                {
                                    m_utnLandAreasFC = ipDSTn;
                                }
                            }
                            else if (tree == m_utCoastlineFC)
                            {
                                if (m_utnCoastlineFC != ipDSTn)
                                {
                                    m_utnCoastlineFC = ipDSTn;
                                }
                            }
                            else if (tree == m_utMetadataFC)
                            {
                                if (m_utnMetadataFC != ipDSTn)
                                {
                                    m_utnMetadataFC = ipDSTn;
                                }
                            }
                            else if (tree == m_utOtherFC)
                            {
                                if (m_utnOtherFC != ipDSTn)
                                {
                                    m_utnOtherFC = ipDSTn;
                                }
                            }
                            else
                            {
                                if (m_utnDepthContourFC != ipDSTn)
                                {
                                    m_utnDepthContourFC = ipDSTn;
                                }
                            }

                            ipDSTn.Selected = true;
                            // The caption is the fcName argument as passed, not the node text.
                            button.Text = fcName;

                            return true;
                        }   //  endif
                        else if (0 < intSTCnt && "" != fcSubtype)
                        {
                            for (int intSubTCnt = 0; intSubTCnt < intSTCnt; intSubTCnt++)
                            {
                                NauticalInfragisticsSubtypeNode ipSTn = ipDSTn.Nodes[intSubTCnt] as NauticalInfragisticsSubtypeNode;
                                if (null == ipSTn)
                                {
                                    return false;
                                }

                                // The subtype argument is compared with the decimal text of each
                                // subtype code, so "5" matches code 5 while "05" or a subtype name
                                // does not.
                                if (fcSubtype == ipSTn.SubtypeCode.ToString())
                                {
                                    tree.SelectedNodes.Clear();
                                    tree.ActiveNode = ipSTn;

                                    if (tree == m_utLandAreasFC)
                                    {
                                        if (m_utnLandAreasFC != ipSTn)
                                        {
                                            m_utnLandAreasFC = ipSTn;
                                        }
                                    }
                                    else if (tree == m_utCoastlineFC)
                                    {
                                        if (m_utnCoastlineFC != ipSTn)
                                        {
                                            m_utnCoastlineFC = ipSTn;
                                        }
                                    }
                                    else if (tree == m_utMetadataFC)
                                    {
                                        if (m_utnMetadataFC != ipSTn)
                                        {
                                            m_utnMetadataFC = ipSTn;
                                        }
                                    }
                                    else if (tree == m_utOtherFC)
                                    {
                                        if (m_utnOtherFC != ipSTn)
                                        {
                                            m_utnOtherFC = ipSTn;
                                        }
                                    }
                                    else
                                    {
                                        if (m_utnDepthContourFC != ipSTn)
                                        {
                                            m_utnDepthContourFC = ipSTn;
                                        }
                                    }

                                    ipSTn.Selected = true;
                                    // The caption becomes fcName, " : " and the subtype node's
                                    // name.
                                    string sItemText = fcName + " : " + ipSTn.SubtypeName;
                                    button.Text = sItemText;

                                    return true;
                                }
                            }   //  end for

                            // A dataset matched but none of its subtype codes did; false is
                            // returned without looking at later root nodes.
                            return false;
                        }   //  endif
                    }   //  endif
                }   //  end for

            }
            catch (Exception ex) 
            {
                // Exceptions are reported and then treated as no match through the final return.
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }

            return false;
        }

        /// <summary>
        /// Removes root dataset nodes whose feature class shape type is not allowed for their tree.
        /// Blank nodes and nodes whose dataset is not a feature class stay, and subtype nodes leave
        /// together with their parent.
        /// </summary>
        protected void CleanupDropDowns()
        //Purpose: Remove feature classes that do not match the desired geometry
        {
            // remove tree nodes that have the wrong geometry type for Land Areas FC
            try
            {
                for (int iCnt = 0; iCnt < m_utLandAreasFC.Nodes.Count; iCnt++)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utLandAreasFC.Nodes[iCnt] as NauticalInfragisticsDatasetNode;

                    if (null != ipDatasetNode)
                    {
                        IFeatureClass ipFeatureClass = ipDatasetNode.Dataset as IFeatureClass;

                        if (null != ipFeatureClass)
                        {
                            if (!m_listLandAreasFCTypes.Contains(ipFeatureClass.ShapeType))
                            {
                                m_utLandAreasFC.Nodes.Remove(ipDatasetNode);
                                // Stepping the index back after a removal keeps the node that
                                // shifted into this slot from being skipped: removing index 2 of 5
                                // moves the old index 3 to 2, and the loop revisits 2.
                                iCnt--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                // Each tree has its own try block, so a failure while filtering one tree still
                // lets the remaining trees be filtered.
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }

        // remove tree nodes that have the wrong geometry type for Coastline FC
            try
            {
                for (int iCnt = 0; iCnt < m_utCoastlineFC.Nodes.Count; iCnt++)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utCoastlineFC.Nodes[iCnt] as NauticalInfragisticsDatasetNode;

                    if (null != ipDatasetNode)
                    {
                        IFeatureClass ipFeatureClass = ipDatasetNode.Dataset as IFeatureClass;

                        if (null != ipFeatureClass)
                        {
                            if (!m_listCoastlineFCTypes.Contains(ipFeatureClass.ShapeType))
                            {
                                m_utCoastlineFC.Nodes.Remove(ipDatasetNode);
                                iCnt--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }

        // remove tree nodes that have the wrong geometry type for Metadata FC
            try
            {
                for (int iCnt = 0; iCnt < m_utMetadataFC.Nodes.Count; iCnt++)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utMetadataFC.Nodes[iCnt] as NauticalInfragisticsDatasetNode;

                    if (null != ipDatasetNode)
                    {
                        IFeatureClass ipFeatureClass = ipDatasetNode.Dataset as IFeatureClass;

                        if (null != ipFeatureClass)
                        {
                            if (!m_listMetadataFCTypes.Contains(ipFeatureClass.ShapeType))
                            {
                                m_utMetadataFC.Nodes.Remove(ipDatasetNode);
                                iCnt--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }

        // remove tree nodes that have the wrong geometry type for other FCs
            try
            {
                for (int iCnt = 0; iCnt < m_utOtherFC.Nodes.Count; iCnt++)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utOtherFC.Nodes[iCnt] as NauticalInfragisticsDatasetNode;

                    if (null != ipDatasetNode)
                    {
                        IFeatureClass ipFeatureClass = ipDatasetNode.Dataset as IFeatureClass;

                        if (null != ipFeatureClass)
                        {
                            if (!m_listOtherFCTypes.Contains(ipFeatureClass.ShapeType))
                            {
                                m_utOtherFC.Nodes.Remove(ipDatasetNode);
                                iCnt--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }

        // remove tree nodes that have the wrong geometry type for Depth Contour FC
            try
            {
                for (int iCnt = 0; iCnt < m_utDepthContourFC.Nodes.Count; iCnt++)
                {
                    NauticalInfragisticsDatasetNode ipDatasetNode = m_utDepthContourFC.Nodes[iCnt] as NauticalInfragisticsDatasetNode;

                    if (null != ipDatasetNode)
                    {
                        IFeatureClass ipFeatureClass = ipDatasetNode.Dataset as IFeatureClass;

                        if (null != ipFeatureClass)
                        {
                            if (!m_listDepthContourFCTypes.Contains(ipFeatureClass.ShapeType))
                            {
                                m_utDepthContourFC.Nodes.Remove(ipDatasetNode);
                                iCnt--;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }
        }

        /// <summary>
        /// Get short name of feature class
        /// </summary>
        /// <param name="name">Feature class name</param>
        /// <returns>Short name of feature class</returns>
        private string GetShortName(string name)
        {
            // Returns the text after the last dot: "db.owner.Lake" gives "Lake", a name without
            // dots comes back unchanged, and a trailing dot gives an empty string.
            string sRtnValue = name;

            if (name.Contains("."))
            {
                String[] sArr = name.Split(new char[] { '.' });
                sRtnValue = sArr.GetValue((sArr.Length - 1)).ToString();
            }

            return sRtnValue;
        }

        /// <summary>
        /// Updates the drop down button and tree control to the desired subtype
        /// </summary>
        private bool SetDefaultSelection(UltraTree tree, UltraDropDownButton button, IProductConfiguration ipProductCfg, string sCode, string sType, bool bOther, string sOtherWC)
        {
            // Looks up the configured class and subtype name for an object code and type, opens
            // the class to turn the subtype name into its code, then selects the matching node in
            // the tree, using the workspace connection string as the workspace argument.
            try
            {
                string strFCName, strObjName;
                ((IGDBManager)ipProductCfg).GetFeatureClassNameFromCode(sCode, sType, out strFCName, out strObjName);

                IFeatureClass ipFC = ((IProductWorkspace)ipProductCfg).OpenFeatureClass(strFCName);
                // The code, converted to text, is what SetSelectedInTree compares against the
                // subtype nodes' codes.
                int iSubtype = GeodatabaseUtilities.Table_GetSubtypeFromName((ipFC as ITable), strObjName);

                // The workspace is identified by its connection string, read from the name object
                // of the configuration's workspace.
                string sConnectionString = ((((((ipProductCfg.Workspace as IDataset).FullName) as IWorkspaceName2)).ConnectionString));

                if (true == SetSelectedInTree(tree, button, strFCName, sConnectionString, iSubtype.ToString()))
                {
                    // For Other defaults the list row holds the full class name, the subtype name,
                    // the subtype clause built by the utility and sOtherWC. Unlike the Add button,
                    // this appends without checking for an existing equal entry.
                    if (true == bOther)
                    {
                        string sQuery = GeodatabaseUtilities.Query_CreateSubtypeClause(ipFC, strObjName, true); 
                        m_lbxOtherFCs.Items.Add(strFCName + "," + strObjName + "," + sQuery + "," + sOtherWC);
                    }
                }

                // True only means that no exception occurred; it does not tell whether the tree
                // selection succeeded.
                return true;
            }
            catch (Exception ex) 
            {
                // Any failure in the lookups is reported and yields false, which in Initialize
                // skips the land areas and metadata follow-up steps.
                ExceptionHandler.HandleException(Resources.GLA_DialogName, ex);
            }

            return false;
        }   // end SetDefaultSelection()

        #endregion


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container, which owns the popup containers created
            // with it, then lets the base class dispose the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateLandAreasDialog));
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_uddbLandAreasFC = new Infragistics.Win.Misc.UltraDropDownButton();
            this.m_upccLandAreasFC = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.m_utLandAreasFC = new Infragistics.Win.UltraWinTree.UltraTree();
            this.m_grpLandAreasFC = new System.Windows.Forms.GroupBox();
            this.m_grpCoastlineFC = new System.Windows.Forms.GroupBox();
            this.m_btnCoastlineSQL = new System.Windows.Forms.Button();
            this.m_txtCoastlineWC = new System.Windows.Forms.TextBox();
            this.m_uddbCoastlineFC = new Infragistics.Win.Misc.UltraDropDownButton();
            this.m_upccCoastlineFC = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.m_utCoastlineFC = new Infragistics.Win.UltraWinTree.UltraTree();
            this.m_grpMetadataFC = new System.Windows.Forms.GroupBox();
            this.m_btnMetadataSQL = new System.Windows.Forms.Button();
            this.m_txtMetadataWC = new System.Windows.Forms.TextBox();
            this.m_uddbMetadataFC = new Infragistics.Win.Misc.UltraDropDownButton();
            this.m_upccMetadataFC = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.m_utMetadataFC = new Infragistics.Win.UltraWinTree.UltraTree();
            this.m_grpDepthContourFC = new System.Windows.Forms.GroupBox();
            this.m_btnDepthContourSQL = new System.Windows.Forms.Button();
            this.m_txtDepthContourWC = new System.Windows.Forms.TextBox();
            this.m_uddbDepthContourFC = new Infragistics.Win.Misc.UltraDropDownButton();
            this.m_upccDepthContourFC = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.m_utDepthContourFC = new Infragistics.Win.UltraWinTree.UltraTree();
            this.m_grpOtherFC = new System.Windows.Forms.GroupBox();
            this.m_btnOtherDel = new System.Windows.Forms.Button();
            this.m_btnOtherAdd = new System.Windows.Forms.Button();
            this.m_lbxOtherFCs = new System.Windows.Forms.ListBox();
            this.m_btnOtherSQL = new System.Windows.Forms.Button();
            this.m_txtOtherWC = new System.Windows.Forms.TextBox();
            this.m_uddbOtherFC = new Infragistics.Win.Misc.UltraDropDownButton();
            this.m_upccOtherFC = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.m_utOtherFC = new Infragistics.Win.UltraWinTree.UltraTree();
            this.m_grpAOI = new System.Windows.Forms.GroupBox();
            this.m_panAOI = new System.Windows.Forms.Panel();
            this.m_rbFullDatabase = new System.Windows.Forms.RadioButton();
            this.m_rbCurrentExtent = new System.Windows.Forms.RadioButton();
            this.m_rbQueryDefinition = new System.Windows.Forms.RadioButton();
            this.m_rbSelectionSet = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_utLandAreasFC)).BeginInit();
            this.m_grpLandAreasFC.SuspendLayout();
            this.m_grpCoastlineFC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utCoastlineFC)).BeginInit();
            this.m_grpMetadataFC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utMetadataFC)).BeginInit();
            this.m_grpDepthContourFC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utDepthContourFC)).BeginInit();
            this.m_grpOtherFC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utOtherFC)).BeginInit();
            this.m_grpAOI.SuspendLayout();
            this.m_panAOI.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_uddbLandAreasFC
            // 
            resources.ApplyResources(this.m_uddbLandAreasFC, "m_uddbLandAreasFC");
            this.m_uddbLandAreasFC.Name = "m_uddbLandAreasFC";
            this.m_uddbLandAreasFC.PopupItemKey = "LandAreasFC";
            this.m_uddbLandAreasFC.PopupItemProvider = this.m_upccLandAreasFC;
            this.m_uddbLandAreasFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_uddbLandAreasFC.WrapText = false;
            this.m_uddbLandAreasFC.Click += new System.EventHandler(this.m_uddbLandAreasFC_Click);
            // 
            // m_upccLandAreasFC
            // 
            this.m_upccLandAreasFC.PopupControl = this.m_utLandAreasFC;
            this.m_upccLandAreasFC.Opened += new System.EventHandler(this.m_upccLandAreasFC_Opened);
            this.m_upccLandAreasFC.Opening += new System.ComponentModel.CancelEventHandler(this.m_upccLandAreasFC_Opening);
            this.m_upccLandAreasFC.Closed += new System.EventHandler(this.m_upccLandAreasFC_Closed);
            // 
            // m_utLandAreasFC
            // 
            resources.ApplyResources(this.m_utLandAreasFC, "m_utLandAreasFC");
            this.m_utLandAreasFC.MinimumSize = new System.Drawing.Size(444, 0);
            this.m_utLandAreasFC.Name = "m_utLandAreasFC";
            this.m_utLandAreasFC.ShowRootLines = false;
            this.m_utLandAreasFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_utLandAreasFC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_utLandAreasFC_MouseDown);
            this.m_utLandAreasFC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_utLandAreasFC_KeyDown);
            //
            // m_grpLandAreasFC
            //
            this.m_grpLandAreasFC.Controls.Add(this.m_uddbLandAreasFC);
            resources.ApplyResources(this.m_grpLandAreasFC, "m_grpLandAreasFC");
            this.m_grpLandAreasFC.Name = "m_grpLandAreasFC";
            this.m_grpLandAreasFC.TabStop = false;
            // 
            // m_grpCoastlineFC
            //
            this.m_grpCoastlineFC.Controls.Add(this.m_btnCoastlineSQL);
            this.m_grpCoastlineFC.Controls.Add(this.m_txtCoastlineWC);
            this.m_grpCoastlineFC.Controls.Add(this.m_uddbCoastlineFC);
            resources.ApplyResources(this.m_grpCoastlineFC, "m_grpCoastlineFC");
            this.m_grpCoastlineFC.Name = "m_grpCoastlineFC";
            this.m_grpCoastlineFC.TabStop = false;
            // 
            // m_btnCoastlineSQL
            // 
            resources.ApplyResources(this.m_btnCoastlineSQL, "m_btnCoastlineSQL");
            this.m_btnCoastlineSQL.Name = "m_btnCoastlineSQL";
            this.m_btnCoastlineSQL.UseVisualStyleBackColor = true;
            this.m_btnCoastlineSQL.Click += new System.EventHandler(this.m_btnCoastlineSQL_Click);
            // 
            // m_txtCoastlineWC
            // 
            resources.ApplyResources(this.m_txtCoastlineWC, "m_txtCoastlineWC");
            this.m_txtCoastlineWC.Name = "m_txtCoastlineWC";
            // 
            // m_uddbCoastlineFC
            // 
            resources.ApplyResources(this.m_uddbCoastlineFC, "m_uddbCoastlineFC");
            this.m_uddbCoastlineFC.Name = "m_uddbCoastlineFC";
            this.m_uddbCoastlineFC.PopupItemKey = "CoastlineFC";
            this.m_uddbCoastlineFC.PopupItemProvider = this.m_upccCoastlineFC;
            this.m_uddbCoastlineFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_uddbCoastlineFC.WrapText = false;
            this.m_uddbCoastlineFC.Click += new System.EventHandler(this.m_uddbCoastlineFC_Click);
            // 
            // m_upccCoastlineFC
            // 
            this.m_upccCoastlineFC.PopupControl = this.m_utCoastlineFC;
            this.m_upccCoastlineFC.Opened += new System.EventHandler(this.m_upccCoastlineFC_Opened);
            this.m_upccCoastlineFC.Opening += new System.ComponentModel.CancelEventHandler(this.m_upccCoastlineFC_Opening);
            this.m_upccCoastlineFC.Closed += new System.EventHandler(this.m_upccCoastlineFC_Closed);
            // 
            // m_utCoastlineFC
            // 
            resources.ApplyResources(this.m_utCoastlineFC, "m_utCoastlineFC");
            this.m_utCoastlineFC.MinimumSize = new System.Drawing.Size(444, 0);
            this.m_utCoastlineFC.Name = "m_utCoastlineFC";
            this.m_utCoastlineFC.ShowRootLines = false;
            this.m_utCoastlineFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_utCoastlineFC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_utCoastlineFC_MouseDown);
            this.m_utCoastlineFC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_utCoastlineFC_KeyDown);
            // 
            // m_grpMetadataFC
            //
            this.m_grpMetadataFC.Controls.Add(this.m_btnMetadataSQL);
            this.m_grpMetadataFC.Controls.Add(this.m_txtMetadataWC);
            this.m_grpMetadataFC.Controls.Add(this.m_uddbMetadataFC);
            resources.ApplyResources(this.m_grpMetadataFC, "m_grpMetadataFC");
            this.m_grpMetadataFC.Name = "m_grpMetadataFC";
            this.m_grpMetadataFC.TabStop = false;
            // 
            // m_btnMetadataSQL
            // 
            resources.ApplyResources(this.m_btnMetadataSQL, "m_btnMetadataSQL");
            this.m_btnMetadataSQL.Name = "m_btnMetadataSQL";
            this.m_btnMetadataSQL.UseVisualStyleBackColor = true;
            this.m_btnMetadataSQL.Click += new System.EventHandler(this.m_btnMetadataSQL_Click);
            // 
            // m_txtMetadataWC
            // 
            resources.ApplyResources(this.m_txtMetadataWC, "m_txtMetadataWC");
            this.m_txtMetadataWC.Name = "m_txtMetadataWC";
            // 
            // m_uddbMetadataFC
            // 
            resources.ApplyResources(this.m_uddbMetadataFC, "m_uddbMetadataFC");
            this.m_uddbMetadataFC.Name = "m_uddbMetadataFC";
            this.m_uddbMetadataFC.PopupItemKey = "MetadataFC";
            this.m_uddbMetadataFC.PopupItemProvider = this.m_upccMetadataFC;
            this.m_uddbMetadataFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_uddbMetadataFC.WrapText = false;
            this.m_uddbMetadataFC.Click += new System.EventHandler(this.m_uddbMetadataFC_Click);
            // 
            // m_upccMetadataFC
            // 
            this.m_upccMetadataFC.PopupControl = this.m_utMetadataFC;
            this.m_upccMetadataFC.Opened += new System.EventHandler(this.m_upccMetadataFC_Opened);
            this.m_upccMetadataFC.Opening += new System.ComponentModel.CancelEventHandler(this.m_upccMetadataFC_Opening);
            this.m_upccMetadataFC.Closed += new System.EventHandler(this.m_upccMetadataFC_Closed);
            // 
            // m_utMetadataFC
            // 
            resources.ApplyResources(this.m_utMetadataFC, "m_utMetadataFC");
            this.m_utMetadataFC.MinimumSize = new System.Drawing.Size(444, 0);
            this.m_utMetadataFC.Name = "m_utMetadataFC";
            this.m_utMetadataFC.ShowRootLines = false;
            this.m_utMetadataFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_utMetadataFC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_utMetadataFC_MouseDown);
            this.m_utMetadataFC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_utMetadataFC_KeyDown);
            // 
            // m_grpDepthContourFC
            //
            this.m_grpDepthContourFC.Controls.Add(this.m_btnDepthContourSQL);
            this.m_grpDepthContourFC.Controls.Add(this.m_txtDepthContourWC);
            this.m_grpDepthContourFC.Controls.Add(this.m_uddbDepthContourFC);
            resources.ApplyResources(this.m_grpDepthContourFC, "m_grpDepthContourFC");
            this.m_grpDepthContourFC.Name = "m_grpDepthContourFC";
            this.m_grpDepthContourFC.TabStop = false;
            // 
            // m_btnDepthContourSQL
            // 
            resources.ApplyResources(this.m_btnDepthContourSQL, "m_btnDepthContourSQL");
            this.m_btnDepthContourSQL.Name = "m_btnDepthContourSQL";
            this.m_btnDepthContourSQL.UseVisualStyleBackColor = true;
            this.m_btnDepthContourSQL.Click += new System.EventHandler(this.m_btnDepthContourSQL_Click);
            // 
            // m_txtDepthContourWC
            // 
            resources.ApplyResources(this.m_txtDepthContourWC, "m_txtDepthContourWC");
            this.m_txtDepthContourWC.Name = "m_txtDepthContourWC";
            // 
            // m_uddbDepthContourFC
            // 
            resources.ApplyResources(this.m_uddbDepthContourFC, "m_uddbDepthContourFC");
            this.m_uddbDepthContourFC.Name = "m_uddbDepthContourFC";
            this.m_uddbDepthContourFC.PopupItemKey = "DepthContourFC";
            this.m_uddbDepthContourFC.PopupItemProvider = this.m_upccDepthContourFC;
            this.m_uddbDepthContourFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_uddbDepthContourFC.WrapText = false;
            this.m_uddbDepthContourFC.Click += new System.EventHandler(this.m_uddbDepthContourFC_Click);
            // 
            // m_upccDepthContourFC
            // 
            this.m_upccDepthContourFC.PopupControl = this.m_utDepthContourFC;
            this.m_upccDepthContourFC.Opened += new System.EventHandler(this.m_upccDepthContourFC_Opened);
            this.m_upccDepthContourFC.Opening += new System.ComponentModel.CancelEventHandler(this.m_upccDepthContourFC_Opening);
            this.m_upccDepthContourFC.Closed += new System.EventHandler(this.m_upccDepthContourFC_Closed);
            // 
            // m_utDepthContourFC
            // 
            resources.ApplyResources(this.m_utDepthContourFC, "m_utDepthContourFC");
            this.m_utDepthContourFC.MinimumSize = new System.Drawing.Size(444, 0);
            this.m_utDepthContourFC.Name = "m_utDepthContourFC";
            this.m_utDepthContourFC.ShowRootLines = false;
            this.m_utDepthContourFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_utDepthContourFC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_utDepthContourFC_MouseDown);
            this.m_utDepthContourFC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_utDepthContourFC_KeyDown);
            // 
            // m_grpOtherFC
            // 
            this.m_grpOtherFC.Controls.Add(this.m_btnOtherDel);
            this.m_grpOtherFC.Controls.Add(this.m_btnOtherAdd);
            this.m_grpOtherFC.Controls.Add(this.m_lbxOtherFCs);
            this.m_grpOtherFC.Controls.Add(this.m_btnOtherSQL);
            this.m_grpOtherFC.Controls.Add(this.m_txtOtherWC);
            this.m_grpOtherFC.Controls.Add(this.m_uddbOtherFC);
            resources.ApplyResources(this.m_grpOtherFC, "m_grpOtherFC");
            this.m_grpOtherFC.Name = "m_grpOtherFC";
            this.m_grpOtherFC.TabStop = false;
            // 
            // m_btnOtherDel
            // 
            resources.ApplyResources(this.m_btnOtherDel, "m_btnOtherDel");
            this.m_btnOtherDel.Name = "m_btnOtherDel";
            this.m_btnOtherDel.UseVisualStyleBackColor = true;
            this.m_btnOtherDel.Click += new System.EventHandler(this.m_btnOtherDel_Click);
            // 
            // m_btnOtherAdd
            // 
            resources.ApplyResources(this.m_btnOtherAdd, "m_btnOtherAdd");
            this.m_btnOtherAdd.Name = "m_btnOtherAdd";
            this.m_btnOtherAdd.UseVisualStyleBackColor = true;
            this.m_btnOtherAdd.Click += new System.EventHandler(this.m_btnOtherAdd_Click);
            // 
            // m_lbxOtherFCs
            // 
            this.m_lbxOtherFCs.FormattingEnabled = true;
            resources.ApplyResources(this.m_lbxOtherFCs, "m_lbxOtherFCs");
            this.m_lbxOtherFCs.Name = "m_lbxOtherFCs";
            this.m_lbxOtherFCs.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // m_btnOtherSQL
            // 
            resources.ApplyResources(this.m_btnOtherSQL, "m_btnOtherSQL");
            this.m_btnOtherSQL.Name = "m_btnOtherSQL";
            this.m_btnOtherSQL.UseVisualStyleBackColor = true;
            this.m_btnOtherSQL.Click += new System.EventHandler(this.m_btnOtherSQL_Click);
            // 
            // m_txtOtherWC
            // 
            resources.ApplyResources(this.m_txtOtherWC, "m_txtOtherWC");
            this.m_txtOtherWC.Name = "m_txtOtherWC";
            // 
            // m_uddbOtherFC
            // 
            resources.ApplyResources(this.m_uddbOtherFC, "m_uddbOtherFC");
            this.m_uddbOtherFC.Name = "m_uddbOtherFC";
            this.m_uddbOtherFC.PopupItemKey = "OtherFC";
            this.m_uddbOtherFC.PopupItemProvider = this.m_upccOtherFC;
            this.m_uddbOtherFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_uddbOtherFC.WrapText = false;
            this.m_uddbOtherFC.Click += new System.EventHandler(this.m_uddbOtherFC_Click);
            // 
            // m_upccOtherFC
            // 
            this.m_upccOtherFC.PopupControl = this.m_utOtherFC;
            this.m_upccOtherFC.Opened += new System.EventHandler(this.m_upccOtherFC_Opened);
            this.m_upccOtherFC.Opening += new System.ComponentModel.CancelEventHandler(this.m_upccOtherFC_Opening);
            this.m_upccOtherFC.Closed += new System.EventHandler(this.m_upccOtherFC_Closed);
            // 
            // m_utOtherFC
            // 
            resources.ApplyResources(this.m_utOtherFC, "m_utOtherFC");
            this.m_utOtherFC.MinimumSize = new System.Drawing.Size(444, 0);
            this.m_utOtherFC.Name = "m_utOtherFC";
            this.m_utOtherFC.ShowRootLines = false;
            this.m_utOtherFC.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.m_utOtherFC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_utOtherFC_MouseDown);
            this.m_utOtherFC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_utOtherFC_KeyDown);
            // 
            // m_grpAOI
            // 
            this.m_grpAOI.Controls.Add(this.m_panAOI);
            resources.ApplyResources(this.m_grpAOI, "m_grpAOI");
            this.m_grpAOI.Name = "m_grpAOI";
            this.m_grpAOI.TabStop = false;
            // 
            // m_panAOI
            // 
            this.m_panAOI.Controls.Add(this.m_rbFullDatabase);
            this.m_panAOI.Controls.Add(this.m_rbCurrentExtent);
            this.m_panAOI.Controls.Add(this.m_rbQueryDefinition);
            this.m_panAOI.Controls.Add(this.m_rbSelectionSet);
            resources.ApplyResources(this.m_panAOI, "m_panAOI");
            this.m_panAOI.Name = "m_panAOI";
            // 
            // m_rbFullDatabase
            // 
            resources.ApplyResources(this.m_rbFullDatabase, "m_rbFullDatabase");
            this.m_rbFullDatabase.Checked = true;
            this.m_rbFullDatabase.Name = "m_rbFullDatabase";
            this.m_rbFullDatabase.TabStop = true;
            this.m_rbFullDatabase.UseVisualStyleBackColor = true;
            // 
            // m_rbCurrentExtent
            // 
            resources.ApplyResources(this.m_rbCurrentExtent, "m_rbCurrentExtent");
            this.m_rbCurrentExtent.Name = "m_rbCurrentExtent";
            this.m_rbCurrentExtent.UseVisualStyleBackColor = true;
            // 
            // m_rbQueryDefinition
            // 
            resources.ApplyResources(this.m_rbQueryDefinition, "m_rbQueryDefinition");
            this.m_rbQueryDefinition.Name = "m_rbQueryDefinition";
            this.m_rbQueryDefinition.UseVisualStyleBackColor = true;
            // 
            // m_rbSelectionSet
            // 
            resources.ApplyResources(this.m_rbSelectionSet, "m_rbSelectionSet");
            this.m_rbSelectionSet.Name = "m_rbSelectionSet";
            this.m_rbSelectionSet.UseVisualStyleBackColor = true;
            // 
            // GenerateLandAreasDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpAOI);
            this.Controls.Add(this.m_grpOtherFC);
            this.Controls.Add(this.m_grpDepthContourFC);
            this.Controls.Add(this.m_grpMetadataFC);
            this.Controls.Add(this.m_grpCoastlineFC);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_grpLandAreasFC);
            this.Controls.Add(this.m_utLandAreasFC);
            this.Controls.Add(this.m_utCoastlineFC);
            this.Controls.Add(this.m_utMetadataFC);
            this.Controls.Add(this.m_utDepthContourFC);
            this.Controls.Add(this.m_utOtherFC);
            this.DialogText = "Generate Land Areas";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenerateLandAreasDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GenerateLandAreasDialog_FormClosed);
            this.Load += new System.EventHandler(this.GenerateLandAreasDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_utLandAreasFC)).EndInit();
            this.m_grpLandAreasFC.ResumeLayout(false);
            this.m_grpCoastlineFC.ResumeLayout(false);
            this.m_grpCoastlineFC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utCoastlineFC)).EndInit();
            this.m_grpMetadataFC.ResumeLayout(false);
            this.m_grpMetadataFC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utMetadataFC)).EndInit();
            this.m_grpDepthContourFC.ResumeLayout(false);
            this.m_grpDepthContourFC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utDepthContourFC)).EndInit();
            this.m_grpOtherFC.ResumeLayout(false);
            this.m_grpOtherFC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_utOtherFC)).EndInit();
            this.m_grpAOI.ResumeLayout(false);
            this.m_panAOI.ResumeLayout(false);
            this.m_panAOI.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
