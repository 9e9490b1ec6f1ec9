/*
 * Prepares and launches the special-use airspace rendering process from a dialog. Initialize finds
 * the SpecialUseAirspace feature class, either from the given layer or from the production
 * workspace, and reads its representation class. It maps the names in the rule-ID coded domain to
 * rule values and stops with a message if a required rule or the fc_subtype field is missing. The
 * create button builds the process from the instances checked in the tree, runs Validate and then
 * Execute, and shows the statistics. GetDrawingSymbolForFeature relies on the rule values, subtype
 * index and area spatial reference that Initialize fills in, so Initialize must run first.
 */
using System;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Data;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aviation.WelreTo.SpecialUseRenderer;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Desktop.Foundation.Forms;

using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;


namespace ESRI.Production.Aviation.WelreTo.Forms
{
    public partial class SpecialUseRendererForm
        : ESRI.Production.Aeronautical.Desktop.Forms.AeroProductBaseDialog
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Rule values start at -1 and are filled by Initialize from the rule-ID domain; the checks
        /// in Initialize treat any value that is not above zero as not found.
        /// </summary>
        private int m_iSUAValue = -1;
        private int m_iMOAValue = -1;
        private int m_iSUA_PointValue = -1;
        private int m_iSUA_AP1B_PointValue = -1;
        private int m_iSUA_AP1BValue = -1;
        private int m_iMOA_PointValue = -1;
        /// <summary>
        /// Set by Initialize, either from the layer passed in or from the class opened in the
        /// production workspace.
        /// </summary>
        private ESRI.ArcGIS.Geodatabase.IFeatureClass m_ipSpecialUseAirspaceFeatureClass = null;
        private const double c_lSuaSymbolWidthPageInches = 0.075;
        /// <summary>
        /// Used only to project a copy of each shape before its area is measured; created at the
        /// end of Initialize.
        /// </summary>
        private ESRI.ArcGIS.Geometry.ISpatialReference m_pSpRefEqArea = null;

        /*Computed once and cached so as to avoid doing it for each polygon */
        private int m_iFCSubTypeIndex = -1;
        private const string c_strFeaturesToProcess = "Features to Process";
        private const string c_strFeaturesUpToDate = "Features Up-to-date";
        private const string c_strFeaturesUpdated = "Features Updated";
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private CheckBox chkAp1b;
        /// <summary>
        /// Rule-ID field index taken from the representation class in Initialize.
        /// </summary>
        private int m_iRuleIDFieldIndex = -1;
        #endregion Variables

        #region Constructor

        public SpecialUseRendererForm()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns true only when the representation, all four required rules and fc_subtype are
        /// found and the tree view initializes. A failed check shows a message and returns false;
        /// an exception is handed to the exception handler and also yields false.
        /// </summary>
        public bool Initialize(IGeoFeatureLayer pGeoFeatLyr)
        {
            try
            {
                IRepresentationClass ipRepCls = null;
                if (pGeoFeatLyr != null)
                {
                    m_ipSpecialUseAirspaceFeatureClass = pGeoFeatLyr.FeatureClass;
                    // A layer that already draws with a representation renderer supplies its class
                    // directly; otherwise the class is looked up through the workspace extension.
                    if (pGeoFeatLyr.Renderer is IRepresentationRenderer)
                        ipRepCls = (pGeoFeatLyr.Renderer as IRepresentationRenderer).RepresentationClass;
                    else
                        ipRepCls = GetRepresentationClass(pGeoFeatLyr.FeatureClass);
                }
                else
                {
                    m_ipSpecialUseAirspaceFeatureClass = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "SpecialUseAirspace");
                    ipRepCls = GetRepresentationClass(m_ipSpecialUseAirspaceFeatureClass);
                }
                if (ipRepCls != null)
                {
                    m_iRuleIDFieldIndex = ipRepCls.RuleIDFieldIndex;

                    // If the rule-ID field has no coded value domain, the loop below is skipped,
                    // every rule stays at -1, and the check further down reports all four required
                    // rules as missing.
                    ESRI.ArcGIS.Geodatabase.ICodedValueDomain cdValueDom = m_ipSpecialUseAirspaceFeatureClass.Fields.get_Field(ipRepCls.RuleIDFieldIndex).Domain as ESRI.ArcGIS.Geodatabase.ICodedValueDomain;

                    if (cdValueDom != null)
                    {
                        for (int i = 0; i < cdValueDom.CodeCount; i++)
                        {
                            string strName = cdValueDom.get_Name(i);
                            // Matching ignores case, and names not listed here are ignored. If a
                            // name appears twice, the later code overwrites the earlier one.
                            switch (strName.ToUpper())
                            {
                                case "SUA":
                                    m_iSUAValue = (int)cdValueDom.get_Value(i);
                                    break;
                                case "MOA":
                                    m_iMOAValue = (int)cdValueDom.get_Value(i);
                                    break;
                                case "SUA_POINT":
                                    m_iSUA_PointValue = (int)cdValueDom.get_Value(i);
                                    break;
                                case "MOA_POINT":
                                    m_iMOA_PointValue = (int)cdValueDom.get_Value(i);
                                    break;
                                case "SUA_AP1B":
                                    m_iSUA_AP1BValue = (int)cdValueDom.get_Value(i);
                                    break;
                                case "SUA_POINT_AP1B":
                                // Both spellings fill the same AP1B point rule.
                                case "SUA_AP1B_POINT":
                                    m_iSUA_AP1B_PointValue = (int)cdValueDom.get_Value(i);
                                    break;
                            }
                        }
                    }
                    // Builds a comma list of missing required rules; for example, missing SUA and
                    // MOA_POINT gives "SUA,MOA_POINT,", which is trimmed to "SUA,MOA_POINT" before
                    // it is shown.
                    string sRulesNotFound = "";
                    sRulesNotFound += m_iSUAValue > 0 ? "" : "SUA,";
                    sRulesNotFound += m_iMOAValue > 0 ? "" : "MOA,";
                    sRulesNotFound += m_iSUA_PointValue > 0 ? "" : "SUA_POINT,";
                    sRulesNotFound += m_iMOA_PointValue > 0 ? "" : "MOA_POINT,";
                    // G678/679: AP1B rules are not there...assume AP1/AP1A are applied unless AP1B point got defined
                    m_iSUA_AP1B_PointValue = (m_iSUA_AP1B_PointValue < 1 ? m_iSUA_PointValue : m_iSUA_AP1B_PointValue);
                    // For example, if the domain has no SUA_AP1B code, the value is still -1 here,
                    // so it takes m_iSUAValue. Checking the AP1B box then draws the same rule as
                    // plain SUA.
                    m_iSUA_AP1BValue = (m_iSUA_AP1BValue < 1 ? m_iSUAValue : m_iSUA_AP1BValue);
                    if (!(string.IsNullOrEmpty(sRulesNotFound)))
                    {
                        sRulesNotFound = sRulesNotFound.TrimEnd(",".ToCharArray());
                        System.Windows.Forms.MessageBox.Show(string.Format("Could not find following Rule(s) {0} in Representation", sRulesNotFound), this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("SpecialUseAirspace Feature class is not using representations to symbolize the Features", this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return false;
                }

                // The index is cached once so the per-feature subtype reads do not repeat the
                // field search; without the field, no symbol can be chosen, so Initialize stops.
                m_iFCSubTypeIndex = m_ipSpecialUseAirspaceFeatureClass.FindField("fc_subtype");
                if (m_iFCSubTypeIndex < 0)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.FieldNotPresentInFeatureClass, "fc_subtype", "SpecialUseAirspace"), this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return false;
                }

                ESRI.ArcGIS.Geometry.ISpatialReferenceFactory pSREnv = new ESRI.ArcGIS.Geometry.SpatialReferenceEnvironmentClass();
                // Feature areas are compared in this projected system's units, so the area
                // threshold below is expressed in those units.
                m_pSpRefEqArea = pSREnv.CreateProjectedCoordinateSystem(102017);

                // The tree control's own Initialize result becomes this method's result.
                return aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
            }
            catch (Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(ESRI.Production.Aviation.WelreTo.SuaRendererBtn).Namespace, e);
            }

            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            // OK is enabled only while at least one instance is checked in the tree.
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0;
        }

        protected override void createButton_Click(object sender, EventArgs e)
        {
            ESRI.ArcGIS.esriSystem.ITrackCancel ipTrackCancel = null;
            try
            {
                // Create our cancel tracker
                ipTrackCancel = Utilities.GetCancelTracker(this.Handle.ToInt32(), ESRI.Production.Aviation.WelreTo.Properties.Resources.SUARenderer);

                IToolResultStatisticCollection pResultStatisticCollection = new ToolResultStatisticCollectionClass();
                ESRI.Production.Aeronautical.Engine.IAeroProcess pAeroProc = new ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer();
                ESRI.Production.Aeronautical.Engine.IPCatInstanceList pInstList = aeronauticalTreeViewUserControl.InstanceListToProcess();
                // Init must precede Validate and Execute; the statistics collection is attached
                // right after so the process can fill it during Execute.
                pAeroProc.Init(pInstList, this.Handle.ToInt32(), ipTrackCancel);
                (pAeroProc as ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer).ResultStatisticCollection = pResultStatisticCollection;
                // Execute runs only after a successful Validate. A failure in either step shows
                // the same error text.
                if (pAeroProc.Validate() == ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResult_Success)
                {
                    if (pAeroProc.Execute() == ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResult_Success)
                    {
                        System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete.ToString(), ESRI.Production.Aviation.WelreTo.Properties.Resources.SUARenderer.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.ErrorRunningMessage.ToString() + " " + ESRI.Production.Aviation.WelreTo.Properties.Resources.SUARenderer.ToString(), ESRI.Production.Aviation.WelreTo.Properties.Resources.SUARenderer.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.ErrorRunningMessage.ToString() + " " + ESRI.Production.Aviation.WelreTo.Properties.Resources.SUARenderer.ToString(), ESRI.Production.Aviation.WelreTo.Properties.Resources.SUARenderer.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Display the Statistics dialog
                pResultStatisticCollection = (pAeroProc as ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer).ResultStatisticCollection as IToolResultStatisticCollection;
                using (ESRI.Production.Aeronautical.Desktop.Foundation.Forms.ToolResultStatisticsDialog toolResultStatisticsDialog = new ESRI.Production.Aeronautical.Desktop.Foundation.Forms.ToolResultStatisticsDialog())
                {
                    toolResultStatisticsDialog.Text = this.Text;
                    toolResultStatisticsDialog.Icon = this.Icon;
                    toolResultStatisticsDialog.ShowIcon = true;
                    toolResultStatisticsDialog.GroupKeywordCaption = ESRI.Production.Aeronautical.Desktop.AeronauticalDesktopConstants.ToolResultStatisticInstance;
                    toolResultStatisticsDialog.Initialize(pResultStatisticCollection);
                    toolResultStatisticsDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(SuaRendererBtn).Namespace, ex);
            }
            finally
            {
                // Release our reference to the Trackcancel if it was instantiated
                if (ipTrackCancel != null)
                {
                    // Releases the COM reference fully even when an exception was handled above.
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipTrackCancel);
                    ipTrackCancel = null;
                }
            }
        }


        private double GetMinimumAreaToRenderAsPoly(double dblScale)
        {
            // The threshold grows with the square of the scale; for a scale of 100000 it is
            // 1.52E-05 × 1E10 = 152000 area units.
            return 1.52E-05 * Math.Pow(dblScale, 2);
        }
        /// <summary>
        /// Returns the rule value for a feature, or -1 when the subtype is neither SUAS nor MOA or
        /// an exception occurs.
        /// </summary>
        private int GetDrawingSymbolForFeature(IFeature pFeature, double dMinimumArea)
        {
            int iDrawCatalogValue = -1;
            try
            {
                // Works on ShapeCopy, so projecting it does not change the feature's Shape. The
                // spatial reference is copied from Shape so that Project knows the source system.
                IGeometry pGeo = pFeature.ShapeCopy;
                pGeo.SpatialReference = pFeature.Shape.SpatialReference;
                pGeo.Project(m_pSpRefEqArea);
                double dArea = (pGeo as IArea).Area;

                pGeo = pFeature.ShapeCopy;
                pGeo.SpatialReference = pFeature.Shape.SpatialReference;

                // Reads the subtype at the cached fc_subtype index, passing -1 as the fallback
                // argument; a value that matches no case leaves the result at -1.
                aeroSpecialUseAirspaceSubtype SUASubtype = (aeroSpecialUseAirspaceSubtype)SummaryTableUtilities.GetValue<Int32>(pFeature, m_iFCSubTypeIndex, -1);
                switch (SUASubtype)
                {
                    case aeroSpecialUseAirspaceSubtype.SUAS:
                        // For example, an SUAS feature of area 100000 against a 152000 threshold
                        // counts as small. With chkAp1b checked it gets m_iSUA_AP1B_PointValue,
                        // which may be the plain SUA_POINT value after the fallback in Initialize.
                        // Without the check it gets m_iSUA_PointValue.
                        iDrawCatalogValue = (dArea < dMinimumArea ? chkAp1b.Checked ? m_iSUA_AP1B_PointValue : m_iSUA_PointValue : (chkAp1b.Checked ? m_iSUA_AP1BValue : m_iSUAValue));
                        break;
                    case aeroSpecialUseAirspaceSubtype.MOA:
                        // MOA has no AP1B variant, so the checkbox does not affect it.
                        iDrawCatalogValue = (dArea < dMinimumArea ? m_iMOA_PointValue : m_iMOAValue);
                        break;
                }
            }
            catch (Exception eX)
            {
                // Shows the feature's OID, Ident and MAPID values before the exception is handled,
                // then the method returns -1.
                System.Windows.Forms.MessageBox.Show(string.Format(Properties.Resources.SUADrawingError, pFeature.OID, pFeature.get_Value(pFeature.Fields.FindField("Ident")), pFeature.get_Value(pFeature.Fields.FindField("MAPID"))));
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(SpecUseAirRenderer).Namespace, eX);
            }

            return iDrawCatalogValue;
        }

        protected override void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Returns null if the workspace lacks the representation extension, the class has no
        /// representations, or an exception occurs. Otherwise it opens a representation class for
        /// the feature class.
        /// </summary>
        private IRepresentationClass GetRepresentationClass(IFeatureClass ipFeatureClass)
        {
            IRepresentationClass ipRepCls = null;

            try
            {
                IWorkspaceExtensionManager ipWorkspaceExtensionManager = (ipFeatureClass as IDataset).Workspace as IWorkspaceExtensionManager;
                IUID ipRepSchemaWSExtUID = new UIDClass();
                ipRepSchemaWSExtUID.Value = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";
                // The extension is located through the workspace extension manager by the UID
                // value set above.
                IRepresentationWorkspaceExtension ipRepWSExt = ipWorkspaceExtensionManager.FindExtension(ipRepSchemaWSExtUID as UID) as IRepresentationWorkspaceExtension;

                if (ipRepWSExt == null)
                    return ipRepCls;// Representations not supported.

                if (ipRepWSExt.get_FeatureClassHasRepresentations(ipFeatureClass) == false)
                    return ipRepCls;// Feature class has no representation class.

                IEnumDatasetName ipEnumDSN = ipRepWSExt.get_FeatureClassRepresentationNames(ipFeatureClass);
                ipEnumDSN.Reset();

                // Only the first representation name from the enumeration is opened, even when the
                // class has several.
                ipRepCls = (ipEnumDSN.Next() as IName).Open() as IRepresentationClass;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof (ESRI.Production.Aviation.WelreTo.SuaRendererBtn).Namespace, ex);
            }

            return ipRepCls;
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Disposes the designer component container only when called from Dispose; the base class
        /// then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        /// <summary>
        /// Places chkAp1b in tableLayoutPanel1 inside the right split container's second panel.
        /// Layout is suspended on every container while resources are applied and resumed at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpecialUseRendererForm));
            this.chkAp1b = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.LeftSplitContainer.Panel1.SuspendLayout();
            this.LeftSplitContainer.Panel2.SuspendLayout();
            this.LeftSplitContainer.SuspendLayout();
            this.RightSplitContainer.Panel2.SuspendLayout();
            this.RightSplitContainer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            resources.ApplyResources(this.MainSplitContainer, "MainSplitContainer");
            // 
            // LeftSplitContainer
            // 
            resources.ApplyResources(this.LeftSplitContainer, "LeftSplitContainer");
            // 
            // aeronauticalTreeViewUserControl
            // 
            resources.ApplyResources(this.aeronauticalTreeViewUserControl, "aeronauticalTreeViewUserControl");
            // 
            // RightSplitContainer
            // 
            this.RightSplitContainer.Panel2.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.RightSplitContainer, "RightSplitContainer");
            // 
            // chkAp1b
            // 
            resources.ApplyResources(this.chkAp1b, "chkAp1b");
            this.chkAp1b.Name = "chkAp1b";
            this.chkAp1b.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.chkAp1b, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SpecialUseRendererForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SpecialUseRendererForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.PerformLayout();
            this.LeftSplitContainer.Panel2.ResumeLayout(false);
            this.LeftSplitContainer.ResumeLayout(false);
            this.RightSplitContainer.Panel2.ResumeLayout(false);
            this.RightSplitContainer.Panel2.PerformLayout();
            this.RightSplitContainer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
