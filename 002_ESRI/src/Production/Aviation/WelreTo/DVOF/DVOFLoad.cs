/*
 * Loads a raw DVOF text file into the "DVOF" feature class of the production database, limited to
 * the chart instances checked in the tree view, and records every change as a Data Reviewer
 * result. Initialize opens the feature class and fills the session list from the running reviewer
 * session; the user then picks a reviewer workspace and session, a file and instances, and
 * CheckEnabled allows OK only when all three are set. createButton_Click starts the chosen
 * session, turns file lines into DVOFFeature objects, and loads once all stored features whose
 * MapID matches a checked instance. ProcessInstance then runs per instance against two shared
 * lists: it merges incoming features into the existing list, snapshots originals and groups
 * overlapping features. UpdateFeatures finally writes all marked features in one edit session and
 * hands the reviewer results to the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms;
using ESRI.Production.Aeronautical.Desktop.Dialogs;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Desktop;
using ESRI.Reviewer.Public.Engine;
using ESRI.Reviewer.Public.Desktop;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Editor;
using ESRI.Production.Aeronautical.Engine.PCat;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Desktop.Foundation.Forms;

namespace ESRI.Production.Aviation.WelreTo.DVOF
{
#region Default Class
    /// <summary>
    /// The base dialog supplies the instance tree view, the OK and close buttons and the split
    /// containers that InitializeComponent lays this form's controls into.
    /// </summary>
    public class DVOFLoad : AeroProductBaseDialog
    {
    #region Member Variables
        /// <summary>
        /// Opened by name in Initialize; every search, create, update and delete in this dialog
        /// goes through it, and Initialize returns false when it could not be opened.
        /// </summary>
        private IFeatureClass m_ipDVOFFeatureClass;
        /// <summary>
        /// Set only by PopulateRevSessions and only for a non-null workspace; new sessions are
        /// created in it and the selected session is loaded from it.
        /// </summary>
        private IWorkspace m_ipRevWorkspace;
        /// <summary>
        /// Found in Initialize from the extension manager; createButton_Click sets its table GUI
        /// properties and definition query whenever a session is selected.
        /// </summary>
        private IRevExtension m_ipRevExtension;
        /// <summary>
        /// Engine side of the reviewer extension, used to read the running session and to stop and
        /// start sessions.
        /// </summary>
        private IRevEngineExtension m_ipRevEngineExtension;
        /// <summary>
        /// Captured from the engine extension at the end of reviewer setup in createButton_Click;
        /// UpdateFeatures writes its reviewer results into this session.
        /// </summary>
        private IRevSession m_ipRevSession;
        /// <summary>
        /// One manager serves every reviewer call here: checking a workspace for reviewer tables,
        /// listing sessions, creating a session and loading one by ID.
        /// </summary>
        private IRevSessionManager m_ipRevSessionManager = new RevSessionManagerClass();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblDVOF;
        private System.Windows.Forms.Button cmdOpenDVOF;
        private System.Windows.Forms.TextBox txtDVOFDB;
        private System.Windows.Forms.OpenFileDialog CommonDialog1Open;
        private System.Windows.Forms.GroupBox grpBoxReviewer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label lblRevSession;
        private System.Windows.Forms.Label lblRevWorkspace;
        private System.Windows.Forms.Button btnRevSessionNew;
        private System.Windows.Forms.ComboBox cmbRevSession;
        private System.Windows.Forms.Button btnRevWorkspace;
        private System.Windows.Forms.TextBox txtBoxRevWorkspace;

        /// <summary>
        /// Builds the controls only; Initialize has to be called separately to open the feature
        /// class and read the reviewer state.
        /// </summary>
        public DVOFLoad()
        {
            InitializeComponent();
        }
    #endregion

        #region Event Procedures
        /// <summary>
        /// Wired to the Load event in InitializeComponent; all setup is done in Initialize instead.
        /// </summary>
        private void DVOFLoad_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Stays false when the tree view initialization throws, because the catch below leaves
            // it unchanged.
            bool bResult = false;
            try
            {
                // Several chart instances can be checked so one run loads the file into all of
                // them.
                aeronauticalTreeViewUserControl.AllowMultipleCheck = true;
                bResult = aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
                // If the class cannot be opened the field remains null and the check after the try
                // block reports it.
                m_ipDVOFFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "DVOF");

                // When the reviewer extension is not found, the session list stays empty and the
                // user must browse for a reviewer workspace.
                m_ipRevExtension = DotNetArcApplicationProperties.ExtensionManager.FindExtension(ProductionMappingConstants.DataReviewerExtensionName) as IRevExtension;
                if (m_ipRevExtension != null)
                {
                    m_ipRevEngineExtension = m_ipRevExtension.RevEngineExtension;
                    // A session already running in the extension is preselected: its workspace
                    // fills the list and its ID picks the matching entry.
                    if (m_ipRevEngineExtension.ReviewerSession != null)
                    {
                        PopulateRevSessions(m_ipRevEngineExtension.ReviewerSession.ReviewerTableWorkspace, m_ipRevEngineExtension.ReviewerSession.SessionID);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception in the block above is discarded, so a missing feature class is
            // reported here; this check takes precedence over the tree view result.
            if (m_ipDVOFFeatureClass == null)
            {
                System.Windows.Forms.MessageBox.Show("DVOF Feature class not present in the Production Database.", this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            // Reached only with an open feature class, so the outcome is that of the tree view
            // initialization.
            return bResult;
        }

        private void btnRevWorkspace_Click(object sender, EventArgs e)
        {
            // A cancelled browse yields null, which PopulateRevSessions ignores, so the earlier
            // workspace and session list stay in place.
            IWorkspace ipRevWorkspace = DesktopUtilities.BrowseForWorkspace(this.Handle, "");
            PopulateRevSessions(ipRevWorkspace);
        }

        /// <summary>
        /// Item type for the session list; ToString returns the name so the list shows names, while
        /// createButton_Click reads the ID from the selected item.
        /// </summary>
        private class SessionDropdownInfo
        {

            public string Name { get; private set; }
            public int ID { get; private set; }
            public string VersionName { get; private set; }
            public SessionDropdownInfo(string sName, int iID, string sVersionName)
            {
                this.Name = sName;
                this.ID = iID;
                this.VersionName = sVersionName;
            }
            public override string ToString()
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Makes the given workspace current and lists its sessions without selecting one, so OK
        /// stays disabled until the user picks an entry.
        /// </summary>
        private void PopulateRevSessions(IWorkspace ipWorkspace)
        {
            if (ipWorkspace != null)
            {
                m_ipRevWorkspace = ipWorkspace;

                txtBoxRevWorkspace.Text = ipWorkspace.PathName;

                // The list is cleared and refilled only when the workspace holds reviewer tables.
                if (m_ipRevSessionManager.WorkspaceContainsRevTables(ipWorkspace, false))
                {
                    IRevSessionNameEnum ipRevSessEnum = m_ipRevSessionManager.GetRevSessionNames(m_ipRevWorkspace);

                    cmbRevSession.Items.Clear();
                    // The enumerator returns null after its last session, which ends the loop.
                    IRevSessionName ipRevSess = ipRevSessEnum.Next();
                    while (ipRevSess != null)
                    {
                        cmbRevSession.Items.Add(new SessionDropdownInfo(ipRevSess.Name, ipRevSess.ID, ipRevSess.VersionName));
                        ipRevSess = ipRevSessEnum.Next();
                    }
                }

                // Both controls are enabled whenever a workspace was given, whether or not it held
                // reviewer tables, so New... can be used on it.
                cmbRevSession.Enabled = btnRevSessionNew.Enabled = true;
            }
        }

        /// <summary>
        /// Same as the overload above but also selects the entry whose ID equals iSessionID; for
        /// sessions with IDs 3, 5 and 7 and iSessionID 5, index 1 is selected.
        /// </summary>
        private void PopulateRevSessions(IWorkspace ipWorkspace, int iSessionID)
        {
            // Stays -1 when no listed session has the requested ID, leaving the list without a
            // selection.
            int iNewIndex = -1;

            if (ipWorkspace != null)
            {
                m_ipRevWorkspace = ipWorkspace;

                txtBoxRevWorkspace.Text = ipWorkspace.PathName;

                if (m_ipRevSessionManager.WorkspaceContainsRevTables(ipWorkspace, false))
                {
                    IRevSessionNameEnum ipRevSessEnum = m_ipRevSessionManager.GetRevSessionNames(m_ipRevWorkspace);

                    cmbRevSession.Items.Clear();
                    IRevSessionName ipRevSess = ipRevSessEnum.Next();
                    while (ipRevSess != null)
                    {
                        // Add returns the position of the new item, which is remembered when its
                        // ID matches.
                        int iIndex = cmbRevSession.Items.Add(new SessionDropdownInfo(ipRevSess.Name, ipRevSess.ID, ipRevSess.VersionName));
                        if (ipRevSess.ID == iSessionID)
                        {
                            iNewIndex = iIndex;
                        }
                        ipRevSess = ipRevSessEnum.Next();
                    }
                }

                cmbRevSession.Enabled = btnRevSessionNew.Enabled = true;
            }
            // Runs even for a null workspace; -1 clears the selection, and the
            // SelectedIndexChanged handler reruns CheckEnabled.
            cmbRevSession.SelectedIndex = iNewIndex;
        }

        /// <summary>
        /// Creates a reviewer session in the current workspace under a name the user enters and
        /// selects it in the list.
        /// </summary>
        private void btnRevSessionNew_Click(object sender, EventArgs e)
        {
            try
            {
                String sSessionName = GetRevSessionName();
                // An empty or null name is treated as a cancelled prompt and nothing is created.
                if (String.IsNullOrEmpty(sSessionName))
                {
                    return;
                }

                string sUserName = DesktopUtilities.GetWindowsUsername();

                // A versioned workspace passes its connection VERSION property to the new session;
                // any other workspace passes null.
                string sVersion = null;
                IVersionedWorkspace ipVersionedWork = m_ipRevWorkspace as IVersionedWorkspace;
                if (ipVersionedWork != null)
                {
                    sVersion = m_ipRevWorkspace.ConnectionProperties.GetProperty("VERSION") as string;
                }

                // The "DEFAULTS" configuration keyword is passed only when the workspace supports
                // configuration keywords; otherwise null is passed.
                string sConfigKeyword = null;
                IWorkspaceConfiguration ipWorkspaceConfig = m_ipRevWorkspace as IWorkspaceConfiguration;
                if (ipWorkspaceConfig != null)
                {
                    sConfigKeyword = "DEFAULTS";
                }

                IRevSession ipNewSession = m_ipRevSessionManager.NewRevSession(m_ipRevWorkspace, sVersion, sUserName, sConfigKeyword, null);
                // Table properties ID 1 is the value createButton_Click tests to filter the
                // reviewer table by this session's ID.
                ipNewSession.RevTablePropertiesID = 1;
                ipNewSession.SessionName = sSessionName;

                // The new entry is selected at once, which fires SelectedIndexChanged and reruns
                // CheckEnabled.
                cmbRevSession.SelectedIndex = cmbRevSession.Items.Add(new SessionDropdownInfo(ipNewSession.SessionName, ipNewSession.SessionID, ipNewSession.Version));
            }
            catch (Exception ex)
            {
                // Any failure in creating the session is shown to the user and leaves the list
                // unchanged.
                MessageBox.Show(ex.Message, AeronauticalDesktop.ChangeReporterErrorCaption, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void cmbRevSession_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckEnabled();
        }
        /// <summary>
        /// Returns whatever name the input dialog holds after it closes, whatever its dialog
        /// result; the caller treats null or empty as cancel.
        /// </summary>
        private string GetRevSessionName()
        {

            PreferenceNameInputDialog d = new PreferenceNameInputDialog();
            d.DialogText = AeronauticalDesktop.ChangeReporterRevSessionCaption;
            d.ShowDialog();

            return d.PreferenceName;
        }
        #endregion

        /// <summary>
        /// Creates the button_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void createButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The cursor is reset on the early return for a missing file and before the
                // statistics dialog is shown.
                this.Cursor = Cursors.WaitCursor;

                // CheckEnabled enables OK only with a selected session, so reviewer setup normally
                // runs before any feature is read.
                if (cmbRevSession.SelectedIndex >= 0)
                {
                    SessionDropdownInfo oSelectedSessionInfo = (SessionDropdownInfo)cmbRevSession.SelectedItem;

                    // Loads the chosen session from the current reviewer workspace by its ID.
                    IRevSession ipRevSession = m_ipRevSessionManager.LoadRevSession(m_ipRevWorkspace, oSelectedSessionInfo.ID, null, null);

                    if (m_ipRevEngineExtension.ReviewerSession != null)
                    {
                        // Compares the running session with the freshly loaded object by
                        // reference; when they differ the running session is stopped before the
                        // loaded one is started.
                        if (m_ipRevEngineExtension.ReviewerSession != ipRevSession)
                        {
                            m_ipRevEngineExtension.StopSession();
                            m_ipRevEngineExtension.StartSession(ipRevSession);
                        }
                    }
                    else
                    {
                        m_ipRevEngineExtension.StartSession(ipRevSession);
                    }

                    IAeroUtilities aeroUtilities = new AeroUtilitiesClass();
                    // Prepares the reviewer workspace of the loaded session before its table
                    // properties are read.
                    aeroUtilities.Reviewer_InitializeReviewerWorkspace(ipRevSession);

                    IRevAdminTableManager revAdminTableManager = new RevAdminTableManagerClass();
                    // Table GUI properties are read for the session's RevTablePropertiesID and
                    // handed to the desktop extension.
                    IPropertySet tableGUIProperties = revAdminTableManager.GetTableGUIProperties(ipRevSession.ReviewerTableWorkspace, ipRevSession.RevTablePropertiesID);

                    m_ipRevExtension.RevTableGUIProperties.TableGUIProperties = tableGUIProperties;
                    // For properties ID 1 the reviewer table is filtered to this session; session
                    // 12 gives the query "SESSIONID = 12".
                    if (ipRevSession.RevTablePropertiesID == 1)
                    {
                        m_ipRevExtension.RevTableGUIProperties.DefinitionQuery = "SESSIONID = " + ipRevSession.SessionID;
                    }

                    // Taken back from the engine extension, which after the steps above holds the
                    // loaded session.
                    m_ipRevSession = m_ipRevEngineExtension.ReviewerSession;
                }

                IToolResultStatisticCollection oToolResultStatisticCollection = new ToolResultStatisticCollectionClass();

                // An empty file path stops the run with a warning; the reviewer session started
                // above remains active.
                if (txtDVOFDB.Text == "")
                {
                    MessageBox.Show(Resources.DVOF_SelRow, Resources.DVOF_Lad, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                    this.Cursor = Cursors.Default;
                    return;
                }

                // These names are resolved to field indices once and reused to read stored
                // features and to write updated ones.
                string[] arrayOfAttributeNames = { "OBJECTID", "fc_subtype" , "LastUpdate", "ShowIt", "IsMult", "hgt", "elev", "client_key", "MAPID" };

                Dictionary<string, int> oFieldIndices = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetFieldIndices(m_ipDVOFFeatureClass.Fields, arrayOfAttributeNames, true);
                // CollocatedFeature is added even when FindField returns -1; UpdateFeatures writes
                // that field only for an index of 0 or more.
                int iCollocatedFeatureIndex = m_ipDVOFFeatureClass.FindField("CollocatedFeature");
                oFieldIndices.Add("CollocatedFeature", iCollocatedFeatureIndex);

                ISpatialReference ipSpaRef = null;
                ISpatialReferenceFactory ipSpatialReferenceEnv = new SpatialReferenceEnvironmentClass();

                IProjectedCoordinateSystem ipUTMSpaRef = null;
                // Sphere Mercator is the projected system handed to every DVOFFeature built from
                // the file or from stored rows, so both sides are compared in the same projection.
                ipUTMSpaRef = ipSpatialReferenceEnv.CreateProjectedCoordinateSystem((int)esriSRProjCSType.esriSRProjCS_Sphere_Mercator);

                ipSpaRef = ipUTMSpaRef;

                // WGS 1984 is passed with the Mercator system to each DVOFFeature built from a
                // file line.
                ISpatialReference ipWGS84 = GeometryUtilities.SpatialReference_GetWGS1984();
                // Read the file into DVOF features
                List<DVOFFeature> lstDVOFFeatures = GetDVOFs(txtDVOFDB.Text.Trim(), ipWGS84, ipUTMSpaRef);

                List<IPCatInstance> instancesToProcess = new List<IPCatInstance>();
                // Copies the checked instances into a plain list so the same set is passed to the
                // query and to the per-instance loop.
                for (int instanceIndex = 0; instanceIndex < aeronauticalTreeViewUserControl.InstanceListToProcess().Count; instanceIndex++)
                {
                    instancesToProcess.Add(aeronauticalTreeViewUserControl.InstanceListToProcess().Item(instanceIndex));
                }
                // Open existing DVOF table filtering by mapids
                List<DVOFFeature> lstExistingDVOFFeature = GetExistingDVOFs(instancesToProcess, oFieldIndices, ipUTMSpaRef);

                // Filled by ProcessInstance with copies of existing features taken before they are
                // updated, which serve as the before values for counts.
                List<DVOFFeature> lstOriginalDVOFFeature = new List<DVOFFeature>();

                // Each instance yields one statistic row, grouped by its path in the results
                // dialog.
                foreach (IPCatInstance instance in instancesToProcess)
                {
                    IToolResultStatistic instanceResult = ProcessInstance(instance, lstDVOFFeatures, lstExistingDVOFFeature, lstOriginalDVOFFeature);
                    oToolResultStatisticCollection.Add(instanceResult);
                }

                int iFeaturesUpdatedCount = lstOriginalDVOFFeature.Where(o => o.Updated == true).Count();

                 // All changes from every instance are written together after the loop, in a
                 // single edit session.
                 UpdateFeatures(lstExistingDVOFFeature, lstOriginalDVOFFeature, oFieldIndices, ipUTMSpaRef);

                this.Cursor = Cursors.Default;

                // Shows the created, deleted, updated and up-to-date counts per instance.
                using (ToolResultStatisticsDialog form = new ToolResultStatisticsDialog())
                {
                    form.Text = this.Text;
                    form.Icon = this.Icon;
                    form.ShowIcon = true;
                    form.GroupKeywordCaption = AeronauticalDesktopConstants.ToolResultStatisticInstance;
                    form.Initialize(oToolResultStatisticCollection);
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any failure after the cursor change reaches the shared exception handler under
                // this class's namespace.
                ExceptionHandler.HandleException(typeof(DVOFLoad).Namespace, ex);
            }
        }

        /// <summary>
        /// Maps the change-type codes produced by GetChangeDescription to their display text; any
        /// other code, such as "None", is returned unchanged.
        /// </summary>
        private string GetChangeTypeDescription(string strChangeType)
        {
            switch (strChangeType)
            {
                case "Add":
                    return AeronauticalDesktop.ChangeTypeAdd;
                case "Delete":
                    return AeronauticalDesktop.ChangeTypeDelete;
                case "GeometryMod":
                    return AeronauticalDesktop.ChangeTypeGeometryMod;
                case "AttributeMod":
                    return AeronauticalDesktop.ChangeTypeAttributeMod;
                case "BothMod":
                    return AeronauticalDesktop.ChangeTypeBothMod;
                default:
                    return strChangeType;
            }
        }

        /// <summary>
        /// Writes every feature in the existing list that was updated, marked for deletion or is
        /// new, and builds one reviewer result for each feature it stores or deletes.
        /// </summary>
        private void UpdateFeatures(List<DVOFFeature> ipExistingDVOFFeatureList, List<DVOFFeature> ipOriginalDVOFFeatureList, Dictionary<string, int> oFieldIndices, IProjectedCoordinateSystem ipProjectSpatialReference)
        {
            try
            {
                // A negative OID marks a feature created in ProcessInstance that has not been
                // stored yet.
                var updatedFeatures = ipExistingDVOFFeatureList.Where(o => o.Updated == true || o.IsDelete == true || o.OID < 0).ToList();
                var updatedFeaturesCount = ipOriginalDVOFFeatureList.Where(o => o.Updated == true).Count();

                // With nothing to write, no edit session is started and no reviewer results are
                // written.
                if (updatedFeatures.Count > 0)
                {
                    IRevResultEnum reviewerResults = new RevResultEnumClass();

                    JavaScriptSerializer oJSSerializer = new JavaScriptSerializer();
                    Dictionary<string, string> oNewOIDs = new Dictionary<string, string>();
                    // All creates, updates and deletes share this edit session; it is saved after
                    // the loop or discarded in the catch below.
                    EditSessionHelper oEdit = new EditSessionHelper(m_ipDVOFFeatureClass);
                    oEdit.StartEditing(false);
                    try
                    {
                        foreach (DVOFFeature oFeature in updatedFeatures)
                        {
                            string sChangeDesc = "";
                            IRevResult ipRevResult = new RevResultClass();
                            IFeature ipFeatureCreated = null;
                            string sRevResult = "";
                            IRevResultSpecification ipRevResultSpec = new RevResultSpecificationClass();
                            // Each result uses the dialog title as its check name and the file
                            // path as its parameters, so results can be traced to the run and its
                            // input.
                            ipRevResultSpec.CheckName = this.Text;
                            ipRevResultSpec.ErrorClass = reviewerErrorClass.revErrorClassModification;
                            ipRevResultSpec.ErrorType = (int)ReviewerSolutionErrorTypes.InvalidData;
                            ipRevResultSpec.Parameters = txtDVOFDB.Text;

                            IRevResultHelper ipHelper = new RevResultHelperClass();
                            IRevResource ipRevResource = new RevResourceFeatureClass();

                            // The MapID is recorded on every result, whether the feature is new,
                            // changed or deleted.
                            ipRevResult.ResultProperties.SetProperty("FIELD_Mapid_Txt", oFeature.MapID);

                            // A new feature is described against no original, which gives the
                            // change type "Add"; a new feature marked for deletion gets no feature
                            // and is skipped below.
                            if (oFeature.OID < 0)
                            {
                                if (oFeature.IsDelete == false)
                                {
                                    sChangeDesc = sChangeDesc = GetChangeDescription(null, oFeature, oFieldIndices, ipProjectSpatialReference);
                                    sRevResult = GetChangeTypeDescription(oJSSerializer, sChangeDesc);
                                    ipHelper.PutNotes(ipRevResult, sChangeDesc);

                                    ipRevResultSpec.RevStatus = sRevResult;
                                    ipRevResult.RevErrorSpecification = ipRevResultSpec;
                                    ipFeatureCreated = m_ipDVOFFeatureClass.CreateFeature();
                                }
                            }
                            else
                            {
                                // A stored feature is fetched by OID so its current values can be
                                // described before being overwritten.
                                ipFeatureCreated = m_ipDVOFFeatureClass.GetFeature(oFeature.OID);
                            }

                            if (ipFeatureCreated != null)
                            {
                                // The description must be built before the set_Value calls below;
                                // afterwards the stored values would already equal the new ones.
                                if (oFeature.OID >= 0)
                                {
                                    sChangeDesc = GetChangeDescription(ipFeatureCreated, oFeature, oFieldIndices, ipProjectSpatialReference);
                                    sRevResult = GetChangeTypeDescription(oJSSerializer, sChangeDesc);
                                    ipHelper.PutNotes(ipRevResult, sChangeDesc);
                                    ipRevResultSpec.RevStatus = sRevResult;
                                    ipRevResult.RevErrorSpecification = ipRevResultSpec;
                                }

                                // The result's location is taken from the feature's shape before
                                // Delete, so it describes the feature being removed.
                                if (oFeature.IsDelete == true)
                                {
                                    // Create the ReviewerResult location info		
                                    ipRevResource.Resource = ipFeatureCreated;
                                    ipHelper.AddFeatureResultProperties(ipRevResult, ipFeatureCreated.ShapeCopy, ipRevResource);
                                    reviewerResults.Append(ipRevResult);

                                    ipFeatureCreated.Delete();
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ipFeatureCreated);
                                    ipFeatureCreated = null;
                                }
                                else
                                {
                                    // Every attribute is rewritten whatever changed, so an
                                    // unchanged field is simply written again with its own value.
                                    ipFeatureCreated.set_Value(oFieldIndices["client_key"], oFeature.ClientKey);
                                    ipFeatureCreated.set_Value(oFieldIndices["MAPID"], oFeature.MapID);
                                    ipFeatureCreated.set_Value(oFieldIndices["ShowIt"], oFeature.ShowIt);
                                    ipFeatureCreated.set_Value(oFieldIndices["hgt"], oFeature.Height);
                                    ipFeatureCreated.set_Value(oFieldIndices["elev"], oFeature.Elev);
                                    ipFeatureCreated.set_Value(oFieldIndices["IsMult"], oFeature.IsMulti);
                                    // fc_subtype is always set to 0 and LastUpdate to the local
                                    // time of this write.
                                    ipFeatureCreated.set_Value(oFieldIndices["fc_subtype"], 0);// type 0
                                    ipFeatureCreated.set_Value(oFieldIndices["LastUpdate"], DateTime.Now);
                                    // The CollocatedFeature field is written only when the feature
                                    // class has it.
                                    if (oFieldIndices["CollocatedFeature"] >= 0)
                                    {
                                        ipFeatureCreated.set_Value(oFieldIndices["CollocatedFeature"], oFeature.CollocatedFeature);
                                    }

                                    ipFeatureCreated.Shape = oFeature.FeatureShape;
                                    // Store assigns the OID of a new feature, which is needed
                                    // before the placeholder can be mapped.
                                    ipFeatureCreated.Store();
                                    if (oFeature.OID < 0)
                                    {
                                        // Maps the placeholder to the stored OID, for example "-3"
                                        // to "1045", and replaces the placeholder on the feature
                                        // so the second pass can fetch it.
                                        oNewOIDs.Add(oFeature.OID.ToString(), ipFeatureCreated.OID.ToString());
                                        oFeature.OID = ipFeatureCreated.OID;
                                    }

                                    // Create the ReviewerResult location info		
                                    ipRevResource.Resource = ipFeatureCreated;
                                    ipHelper.AddFeatureResultProperties(ipRevResult, ipFeatureCreated.ShapeCopy, ipRevResource);
                                    reviewerResults.Append(ipRevResult);

                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ipFeatureCreated);
                                    ipFeatureCreated = null;
                                }
                            }
                        }
                        // The collocated lists written above hold the placeholder OIDs of the new
                        // features; now that these are stored, their OIDs replace them.
                        if (oNewOIDs.Count > 0 && oFieldIndices["CollocatedFeature"] >= 0)
                        {
                            foreach (DVOFFeature oFeature in updatedFeatures.Where(o => o.IsDelete == false && o.CollocatedFeature != null))
                            {
                                // Each OID in the list is swapped through the map; with -3 mapped
                                // to 1045 and -5 to 1046, "12,-3,-5" becomes "12,1045,1046", and
                                // the feature is written again only when its list changed.
                                string sCollocatedFeature = String.Join(",", oFeature.CollocatedFeature.Split(',').Select(o => oNewOIDs.ContainsKey(o) ? oNewOIDs[o] : o).ToArray());
                                if (sCollocatedFeature != oFeature.CollocatedFeature)
                                {
                                    IFeature ipFeature = m_ipDVOFFeatureClass.GetFeature(oFeature.OID);
                                    ipFeature.set_Value(oFieldIndices["CollocatedFeature"], sCollocatedFeature);
                                    ipFeature.Store();
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ipFeature);
                                }
                            }
                        }
                        // Edits are saved before reviewer results are written, so results follow
                        // only a successful save.
                        oEdit.StopEditing(true);

                        IReviewerResultsWriter reviewerResultsWriter = new ReviewerResultsWriterClass();
                        // The results writer is bound to the current ArcMap application before it
                        // writes.
                        reviewerResultsWriter.Initialize((ESRI.ArcGIS.Framework.AppRef)FrameworkUtilities.GetCurrentApplication());

                        // Writes the collected results into the session captured in
                        // createButton_Click.
                        IPLTSProcessingErrorCollection errorCollection = reviewerResultsWriter.WriterReviewerResults(m_ipRevSession, reviewerResults, true, false, false, true, reviewerResultsContext.revResultsContextReviewerBatchProc);

                        if (System.Runtime.InteropServices.Marshal.IsComObject(reviewerResults))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(reviewerResults);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any failure in the loop or the writes, unsaved edits are discarded
                        // before the error is reported.
                        oEdit.StopEditing(false);
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the edit session, such as selecting the features to write, are
                // reported here.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Parses a change report back into a TableJson and returns the display text of its first
        /// row's change type, or an empty string when it has no rows.
        /// </summary>
        private string GetChangeTypeDescription(JavaScriptSerializer oJSSerializer, string sChangeDesc)
        {
            TableJson oChangeReport = oJSSerializer.Deserialize<TableJson>(sChangeDesc);
            string sRevResult = "";
            if (oChangeReport.Rows.Count > 0)
            {
                sRevResult = GetChangeTypeDescription(oChangeReport.Rows[0].ChangeType);
            }
            return sRevResult;
        }

        /// <summary>
        /// Builds a one-row JSON change report comparing two in-memory features: "Add" for a null
        /// original, "Delete" when the update is marked for deletion, else attribute and geometry
        /// checks.
        /// </summary>
        private string GetChangeDescription(DVOFFeature ipOrignalFeature, DVOFFeature ipUpdatedFeature)
        {
            string sChangeDesc = "";
            try
            {
                TableJson oChangeReport = new TableJson();
                oChangeReport.TableName = "DVOF";
                List<RowJson> oRowList = new List<RowJson>();
                RowJson oChangedRow = new RowJson();
                oChangedRow.GFID = ipUpdatedFeature.ClientKey;
                List<FieldJson> oFieldList = new List<FieldJson>();
                // "None" remains when neither attributes nor coordinates differ.
                oChangedRow.ChangeType = "None";
                // A null original means the feature is new, so no attributes are compared.
                if (ipOrignalFeature == null)
                {
                    oChangedRow.ChangeType = "Add";
                }
                else
                {
                    if (ipUpdatedFeature.IsDelete == true)
                    {
                        oChangedRow.ChangeType = "Delete";
                    }
                    else
                    {
                        //Check the attributes
                        if (ipOrignalFeature.Elev != ipUpdatedFeature.Elev)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "elev";
                            oFieldJson.OldValue = ipOrignalFeature.Elev.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.Elev.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        if (ipOrignalFeature.Height != ipUpdatedFeature.Height)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "hgt";
                            oFieldJson.OldValue = ipOrignalFeature.Height.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.Height.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        if (ipOrignalFeature.ShowIt != ipUpdatedFeature.ShowIt)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "ShowIt";
                            oFieldJson.OldValue = ipOrignalFeature.ShowIt.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.ShowIt.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        if (ipOrignalFeature.IsMulti != ipUpdatedFeature.IsMulti)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "IsMult";
                            oFieldJson.OldValue = ipOrignalFeature.IsMulti.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.IsMulti.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        // Coordinates are rounded to 7 decimals before comparing, so 1.23456781
                        // and 1.23456784 both become 1.2345678 and count as unchanged; both shapes
                        // are cast to IPoint.
                        if (Math.Round(((IPoint)ipOrignalFeature.FeatureShape).X, 7) != Math.Round(((IPoint)ipUpdatedFeature.FeatureShape).X, 7)
                            || Math.Round(((IPoint)ipOrignalFeature.FeatureShape).Y, 7) != Math.Round(((IPoint)ipUpdatedFeature.FeatureShape).Y, 7))
                        {
                            // A move on top of an attribute change becomes "BothMod"; a move alone
                            // becomes "GeometryMod".
                            oChangedRow.ChangeType = (oChangedRow.ChangeType == "AttributeMod") ? oChangedRow.ChangeType = "BothMod" : oChangedRow.ChangeType = "GeometryMod";
                        }
                    }
                }
                // The field list holds only attribute changes and is empty for "Add", "Delete" and
                // geometry-only changes.
                oChangedRow.Fields = oFieldList;
                oRowList.Add(oChangedRow);
                oChangeReport.Rows = oRowList;
                JavaScriptSerializer oJSSerializer = new JavaScriptSerializer();
                sChangeDesc = oJSSerializer.Serialize(oChangeReport);
            }
            catch (Exception ex)
            {
                // On failure an empty string is returned instead of a report.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return sChangeDesc;
        }
        /// <summary>
        /// Same report as the overload above, but the original is a stored feature, converted first
        /// with the same field indices and projection as the incoming features.
        /// </summary>
        private string GetChangeDescription(IFeature ipOrignalFCFeature, DVOFFeature ipUpdatedFeature, Dictionary<string, int> ipFieldIndices, IProjectedCoordinateSystem ipProjectSpatialReference)
        {
            string sChangeDesc = "";
            try
            {
                TableJson oChangeReport = new TableJson();
                oChangeReport.TableName = "DVOF";
                List<RowJson> oRowList = new List<RowJson>();
                RowJson oChangedRow = new RowJson();
                oChangedRow.GFID = ipUpdatedFeature.ClientKey;
                List<FieldJson> oFieldList = new List<FieldJson>();
                oChangedRow.ChangeType = "None";
                // A null stored feature is the new-feature case in UpdateFeatures, reported as
                // "Add".
                if (ipOrignalFCFeature == null)
                {
                    oChangedRow.ChangeType = "Add";
                }
                else
                {
                    if (ipUpdatedFeature.IsDelete == true)
                    {
                        oChangedRow.ChangeType = "Delete";
                    }
                    else
                    {
                        // Converting through DVOFFeature puts the stored values and geometry in
                        // the same form and projection as the incoming feature before they are
                        // compared.
                        DVOFFeature oOrigninalFeature = new DVOFFeature(ipOrignalFCFeature, ipFieldIndices, ipProjectSpatialReference);
                        //Check the attributes
                        if (oOrigninalFeature.Elev != ipUpdatedFeature.Elev)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "elev";
                            oFieldJson.OldValue = oOrigninalFeature.Elev.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.Elev.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        if (oOrigninalFeature.Height != ipUpdatedFeature.Height)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "hgt";
                            oFieldJson.OldValue = oOrigninalFeature.Height.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.Height.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        if (oOrigninalFeature.ShowIt != ipUpdatedFeature.ShowIt)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "ShowIt";
                            oFieldJson.OldValue = oOrigninalFeature.ShowIt.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.ShowIt.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        if (oOrigninalFeature.IsMulti != ipUpdatedFeature.IsMulti)
                        {
                            FieldJson oFieldJson = new FieldJson();
                            oFieldJson.Field = "IsMult";
                            oFieldJson.OldValue = oOrigninalFeature.IsMulti.ToString();
                            oFieldJson.NewValue = ipUpdatedFeature.IsMulti.ToString();
                            oFieldList.Add(oFieldJson);

                            oChangedRow.ChangeType = "AttributeMod";
                        }

                        // Rounded to 7 decimals, as in the in-memory overload, so tiny floating
                        // differences are not reported as moves.
                        if (Math.Round(((IPoint)oOrigninalFeature.FeatureShape).X, 7) != Math.Round(((IPoint)ipUpdatedFeature.FeatureShape).X, 7)
                            || Math.Round(((IPoint)oOrigninalFeature.FeatureShape).Y, 7) != Math.Round(((IPoint)ipUpdatedFeature.FeatureShape).Y, 7))
                        {
                            // An earlier attribute change turns a move into "BothMod"; otherwise
                            // the move alone gives "GeometryMod".
                            oChangedRow.ChangeType = (oChangedRow.ChangeType == "AttributeMod") ? oChangedRow.ChangeType = "BothMod" : oChangedRow.ChangeType = "GeometryMod";
                        }
                    }
                }
                oChangedRow.Fields = oFieldList;
                oRowList.Add(oChangedRow);
                oChangeReport.Rows = oRowList;
                JavaScriptSerializer oJSSerializer = new JavaScriptSerializer();
                sChangeDesc = oJSSerializer.Serialize(oChangeReport);
            }
            catch (Exception ex)
            {
                // On failure an empty string is returned to UpdateFeatures.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return sChangeDesc;
        }
        /// <summary>
        /// Processes the instance.
        /// </summary>
        /// <param name="ipPCatInstance">The ip P cat instance.</param>
        /// <returns><see cref="IToolResultStatistic"/></returns>
        private IToolResultStatistic ProcessInstance(IPCatInstance ipPCatInstance, List<DVOFFeature> ipDVOFFeatureList, List<DVOFFeature> ipExistingDVOFFeatureList, List<DVOFFeature> ipOriginalDVOFFeatureList)
        {
            // Returned even if processing throws; the property set is attached only after all
            // counts are computed.
            IToolResultStatistic ipResults = new ToolResultStatisticClass();
            try
            {
                // The instance's geometry decides which incoming features belong to this chart.
                IGeometry instanceGeometry = PCatUtilities.GetPCatInstanceGeometry(ipPCatInstance);

                // The instance path serves as the MapID, both to match stored rows and to tag new
                // ones.
                string sMapID = ipPCatInstance.PCatID.Path;

                ipResults.GroupKeyword = sMapID;
                ipResults.LayerName = "DVOF";
                // All four counts start at zero.
                IPropertySet ipPropertySet = new PropertySetClass();
                ipPropertySet.SetProperty(Resources.FeaturesCreated, 0);
                ipPropertySet.SetProperty(Resources.FeaturesDeleted, 0);
                ipPropertySet.SetProperty(Resources.FeaturesUpdated, 0);
                ipPropertySet.SetProperty(Resources.FeaturesUptodate, 0);
                // Used in the filter below, which keeps incoming features whose shape is not
                // disjoint from the instance geometry.
                IRelationalOperator ipRelOp = instanceGeometry as IRelationalOperator;
                // Check each feature if it is in the current map id get a list
                List<DVOFFeature> lstNewDVOFFeatureByMapID = ipDVOFFeatureList.Where(oRow => ipRelOp.Disjoint(oRow.FeatureShape) == false).ToList();

                // Loop through each feature in the file we are bringing in
                foreach (DVOFFeature ipDVOFFeature in lstNewDVOFFeatureByMapID)
                {
                    // For the existing dvof list
                    DVOFFeature ipDVOFFtrExisting = ipExistingDVOFFeatureList.Where(o => o.ClientKey.ToLower() == ipDVOFFeature.ClientKey.ToLower()
                                                                                         && o.MapID.ToLower() == sMapID.ToLower()).FirstOrDefault();

                    // Stored features are matched case-insensitively on client key and MapID,
                    // first match wins; a copy is taken before Update so counts can compare old
                    // and new values, and an unmatched incoming deletion is dropped.
                    if (ipDVOFFtrExisting != null)
                    {
                        ipOriginalDVOFFeatureList.Add(new DVOFFeature(ipDVOFFtrExisting, ipDVOFFtrExisting.MapID));
                        //Found Existing Feature
                        ipDVOFFtrExisting.Update(ipDVOFFeature);
                    }
                    else
                    {
                        // for added coord files
                        if (ipDVOFFeature.IsDelete == false)
                        {
                            // New features go into the existing list tagged with this chart path.
                            // They have no stored OID yet, and UpdateFeatures treats OID < 0 as a
                            // feature to create. Each gets a placeholder OID of its own, which
                            // UpdateFeatures replaces in the collocated lists once it is stored.
                            DVOFFeature ipFeature = new DVOFFeature(ipDVOFFeature, sMapID);
                            // The placeholder is derived from the list size, so with 40 entries
                            // the new feature gets -41 and the next one -42.
                            ipFeature.OID = -1 - ipExistingDVOFFeatureList.Count;
                            ipExistingDVOFFeatureList.Add(ipFeature);
                        }
                    }
                }

                // Ordering by elevation, highest first, makes the first unassigned feature of each
                // cluster its highest member.
                List<DVOFFeature> lstDVOFFeatureByMapID = ipExistingDVOFFeatureList.Where(o => o.MapID.ToLower() == sMapID.ToLower()
                                                                                                && o.IsDelete == false).OrderByDescending(o => o.Elev).ToList();

                // Client keys already placed in a cluster; a feature joins at most one cluster per
                // instance.
                List<string> lstLatestDVOFFeatureClientKey = new List<string>();

                int iFeaturesUpdated = lstDVOFFeatureByMapID.Where(o => o.Updated == true).Count();

                foreach (DVOFFeature oFeatureExisting in lstDVOFFeatureByMapID)
                {
                    // Features the file did not touch also get a copy, so the original list covers
                    // every feature of this map.
                    DVOFFeature ipOriginalRow = ipOriginalDVOFFeatureList.Where(o => o.ClientKey.ToLower() == oFeatureExisting.ClientKey.ToLower()
                                                                                     && o.MapID.ToLower() == sMapID.ToLower()).FirstOrDefault();
                    if(ipOriginalRow == null)
                    {
                       ipOriginalDVOFFeatureList.Add(new DVOFFeature(oFeatureExisting, oFeatureExisting.MapID));
                    }

                    // Only a feature not yet assigned starts a new cluster, and it is the highest
                    // of those left.
                    if (!lstLatestDVOFFeatureClientKey.Contains(oFeatureExisting.ClientKey.ToLower()))
                    {
                        // Check if multi exists go through  Ex
                        ESRI.ArcGIS.Geometry.IRelationalOperator ipRelOpForHighestFeature = oFeatureExisting.BufferedGeometry as ESRI.ArcGIS.Geometry.IRelationalOperator;

                        // The cluster is every unassigned feature whose buffered geometry meets
                        // the seed's, the seed included; with elevations 120, 95 and 80 where only
                        // 95 overlaps 120, the clusters are {120, 95} and {80}.
                        List<DVOFFeature> lstDVOFFeaturesWithinBufferedGeometry = lstDVOFFeatureByMapID.Where(oRow => !lstLatestDVOFFeatureClientKey.Contains(oRow.ClientKey.ToLower())
                                                                                                                      && ipRelOpForHighestFeature.Disjoint(oRow.BufferedGeometry) == false).ToList();

                        // The same comma-separated OID list is stored on every member of the
                        // cluster. New features carry their negative placeholder OIDs here,
                        // because they are not yet stored.
                        string sCollocatedFeature = String.Join(",", lstDVOFFeaturesWithinBufferedGeometry.Where(oRow => !lstLatestDVOFFeatureClientKey.Contains(oRow.ClientKey.ToLower())).Select(o => o.OID.ToString()).ToArray());

                        foreach (DVOFFeature oFeatureNearby in lstDVOFFeaturesWithinBufferedGeometry)
                        {
                            if (!lstLatestDVOFFeatureClientKey.Contains(oFeatureNearby.ClientKey.ToLower()))
                            {
                                // If the highest feature
                                if (oFeatureNearby.ClientKey.ToLower() == oFeatureExisting.ClientKey.ToLower() && oFeatureNearby.OID == oFeatureExisting.OID)
                                {
                                    oFeatureNearby.UpdateMultiandShowIt((lstDVOFFeaturesWithinBufferedGeometry.Count > 1), true);
                                }
                                else
                                {
                                    oFeatureNearby.UpdateMultiandShowIt((lstDVOFFeaturesWithinBufferedGeometry.Count > 1), false);
                                }
                                oFeatureNearby.CollocatedFeature = sCollocatedFeature;
                                // Recording the key keeps this feature out of every later cluster
                                // for this instance.
                                lstLatestDVOFFeatureClientKey.Add(oFeatureNearby.ClientKey.ToLower());
                            }
                        }
                    }
                }
                int iMapIdModified = ipOriginalDVOFFeatureList.Where(o => o.Updated == true).Count();
                // Created counts new features of this map, those still carrying a negative
                // placeholder.
                int iFeaturesCreated = lstDVOFFeatureByMapID.Where(o => o.OID < 0).Count();
                // Deleted counts stored features of this map marked for deletion; new features are
                // excluded by the OID test.
                int iFeaturesDeleted = ipExistingDVOFFeatureList.Where(o => o.IsDelete == true && o.OID >= 0 && o.MapID.ToLower() == sMapID.ToLower()).Count();
                // Updated counts stored, non-deleted features of this map flagged as changed.
                int iFeaturesUpdatedCount = lstDVOFFeatureByMapID.Where(o => o.Updated == true && o.IsDelete == false && o.OID >= 0).Count();
                // Up to date is the rest; with 10 listed features, 3 updated, 2 created and 1
                // deleted, it is 10 - (3 + 2 + 1) = 4.
                int iFeaturesUpToDateCount = lstDVOFFeatureByMapID.Count() - (iFeaturesUpdatedCount + iFeaturesCreated + iFeaturesDeleted);

                ipPropertySet.SetProperty(Resources.FeaturesCreated, iFeaturesCreated);
                ipPropertySet.SetProperty(Resources.FeaturesDeleted, iFeaturesDeleted);
                ipPropertySet.SetProperty(Resources.FeaturesUpdated, iFeaturesUpdatedCount);
                ipPropertySet.SetProperty(Resources.FeaturesUptodate, iFeaturesUpToDateCount);
                // The statistic receives a clone of the property set rather than the set built
                // here.
                ipResults.PropertySet = ((IPropertySet)((IClone)ipPropertySet).Clone()) as IPropertySet;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return ipResults;
        }

        /// <summary>
        /// Loads every stored DVOF feature whose MapID matches a checked instance in a single
        /// query; the list is empty for no instances or when the query fails.
        /// </summary>
        private List<DVOFFeature> GetExistingDVOFs(List<IPCatInstance> ipPCatInstaceList, Dictionary<string, int> oFieldIndices, IProjectedCoordinateSystem ipProjectSpatialReference)
        {
            List<DVOFFeature> lstExistingDVOFFeature = new List<DVOFFeature>();
            try
            {
                // get the mapids to pass to a query filter objects
                if (ipPCatInstaceList.Count > 0)
                {
                    // Each path is single-quoted with inner quotes doubled and null read as empty,
                    // so A'B becomes 'A''B'.
                    var lstMapIDs = ipPCatInstaceList.Select(o => String.Format("'{0}'", (o.PCatID.Path ?? String.Empty).Replace("'", "''"))).ToList();

                    IQueryFilter oQueryFilter = new QueryFilterClass();
                    //We want to grap ALL features regardless of their type
                    oQueryFilter.WhereClause = String.Format("{0} IN ({1})", "MapID", String.Join(",", lstMapIDs.ToArray()));
                    // The cursor recycles its feature object, so each row is converted to a
                    // DVOFFeature before NextFeature is called again.
                    IFeatureCursor queryCursor = m_ipDVOFFeatureClass.Search(oQueryFilter, true);
                    IFeature oFeature = queryCursor.NextFeature();

                    while (oFeature != null)
                    {
                        DVOFFeature dVOFFeature = new DVOFFeature(oFeature, oFieldIndices, ipProjectSpatialReference);
                        lstExistingDVOFFeature.Add(dVOFFeature);
                        oFeature = queryCursor.NextFeature();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return lstExistingDVOFFeature;
        }

        /// <summary>
        /// Reads the file line by line and builds one DVOFFeature per line longer than
        /// MIN_NUM_DVOF_CHARS; shorter lines are skipped.
        /// </summary>
        private List<DVOFFeature> GetDVOFs(string sFileName, ISpatialReference ipWGS84SpatialReference, IProjectedCoordinateSystem ipProjectSpatialReference)
        {
            List<DVOFFeature> lstDVOFFeatures = new List<DVOFFeature>();
            try
            {
                StreamReader oReader = new StreamReader(sFileName);

                string sContent = string.Empty;
                while ((sContent = oReader.ReadLine()) != null)
                {
                    // The length test is strict, so a line of exactly MIN_NUM_DVOF_CHARS
                    // characters is also skipped.
                    if (sContent.Length > mod_GlobalVars.MIN_NUM_DVOF_CHARS)
                    {
                        DVOFFeature ipDVOFFeature = new DVOFFeature(sContent, ipWGS84SpatialReference, ipProjectSpatialReference);
                        lstDVOFFeatures.Add(ipDVOFFeature);
                    }
                }
                oReader.Close();
            }
            catch (Exception ex)
            {
                // A read or parse failure is reported, and the features built before it are still
                // returned.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return lstDVOFFeatures;
        }

        #region Overridden Methods
        /// <summary>
        /// Checking or unchecking an instance re-evaluates whether OK can be pressed.
        /// </summary>
        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            CheckEnabled();
        }

        /// <summary>
        /// OK needs at least one checked instance, a selected reviewer session and a non-empty file
        /// path; every control that affects these three calls this method.
        /// </summary>
        private void CheckEnabled()
        {
            OKButton.Enabled = (aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0
                                && cmbRevSession.SelectedIndex >= 0
                                && !String.IsNullOrEmpty(txtDVOFDB.Text));
        }
        /// <summary>
        /// Closes the dialog and reports any exception raised while closing.
        /// </summary>
        protected override void closeButton_Click(object sender, EventArgs e)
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
        /// <summary>
        /// Used to select the DVOF data file to load
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmdOpenDVOF_Click(object sender, EventArgs e)
        {
            // Sets the filter to .dat, .txt, .log and all files, with the display text taken from
            // resources.
            try
            {
                CommonDialog1Open.Filter = Resources.DVOF_dat + "|*.dat|" + Resources.DVOF_txt + "|*.txt|" + Resources.DVOF_log + "|*.log|" + Resources.DVOF_AllFile + "|*.*";
                CommonDialog1Open.Title = Resources.DVOF_ImportFile;
                //Show the Import open dialog
                DialogResult ShowCommonDialog = CommonDialog1Open.ShowDialog();
                // The path changes only when the user confirms; setting it fires TextChanged,
                // which also runs CheckEnabled.
                if (ShowCommonDialog == DialogResult.OK)
                    txtDVOFDB.Text = CommonDialog1Open.FileName;
                CheckEnabled();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(DVOFLoad).Namespace, ex);
            }
        }

        private void txtDVOFDB_TextChanged(object sender, EventArgs e)
        {
            CheckEnabled();
        }
        #endregion

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base dialog release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places a two-column table in the right panel: the reviewer group with workspace and
        /// session rows on top, then the file label, and the file path box with its browse button
        /// below.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDVOF = new System.Windows.Forms.Label();
            this.txtDVOFDB = new System.Windows.Forms.TextBox();
            this.cmdOpenDVOF = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.grpBoxReviewer = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.lblRevSession = new System.Windows.Forms.Label();
            this.lblRevWorkspace = new System.Windows.Forms.Label();
            this.btnRevSessionNew = new System.Windows.Forms.Button();
            this.cmbRevSession = new System.Windows.Forms.ComboBox();
            this.btnRevWorkspace = new System.Windows.Forms.Button();
            this.txtBoxRevWorkspace = new System.Windows.Forms.TextBox();
            this.CommonDialog1Open = new System.Windows.Forms.OpenFileDialog();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.LeftSplitContainer.Panel1.SuspendLayout();
            this.LeftSplitContainer.Panel2.SuspendLayout();
            this.LeftSplitContainer.SuspendLayout();
            this.RightSplitContainer.Panel2.SuspendLayout();
            this.RightSplitContainer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpBoxReviewer.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // RightSplitContainer.Panel2
            // 
            this.RightSplitContainer.Panel2.Controls.Add(this.tableLayoutPanel1);
            // 
            // lblDVOF
            // 
            this.lblDVOF.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblDVOF, 2);
            this.lblDVOF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDVOF.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDVOF.Location = new System.Drawing.Point(3, 113);
            this.lblDVOF.Name = "lblDVOF";
            this.lblDVOF.Size = new System.Drawing.Size(248, 13);
            this.lblDVOF.TabIndex = 6;
            this.lblDVOF.Text = "Select a raw DVOF data file:";
            // 
            // txtDVOFDB
            // 
            this.txtDVOFDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDVOFDB.Location = new System.Drawing.Point(3, 129);
            this.txtDVOFDB.Name = "txtDVOFDB";
            this.txtDVOFDB.Size = new System.Drawing.Size(194, 21);
            this.txtDVOFDB.TabIndex = 7;
            this.txtDVOFDB.TextChanged += new System.EventHandler(this.txtDVOFDB_TextChanged);
            // 
            // cmdOpenDVOF
            // 
            this.cmdOpenDVOF.AutoSize = true;
            this.cmdOpenDVOF.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOpenDVOF.Location = new System.Drawing.Point(203, 129);
            this.cmdOpenDVOF.Name = "cmdOpenDVOF";
            this.cmdOpenDVOF.Size = new System.Drawing.Size(48, 23);
            this.cmdOpenDVOF.TabIndex = 8;
            this.cmdOpenDVOF.Text = "...";
            this.cmdOpenDVOF.UseVisualStyleBackColor = true;
            this.cmdOpenDVOF.Click += new System.EventHandler(this.cmdOpenDVOF_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.grpBoxReviewer, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblDVOF, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenDVOF, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtDVOFDB, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(254, 399);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // grpBoxReviewer
            // 
            this.grpBoxReviewer.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.grpBoxReviewer, 2);
            this.grpBoxReviewer.Controls.Add(this.tableLayoutPanel7);
            this.grpBoxReviewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBoxReviewer.Location = new System.Drawing.Point(3, 3);
            this.grpBoxReviewer.Name = "grpBoxReviewer";
            this.grpBoxReviewer.Size = new System.Drawing.Size(248, 107);
            this.grpBoxReviewer.TabIndex = 20;
            this.grpBoxReviewer.TabStop = false;
            this.grpBoxReviewer.Text = "Reviewer";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.AutoSize = true;
            this.tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel7.Controls.Add(this.lblRevSession, 0, 2);
            this.tableLayoutPanel7.Controls.Add(this.lblRevWorkspace, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.btnRevSessionNew, 1, 3);
            this.tableLayoutPanel7.Controls.Add(this.cmbRevSession, 0, 3);
            this.tableLayoutPanel7.Controls.Add(this.btnRevWorkspace, 1, 1);
            this.tableLayoutPanel7.Controls.Add(this.txtBoxRevWorkspace, 0, 1);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 4;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(242, 87);
            this.tableLayoutPanel7.TabIndex = 0;
            // 
            // lblRevSession
            // 
            this.lblRevSession.AutoSize = true;
            this.lblRevSession.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRevSession.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRevSession.Location = new System.Drawing.Point(3, 44);
            this.lblRevSession.Name = "lblRevSession";
            this.lblRevSession.Size = new System.Drawing.Size(155, 13);
            this.lblRevSession.TabIndex = 7;
            this.lblRevSession.Text = "Session";
            this.lblRevSession.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRevWorkspace
            // 
            this.lblRevWorkspace.AutoSize = true;
            this.lblRevWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRevWorkspace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRevWorkspace.Location = new System.Drawing.Point(3, 0);
            this.lblRevWorkspace.Name = "lblRevWorkspace";
            this.lblRevWorkspace.Size = new System.Drawing.Size(155, 13);
            this.lblRevWorkspace.TabIndex = 6;
            this.lblRevWorkspace.Text = "Workspace";
            this.lblRevWorkspace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnRevSessionNew
            // 
            this.btnRevSessionNew.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnRevSessionNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRevSessionNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRevSessionNew.Location = new System.Drawing.Point(164, 60);
            this.btnRevSessionNew.MinimumSize = new System.Drawing.Size(75, 24);
            this.btnRevSessionNew.Name = "btnRevSessionNew";
            this.btnRevSessionNew.Size = new System.Drawing.Size(75, 24);
            this.btnRevSessionNew.TabIndex = 5;
            this.btnRevSessionNew.Text = "New...";
            this.btnRevSessionNew.UseVisualStyleBackColor = true;
            this.btnRevSessionNew.Click += new System.EventHandler(this.btnRevSessionNew_Click);
            // 
            // cmbRevSession
            // 
            this.cmbRevSession.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbRevSession.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRevSession.FormattingEnabled = true;
            this.cmbRevSession.Location = new System.Drawing.Point(3, 60);
            this.cmbRevSession.Name = "cmbRevSession";
            this.cmbRevSession.Size = new System.Drawing.Size(155, 21);
            this.cmbRevSession.TabIndex = 4;
            this.cmbRevSession.SelectedIndexChanged += new System.EventHandler(this.cmbRevSession_SelectedIndexChanged);
            // 
            // btnRevWorkspace
            // 
            this.btnRevWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRevWorkspace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRevWorkspace.Location = new System.Drawing.Point(164, 16);
            this.btnRevWorkspace.MinimumSize = new System.Drawing.Size(75, 24);
            this.btnRevWorkspace.Name = "btnRevWorkspace";
            this.btnRevWorkspace.Size = new System.Drawing.Size(75, 25);
            this.btnRevWorkspace.TabIndex = 3;
            this.btnRevWorkspace.Text = "...";
            this.btnRevWorkspace.UseVisualStyleBackColor = true;
            this.btnRevWorkspace.Click += new System.EventHandler(this.btnRevWorkspace_Click);
            // 
            // txtBoxRevWorkspace
            // 
            this.txtBoxRevWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBoxRevWorkspace.Location = new System.Drawing.Point(3, 16);
            this.txtBoxRevWorkspace.Name = "txtBoxRevWorkspace";
            this.txtBoxRevWorkspace.ReadOnly = true;
            this.txtBoxRevWorkspace.Size = new System.Drawing.Size(155, 21);
            this.txtBoxRevWorkspace.TabIndex = 2;
            // 
            // CommonDialog1Open
            // 
            this.CommonDialog1Open.FileName = "openFileDialog1";
            // 
            // DVOFLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(513, 453);
            this.Name = "DVOFLoad";
            this.Text = "DVOF Load";
            this.Load += new System.EventHandler(this.DVOFLoad_Load);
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
            this.grpBoxReviewer.ResumeLayout(false);
            this.grpBoxReviewer.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.ResumeLayout(false);
        }
    }
    #endregion
}
