/*
 * A dialog that lists the simple feature classes of a geodatabase, lets the user check some of
 * them and edit a where clause for each, and creates cartographic features for every product
 * instance chosen in the tree control. Init fills the list and a dictionary of where clauses keyed
 * by the parsed table name. The selection-change handler and the query button keep that dictionary
 * in step with txtQuery. createButton_Click saves any pending text and then calls StartProcessing
 * once per instance. Each call runs in its own edit session and writes a lookup-table record for
 * each class and map id it processes. Init must run before the create or query buttons, because
 * both read the workspace and the dictionary.
 */
#region Usings

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.cartoFeatures;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
#endregion Usings

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    public class CreateCartoFeaturesForm : AeroProductBaseDialog
    {
        /// <summary>
        /// Set by Init. Read by StartProcessing, by cmdQuery_Click and by the edit session helper.
        /// </summary>
        private IWorkspace m_pGdbWorkspace;
        /// <summary>
        /// Maps list item text to that class's where clause. The key must exist, or the indexer
        /// throws KeyNotFoundException, which the handlers pass to ExceptionHandler.
        /// </summary>
        private Dictionary<string, string> m_pQueryStrings;
        /// <summary>
        /// Name of the class whose clause txtQuery shows now. While it is empty, there is no typed
        /// text to save back into m_pQueryStrings.
        /// </summary>
        private string m_strCurrentFCName = "";
        private const int COLUMN_WIDTH = 60;
        /// <summary>
        /// Holds only the item count, shared by the select-all and clear-all loops.
        /// </summary>
        private int lstFC;

        public CreateCartoFeaturesForm()
        {
            InitializeComponent();
            // The tree control must be initialised with the product library before
            // InstanceListToProcess can return instances.
            aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
        }

        public void Init(IWorkspace pGdbWorkspace)
        {
            try
            {
                // Clearing the list and recreating the dictionary lets Init be called again
                // without duplicate entries.
                lstFeatureClasses.Items.Clear();                
                m_pGdbWorkspace = pGdbWorkspace;
                m_pQueryStrings = new Dictionary<string, string>();

                IFeatureClass pFC = null;

                List<IDatasetName> pDataSetNames = GetDataSetNames(pGdbWorkspace);
                // This is null when the workspace does not implement ISQLSyntax; each full dataset
                // name is then used unparsed.
                ISQLSyntax pSQLSyntax = pGdbWorkspace as ISQLSyntax;

                string owner, tableName, realName;
                foreach (IDatasetName pDataSetName in pDataSetNames)
                {
                    realName = pDataSetName.Name;
                    
                    if (pSQLSyntax != null)
                    {
                        // The last out value of ParseTableName is the unqualified table name, so a
                        // qualified name such as OWNER.ROADS is listed as ROADS.
                        pSQLSyntax.ParseTableName(pDataSetName.Name, out owner, out tableName, out realName);
                    }
                    // The "_M" test is case-sensitive and the "_MASK" test is not. For example,
                    // Runway_M and Runway_mask are skipped, while Runway_m is kept.
                    if (!realName.EndsWith("_M") && !(realName.ToUpper()).EndsWith("_MASK"))
                    {
                        // Every listed class starts with the MASTER clause. If two datasets parse
                        // to the same name, Add throws ArgumentException, and the classes after it
                        // are not listed.
                        m_pQueryStrings.Add(realName, "MAPID = 'MASTER'");                   
                        lstFeatureClasses.Items.Add(realName);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        //This method uses qulalified dataset names only.
        //This method must be called whenever a qualified dataset name needs to be extracted from a file based or personal geodatabase.
        private List<IDatasetName> GetDataSetNames(IWorkspace ipWorkspace)
        {
            // Only top-level names and the contents of feature datasets (one level down) are
            // searched. Only simple feature classes are kept, so tables and other feature types
            // are dropped. On an exception, the names gathered so far are returned.
            List<IDatasetName> ipReturnLayerTableNames = new List<IDatasetName>();

            try
            {
                IEnumDatasetName ipEnumDataSetName = ipWorkspace.get_DatasetNames(esriDatasetType.esriDTAny);
                IDatasetName ipDataSetName = ipEnumDataSetName.Next();

                // Next returns null once the enumeration is exhausted, which ends the loop.
                while (ipDataSetName != (IDatasetName)null)
                {
                    if (ipDataSetName.Type == esriDatasetType.esriDTFeatureDataset)
                        AddDataSetNamesInFeatureDatasets(ipDataSetName, ipReturnLayerTableNames);
                    else if (ipDataSetName.Type == esriDatasetType.esriDTFeatureClass)
                    {
                        //If dataset is feature class, add to return list only if it is a simple feature class.
                        IFeatureClassName pFeatureClassName = ipDataSetName as IFeatureClassName;
                        if ((pFeatureClassName != null) && ((ipDataSetName as IFeatureClassName).FeatureType == esriFeatureType.esriFTSimple))
                            ipReturnLayerTableNames.Add(ipDataSetName);
                    }
                    ipDataSetName = ipEnumDataSetName.Next();
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return ipReturnLayerTableNames;
        }

        /// <summary>
        /// Appends into the caller's list instead of returning a new one. An exception stops this
        /// dataset's enumeration but keeps the names already added.
        /// </summary>
        private void AddDataSetNamesInFeatureDatasets(IDatasetName ipFeatureDatasetName, List<IDatasetName> ipReturnDataSetNames)
        {
            try
            {
                //Get fully qualified names of layers & tables of a feature dataset.               
                IEnumDatasetName ipEnumDataSetName = ipFeatureDatasetName.SubsetNames;
                IDatasetName ipDataSetName = ipEnumDataSetName.Next();
                while (ipDataSetName != (IDatasetName)null)
                {
                    //If dataset is feature class, add to return list only if it is a simple feature class.
                    IFeatureClassName pFeatureClassName = ipDataSetName as IFeatureClassName;
                    if ((ipDataSetName.Type == esriDatasetType.esriDTFeatureClass) && (pFeatureClassName != null) && ((ipDataSetName as IFeatureClassName).FeatureType == esriFeatureType.esriFTSimple))
                        ipReturnDataSetNames.Add(ipDataSetName);
                    ipDataSetName = ipEnumDataSetName.Next();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #region Carto Feature tool function calls

        /// <summary>
        /// Processes one instance. For each checked class, it selects the features that intersect
        /// the instance geometry and match the class's where clause. It calls MakeCartoFeature for
        /// each feature that CartoFeatureExists reports as absent. All of this runs inside a single
        /// edit session, which is saved at the end or discarded on an exception.
        /// </summary>
        public void StartProcessing(IPCatInstance pPCatInstance)
        {
            IFeatureClass pFeatureClass = null;
            IFeatureCursor pFeatureCursor = null;
            IFeature pFeature = null;
            EditSessionHelper pESHelper = null;
            IStepProgressor pStepProgressor = null;
            try
            {
                // This path is the map id used both for the carto features and for the
                // lookup-table query.
                string strMapId = pPCatInstance.PCatID.Path;
                TraceDebuggerClass pTrace = new TraceDebuggerClass();
                pTrace.SetDebugFile(AeroLogPaths.GetUserLogPath() + Resources.CartoFeaturelog);
                // The progressor cast may yield null. Any later use of pStepProgressor would then
                // throw and fall into the catch block.
                ITrackCancel pCancelTracker = ESRI.Production.Aviation.WelreTo.Utilities.GetCancelTracker(Handle.ToInt32(), Resources.CreateCFeature);
                pStepProgressor = pCancelTracker.Progressor as IStepProgressor;
                
                bool blnRecordExists = false;
                
                var pFeatureWorkspace = (IFeatureWorkspace)m_pGdbWorkspace;
                // If the lookup table is missing, the method returns before an edit session is
                // started, so there is nothing to roll back.
                ITable pFCLUT = GeodatabaseUtilities.Workspace_OpenTable(pFeatureWorkspace as IWorkspace, "CartoFeatureCreateLUT");
                if (pFCLUT == null)
                {
                    MessageBox.Show(Resources.CartoContainLUTTable, Resources.Pleaseaddtable_Database, MessageBoxButtons.OK, MessageBoxIcon.Information);                   
                    return;
                }

                pESHelper = new EditSessionHelper(m_pGdbWorkspace as IWorkspaceEdit);
                // Every class processed for this instance is edited in this one session. It is
                // committed by StopEditing(true) after the loop, or stopped with false in the
                // catch block.
                pESHelper.StartEditing(true);
                ISpatialFilter pSpatialFilter = new SpatialFilterClass();
                // The geometry is set once per instance. Only the where clause changes for each
                // class.
                pSpatialFilter.Geometry = PCatUtilities.GetPCatInstanceGeometry(pPCatInstance);
                pSpatialFilter.GeometryField = "SHAPE";
                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                for (int i = 0; i < lstFeatureClasses.Items.Count; i++)
                {
                    if (lstFeatureClasses.GetItemChecked(i) == true)
                    {
                        string strFCname = lstFeatureClasses.Items[i].ToString();
                        IQueryFilter pQueryFilter = new QueryFilterClass();
                        // Single quotes are doubled, so a map id of O'HARE becomes 'O''HARE'. A
                        // null path becomes an empty string.
                        pQueryFilter.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'", "MapID", (strMapId ?? "").Replace("'", "''"), "FeatureClassName", strFCname.Replace("'", "''"));

                        // The lookup table is checked before the features are processed. Its
                        // result decides, after the loop, whether a record must be written.
                        if (pFCLUT.RowCount(pQueryFilter) > 0)
                        {
                            blnRecordExists = true;
                        }
                        else
                        {
                            blnRecordExists = false;
                        }

                        pStepProgressor.Message = strFCname;
                        pFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(pFeatureWorkspace as IWorkspace, strFCname);
                        // A class without a MAPID field is reported and skipped. The default
                        // MASTER clause relies on that field.
                        if (pFeatureClass.Fields.FindField("MAPID") != -1)
                        {
                            string strQueryString = m_pQueryStrings[strFCname];
                            pSpatialFilter.WhereClause = strQueryString;

                            // The same filter used for the search gives the progress range. A
                            // count of zero shows a message, and no lookup record is written for
                            // that class.
                            int iCount = pFeatureClass.FeatureCount(pSpatialFilter);
                            if (iCount == 0)
                            {
                                MessageBox.Show(Resources.NoFCSelected + " " + strFCname + " " + pSpatialFilter.WhereClause);
                            }
                            else
                            {
                                // The cursor left from the previous class is released before a new
                                // search replaces it.
                                if (pFeatureCursor != null)
                                {
                                    Marshal.ReleaseComObject(pFeatureCursor);
                                    pFeatureCursor = null;
                                }
                                // A non-recycling cursor returns a separate feature object on each
                                // call, so each one can be released on its own below.
                                pFeatureCursor = pFeatureClass.Search(pSpatialFilter, false);
                                pStepProgressor.MaxRange = iCount;
                                pStepProgressor.StepValue = 0;
                                pStepProgressor.Step();

                                pFeature = pFeatureCursor.NextFeature();

                                var pCartoFeatures = new CartoFeatures();
                                while (pFeature != null)
                                {
                                    pStepProgressor.Message = pFeature.OID.ToString();
                                    pStepProgressor.Step();
                                    if (!(pCartoFeatures.CartoFeatureExists(pFeature, strMapId)))
                                    {
                                        pCartoFeatures.MakeCartoFeature(pFeature, strMapId, pPCatInstance.PCatID.ClassName, m_pGdbWorkspace as IFeatureWorkspace, pTrace, pCancelTracker);
                                    }
                                    else
                                    {
                                        pStepProgressor.Message = Resources.CartoFeatureExists;
                                    }
                                    // Each feature's COM reference is released before the next is
                                    // fetched, so a large class does not hold all of its rows.
                                    if (pFeature != null)
                                    {
                                        Marshal.ReleaseComObject(pFeature);
                                        pFeature = null;
                                    }
                                    pFeature = pFeatureCursor.NextFeature();
                                    pStepProgressor.StepValue = pStepProgressor.StepValue + 1;
                                }

                                //Add record to CFT LUT if it does not already exist there                               
                                if (!blnRecordExists)
                                {
                                    pStepProgressor.Message = Resources.recordtoLUT + " " + strFCname + " " + strMapId;
                                    pStepProgressor.Message = "";
                                    pStepProgressor.Step();
                                    pCartoFeatures.WriteLutRecord(pFeatureWorkspace, strMapId, strFCname);   
                                }

                            }
                        }
                        else
                        {
                            MessageBox.Show(Resources.DoseNotHaveMapID + " " + strFCname + " " + Resources.MapIdMissing);
                        }
                        // Advances the progressor once per checked class, whether or not it was
                        // processed.
                        pStepProgressor.StepValue = pStepProgressor.StepValue + 1;
                        pStepProgressor.Step();
                    }
                }

                pESHelper.StopEditing(true);
                pESHelper = null;
                pStepProgressor.Hide();

            }
            catch (Exception ex)
            {
                // The progressor is hidden first. The edit session is stopped without saving only
                // if it is still open, so partial edits for this instance are discarded.
                if (pStepProgressor != null)
                {
                    pStepProgressor.Hide();
                }
                IWorkspaceEdit pWorkspaceEdit = m_pGdbWorkspace as IWorkspaceEdit;
                if (pESHelper != null && pWorkspaceEdit != null && pWorkspaceEdit.IsBeingEdited())
                {
                    pESHelper.StopEditing(false);
                }
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                // Only the class opened last is released here. Classes opened earlier in the loop
                // were replaced by the next assignment.
                if (pFeatureClass != null)
                {
                    Marshal.ReleaseComObject(pFeatureClass);
                    pFeatureClass = null;
                }
            }
        }
        #endregion Carto Feature tool function calls

        #region Form Control Event handlers

        /// <summary>
        /// Hiding rather than closing keeps the form, its list and its where clauses for reuse.
        /// </summary>
        protected override void closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                Hide();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// The text in txtQuery is saved first, so a clause typed but not yet committed by a
        /// selection change is used.
        /// </summary>
        protected override void createButton_Click(object sender, EventArgs e)
        {
            try
            {                
                if (!string.IsNullOrEmpty(m_strCurrentFCName))
                {
                    m_pQueryStrings[m_strCurrentFCName] = txtQuery.Text; 
                }

                IPCatInstance pPCatInstance = null;
                
                // Each instance is processed in its own edit session. The finished message appears
                // even when no class was checked and nothing ran.
                for (int i = 0; i < aeronauticalTreeViewUserControl.InstanceListToProcess().Count; i++)
                {
                    pPCatInstance = aeronauticalTreeViewUserControl.InstanceListToProcess().Item(i);
                    //If no Feature classes are checked then do nothing
                    if (lstFeatureClasses.CheckedItems.Count != 0)
                    {
                        if (pPCatInstance != null)
                        {
                            // The wait cursor is set just before processing.
                            Cursor = Cursors.WaitCursor;                            
                            StartProcessing(pPCatInstance);
                        }
                    }
                   
                }
                MessageBox.Show(Resources.CartographicFeatureComp, Resources.Finished);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void cmdClearall_Click(object sender, EventArgs e)
        {
            try
            {
                // With an empty list the count is zero and the loop body never runs.
                lstFC = lstFeatureClasses.Items.Count;
                for (int i = 0; i <= lstFC - 1; i++)
                {
                    lstFeatureClasses.SetItemChecked(i, false);
                }
            }
            catch (Exception ex)
            {             
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void cmdQuery_Click(object sender, EventArgs e)
        {
            try
            {
                // lstFeatureClasses.Text is the selected item's text. cmdQuery is enabled only
                // after a selection, so the key normally exists in the dictionary.
                IFeatureClass pFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(m_pGdbWorkspace, lstFeatureClasses.Text);

                string queryString = m_pQueryStrings[lstFeatureClasses.Text];

                var qForm = new QueryForm();
                qForm.Initialize(pFeatureClass as ITable, queryString);
                qForm.ShowInTaskbar = false;
                qForm.ShowIcon = false;
                qForm.StartPosition = FormStartPosition.CenterScreen;
                // Only OK stores the built query and shows it. Cancel leaves the stored clause
                // untouched.
                if (DialogResult.OK == qForm.ShowDialog())
                {
                    m_pQueryStrings[lstFeatureClasses.Text] = qForm.Query;
                    txtQuery.Text = m_pQueryStrings[lstFeatureClasses.Text];
                }               
            }
            catch (Exception ex)
            {             
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void cmdSelAll_Click(object sender, EventArgs e)
        {
            try
            {
                lstFC = lstFeatureClasses.Items.Count;
                for (int i = 0; i <= lstFC - 1; i++)
                {
                    lstFeatureClasses.SetItemChecked(i, true);
                }
            }
            catch (Exception ex)
            {             
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
       
        private void lstFeatureClasses_Click(object sender, EventArgs e)
        {
        }
        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            // OK is enabled only while at least one instance is checked in the tree.
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0;            
        }

        private void lstFeatureClasses_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The outgoing clause is stored under the previous name before the current name
                // changes. Reversing these steps would file the old text under the new class.
                if (!string.IsNullOrEmpty(m_strCurrentFCName))
                {
                    m_pQueryStrings[m_strCurrentFCName] = txtQuery.Text;
                }
                m_strCurrentFCName = lstFeatureClasses.Text;
                
                string strFCName = lstFeatureClasses.Text;
                txtSelectedFC.Text = strFCName;                             
                // Shows the stored clause for the newly selected class.
                txtQuery.Text = m_pQueryStrings[strFCName];
                cmdQuery.Enabled = true;
            }
            catch (Exception ex)
            {
              
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion Form Control Event Handlers

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, not during
            // finalisation.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Created as null and checked before disposal.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateCartoFeaturesForm));
            groupBox1 = new GroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            cmdQuery = new Button();
            lblTxt = new Label();
            txtQuery = new TextBox();
            lblWhere = new Label();
            txtSelectedFC = new TextBox();
            fmeSelFCs = new GroupBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            cmdClearall = new Button();
            lstFeatureClasses = new CheckedListBox();
            cmdSelAll = new Button();
            tableLayoutPanel4 = new TableLayoutPanel();
            tableLayoutPanel5 = new TableLayoutPanel();
            MainSplitContainer.Panel1.SuspendLayout();
            MainSplitContainer.SuspendLayout();
            LeftSplitContainer.Panel1.SuspendLayout();
            LeftSplitContainer.Panel2.SuspendLayout();
            LeftSplitContainer.SuspendLayout();
            RightSplitContainer.Panel2.SuspendLayout();
            RightSplitContainer.SuspendLayout();
            groupBox1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            fmeSelFCs.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            SuspendLayout();
            // 
            // MainSplitContainer
            // 
            resources.ApplyResources(MainSplitContainer, "MainSplitContainer");
            // 
            // LeftSplitContainer
            // 
            resources.ApplyResources(LeftSplitContainer, "LeftSplitContainer");
            // 
            // aeronauticalTreeViewUserControl
            // 
            resources.ApplyResources(aeronauticalTreeViewUserControl, "aeronauticalTreeViewUserControl");
            // 
            // RightSplitContainer.Panel2
            // 
            RightSplitContainer.Panel2.Controls.Add(tableLayoutPanel4);
            // 
            // RightSplitContainer
            // 
            resources.ApplyResources(RightSplitContainer, "RightSplitContainer");

            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tableLayoutPanel3);
            
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(cmdQuery, 1, 4);
            tableLayoutPanel3.Controls.Add(lblTxt, 0, 0);
            tableLayoutPanel3.Controls.Add(txtQuery, 0, 3);
            tableLayoutPanel3.Controls.Add(lblWhere, 0, 2);
            tableLayoutPanel3.Controls.Add(txtSelectedFC, 0, 1);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // cmdQuery
            // 
            resources.ApplyResources(cmdQuery, "cmdQuery");
            cmdQuery.Name = "cmdQuery";
            cmdQuery.UseVisualStyleBackColor = true;
            cmdQuery.Click += cmdQuery_Click;
            // 
            // lblTxt
            // 
            resources.ApplyResources(lblTxt, "lblTxt");
            tableLayoutPanel3.SetColumnSpan(lblTxt, 2);
            lblTxt.Name = "lblTxt";
            // 
            // txtQuery
            // 
            tableLayoutPanel3.SetColumnSpan(txtQuery, 2);
            resources.ApplyResources(txtQuery, "txtQuery");
            txtQuery.Name = "txtQuery";
            // 
            // lblWhere
            // 
            resources.ApplyResources(lblWhere, "lblWhere");
            tableLayoutPanel3.SetColumnSpan(lblWhere, 2);
            lblWhere.Name = "lblWhere";
            // 
            // txtSelectedFC
            // 
            tableLayoutPanel3.SetColumnSpan(txtSelectedFC, 2);
            resources.ApplyResources(txtSelectedFC, "txtSelectedFC");

            txtSelectedFC.Name = "txtSelectedFC";
            // 
            // fmeSelFCs
            // 
            fmeSelFCs.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(fmeSelFCs, "fmeSelFCs");
            fmeSelFCs.Name = "fmeSelFCs";
            fmeSelFCs.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(lstFeatureClasses, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cmdClearall
            // 
            resources.ApplyResources(cmdClearall, "cmdClearall");
            cmdClearall.Name = "cmdClearall";
            cmdClearall.UseVisualStyleBackColor = true;
            cmdClearall.Click += cmdClearall_Click;
            // 
            // lstFeatureClasses
            // 
            lstFeatureClasses.CheckOnClick = true;
            resources.ApplyResources(lstFeatureClasses, "lstFeatureClasses");
            lstFeatureClasses.FormattingEnabled = true;
            lstFeatureClasses.Name = "lstFeatureClasses";
            lstFeatureClasses.Sorted = true;
            lstFeatureClasses.Click += lstFeatureClasses_Click;
            lstFeatureClasses.SelectedIndexChanged += lstFeatureClasses_SelectedIndexChanged;
            // 
            // cmdSelAll
            // 
            resources.ApplyResources(cmdSelAll, "cmdSelAll");
            cmdSelAll.Name = "cmdSelAll";
            cmdSelAll.UseVisualStyleBackColor = true;
            cmdSelAll.Click += cmdSelAll_Click;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
            tableLayoutPanel4.Controls.Add(fmeSelFCs, 0, 0);
            tableLayoutPanel4.Controls.Add(groupBox1, 0, 1);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(tableLayoutPanel5, "tableLayoutPanel5");
            tableLayoutPanel5.Controls.Add(cmdClearall, 2, 0);
            tableLayoutPanel5.Controls.Add(cmdSelAll, 1, 0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";

            // 
            // CreateCartoFeaturesForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "CreateCartoFeaturesForm";
            MainSplitContainer.Panel1.ResumeLayout(false);
            MainSplitContainer.ResumeLayout(false);
            LeftSplitContainer.Panel1.ResumeLayout(false);
            LeftSplitContainer.Panel1.PerformLayout();
            LeftSplitContainer.Panel2.ResumeLayout(false);
            LeftSplitContainer.ResumeLayout(false);
            RightSplitContainer.Panel2.ResumeLayout(false);
            RightSplitContainer.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            fmeSelFCs.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel5.ResumeLayout(false);
            
            ResumeLayout(false);

        }

        #endregion        

        #endregion Component Designer generated code
       
        private GroupBox groupBox1;
        private Label lblWhere;
        private TextBox txtQuery;
        private TextBox txtSelectedFC;
        private Label lblTxt;
        private GroupBox fmeSelFCs;
        private Button cmdClearall;
        private Button cmdSelAll;
        private Button cmdQuery;
        /// <summary>
        /// The list is sorted, so item order may differ from enumeration order. StartProcessing and
        /// the handlers look items up by text, not by index.
        /// </summary>
        private CheckedListBox lstFeatureClasses;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel5;
    }
}
