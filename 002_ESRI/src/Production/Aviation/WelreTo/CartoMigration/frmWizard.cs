/*
 * A three-tab wizard copies features of chosen feature classes and MapIDs from a source
 * geodatabase into a target, both holding the ZalteLio classes. The tabs pick the workspaces, then
 * classes listed from the source, then MapIDs from its CartoFeatureCreateLUT table; only
 * ActivateTab switches tabs. Finish runs Migrate, which for each class groups source features by
 * MapID, deletes the target's rows for those MapIDs, copies the features, then their annotation
 * and multi-feature classes, repointing links through source-to-target OID maps. Unlinked
 * annotation classes and three lookup tables follow. Key field names, MapID clause, progressor and
 * log are shared fields set before workers read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data;
using System.Drawing;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.CartoUI;
using ESRI.Production.Desktop;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using System.Linq.Expressions;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.ArcGIS.Editor;

namespace ESRI.Production.Aviation.WelreTo.CartoMigration
{
    /// <summary>
    /// The attributes expose the dialog to COM without a generated class interface and fix its
    /// class identifier with the Guid, so a registration that names that identifier keeps finding
    /// this class.
    /// </summary>
    [
      ComVisible(true), ClassInterface(ClassInterfaceType.None),
      Guid("C1165418-FAEF-4B63-AFD1-A9A0BA5B25E3")
    ]
    public class frmWizard : BaseDialog
    {
        #region Private objects
        
        /// <summary>
        /// Set only by the browse buttons, and only for feature workspaces that pass
        /// IsZalteLioWorkspace.
        /// </summary>
        private IFeatureWorkspace m_pSourceFW = null;
        /// <summary>
        /// Target workspace. It is set only by the target browse button and only for feature
        /// workspaces that pass IsZalteLioWorkspace. Every edit session of the migration is opened
        /// on it as an IWorkspaceEdit, and every target class and table is opened from it by the
        /// source's name.
        /// </summary>
        private IFeatureWorkspace m_pTargetFW = null;
        /// <summary>
        /// MapIDs checked on the third tab, taken when Finish is pressed. SetUpSrcDictionary turns
        /// them into m_sWhereClause and one feature list per MapID, and the lookup-table and
        /// unlinked annotation passes loop over them. The list follows the check box item order,
        /// which is sorted.
        /// </summary>
        private List<string> m_colMapIDs;
        /// <summary>
        /// Feature class names checked on the second tab, taken when Next leaves that tab; Migrate
        /// processes them one after another in this order, opening each by name in both workspaces.
        /// </summary>
        private List<string> m_colFCNames;
        /// <summary>
        /// Names of the lookup tables copied by MapID at the end of Migrate; the list is filled
        /// there and not before.
        /// </summary>
        private List<string> m_colTblNames;
        /// <summary>
        /// Log writer created and turned on in frmWizard_Load. Every stage of the migration writes
        /// progress lines and per-feature failures to it, so Load has to have run before Migrate.
        /// </summary>
        private ITraceDebugger m_pTraceDebugger;
        /// <summary>
        /// Progress bar of the dialog made in DisplayProgressWindow; it is null until that method
        /// runs. Each worker method sets its own range, position, step and message before its loop,
        /// so nothing set by one method is relied on by the next.
        /// </summary>
        private IStepProgressor m_pStepProgressor;
        /// <summary>
        /// Same progress dialog seen as IProgressDialog2; Migrate and the unlinked annotation pass
        /// write the current class, table or count into its Description.
        /// </summary>
        private IProgressDialog2 m_pProgDlg;
        /// <summary>
        /// Cancel tracker handed to the progress dialog factory, with cancel on click and on key
        /// press turned on when it is created.
        /// </summary>
        private ITrackCancel m_pTrackCancel;
        /// <summary>
        /// MapID filter built by SetUpSrcDictionary, such as MAPID = 'A' or MAPID IN ('A','B').
        /// Migrate reads it right after that call to delete the target's features of the chosen
        /// MapIDs, so SetUpSrcDictionary has to run first for each class.
        /// </summary>
        private string m_sWhereClause;

        /// <summary>
        /// Key field name on the target side: client_key if the class has it, else NIMAKEY, else
        /// OBJECTID. Migrate sets it again for each selected class; GetTargetMasters keys the
        /// masters on it and MigrateChangeovers queries target routes with it.
        /// </summary>
        private string TARGET_KEY_FIELD;
        /// <summary>
        /// Same choice made on the source class. MigrateFeaturesInFC reads each feature's master
        /// key from this field, and when it is OBJECTID no MasterOID link is made;
        /// SetUpSrcDictionary and MigrateChangeovers also read it.
        /// </summary>
        private string SOURCE_KEY_FIELD;
        /// <summary>
        /// Caption for every message box, read from resources in frmWizard_Load.
        /// </summary>
        private string APP_CAPTION;
        /// <summary>
        /// Boundary shape rule taken from the advanced form at Finish. With 0 new features keep the
        /// copied source shape; with 2 each new AirBoundaryArea, LandBoundaryArea or
        /// SpecialUseAirspace feature takes the shape of its target master; with 4 the source shape
        /// is written onto that master instead.
        /// </summary>
        private short m_iShapeOption;

        /// <summary>
        /// Class names copied without looking up target masters. Key and value are the same name,
        /// so only ContainsKey matters; the names are added in frmWizard_Load and compared with
        /// exact case.
        /// </summary>
        private Dictionary<string, string> m_pFCsWithoutMasters;
        /// <summary>
        /// Source path the class and MapID lists were last loaded for. Next on the first tab
        /// reloads both lists only when the text box path differs from it, so checks made on later
        /// tabs survive going back and forward with the same source.
        /// </summary>
        private string m_sOldSrcGdbPath = "";
        /// <summary>
        /// Advanced options dialog, created in frmWizard_Load so Finish can read its radio buttons
        /// even when the user never opened it.
        /// </summary>
        private frmAdvanced frmAdv;

        // "Wousnt me" flag
        private bool m_blnSelectedByCode;

        /// <summary>
        /// Used by IsZalteLioWorkspace to test for the required feature classes.
        /// </summary>
        private IAeroUtilities m_ipAeroUtilities = new AeroUtilitiesClass();

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the designer controls; a failure is passed to ExceptionHandler instead of
        /// escaping the constructor.
        /// </summary>
        public frmWizard()
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region Public interface

        #region Button event handlers

        /// <summary>
        /// Shows the advanced options modally. One frmAdvanced instance is reused for every click,
        /// so the radio choice made here stays set until Finish reads it.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            try
            {
                // frmWizard_Load normally creates it; this covers the case where Load threw before
                // reaching that line.
                if (this.frmAdv == null)
                    this.frmAdv = new frmAdvanced();
                this.frmAdv.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Steps one tab back. It goes through ActivateTab because sstabSteps_Selecting cancels any
        /// tab change not made by code; on the first tab there is nothing to go back to and the
        /// click does nothing.
        /// </summary>
        private void cmdBack_Click(object sender, EventArgs e)
        {
            try
            {
                switch (this.sstabSteps.SelectedIndex)
                {
                    case 1: // On selecing FCs panel
                        this.ActivateTab(0);
                        break;
                    case 2: // on selecting MapIDs panel
                        this.ActivateTab(1);
                        break;
                    case 0: // on Select GDB panel
                        break;
                } // end switch
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Closes the wizard only after the user answers Yes to the warning; No leaves every choice
        /// and both lists in place.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCancelMsg, this.APP_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Drives the wizard forward. Each tab's inputs are checked before moving on, and on the
        /// last tab a confirmation starts the migration and closes the dialog when it returns; a
        /// failed check leaves the wizard on the same tab.
        /// </summary>
        private void cmdNext_Click(object sender, EventArgs e)
        {
            try
            {
                switch (this.sstabSteps.SelectedIndex)
                {
                    // First tab: both workspaces must be chosen and have different paths before
                    // the class and MapID lists are filled from the source.
                    case 0:
                        if (this.ValidateStep1Inputs())
                        {
                            // Lists are rebuilt only for a new source path. Example: choose A,
                            // Next, Back, Next with A still chosen, and the checked classes stay;
                            // choose B instead and both lists are cleared and refilled from B.
                            if (this.m_sOldSrcGdbPath != this.txtSourceGDB.Text)
                            {
                                this.RefreshFeatClassList();
                                this.RefreshMapIDList();

                                this.m_sOldSrcGdbPath = this.txtSourceGDB.Text;
                            }

                            this.ActivateTab(1);
                        }

                        break;
                    // Second tab: the checked class names are copied into m_colFCNames when Next
                    // is pressed, so a change to the checks only counts once Next is pressed
                    // again.
                    case 1:
                        if (this.ValidateStep2Inputs())
                        {
                            this.m_colFCNames = this.GetSelectedFeatureClassNames();

                            this.ActivateTab(2);
                        }

                        break;
                    // Last tab: at least one MapID must be checked, then a Yes/No question is
                    // asked before the run, which deletes the target's rows for the chosen MapIDs
                    // before copying.
                    case 2:
                        if (this.ValidateStep3Inputs())
                        {
                            // Taken from the current checks just before the run starts.
                            this.m_colMapIDs = this.GetSelectedMapIDs();

                            DialogResult dlgResult = System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigDelMessage, this.APP_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            // Any answer other than No or Cancel goes on to the migration.
                            if ((!(dlgResult == DialogResult.No)) && (!(dlgResult == DialogResult.Cancel)))
                            {
                                
                                
                                // The two workspace paths head the log for this run, between blank
                                // lines.
                                IWorkspace pSrcWS = this.m_pSourceFW as IWorkspace;
                                IWorkspace pTargetWS = this.m_pTargetFW as IWorkspace;
 				this.m_pTraceDebugger.PrintDebug(string.Empty);
                                if (pSrcWS != null)
                                {
                                    this.m_pTraceDebugger.PrintDebug (string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcDBPath, pSrcWS.PathName));
                                    pSrcWS = null;
                                }

                                if (pTargetWS != null)
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigTargetDBPath, pTargetWS.PathName));
                                    pTargetWS = null;
                                }

                                // Maps the advanced radio buttons to m_iShapeOption. Example: with
                                // m_radioTarget checked the value is 2, and for each boundary
                                // feature whose master is found, MigrateFeaturesInFC replaces the
                                // copied shape with the master's shape.
                                if (this.frmAdv.m_radioTreatEqually.Checked == true)
                                {
                                    this.m_iShapeOption = 0;
                                }
                                else if (this.frmAdv.m_radioTarget.Checked == true)
                                {
                                    this.m_iShapeOption = 2; 
                                }
                                else
                                {
                                    this.m_iShapeOption = 4;
                                }

                                this.m_pTraceDebugger.PrintDebug(string.Empty);
                                // Migrate runs inside this click handler and handles its own
                                // exceptions, so once it returns the end time is logged, the
                                // completion box is shown and the dialog closes.
                                this.Migrate();
                                this.m_pTraceDebugger.PrintDebug(string.Empty);
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigToolEnd,DateTime.Now));
                                MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigComplete, this.APP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                this.Close();
                            }
                        }
                        break;
                } // end switch
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Accepts only a feature workspace with the ZalteLio classes. Any other pick, or an error,
        /// clears the source selection. Cancelling the browser returns null and keeps the previous
        /// selection.
        /// </summary>
        private void cmdOpenSourceGdb_Click(object sender, EventArgs e)
        {
            IWorkspace pWS = null;

            try
            {
                this.Cursor = Cursors.WaitCursor; 
                // Pick the source geodatabase
                pWS = ESRI.Production.Desktop.CatalogUtilities.BrowseForWorkspace(this.Handle.ToInt32(), ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSelSrcWS, ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigOpen, string.Empty);

                if (pWS != null)
                {
                    // IsZalteLioWorkspace shows its own warning when a class is missing, so the
                    // else branch only clears the text box and the field.
                    if ((pWS is IFeatureWorkspace) && (IsZalteLioWorkspace(pWS)))
                    {
                        this.txtSourceGDB.Text = pWS.PathName;
                        this.m_pSourceFW = pWS as IFeatureWorkspace;
                    }
                    else
                    {
                        this.txtSourceGDB.Text = string.Empty;
                        this.m_pSourceFW = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // An error during the browse or the check leaves no source chosen, so
                // ValidateStep1Inputs stops the wizard on this tab until a new pick succeeds.
                this.txtSourceGDB.Text = string.Empty;
                this.m_pSourceFW = null;

                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                pWS = null;
                // The wait cursor is reset in every outcome, including a cancelled browse.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true only when all six named feature classes exist, checked in the listed order.
        /// The first missing one shows a warning and ends the loop with false; any exception gives
        /// false with no message.
        /// </summary>
        private bool IsZalteLioWorkspace(IWorkspace ipWorkspace)
        {
            bool boolWorkspace = true;
            try
            {
                // The classes whose presence marks a workspace as usable by the wizard; both
                // source and target are checked against the same list.
                string[] strClassNames = new string[6]{"Airports", "ATSRoutes", "ORTCA", "Airspace", "MultiNavaids", "Waypoints"};
                for (int i = 0; i < strClassNames.Length; i++)
                {
                    boolWorkspace = m_ipAeroUtilities.Workspace_FeatureClassExists(ipWorkspace as IFeatureWorkspace, strClassNames[i]);
                    if (boolWorkspace == false)
                    {
                        System.Windows.Forms.MessageBox.Show("Selected database does not implement ZalteLio schema",this.Text,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                boolWorkspace = false;
            }

            return boolWorkspace;
        }

        /// <summary>
        /// Same flow as the source button, for the target: only a feature workspace with the
        /// ZalteLio classes is kept, any other pick or an error clears the choice, and a cancelled
        /// browse keeps the earlier one.
        /// </summary>
        private void cmdOpenTargetGdb_Click(object sender, EventArgs e)
        {
            IWorkspace pWS = null;

            try
            {
                this.Cursor = Cursors.WaitCursor; 
                // Pick the target geodatabase
                pWS = ESRI.Production.Desktop.CatalogUtilities.BrowseForWorkspace(this.Handle.ToInt32(), ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSelTargetWS, ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigOpen, string.Empty);

                if (pWS != null)
                {
                    if (pWS is IFeatureWorkspace && IsZalteLioWorkspace(pWS))
                    {
                        this.txtTargetGDB.Text = pWS.PathName;
                        this.m_pTargetFW = pWS as IFeatureWorkspace;
                    }
                    else
                    {
                        this.txtTargetGDB.Text = string.Empty;
                        this.m_pTargetFW = null;
                    }
                }
            }
            catch (Exception ex)
            {
                this.txtTargetGDB.Text = string.Empty;
                this.m_pTargetFW = null;

                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                pWS = null;
            }
        }

        /// <summary>
        /// The select-all and clear-all buttons of both lists all go through SelectAllInListbox
        /// with true or false.
        /// </summary>
        private void cmdSelAllFC_Click(object sender, EventArgs e)
        {
            try
            {
                this.SelectAllInListbox(this.lstFeatClasses, true);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void cmdClrAllFC_Click(object sender, EventArgs e)
        {
            try
            {
                this.SelectAllInListbox(this.lstFeatClasses, false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void cmdSelAllMapIDs_Click(object sender, EventArgs e)
        {
            try
            {
                this.SelectAllInListbox(this.lstMapIDs, true);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        
        private void cmdClrAllMapIDs_Click(object sender, EventArgs e)
        {
            try
            {
                this.SelectAllInListbox(this.lstMapIDs, false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region Form event handlers

        /// <summary>
        /// Sets every item of a checked list box to bSelect. The box is disabled while the items
        /// change and enabled again after; an empty box is not touched.
        /// </summary>
        private void SelectAllInListbox(CheckedListBox lstBox, bool bSelect)
        {
            try
            {
                if (lstBox.Items.Count > 0)
                {
                    lstBox.Enabled = false;
                    
                    for (int i = 0; i < lstBox.Items.Count; i++)
                    {
                        lstBox.SetItemChecked(i, bSelect);
                    }
                    
                    lstBox.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Prepares the run state once when the dialog loads: caption, the advanced form, the
        /// no-master class names, the trace log and the default shape option, then shows the first
        /// tab.
        /// </summary>
        private void frmWizard_Load(object sender, EventArgs e)
        {
            try
            {
                this.m_sOldSrcGdbPath = string.Empty;
                this.APP_CAPTION = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigTool;

                this.frmAdv = new frmAdvanced();
                this.m_pFCsWithoutMasters = new Dictionary<string, string>();
                
                // Carto Features which should not have masters.
                this.m_pFCsWithoutMasters.Add("DVOF", "DVOF");
                this.m_pFCsWithoutMasters.Add("Grids", "Grids");
                this.m_pFCsWithoutMasters.Add("ChartNotes", "ChartNotes");
                this.m_pFCsWithoutMasters.Add("Contours", "Contours");
                this.m_pFCsWithoutMasters.Add("FacilityFormingRadials", "FacilityFormingRadials");
                this.m_pFCsWithoutMasters.Add("SpotHeight", "SpotHeight");
                this.m_pFCsWithoutMasters.Add("GridPoint", "GridPoint");
                
                // The log file path is the CFMigLog format filled with the user's log folder, and
                // the start time is the first line written to it.
                this.m_pTraceDebugger = new ESRI.Production.Engine.TraceDebuggerClass();
                this.m_pTraceDebugger.SetDebugFile(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigLog, AeroLogPaths.GetUserLogPath()));
                this.m_pTraceDebugger.TurnOn();
                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigToolStart,DateTime.Now));

                // Default boundary shape rule until Finish reads the advanced form.
                this.m_iShapeOption = 0;

                // Goes through ActivateTab so the Selecting handler lets the change through and
                // Back starts disabled.
                this.ActivateTab(0);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Drops the references the form holds, including the workspaces, lists, progress objects,
        /// log writer and advanced form.
        /// </summary>
        private void frmWizard_FormClosed(object sender, EventArgs e)
        {
            try
            {
                this.m_pFCsWithoutMasters = null;
                this.m_pSourceFW = null;
                this.m_pTargetFW = null;
                this.m_colMapIDs = null;
                this.m_colFCNames = null;
                this.m_colTblNames = null;
                this.m_pTraceDebugger = null;
                this.m_pStepProgressor = null;
                this.m_pProgDlg = null;
                this.m_pTrackCancel = null;
                this.frmAdv = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Keeps the buttons in step with the tab: Back is off on the first tab, and the Next
        /// button reads Finish on the last one.
        /// </summary>
        private void sstabSteps_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                switch (this.sstabSteps.SelectedIndex)
                {
                    case 0:
                        this.cmdBack.Enabled = false;
                        this.cmdNext.Text = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigNext;
                        break;
                    case 1:
                        this.cmdBack.Enabled = true;
                        this.cmdNext.Text = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigNext;
                        break;
                    case 2:
                        this.cmdBack.Enabled = true;
                        this.cmdNext.Text = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFinish;
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// The only path by which the code changes tab. The flag is raised before SelectTab so
        /// sstabSteps_Selecting does not cancel the change, then lowered so clicks on tab headers
        /// are cancelled again.
        /// </summary>
        private void ActivateTab(int iTab)
        {
            this.m_blnSelectedByCode = true;
            this.sstabSteps.SelectTab(iTab);

            // Ensure back button is enabled/diabled
            this.cmdBack.Enabled = iTab > 0;

            this.m_blnSelectedByCode = false;
        }
        
        /// <summary>
        /// Draws each tab header because the tabs are owner-drawn: text centred both ways, gray for
        /// tabs not selected, black on a rectangle grown for the selected one.
        /// </summary>
        private void sstabSteps_DrawItem(object sender, DrawItemEventArgs e)
        {
            SolidBrush oBrush = null;

            try
            {
                TabPage oTabPage = this.sstabSteps.TabPages[e.Index];
                Rectangle oTabRect = this.sstabSteps.GetTabRect(e.Index);
 
                oBrush = new SolidBrush(Color.Gray);
             
                StringFormat oStringFormat = new StringFormat();
                oStringFormat.Alignment = StringAlignment.Center;
                oStringFormat.LineAlignment = StringAlignment.Center;
             
                // The Selected flag is tested by masking the state; any nonzero result counts as
                // selected.
                if (Convert.ToBoolean(e.State & DrawItemState.Selected))
                {
                    oBrush.Color = Color.Black;
                    // The selected header's text area grows by two pixels on each side.
                    oTabRect.Inflate(2, 2);
                } // end if
                 
                e.Graphics.DrawString(oTabPage.Text, e.Font, oBrush, oTabRect, oStringFormat);
            }
            catch (Exception ex)
            {
                // Trace the execption
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                oBrush.Dispose();
            }    
        }

        /// <summary>
        /// Checks the first tab in order: neither workspace, no source, no target, or the same path
        /// for both. Each failure shows its own warning and returns false; an exception also gives
        /// false.
        /// </summary>
        private bool ValidateStep1Inputs()
        {
            try
            {
                // Both missing gets one combined message instead of two separate ones.
                if ((this.m_pSourceFW == null) && (this.m_pTargetFW == null))
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcTgtEmpty, this.APP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (this.m_pSourceFW == null)
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcWSEmpty, this.APP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (this.m_pTargetFW == null)
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigTgtWSEmpty, this.APP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The paths are compared as exact, case-sensitive strings.
                IWorkspace pSrc = this.m_pSourceFW as IWorkspace;
                IWorkspace pTargetDB = this.m_pTargetFW as IWorkspace;
                if (pSrc.PathName == pTargetDB.PathName)
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSRCTGTSame, this.APP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return false;
        }

        #endregion

        #endregion

        /// <summary>
        /// Opens the source CartoFeatureCreateLUT table by name; any failure, including a missing
        /// table, returns null without a message, and RefreshMapIDList then leaves its list as it
        /// was.
        /// </summary>
        private ITable OpenCartoCreateLUT(IFeatureWorkspace pFeatWksp)
        {
            try
            {
                ITable pTable = GeodatabaseUtilities.Workspace_OpenTable(pFeatWksp as IWorkspace, "CartoFeatureCreateLUT");
                return pTable;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the distinct, trimmed, non-empty MapID values of the table in the order rows
        /// come back. A null table or a table without a MapID field gives null rather than an empty
        /// list; an error returns what was gathered so far.
        /// </summary>
        private List<string> GetUniqueMapIDsFromCaroCreateLUT(ITable pLUT)
        {
            ICursor pCursor = null;
            IRow pRow = null;
            List<string> colMapIDs = null;

            try
            {
                if (!(pLUT == null))
                {
                    int iFldMapID = -1;
                    iFldMapID = pLUT.FindField("MapID");

                    if (iFldMapID != -1)
                    {
                        colMapIDs = new List<string>();
                        string sClause = string.Format("NOT {0} is NULL", "MapID");

                        IQueryFilter pQF = new QueryFilterClass();
                        pQF.WhereClause = sClause;
                        pQF.SubFields = "MapID";

                        string sMapID = string.Empty;

                        // The search gets no filter, so every row is read; a null value turns into
                        // an empty string and is skipped below. The cursor recycles its row, so
                        // each value is turned into a string before the next fetch.
                        pCursor = pLUT.Search(null, true);
                        pRow = pCursor.NextRow();
                        while (!(pRow == null))
                        {
                            sMapID = pRow.get_Value(iFldMapID).ToString().Trim();

                            if (!(sMapID == string.Empty))
                            {
                                // Duplicates are dropped with a list lookup. Example: rows MAP1,
                                // MAP2 and ' MAP1 ' give MAP1 and MAP2.
                                if (!colMapIDs.Contains(sMapID))
                                {
                                    colMapIDs.Add(sMapID);
                                }
                            }

                            if (!(pRow==null))
                            {
                                Marshal.ReleaseComObject(pRow);
                                pRow = null;
                            }

                            pRow = pCursor.NextRow();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (!(pRow == null))
                {
                    Marshal.ReleaseComObject(pRow);
                    pRow = null;
                }

                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }

            return colMapIDs;
        }

        #region Methods to Retrieve data from databases

        /// <summary>
        /// Reloads the MapID list from the source's CartoFeatureCreateLUT. A missing table or field
        /// returns before the list is cleared, so the old entries remain; a reload clears every
        /// earlier check.
        /// </summary>
        private void RefreshMapIDList()
        {
            ITable pTable = null;

            try
            {
                System.Windows.Forms.Cursor crsrOld = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                List<string> colMapIDs = null;

                pTable = OpenCartoCreateLUT(this.m_pSourceFW);

                if (pTable == null)
                {
                    return;
                }

                colMapIDs = GetUniqueMapIDsFromCaroCreateLUT(pTable);

                if (colMapIDs == null)
                {
                    return;
                }

                this.lstMapIDs.Items.Clear();
                
                foreach (string sName in colMapIDs)
                {
                    this.lstMapIDs.Items.Add(sName);
                }

                this.Cursor = crsrOld;
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (!(pTable == null))
                {
                    Marshal.ReleaseComObject(pTable);
                    pTable = null;
                }
            }
        }
  
        /// <summary>
        /// Reloads the class list from the source workspace. A null result, which means the listing
        /// failed, leaves the old entries; otherwise clearing drops every earlier check.
        /// </summary>
        private void RefreshFeatClassList()
        {
            try
            {
                List<string> colNames = GetFeatClassNameListFromFeatWksp(this.m_pSourceFW);

                if (colNames == null)
                {
                    return;
                }

                this.lstFeatClasses.Items.Clear();
                
                foreach (string sName in colNames)
                {
                    this.lstFeatClasses.Items.Add(sName);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Lists names of simple feature classes in the workspace, both standalone and inside
        /// feature datasets, leaving out classes Function.IsMultiFeatureFCByName flags and every
        /// class of a dataset named MASKINGFEATURES. Names come from Function.GetTblName; an error
        /// returns null.
        /// </summary>
        private List<string> GetFeatClassNameListFromFeatWksp(IFeatureWorkspace pFeatWksp)
        {
            try
            {
                string sName = string.Empty;
                this.Cursor = Cursors.WaitCursor;
                
                List<string> colFeatClasses = new List<string>();

                IWorkspace wksp = pFeatWksp as IWorkspace;
                // Every dataset type is enumerated; the switch below picks out feature datasets
                // and feature classes.
                IEnumDatasetName pEnumDs = wksp.get_DatasetNames(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTAny);
                IDatasetName dsName = pEnumDs.Next();

                //move to next dataset after each pass
                for (; !(dsName == null); dsName = pEnumDs.Next())
                {
                    // Feature datasets are handled inside their case and end with continue; a
                    // standalone feature class breaks out of the switch to the code after it; any
                    // other dataset type is passed over.
                    switch (dsName.Type)
                    {
                        case ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureDataset:
                            IFeatureDatasetName fdsName = dsName as IFeatureDatasetName;
                            ESRI.ArcGIS.Geodatabase.IDataset pDS = pFeatWksp.OpenFeatureDataset(dsName.Name);
                            // The dataset name is taken without its owner and upper-cased, so the
                            // masking dataset is skipped however it is cased or owned.
                            if (ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(pDS).ToUpper() != "MASKINGFEATURES")
                            {
                                IEnumDatasetName pEnumFC = fdsName.FeatureClassNames;
                                IFeatureClassName pFCN = pEnumFC.Next() as IFeatureClassName;

                                while (!(pFCN == null))
                                {
                                    // Only simple features count; annotation and other feature
                                    // types stay off the list.
                                    if (pFCN.FeatureType == ESRI.ArcGIS.Geodatabase.esriFeatureType.esriFTSimple)
                                    {
                                        IDatasetName dnFC = pFCN as IDatasetName;
                                        sName = Function.GetTblName(wksp, dnFC.Name);

                                        if (!Function.IsMultiFeatureFCByName(sName))
                                        {
                                            colFeatClasses.Add(sName);
                                        }
                                    }

                                    pFCN = pEnumFC.Next() as IFeatureClassName;
                                }
                            }
                            continue;
                        case ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureClass:
                            break;
                        default:
                            continue;
                    }

                    // Standalone feature class: same simple-type and multi-feature tests as inside
                    // datasets.
                    IFeatureClassName pFCN2 = dsName as IFeatureClassName;
                    if (pFCN2.FeatureType == ESRI.ArcGIS.Geodatabase.esriFeatureType.esriFTSimple)
                    {
                        IDatasetName dsNameFC = pFCN2 as IDatasetName;
                        sName = Function.GetTblName(wksp, dsNameFC.Name);

                        if (!Function.IsMultiFeatureFCByName(sName))
                        {
                            colFeatClasses.Add(sName);
                        }
                    }
                } // end for

                this.Cursor = Cursors.Default;

                return colFeatClasses;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            return null;
        }
        #endregion

        #region Methods to retrieve selected items from listboxes

        /// <summary>
        /// Always returns true, so the wizard moves on even with no class checked; Migrate then
        /// runs its class loop zero times and still does the unlinked annotation and lookup-table
        /// passes.
        /// </summary>
        private bool ValidateStep2Inputs()
        {
            try
            {
                // Currently do not really have to much to validate here.
                // The FC list is populated when entering this step
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            return false;
        }

        /// <summary>
        /// At least one MapID must be checked; otherwise a warning is shown and false returned,
        /// keeping the wizard on this tab.
        /// </summary>
        private bool ValidateStep3Inputs()
        {
            try
            {
                if (this.lstMapIDs.CheckedIndices.Count > 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigPlsSelMapIDs, this.APP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return false;
        }

        /// <summary>
        /// Checked class names in list order, or null after an error.
        /// </summary>
        private List<string> GetSelectedFeatureClassNames()
        {
            try
            {
                return this.GetSelectedNamesFromListbox(this.lstFeatClasses);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            return null;

        }

        private List<string> GetSelectedMapIDs()
        {
             try
            {
                return this.GetSelectedNamesFromListbox(this.lstMapIDs);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            return null;
       }

        /// <summary>
        /// Builds a new list of the checked items as strings, in the box's item order; an empty
        /// list when nothing is checked, null on error.
        /// </summary>
        private List<string> GetSelectedNamesFromListbox(CheckedListBox lstBox)
        {
            try
            {
                List<string> colNames = new List<string>();
                
                foreach (object obj in lstBox.CheckedItems)
                {
                    colNames.Add(obj.ToString());
                }
                
                return colNames;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            return null;
        }
        #endregion

        #region Methods to execute migration process

        /// <summary>
        /// Creates and shows the progress dialog used through the whole run and keeps its three
        /// views in fields. Migrate calls it first, since every worker writes to m_pStepProgressor
        /// and m_pProgDlg.
        /// </summary>
        private void DisplayProgressWindow()
        {
            try
            {
                // Clicking or pressing a key while the dialog is up sets the tracker's cancel
                // state.
                ITrackCancel pTC = new CancelTrackerClass();
                pTC.CancelOnClick = true;
                pTC.CancelOnKeyPress = true;
                  
                IProgressDialogFactory pProgDialogFactory = new ProgressDialogFactoryClass();
                // The dialog is created with this form's window handle as its parent.
                IStepProgressor pStepProgressor = pProgDialogFactory.Create(pTC, this.Handle.ToInt32());
                
                IProgressDialog2 pProgressDialog = pStepProgressor as IProgressDialog2;
                
                pProgressDialog.Animation = esriProgressAnimationTypes.esriProgressSpiral;

                pProgressDialog.Title = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCartoFeatures;

                pProgressDialog.Description = string.Empty.PadRight(80, ' ');
                pProgressDialog.CancelEnabled = true;

                pStepProgressor.Message = string.Empty.PadRight(80, ' ');
                this.m_pProgDlg = pProgressDialog;
                this.m_pStepProgressor = pStepProgressor;
                this.m_pTrackCancel = pTC;
                // Shown before any work starts; the migration methods update its texts and bar as
                // they go.
                this.m_pProgDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Runs the whole copy. For each checked class it groups source features by MapID, deletes
        /// the target's rows of those MapIDs, copies the features, then their annotation and
        /// multi-feature classes. Afterwards it copies unlinked annotation classes and three lookup
        /// tables. Each stage runs in its own edit session on the target, saved when the stage
        /// ends; an exception reaching this level ends the run and goes to ExceptionHandler.
        /// </summary>
        private void Migrate()
        {
            ITable pSourceTbl = null;
            ITable pTargetTbl = null;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Collects class names across the run: the copiers add a class when a store fails,
                // and the unlinked annotation pass adds each class it copies.
                Dictionary<string, string> pMigratedFCs = new Dictionary<string, string>();
                Dictionary<string, string> pProcessedFCs = null;
                ESRI.Production.Aeronautical.Engine.EditSessionHelper pEditSessionHelper = null;

                pProcessedFCs = new Dictionary<string, string>();
                
                // Must come before the loop, since everything below reads the progressor and
                // dialog fields it sets.
                this.DisplayProgressWindow();

                for (int j = 0; j < (this.m_colFCNames.Count()); j++)
                {
                    // Source OID to new target OID for this class, filled as features are stored;
                    // the annotation and multi-feature passes read it to point copied children at
                    // the new parents.
                    Dictionary<int, int> pMapOldFeatureToNewFeatureOIDs = new Dictionary<int, int>();

                    string sSourceFCName = this.m_colFCNames[j];
                    this.m_pProgDlg.Description = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigProcSelFC, (j+1) ,this.m_colFCNames.Count(), sSourceFCName);
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigProcessing,sSourceFCName));
 
                    bool trackWaypoints = false;

                    IFeatureClass pSourceFC = null;
                    IFeatureClass pTargetFC = null;
                    // A class missing from either side throws or returns null; both are treated
                    // alike and the class is skipped with a log line.
                    try
                    {
                        pSourceFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(this.m_pSourceFW as IWorkspace, sSourceFCName);
                        pTargetFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(this.m_pTargetFW as IWorkspace, sSourceFCName);
                    }
                    catch
                    {
                    }

                    if (pSourceFC == null)
                    {
                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFCNotExistSrcDB, sSourceFCName));
                        continue;
                    }
                    if (pTargetFC == null)
                    {
                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFCNotExistTargetDB, sSourceFCName));
                        continue;
                    }

                    // Key field chosen separately for each side. Example: the source has NIMAKEY
                    // but no client_key and the target has client_key, so source NIMAKEY values
                    // are matched against target client_key values when masters are looked up.
                    if (pSourceFC.Fields.FindField("client_key") != -1)
                    {
                        SOURCE_KEY_FIELD = "client_key";
                    }
                    else if (pSourceFC.Fields.FindField("NIMAKEY") != -1)
                    {
                        SOURCE_KEY_FIELD = "NIMAKEY";
                    }
                    else
                    {
                        SOURCE_KEY_FIELD = "OBJECTID";
                    }

                    if (pTargetFC.Fields.FindField("client_key") != -1)
                    {
                        TARGET_KEY_FIELD = "client_key";
                    }
                    else if (pTargetFC.Fields.FindField("NIMAKEY") != -1)
                    {
                        TARGET_KEY_FIELD = "NIMAKEY";
                    }
                    else
                    {
                        TARGET_KEY_FIELD = "OBJECTID";
                    }

                    //next create a dictionary from the source feature class
                    Dictionary<string, List<IFeature>> pMapIDToSourceColumn = new Dictionary<string, List<IFeature>>();
                    Dictionary<string, List<IFeature>> pMapIDToSourceColumnChover = null;

                    // Waypoints, in any case, get a second dictionary: SetUpSrcDictionary puts
                    // features of the Chover subtype there and the rest in the main one.
                    if (sSourceFCName.ToUpper() == "waypoints".ToUpper())
                    {
                        trackWaypoints = true;
                        pMapIDToSourceColumnChover = new Dictionary<string, List<IFeature>>();
                        SetUpSrcDictionary(pSourceFC, pMapIDToSourceColumn, pMapIDToSourceColumnChover);
                    }
                    else
                    {
                        SetUpSrcDictionary(pSourceFC, pMapIDToSourceColumn);
                    }

                    // The first edit session holds only the deletes and is saved before any
                    // copying starts.
                    pEditSessionHelper = new ESRI.Production.Aeronautical.Engine.EditSessionHelper(this.m_pTargetFW as IWorkspaceEdit);

                    this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;
                    pEditSessionHelper.StartEditing(false);


                    //first clear out all existing caro migrated features
                    if (!string.IsNullOrEmpty(this.m_sWhereClause))
                    {
                        // Removes the target's features of the selected MapIDs, with their linked
                        // annotation rows, before copying, so running again for the same MapIDs
                        // replaces them rather than adding a second set.
                        this.DeleteCartoFeaturesAndAnnos(pTargetFC, this.m_sWhereClause, pProcessedFCs);
                    }

                    //delete those relating to the multi features, by the same MapID clause only: an empty clause would delete them all
                    List<IFeatureClass> colMultiFCs = this.GetLinkedMultiFeatureFCs(pTargetFC);

                    for (int k = 0; !string.IsNullOrEmpty(this.m_sWhereClause) && k < (colMultiFCs.Count()); k++)
                    {
                        IFeatureClass pMultiFC = colMultiFCs[k];
                        this.DeleteCartoFeaturesAndAnnos(pMultiFC, this.m_sWhereClause, pProcessedFCs);
                    }

                    colMultiFCs = null;

                    this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                    // The deletes are saved here; MigrateDictionary opens its own sessions for the
                    // copy.
                    pEditSessionHelper.StopEditing(true);
                        
                    // Chover waypoints go first, through MigrateChangeovers, and add to the same
                    // OID map as the other waypoints that follow.
                    if (trackWaypoints)
                    {
                        this.MigrateDictionary(sSourceFCName, pTargetFC, pMapIDToSourceColumnChover, null, pMapOldFeatureToNewFeatureOIDs, pMigratedFCs, true, false, null, pSourceFC);
                        pMapIDToSourceColumnChover = null;
                    }
                    

                    // Classes not in the no-master list get a dictionary of target masters by key
                    // so MasterOID can be set; the others are copied without it.
                    if (!this.m_pFCsWithoutMasters.ContainsKey(sSourceFCName))
                    {
                        Dictionary<string,IFeature> pTargetMasters = GetTargetMasters(pTargetFC);
                        this.MigrateDictionary(sSourceFCName, pTargetFC, pMapIDToSourceColumn, null, pMapOldFeatureToNewFeatureOIDs, pMigratedFCs, false, true, pTargetMasters);
                        pTargetMasters = null;
                    }
                    else
                    {
                        this.MigrateDictionary(sSourceFCName, pTargetFC, pMapIDToSourceColumn, null, pMapOldFeatureToNewFeatureOIDs, pMigratedFCs);
                    }

                    pMapIDToSourceColumn = null;

                    // Annotation classes are found from the source class's relationships;
                    // MigrateRelatedFeatureClasses opens each by name in the target.
                    List<IFeatureClass> colLinkedAnnoFC = this.GetLinkedAnnoFCs(pSourceFC);

                    //do relationship class target
                    pEditSessionHelper = new ESRI.Production.Aeronautical.Engine.EditSessionHelper(this.m_pTargetFW as IWorkspaceEdit);

                    this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;
                    pEditSessionHelper.StartEditing(false);
                        
                    // The class's OID map lets each annotation feature be pointed at its new
                    // parent; false means no deeper level is followed.
                    this.MigrateRelatedFeatureClasses(pSourceFC, colLinkedAnnoFC, pMapOldFeatureToNewFeatureOIDs, pMigratedFCs, false);
                    
                    this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                    pEditSessionHelper.StopEditing(true);

                    colLinkedAnnoFC = null;



                    // now multi feature classes
                    colMultiFCs = this.GetLinkedMultiFeatureFCs(pSourceFC);

                    //do relationship class target
                    pEditSessionHelper = new ESRI.Production.Aeronautical.Engine.EditSessionHelper(this.m_pTargetFW as IWorkspaceEdit);

                    this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;
                    pEditSessionHelper.StartEditing(false);

                    // Multi-feature classes are copied with the parent's OID map, and with true
                    // each one's own annotation classes follow using that class's new map.
                    this.MigrateRelatedFeatureClasses(pSourceFC, colMultiFCs, pMapOldFeatureToNewFeatureOIDs, pMigratedFCs, true);
                    
                    this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                    pEditSessionHelper.StopEditing(true);

                    colMultiFCs = null;
                } // end for j

                pProcessedFCs = null;

                // Now do non feature linked annos
                pEditSessionHelper = new ESRI.Production.Aeronautical.Engine.EditSessionHelper(this.m_pTargetFW as IWorkspaceEdit);

                this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;
                pEditSessionHelper.StartEditing(false);
                // Annotation classes that no relationship points to are copied per MapID, after
                // every selected class, in a session of their own.
                this.MigrateNonFeatureLinkedAnnoClasses(this.m_colMapIDs, this.m_pSourceFW, this.m_pTargetFW, pMigratedFCs);
                    
                this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                pEditSessionHelper.StopEditing(true);

                // These tables are related by MapIDs
                this.m_colTblNames = new List<string>();

                // The names are upper-case and must stay so: the switch and the MRA_MCALUT tests
                // below compare them exactly.
                this.m_colTblNames.Add("CARTOFEATURECREATELUT");
                this.m_colTblNames.Add("RASPANELLUT");
                this.m_colTblNames.Add("MRA_MCALUT"); 

                this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;                       
                // One session covers all three tables and is saved after the last one.
                pEditSessionHelper.StartEditing(false);

                for (int j = 0; j < this.m_colTblNames.Count(); j++)
                {
                    string sSourceTableName = this.m_colTblNames[j];

                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigProcessing, sSourceTableName));
                    
                    pSourceTbl = null;
                    pTargetTbl = null;
                    try
                    {
                        pSourceTbl = GeodatabaseUtilities.Workspace_OpenTable(this.m_pSourceFW as IWorkspace, sSourceTableName);
                        pTargetTbl = GeodatabaseUtilities.Workspace_OpenTable(this.m_pTargetFW as IWorkspace, sSourceTableName);

                    }
                    catch
                    {
                    }

                    // A table missing from either workspace is skipped; only the processing line
                    // is logged for it.
                    if (!(pSourceTbl == null) && !(pTargetTbl == null))
                    {
                        for (int k = 0; k < (this.m_colMapIDs.Count()); k++)
                        {
                            string sWhereClause = string.Empty;
                            switch (sSourceTableName)
                            {
                                case "CARTOFEATURECREATELUT":
                                    // One MapID per pass, with quotes doubled. Example: AB'C gives
                                    // MAPID = 'AB''C'.
                                    sWhereClause = string.Format("{0} = '{1}'","MAPID", EscapeSqlValue(this.m_colMapIDs[k]));
                                    break;
                                case "MRA_MCALUT":
                                    // Empty clause: the whole table is matched.
                                    sWhereClause = string.Empty;
                                    break;
                                case "RASPANELLUT":
                                    sWhereClause = string.Format("{0} = '{1}'","MAPID", EscapeSqlValue(this.m_colMapIDs[k]));
                                    break;
                            }

                            // MRA_MCALUT has no MapID clause, so it is handled only on the first
                            // MapID. Example: with three MapIDs its rows are deleted and copied
                            // once at k = 0 and passed over at k = 1 and 2.
                            if (sSourceTableName != "MRA_MCALUT" || (sSourceTableName == "MRA_MCALUT"  && k==0))
                            {
                                // Target rows are deleted first only when the target table has a
                                // MAPID field; with MRA_MCALUT's empty clause that delete removes
                                // every row.
                                int iFld = pTargetTbl.FindField("MAPID");

                                if (iFld != -1)
                                {
                                    this.DeleteRowsInTable(pTargetTbl, sWhereClause);
                                }

                                this.m_pProgDlg.Description = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigrating, sSourceTableName);
                                this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigrating, this.m_colMapIDs[k]);
                                this.m_pTraceDebugger.PrintDebug("     " + sSourceTableName + " - " + this.m_colMapIDs[k] + " - " + DateTime.Now.ToString());

                                // Copies the source rows matching the same clause into the target,
                                // field by field by name.
                                this.MigrateRowsInTable(pSourceTbl, pTargetTbl, sWhereClause);
                            }
                        }
                    }
                }                

                this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                // Saves the copies of all three tables.
                pEditSessionHelper.StopEditing(true);
               
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }

        /// <summary>
        /// Copies each class in colFCs into the same-named target class, grouped by MapID, using
        /// dicInFeatureOIDMap to rewrite keys to the parents' new OIDs. Each class builds its own
        /// out map; with bMulti that map is used to copy the class's own annotation classes one
        /// level down. A class missing from the target logs and returns, so the classes after it in
        /// the list are not copied.
        /// </summary>
        private void MigrateRelatedFeatureClasses(IFeatureClass pFC, List<IFeatureClass> colFCs, Dictionary<int, int> dicInFeatureOIDMap, Dictionary<string, string> dicMigratedFCs, bool bMulti)
        {
            try
            {
                int j = 0;
                string sSourceFCName;
                IFeatureClass pSourceFC = null;
                IFeatureClass pTargetFC = null;
                if (dicMigratedFCs == null)
                {
                    dicMigratedFCs = new Dictionary<string, string>();
                }

                for (j = 0; j < colFCs.Count(); j++)
                {
                    pSourceFC = colFCs[j];
                    // The name opens the same class in the target and drives the no-master test
                    // below.
                    sSourceFCName = GeodatabaseUtilities.Table_GetName(pSourceFC as ITable);
                    Dictionary<int, int> dicOutFeatureOIDMap = new Dictionary<int, int>();
                    pTargetFC = null;
                    try
                    {
                        pTargetFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(this.m_pTargetFW as IWorkspace, sSourceFCName);
                    }
                    catch
                    {
                    }

                    if (pTargetFC == null)
                    {
                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFCNotExistTargetDB, sSourceFCName));
                        return;
                    }

                    //next create a dictionary from the source feature class
                    Dictionary<string, List<IFeature>> pMapIDToSourceColumn = new Dictionary<string, List<IFeature>>();

                    // SetUpSrcDictionary also rewrites m_sWhereClause; Migrate has already used it
                    // for its deletes by this point.
                    SetUpSrcDictionary(pSourceFC, pMapIDToSourceColumn);

                    // Masters are used unless the class is in the no-master list or its name
                    // contains _anno, compared with exact case.
                    if (!this.m_pFCsWithoutMasters.ContainsKey(sSourceFCName) && !sSourceFCName.Contains("_anno"))
                    {
                        Dictionary<string, IFeature> pTargetMasters = GetTargetMasters(pTargetFC);
                        this.MigrateDictionary(sSourceFCName, pTargetFC, pMapIDToSourceColumn, dicInFeatureOIDMap, dicOutFeatureOIDMap, dicMigratedFCs, false, true, pTargetMasters);
                        pTargetMasters = null;
                    }
                    else
                    {
                        this.MigrateDictionary(sSourceFCName, pTargetFC, pMapIDToSourceColumn, dicInFeatureOIDMap, dicOutFeatureOIDMap, dicMigratedFCs, false);
                    }
                    pMapIDToSourceColumn = null;

                    if (bMulti)
                    {
                        List<IFeatureClass> colLinkedAnnoFC = this.GetLinkedAnnoFCs(pSourceFC);
                        this.MigrateRelatedFeatureClasses(pSourceFC, colLinkedAnnoFC, dicOutFeatureOIDMap, dicMigratedFCs, false);
                    }

                    dicOutFeatureOIDMap = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Copies one MapID's list of source features into pTargetFC. For each feature a target
        /// feature is created first, then filled: annotation element, foreign keys rewritten
        /// through dicInOrigFeatOIDMap, plain fields, MasterOID from dicTrgMasters, and shape. When
        /// every step works it is stored and its OID pair recorded in dicOutFeatOIDMap; when a step
        /// clears bProc it is deleted. Failures are logged per feature and the loop goes on.
        /// </summary>
        private void MigrateFeaturesInFC(List<IFeature> colSrcFeat, IFeatureClass pTargetFC, Dictionary<int, int> dicInOrigFeatOIDMap, Dictionary<int, int> dicOutFeatOIDMap, Dictionary<string, string> dicMigratedFCs, Dictionary<string, IFeature> dicTrgMasters = null)
        {
            IFeature pSrcFeat = null;
            IFeature pNewFeature = null;

            IFeature pTargetMaster = null;

            IAnnotationFeature pSourceFeat = null;
            IAnnotationFeature pTargetFeat = null;
            IFeature pLinkedSrcMaster = null;
            
            try
            {               
                if (pTargetFC == null)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFCNotExistTargetDB, string.Empty));
                    return;
                }

                // Null maps are replaced with empty ones so the lookups below need no null checks;
                // a replaced out map is local and not seen by the caller.
                if (dicInOrigFeatOIDMap == null)
                {
                    dicInOrigFeatOIDMap = new Dictionary<int, int>();
                }
                if (dicOutFeatOIDMap == null)
                {

                    dicOutFeatOIDMap = new Dictionary<int, int>();
                }

                int iFldLinkedOID = -9999;
                bool bIsIntercardinalWpt = false;
                int iShapOption;
                this.Cursor = Cursors.WaitCursor;

                if (dicMigratedFCs == null)
                {
                    dicMigratedFCs = new Dictionary<string, string>();
                }

                // The target's name drives every class-specific rule below and appears in each log
                // line.
                string sTgtAliasName = GeodatabaseUtilities.Table_GetName(pTargetFC as ITable);

                // Only the three boundary classes follow m_iShapeOption; every other class uses 0.
                // With option 2 or 4 the flag turns on the master shape step after the shape copy.
                if (sTgtAliasName.ToUpper() == "AirBoundaryArea".ToUpper() ||
                    sTgtAliasName.ToUpper() == "LandBoundaryArea".ToUpper() ||
                    sTgtAliasName.ToUpper() == "SpecialUseAirspace".ToUpper())
                {
                    iShapOption = this.m_iShapeOption;

                    if (iShapOption == 2 || iShapOption == 4)
                    {
                        bIsIntercardinalWpt = true;
                    }
                }
                else
                {
                    iShapOption = 0;
                }
                

                // Upper-cased foreign key field names of relationships in which this class is the
                // destination, each with its index in the target class.
                Dictionary<string, int> dicForeignKeys = this.GetForeignKeys(pTargetFC);

                this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCartoFeat, sTgtAliasName);
                // Range 1 to the list count, stepped once for each non-null feature.
                this.m_pStepProgressor.MinRange = 1;
                this.m_pStepProgressor.MaxRange = colSrcFeat.Count;
                this.m_pStepProgressor.StepValue = 1;
                this.m_pStepProgressor.Position = 1;
                this.m_pStepProgressor.Show();
                
                for (int j = 0; j < (colSrcFeat.Count()); j++)
                {
                    pSrcFeat = colSrcFeat[j];

                    if (!(pSrcFeat == null))
                    {
                        this.m_pStepProgressor.Step();

                        if (!(pNewFeature == null))
                        {
                            Marshal.ReleaseComObject(pNewFeature);
                            pNewFeature = null;
                        }
                        // The target feature exists before any check is made, which is why a
                        // rejected one has to be deleted at the end.
                        pNewFeature = pTargetFC.CreateFeature();
                        bool bProc = true;

                        if (pNewFeature is IAnnotationFeature)
                        {
                            pSourceFeat = pSrcFeat as IAnnotationFeature;

                            if (pNewFeature is IAnnotationFeature)
                            {
                                pTargetFeat = pNewFeature as IAnnotationFeature;
                                // A source annotation without an element is logged and not stored.
                                if (pSourceFeat.Annotation == null)
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigTxtElementNull, sTgtAliasName, pSrcFeat.OID));
                                    bProc = false;
                                }
                                else
                                {
                                    try
                                    {
                                        // The element is cloned so the new feature does not share
                                        // the source's element object.
                                        pTargetFeat.Annotation = this.Clone(pSourceFeat.Annotation as IClone) as IElement;
                                    }
                                    catch
                                    {
                                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrSetElement, sTgtAliasName, pSrcFeat.OID));
                                        bProc = false;
                                        continue;
                                    }
                                }
                            }
                        }

                        // The loop stops as soon as a key rejects the feature.
                        for (int k = 0; bProc && k < dicForeignKeys.Count(); k++)
                        {
                            // Keys and values of one dictionary enumerate in matching order, so
                            // the k-th key belongs with the k-th index.
                            string sFldName = dicForeignKeys.Keys.ElementAt(k);
                            int iTargetIndex = dicForeignKeys.Values.ElementAt(k);

                            int iIndex = pSrcFeat.Fields.FindField(sFldName);
                            // A null source key is left unset on the new feature and does not
                            // reject it.
                            if (!(Utilities.GetValueIsNull(pSrcFeat.get_Value(iIndex))))
                            {
                                int iSourceClassOID = (int)pSrcFeat.get_Value(iIndex);
                                // A non-null key is written as the parent's new OID. Example: key
                                // 120 with the map entry 120 → 845 is written as 845. When neither
                                // the map nor the name lists below apply, the value is logged as
                                // bad and the feature is dropped. A feature of a listed class whose
                                // parent is not in the map is still copied, its key left at the target's default.
                                if (dicInOrigFeatOIDMap.ContainsKey(iSourceClassOID) ||
                                    sTgtAliasName =="IsogonicLine_anno" ||
                                    sTgtAliasName =="LandLine_Left_Cntry_anno" ||
                                    sTgtAliasName =="LandLine_Right_Cntry_anno" ||
                                    sTgtAliasName == "TimeZoneLine_anno" ||
                                    sTgtAliasName == "Grids_Latitude_anno" ||
                                    sTgtAliasName == "Grids_Longitude_anno" ||
                                    sTgtAliasName == "Range_Bearing_anno" ||
                                    sTgtAliasName == "Range_Distance_anno" ||
                                    sTgtAliasName == "MTR_Segments_anno" ||
                                    sTgtAliasName == "LandBoundaryArea_Overlap_anno"||
                                    sTgtAliasName=="Contour_anno")
                                {
                                    if (dicInOrigFeatOIDMap.ContainsKey(iSourceClassOID))
                                    {
                                        iFldLinkedOID = dicInOrigFeatOIDMap[iSourceClassOID];
                                        pNewFeature.set_Value(iTargetIndex, iFldLinkedOID);
                                    }
                                }
                                else if (Function.IsMultiFeatureFCByName(sTgtAliasName))
                                {
                                    // A slot whose feature is not in the map is written empty (-9999), as the
                                    // multi-feature classes mark an empty slot.
                                    pNewFeature.set_Value(iTargetIndex, -9999);
                                }
                                else
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigBadValue, new string[] { sTgtAliasName, pSrcFeat.OID.ToString(), sFldName, iSourceClassOID.ToString() }));
                                    bProc = false;
                                }

                            }
                        }

                        // Fields, master link and shape are filled only for a feature still
                        // accepted after the key step.
                        if (bProc)
                        {
                            for (int k = 0; k < pTargetFC.Fields.FieldCount; k++)
                            {
                                IField pFld = pTargetFC.Fields.get_Field(k);
                                // Foreign key fields were written above and MasterOID is set
                                // below, so both are left out here, as are read-only, blob and
                                // geometry fields. Foreign key names are compared upper-cased,
                                // MasterOID with exact case.
                                if (!(dicForeignKeys.ContainsKey(pFld.Name.ToUpper())) && (pFld.Name != "MasterOID" && pFld.Editable && pFld.Type != esriFieldType.esriFieldTypeBlob && pFld.Type != esriFieldType.esriFieldTypeGeometry))
                                {
                                    try
                                    {
                                        int iIndex = pSrcFeat.Fields.FindField(pFld.Name);
                                        if (iIndex >= 0)
                                        {
                                            if (pFld.Type == esriFieldType.esriFieldTypeString)
                                            {
                                                // Non-empty strings are trimmed; null or empty ones
                                                // are copied as they are. Example: ' ABC ' is stored
                                                // as 'ABC'.
                                                var value = SummaryTableUtilities.GetValue<string>(pSrcFeat, iIndex, null);
                                                if (string.IsNullOrEmpty(value))
                                                {
                                                    pNewFeature.set_Value(k, pSrcFeat.get_Value(iIndex));
                                                }
                                                else
                                                {
                                                    pNewFeature.set_Value(k, pSrcFeat.get_Value(iIndex).ToString().Trim());
                                                }
                                            }
                                            else
                                            {
                                                pNewFeature.set_Value(k, pSrcFeat.get_Value(iIndex));
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // A field that cannot be copied rejects the feature, but
                                        // the other fields are still tried, so each bad field gets
                                        // its own log line.
                                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sTgtAliasName, pSrcFeat.OID, pFld.Name));
                                        bProc = false;
                                    }
                                }
                            }

                            // MasterOID is linked only when the target has that field, the source
                            // key is not OBJECTID and exists on the feature, and a masters
                            // dictionary was passed in.
                            int idxMasterOID = pTargetFC.FindField("MasterOID");
                            int iMastersClientKeyIndex = new int();
                            if (SOURCE_KEY_FIELD == "OBJECTID")
                            {
                                iMastersClientKeyIndex = -1;
                            }
                            else
                            {
                                iMastersClientKeyIndex = pSrcFeat.Fields.FindField(SOURCE_KEY_FIELD);
                            }

                            if ((!(idxMasterOID == -1)) && (!(iMastersClientKeyIndex == -1)) && dicTrgMasters != null)
                            {
                                string sClientKeyValue;
                                if (Utilities.GetValueIsNull(pSrcFeat.get_Value(iMastersClientKeyIndex)))
                                {
                                    // Text used only in log lines for a null key.
                                    sClientKeyValue = "<Null>";
                                }
                                else
                                {
                                    sClientKeyValue = pSrcFeat.get_Value(iMastersClientKeyIndex).ToString().Trim();
                                }

                                // A null key is rejected for classes that need masters.
                                // LandBoundaryArea is the exception: only features
                                // DoesLandBoundaryLineNeedMasterFeature picks are rejected, and
                                // the others are kept without MasterOID.
                                if (Utilities.GetValueIsNull(pSrcFeat.get_Value(iMastersClientKeyIndex)) && !this.m_pFCsWithoutMasters.ContainsKey(sTgtAliasName))
                                {
                                    if (sTgtAliasName == "LandBoundaryArea")
                                    {
                                        if (this.DoesLandBoundaryLineNeedMasterFeature(pSrcFeat))
                                        {
                                            bProc = false;
                                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigBadClientKey, new string[] { sTgtAliasName, pSrcFeat.OID.ToString(), sClientKeyValue }));
                                        }
                                    }
                                    else
                                    {
                                        bProc = false;
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigBadValue, new string[] { sTgtAliasName, pSrcFeat.OID.ToString(), pSrcFeat.Fields.get_Field(iMastersClientKeyIndex).Name, sClientKeyValue }));
                                    }
                                }
                                else if (dicTrgMasters != null && dicTrgMasters.ContainsKey(pSrcFeat.get_Value(iMastersClientKeyIndex).ToString()))
                                {
                                    if (!(pTargetMaster == null))
                                    {
                                        // Not released: the master stays in dicTrgMasters for later features and MapID groups.
                                        pTargetMaster = null;
                                    }                                    
                                    // The match is on the key's text, and the master's OID goes
                                    // into MasterOID. Example: key R12 finding a target master
                                    // with OID 77 stores 77.
                                    pTargetMaster = dicTrgMasters[pSrcFeat.get_Value(iMastersClientKeyIndex).ToString()];
                                    pNewFeature.set_Value(idxMasterOID, pTargetMaster.OID);
                                }
                                else
                                {
                                    // Key not among the target masters: same rule as a null key,
                                    // logged with the key value.
                                    if (!this.m_pFCsWithoutMasters.ContainsKey(sTgtAliasName))
                                    {
                                        if (sTgtAliasName == "LandBoundaryArea")
                                        {
                                            if (this.DoesLandBoundaryLineNeedMasterFeature(pSrcFeat))
                                            {
                                                bProc = false;
                                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigBadClientKey, new string[] { sTgtAliasName, pSrcFeat.OID.ToString(), sClientKeyValue }));
                                            }
                                        }
                                        else
                                        {

                                            bProc = false;
                                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigBadValue, new string[] { sTgtAliasName, pSrcFeat.OID.ToString(), pSrcFeat.Fields.get_Field(iMastersClientKeyIndex).Name, sClientKeyValue }));
                                        }
                                    }
                                }
                            } 

                            //do geometry
                            if (bProc)
                            {
                                try
                                {
                                    // ShapeCopy gives the new feature its own copy of the
                                    // geometry.
                                    pNewFeature.Shape = pSrcFeat.ShapeCopy;
                                }
                                catch
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sTgtAliasName, pSrcFeat.OID.ToString(), pTargetFC.ShapeFieldName));
                                    bProc = false;
                                    continue;
                                }

                                // Boundary classes with option 2 or 4 act again on the master
                                // found by key: option 2 replaces the new shape with the master's,
                                // option 4 writes the source shape onto the master and stores the
                                // master.
                                if (bIsIntercardinalWpt && dicTrgMasters.ContainsKey(pSrcFeat.get_Value(iMastersClientKeyIndex).ToString()))
                                {
                                    pLinkedSrcMaster = dicTrgMasters[pSrcFeat.get_Value(iMastersClientKeyIndex).ToString()];

                                    if (iShapOption == 2)
                                    {
                                        pNewFeature.Shape = pLinkedSrcMaster.ShapeCopy;
                                    }
                                    else
                                    {
                                        // The master carries every field here because
                                        // GetTargetMasters loads all fields for option 4.
                                        pLinkedSrcMaster.Shape = pSrcFeat.ShapeCopy;

                                        try 
                                        {
                                        pLinkedSrcMaster.Store();
                                        }
                                        catch
                                        {
                                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotStoreMastFeat, sTgtAliasName, pLinkedSrcMaster.OID.ToString()));
                                            continue;
                                        }
                                    }


                                }
                            }
                        }

                        // Stored features are mapped source OID to new OID so linked children can
                        // be repointed later.
                        if (bProc)
                        {
                            try
                            {
                                pNewFeature.Store();
                                dicOutFeatOIDMap.Add(pSrcFeat.OID, pNewFeature.OID);
                            }
                            catch
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotStore, sTgtAliasName, pSrcFeat.OID.ToString()));
                                // A failed store records the class name, hides the progress bar
                                // and resets the cursor, then moves on to the next feature.
                                if (!dicMigratedFCs.ContainsKey(sTgtAliasName))
                                {
                                    dicMigratedFCs.Add(sTgtAliasName, sTgtAliasName);
                                }
                                this.m_pStepProgressor.Message = string.Empty;
                                this.m_pStepProgressor.Hide();
                                this.Cursor = Cursors.Default;
                                continue;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Rejected features are removed because CreateFeature already made
                                // them in the target.
                                pNewFeature.Delete();
                            }
                            catch
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotDelFeat, sTgtAliasName));
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (!(pTargetMaster == null))
                {
                    // The masters belong to dicTrgMasters, which the next MapID group reads, so they are not released.
                    pTargetMaster = null;
                }

                if (!(pSrcFeat == null))
                {
                    Marshal.ReleaseComObject(pSrcFeat);
                    pSrcFeat = null;
                }

                if (!(pSourceFeat == null))
                {
                    Marshal.ReleaseComObject(pSourceFeat);
                    pSourceFeat = null;
                }

                // The last new feature is released here; earlier ones are released as each next
                // feature is created.
                if (!(pNewFeature == null))
                {
                    Marshal.ReleaseComObject(pNewFeature);
                    pNewFeature = null;
                }

                if (!(pTargetFeat == null))
                {
                    Marshal.ReleaseComObject(pTargetFeat);
                    pTargetFeat = null;
                }

                if (!(pLinkedSrcMaster == null))
                {
                    pLinkedSrcMaster = null;
                }
            }
        }

        /// <summary>
        /// Copies Chover waypoints of one MapID group. Each source feature's ATS_OID names a source
        /// ATSRoutes feature; that route's key and the waypoint's MAPID find the matching target
        /// route, whose OID becomes the new ATS_OID. Other fields and the shape follow; the feature
        /// is stored and its OID pair recorded, or deleted when any step fails.
        /// </summary>
        private void MigrateChangeovers(List<IFeature> colSrc, IFeatureClass pSourceFC, IFeatureClass pTargetFC, Dictionary<int, int> dicOutFeatOIDMap, Dictionary<string, string> dicMigratedFCs)
        {
            IFeatureCursor pCursor = null;
            IFeature pSrcFeat = null;
            IFeature pTgtFeat = null;
            IFeature pTargetMaster = null;
            IFeature pSrcMaster = null;
            
            try
            {
                string sSrcAliasName = string.Empty;

                this.Cursor = Cursors.WaitCursor;

                if (dicMigratedFCs == null)
                {
                    dicMigratedFCs = new Dictionary<string, string>();
                }

                if (dicOutFeatOIDMap == null)
                {
                    dicOutFeatOIDMap = new Dictionary<int, int>();
                }

                sSrcAliasName = GeodatabaseUtilities.Table_GetName(pSourceFC as ITable);
                
                // ATSRoutes is opened by fixed name in both workspaces.
                IFeatureClass pSourceChangOverFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(this.m_pSourceFW as IWorkspace, "ATSRoutes");
                IFeatureClass pTargetChangOverFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(this.m_pTargetFW as IWorkspace, "ATSRoutes");

                int idxSrcChangOverLink = pSourceFC.FindField("ATS_OID");
                int idxTargetChangOverLink = pTargetFC.FindField("ATS_OID");

                // SOURCE_KEY_FIELD was chosen from the waypoint class in Migrate, so ATSRoutes
                // needs the same field or the method returns at the check below.
                int iSrcMastersKeyIndex = pSourceChangOverFC.FindField(SOURCE_KEY_FIELD);

                int idxMAPID = pSourceFC.FindField("MAPID");

                #region All sorts of constraint checking on FC's
                // Any missing field ends the method with one log line and no features created.
                if (idxSrcChangOverLink == -1)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcNoATSOID, pSourceFC.AliasName));
                    return;
                }

                if (idxTargetChangOverLink == -1)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigTargetNoATSOID, pTargetFC.AliasName));
                    return;
                }

                if (iSrcMastersKeyIndex == -1)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcNoKey, pSourceChangOverFC.AliasName));
                    return;
                }

                if (idxMAPID == -1)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcNoMapID, pSourceFC.AliasName));
                    return;
                }
                #endregion

                this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCartoFeat, sSrcAliasName);
                this.m_pStepProgressor.MinRange = 1;
                this.m_pStepProgressor.MaxRange = colSrc.Count;
                this.m_pStepProgressor.StepValue = 1;
                this.m_pStepProgressor.Position = 0;
                this.m_pStepProgressor.Show();

                for (int j = 0; j < colSrc.Count(); j++)
                {
                    pSrcFeat = colSrc[j];
                    
                    if (!(pSrcFeat == null))
                    {
                        this.m_pStepProgressor.Step();

                        if (!(pTgtFeat == null))
                        {
                            Marshal.ReleaseComObject(pTgtFeat);
                            pTgtFeat = null;
                        }
                        pTgtFeat = pTargetFC.CreateFeature();
                        bool bProc = true;

                        IQueryFilter pQFSrcChangeOver = new QueryFilterClass();
                        pQFSrcChangeOver.SubFields = "OBJECTID," + SOURCE_KEY_FIELD;
                        // Finds the source route by OID; the value is unquoted because OBJECTID is
                        // numeric.
                        pQFSrcChangeOver.WhereClause = string.Format("{0} = {1}","OBJECTID", pSrcFeat.get_Value(idxSrcChangOverLink));

                        pCursor = pSourceChangOverFC.Search(pQFSrcChangeOver, true);
                        if (!(pSrcMaster == null))
                        {
                            Marshal.ReleaseComObject(pSrcMaster);
                            pSrcMaster = null;
                        }
                        pSrcMaster = pCursor.NextFeature();

                        string sFldValue = string.Empty;
                        // A waypoint whose ATS_OID finds no source route is logged and rejected.
                        if (pSrcMaster == null)
                        {
                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigOIDNotExists, pSrcFeat.get_Value(idxSrcChangOverLink)));
                            bProc = false;
                        }
                        else
                        {
                            sFldValue = pSrcMaster.get_Value(iSrcMastersKeyIndex).ToString();
                        }
                            
                        //Now check ATS Route is there which matches source
                        if (bProc)
                        {
                            // MAPID is read from the waypoint, not from the route.
                            string sMapID = pSrcFeat.get_Value(idxMAPID).ToString();
                            // Example: MAPID M1 and key R100 with client_key as the target key
                            // give MAPID = 'M1' AND client_key = 'R100' AND NOT (FC_SUBTYPE = 7 OR
                            // FC_SUBTYPE = 8), so routes of those two subtypes are never matched.
                            pQFSrcChangeOver.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}' AND NOT ({4} = {5} OR {4} = {6})", "MAPID", EscapeSqlValue(sMapID), TARGET_KEY_FIELD, EscapeSqlValue(sFldValue), "fc_subtype".ToUpper(), 7, 8);

                            if (!(pCursor == null))
                            {
                                Marshal.ReleaseComObject(pCursor);
                                pCursor = null;
                            }
                            pCursor = pTargetChangOverFC.Search(pQFSrcChangeOver, true);

                            if (!(pTargetMaster == null))
                            {
                                Marshal.ReleaseComObject(pTargetMaster);
                                pTargetMaster = null;
                            }

                            pTargetMaster = pCursor.NextFeature();

                            if (pTargetMaster == null)
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFeatNotExistzs, pQFSrcChangeOver.WhereClause.ToString()));
                                bProc = false;
                            }
                            else
                            {
                                // Only the first matching target route is used.
                                pTgtFeat.set_Value(idxTargetChangOverLink, pTargetMaster.OID);
                            }
                        }   
                        
                        if (bProc)
                        {
                            for (int k = 0; k < pTargetFC.Fields.FieldCount; k++)
                            {
                                IField pFld = pTargetFC.Fields.get_Field(k);

                                // MasterOID and ATS_OID are skipped, compared without case;
                                // ATS_OID was already set above.
                                if (pFld.Name.ToUpper() != "MasterOID".ToUpper() && pFld.Name.ToUpper() !="ATS_OID".ToUpper() && pFld.Editable == true && pFld.Type != esriFieldType.esriFieldTypeBlob && pFld.Type != esriFieldType.esriFieldTypeGeometry)
                                {
                                    try
                                    {
                                        pTgtFeat.set_Value(k, pSrcFeat.get_Value(pSrcFeat.Fields.FindField(pFld.Name)));
                                    }
                                    catch
                                    {
                                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sSrcAliasName, pSrcFeat.OID, pFld.Name));
                                        bProc = false;
                                    }
                                }
                            }

                            if (bProc)
                            {
                                try
                                {
                                    pTgtFeat.Shape = pSrcFeat.ShapeCopy;
                                }
                                catch
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sSrcAliasName, pSrcFeat.OID, pSourceFC.ShapeFieldName));
                                    bProc = false;
                                    continue;
                                }
                            }
                        }

                        if (bProc)
                        {
                            try
                            {
                                pTgtFeat.Store();
                            }
                            catch
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotStore, sSrcAliasName, pSrcFeat.OID));
                                if (!dicMigratedFCs.ContainsKey(sSrcAliasName))
                                {
                                    dicMigratedFCs.Add(sSrcAliasName, sSrcAliasName);
                                }
                                this.m_pStepProgressor.Message = string.Empty;
                                this.m_pStepProgressor.Hide();
                                this.Cursor = Cursors.Default;
                                continue;
                            }
                            // Recorded only after a successful store.
                            dicOutFeatOIDMap.Add(pSrcFeat.OID, pTgtFeat.OID);
                        }
                        else
                        {
                            // Rejected features are deleted, since CreateFeature already added
                            // them.
                            pTgtFeat.Delete();
                        }
                    }
                }
               return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }

                if (!(pSrcFeat == null))
                {
                    Marshal.ReleaseComObject(pSrcFeat);
                    pSrcFeat = null;
                }

                if (!(pTgtFeat == null))
                {
                    Marshal.ReleaseComObject(pTgtFeat);
                    pTgtFeat = null;
                }

                if (!(pTargetMaster == null))
                {
                    Marshal.ReleaseComObject(pTargetMaster);
                    pTargetMaster = null;
                }

                if (!(pSrcMaster == null))
                {
                    Marshal.ReleaseComObject(pSrcMaster);
                    pSrcMaster = null;
                }
            }   
        }

        /// <summary>
        /// Copies annotation features matching sWhereClause from one annotation class to another.
        /// With a map, each feature's LinkedFeatureID is moved to the parent's new OID and a
        /// feature whose parent is missing is not stored; with a null map no link check is made.
        /// The finally block releases both feature class arguments, so callers must not use them
        /// afterwards.
        /// </summary>
        private void MigrateAnnoFeaturesInFC(IFeatureClass pSourceAnnoFC, IFeatureClass pTargetAnnoFC, string sWhereClause, Dictionary<int, int> dicInOrigFeatOIDMap, Dictionary<string, string> dicMigratedFCs)
        {
            IFeature pSrcFeat = null;
            IFeature pNewFeature = null;
            IAnnotationFeature pSourceFeat = null;
            IAnnotationFeature pTargetFeat = null;
            IFeatureCursor pCursor = null;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Both classes must be annotation classes; otherwise nothing is copied.
                if (!(pSourceAnnoFC.FeatureType == esriFeatureType.esriFTAnnotation && pTargetAnnoFC.FeatureType == esriFeatureType.esriFTAnnotation))
                {
                    return;
                }

                if (dicMigratedFCs == null)
                {
                    dicMigratedFCs = new Dictionary<string, string>();
                }

                string sSrcAliasName = GeodatabaseUtilities.Table_GetName(pSourceAnnoFC as ITable);

                IQueryFilter pQF = new QueryFilterClass();
                pQF.SubFields = "*";
                pQF.WhereClause = sWhereClause;

                IField pSrcFld;
                string sPrevMapID;
                bool bProc;

                // The count sets the progress range before the search.
                int iCount = pSourceAnnoFC.FeatureCount(pQF);

                int idxMAPID = pSourceAnnoFC.FindField("MAPID");

                this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCartoFeat, sSrcAliasName);
                this.m_pStepProgressor.MinRange = 1;
                this.m_pStepProgressor.MaxRange = iCount;
                this.m_pStepProgressor.StepValue = 1;
                this.m_pStepProgressor.Position = 0;
                this.m_pStepProgressor.Show();

                pCursor = pSourceAnnoFC.Search(pQF, false);
                // Starting value that differs from any real MapID, so the first feature always
                // updates the progress message.
                sPrevMapID = "NO_MAP_ID";
                pSrcFeat = pCursor.NextFeature();

                while (!(pSrcFeat == null))
                {
                    if (!(idxMAPID == -1))
                    {
                        // The message changes whenever MAPID differs from the previous feature's.
                        if (sPrevMapID != pSrcFeat.get_Value(idxMAPID).ToString()) // Running Counter of MapIDS
                        {
                            sPrevMapID = pSrcFeat.get_Value(idxMAPID).ToString();
                            this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigMigCartoFeat12, sSrcAliasName, sPrevMapID);
                        }
                    }
                    
                    this.m_pStepProgressor.Step();

                    if (!(pNewFeature == null))
                    {
                        Marshal.ReleaseComObject(pNewFeature);
                        pNewFeature = null;
                    }

                    pNewFeature = pTargetAnnoFC.CreateFeature();
                    bProc = true;

                    if (!(pSourceFeat == null))
                    {
                        Marshal.ReleaseComObject(pSourceFeat);
                        pSourceFeat = null;
                    }

                    pSourceFeat = pSrcFeat as IAnnotationFeature;

                    if (!(pTargetFeat == null))
                    {
                        Marshal.ReleaseComObject(pTargetFeat);
                        pTargetFeat = null;
                    }

                    pTargetFeat = pNewFeature as IAnnotationFeature;

                    // A null element is skipped without rejecting the feature.
                    if (!(pSourceFeat.Annotation == null))
                    {
                        try
                        {
                            pTargetFeat.Annotation = this.Clone(pSourceFeat.Annotation as IClone) as IElement;
                        }
                        catch
                        {
                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrSetElement, sSrcAliasName, pSrcFeat.OID));
                            bProc = false;
                        }
                    }

                    int iSourceClassOID = pSourceFeat.LinkedFeatureID;

                    if (!(dicInOrigFeatOIDMap == null))
                    {
                        if (dicInOrigFeatOIDMap.ContainsKey(iSourceClassOID))
                        {
                            int iFldLinkedOID = dicInOrigFeatOIDMap[iSourceClassOID];
                            pTargetFeat.LinkedFeatureID = iFldLinkedOID;
                        }
                        else
                        {
                            bProc = false;
                        } //some cartos dont have masters.
                    }

                    // Copies every editable, non-blob, non-geometry field by name after the link
                    // is set.
                    for (int k = 0; k < pTargetAnnoFC.Fields.FieldCount; k++)
                    {
                        pSrcFld = pTargetAnnoFC.Fields.get_Field(k);

                        if (pSrcFld.Editable == true && pSrcFld.Type != esriFieldType.esriFieldTypeBlob && pSrcFld.Type != esriFieldType.esriFieldTypeGeometry)
                        {
                            try
                            {
                                pNewFeature.set_Value(k, pSrcFeat.get_Value(pSrcFeat.Fields.FindField(pSrcFld.Name)));
                            }

                            catch
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sSrcAliasName, pSrcFeat.OID, pSrcFld.Name));
                                bProc = false;
                            }
                        }

                    }

                    try
                    {
                        pNewFeature.Shape = pSrcFeat.ShapeCopy;
                    }
                    catch
                    {
                        this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sSrcAliasName, pSrcFeat.OID, pSourceAnnoFC.ShapeFieldName));
                        bProc = false;
                    }

                    // A failed store logs the class and hides the progress bar; the loop continues
                    // with the next feature.
                    if (bProc)
                    {
                        try
                        {
                            pNewFeature.Store();
                        }
                        catch
                        {
                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotStore, sSrcAliasName, pSrcFeat.OID));

                            if (!dicMigratedFCs.ContainsKey(sSrcAliasName))
                            {
                                dicMigratedFCs.Add(sSrcAliasName,sSrcAliasName);
                            }
                            this.m_pStepProgressor.Message = string.Empty;
                            this.m_pStepProgressor.Hide();
                            this.Cursor = Cursors.Default;
                        }
                    }

                    if (!(pSrcFeat == null))
                    {
                        Marshal.ReleaseComObject(pSrcFeat);
                        pSrcFeat = null;
                    }

                    pSrcFeat = pCursor.NextFeature();
                }

                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (!(pSrcFeat == null))
                {
                    Marshal.ReleaseComObject(pSrcFeat);
                    pSrcFeat = null;
                }

                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }

                if (!(pSourceAnnoFC == null))
                {
                    Marshal.ReleaseComObject(pSourceAnnoFC);
                    pSourceAnnoFC = null;
                }

                if (!(pNewFeature == null))
                {
                    Marshal.ReleaseComObject(pNewFeature);
                    pNewFeature = null;
                }

                if (!(pTargetAnnoFC == null))
                {
                    Marshal.ReleaseComObject(pTargetAnnoFC);
                    pTargetAnnoFC = null;
                }
            }

        }

        /// <summary>
        /// Copies rows matching sWhereClause, all rows when it is empty, from one table to another,
        /// field by field by name. Target fields without a same-named source field keep their
        /// default values; read-only, blob and geometry fields are not written.
        /// </summary>
        private void MigrateRowsInTable(ITable pSourceTbl, ITable pTargetTbl, string sWhereClause)
        {
            IRow pSrcRow = null;
            IRow pNewRow = null;
            ICursor pCursor = null;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // iterate through the fields in the targetting feature class and find source fields of the same name
                // now copy values across..

                int iSrcFldCountManNum;
                IField pTargetFld;
                bool bProc;

                IQueryFilter pQF = new QueryFilterClass();
                pQF.SubFields = "*";
                pQF.WhereClause = sWhereClause;

                 // A recycling cursor is enough here because each source row is read once and not
                 // kept.
                 pCursor = pSourceTbl.Search(pQF, true);
                 pSrcRow = pCursor.NextRow();

                while (!(pSrcRow == null))
                {
                    if (!(pNewRow == null))
                    {
                        Marshal.ReleaseComObject(pNewRow);
                        pNewRow = null;
                    }

                    pNewRow = pTargetTbl.CreateRow();
                    bProc = true;

                    for (int k = 0; k < pTargetTbl.Fields.FieldCount; k++)
                    {
                        pTargetFld = pTargetTbl.Fields.get_Field(k);

                        if (pTargetFld.Editable == true && pTargetFld.Type != esriFieldType.esriFieldTypeBlob && pTargetFld.Type != esriFieldType.esriFieldTypeGeometry)
                        {
                            iSrcFldCountManNum = pSrcRow.Fields.FindField(pTargetFld.Name);

                            // A target field missing on the source keeps the value it was created
                            // with.
                            if (!(iSrcFldCountManNum == -1))
                            {
                                pNewRow.set_Value(k, pSrcRow.get_Value(iSrcFldCountManNum));
                            }
                        }
                    }
                    if (bProc)
                    {
                        pNewRow.Store();
                    }

                    if (!(pSrcRow == null))
                    {
                        Marshal.ReleaseComObject(pSrcRow);
                        pSrcRow = null;
                    }

                    pSrcRow = pCursor.NextRow();
                }
                
                this.Cursor = Cursors.Default;
                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            finally
            {
                if (!(pSrcRow == null))
                {
                    Marshal.ReleaseComObject(pSrcRow);
                    pSrcRow = null;
                }

                if (!(pNewRow == null))
                {
                    Marshal.ReleaseComObject(pNewRow);
                    pNewRow = null;
                }

                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Maps each origin foreign key field of relationships in which pFC is the destination,
        /// upper-cased, to its index in pFC. Each name is added once. A null class gives an empty
        /// dictionary, and an error returns what was gathered.
        /// </summary>
        private Dictionary<string, int> GetForeignKeys(IFeatureClass pFC)
        {
            Dictionary<string, int> dicForeignKeys = null;

            try
            {
                dicForeignKeys = new Dictionary<string, int>();

                if (!(pFC == null))
                {
                    IEnumRelationshipClass pEnumRels;
                    IRelationshipClass pRelClass;

                    pEnumRels = pFC.get_RelationshipClasses(esriRelRole.esriRelRoleDestination);

                    if (!(pEnumRels == null))
                    {
                        pRelClass = pEnumRels.Next();

                        while (!(pRelClass == null))
                        {
                            string sFldName = pRelClass.OriginForeignKey.ToUpper();
                            if (!(dicForeignKeys.ContainsKey(sFldName)))
                            {
                                int iTargetIndex = pFC.FindField(sFldName);
                                dicForeignKeys.Add(sFldName, iTargetIndex);
                            }

                            pRelClass = pEnumRels.Next();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return dicForeignKeys;
        }

        /// <summary>
        /// Deletes rows matching sWhereClause from the class and from every annotation class it is
        /// linked to as origin. Returns true when the class is not null, false for null or an
        /// error; the cursor goes back to default either way.
        /// </summary>
        private bool DeleteCartoFeaturesAndAnnos(IFeatureClass pFC, string sWhereClause, Dictionary<string, string> dicProcessedFCs = null)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string sFCName = string.Empty;

                if (dicProcessedFCs == null)
                {
                    dicProcessedFCs = new Dictionary<string, string>();
                }

                if (!(pFC == null))
                {
                    sFCName = GeodatabaseUtilities.Table_GetName(pFC as ITable);

                    // The class itself is cleared before its linked annotation classes.
                    this.DeleteRowsInTable(pFC as ITable, sWhereClause);

                    List<IFeatureClass> colLinkedFCs = this.GetLinkedAnnoFCs(pFC);
                    IFeatureClass pLinkedFC = null;
                        
                    for (int j = 0; j < (colLinkedFCs.Count()); j++)
                    {
                        string sName;
                        pLinkedFC = colLinkedFCs[j];
                        sName = GeodatabaseUtilities.Table_GetName(pLinkedFC as ITable);
                        this.DeleteRowsInTable(pLinkedFC as ITable, sWhereClause);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            return false;
        }

        /// <summary>
        /// Deletes every row matching sWhereClause, all rows when it is empty, by gathering them in
        /// a set and deleting the set through the first row's IRowEdit. No match means no delete.
        /// The progress bar shows 0 to 1 and steps once.
        /// </summary>
        private void DeleteRowsInTable(ITable pTable, string sWhereClause)
        {
            ICursor pCursor = null;
            IRow pRow = null;

            try
            {
                string sTableName = GeodatabaseUtilities.Table_GetName(pTable);

                this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigDelSelRows,sTableName);
                IQueryFilter pQF = new QueryFilterClass();

                // Only the OID is fetched, which is enough to identify the rows to delete.
                if (pTable.HasOID)
                {
                    pQF.SubFields = pTable.OIDFieldName;
                }

                pQF.WhereClause = sWhereClause;

                this.m_pStepProgressor.MinRange = 0;
                this.m_pStepProgressor.MaxRange = 1;
                this.m_pStepProgressor.StepValue = 1;
                this.m_pStepProgressor.Position = 0;
                this.m_pStepProgressor.Show();

                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }

                // Non-recycling cursor: the rows are kept in the set, so each needs its own
                // object.
                pCursor = pTable.Search(pQF,false);

                ISet pSet = new SetClass();
                pRow = pCursor.NextRow();
                
                // The first row's edit interface deletes the whole set; it is null when nothing
                // matched.
                IRowEdit pEditRow = pRow as IRowEdit;

                while (!(pRow == null))
                {
                    pSet.Add(pRow);
                    pRow = pCursor.NextRow();
                }

                if (!(pEditRow == null))
                {
                    pEditRow.DeleteSet(pSet);
                }

                this.m_pStepProgressor.Step();
                this.m_pStepProgressor.Message = string.Empty;
                this.m_pStepProgressor.Hide();
                return;
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            finally
            {
                if (!(pRow == null))
                {
                    Marshal.ReleaseComObject(pRow);
                    pRow = null;
                }

                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal; null becomes an empty string.
        /// Example: AB'C gives AB''C.
        /// </summary>
        private static string EscapeSqlValue(string sValue)
        {
            return sValue == null ? string.Empty : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Joins the MapIDs into an OR clause. Example: A and B give MapID = 'A' OR MapID = 'B';
        /// one ID gives a single test, and null or an empty list gives an empty string.
        /// </summary>
        private string GetWhereClauseFromMapIDs(List<string> colMapIds)
        {
            try
            {
                // test for 0 items
                // test for 1 item
                
                string sClause;
                if (colMapIds == null)
                {
                    sClause = string.Empty;
                }
                else if (colMapIds.Count() == 0)
                {
                    sClause = string.Empty;
                }
                else  
                {
                    sClause = string.Format ("{0} = '{1}'", "MapID", EscapeSqlValue(colMapIds[0]));
                    
                    for(int j = 1; j < colMapIds.Count(); j++)
                    {
                        sClause = string.Format("{0} OR {1} = '{2}'", sClause, "MapID", EscapeSqlValue(colMapIds[j]));
                    }
                }

                return sClause;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            return string.Empty;
        }
        
        /// <summary>
        /// Lists feature classes on the destination side of pFC's origin relationships that
        /// Function.IsMultiFeatureFC marks as multi-feature. A class reached through several
        /// relationships is kept once, by alias name. An error returns the classes gathered so far,
        /// empty if none.
        /// </summary>
        private List<IFeatureClass> GetLinkedMultiFeatureFCs(IFeatureClass pFC)
        {

            List<IFeatureClass> pLinkedFCs = null;

            try
            {

                Dictionary<string, IFeatureClass> dicFCs = new Dictionary<string, IFeatureClass>();

                pLinkedFCs = new List<IFeatureClass>();

                IEnumRelationshipClass pEnumRels;
                IRelationshipClass pRelClass;

                pEnumRels = pFC.get_RelationshipClasses(esriRelRole.esriRelRoleOrigin);
                pRelClass = pEnumRels.Next();

                while (!(pRelClass == null))
                {
                    IObjectClass pObjClass = pRelClass.DestinationClass;

                    if (pObjClass is IFeatureClass)
                    {
                        IFeatureClass pLinkedFC = pObjClass as IFeatureClass;

                        if (Function.IsMultiFeatureFC(pLinkedFC))
                        {
                            if (!(dicFCs.ContainsKey(pLinkedFC.AliasName)))
                            {
                                dicFCs.Add(pLinkedFC.AliasName, pLinkedFC);
                                pLinkedFCs.Add(pLinkedFC);
                            }
                        }
                    }

                    pRelClass = pEnumRels.Next();
                }

                return pLinkedFCs;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return pLinkedFCs;
        }

        /// <summary>
        /// Lists annotation feature classes on the destination side of pFC's origin relationships.
        /// There is no duplicate check, so a class linked through two relationships is listed
        /// twice. An error returns what was gathered.
        /// </summary>
        private List<IFeatureClass> GetLinkedAnnoFCs(IFeatureClass pFC)
        {

            List<IFeatureClass> pLinkedFCs = null;

            try
            {
                pLinkedFCs = new List<IFeatureClass>();
                IEnumRelationshipClass pEnumRels;
                IRelationshipClass pRelClass;
                IFeatureClass pLinkedFC;
                IObjectClass pObjClass;

                pEnumRels = pFC.get_RelationshipClasses(esriRelRole.esriRelRoleOrigin);
                pRelClass = pEnumRels.Next();
                while ((!(pRelClass == null)))
                {
                    pObjClass = pRelClass.DestinationClass;
                    if ((pObjClass is IFeatureClass))
                    {
                        pLinkedFC = pObjClass as IFeatureClass;

                        if (pLinkedFC.FeatureType == esriFeatureType.esriFTAnnotation)
                        {
                            pLinkedFCs.Add(pLinkedFC);
                        }
                    }
                    pRelClass = pEnumRels.Next();
                }

                return pLinkedFCs;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return pLinkedFCs;
        }

        /// <summary>
        /// Loads target features that can serve as masters into a dictionary keyed by the text of
        /// TARGET_KEY_FIELD; the first feature for a key wins. Returns null when the class has no
        /// such field or on error. Outside a feature dataset whose name contains LANDFEATURES only
        /// rows with MAPID = 'MASTER' and a non-null key count; inside one, every row with a key.
        /// </summary>
        private Dictionary<string, IFeature> GetTargetMasters(IFeatureClass pTargetFC)
        {
            IFeatureCursor pCursor = null;
            IFeature pFeat = null;
            Dictionary<string, IFeature> dicTrgMasters = null;

            try
            {
                string sTargetAliasName = GeodatabaseUtilities.Table_GetName(pTargetFC as ITable);

                
                int iTrgMastersKeyIndex = pTargetFC.Fields.FindField(TARGET_KEY_FIELD);

                // Without the key field there is nothing to match on, and null is returned after
                // the finally block.
                if (!(iTrgMastersKeyIndex == -1))
                {
                    this.Cursor = Cursors.WaitCursor;
                    dicTrgMasters = new Dictionary<string, IFeature>();

                    IQueryFilter packagesQF = new QueryFilterClass();
                    // Classes of a land features dataset are loaded without MAPID in the field
                    // list.
                    if (pTargetFC.FeatureDataset == null || !pTargetFC.FeatureDataset.Name.ToUpper().Contains("LandFeatures".ToUpper()))
                    {
                        packagesQF.SubFields = pTargetFC.OIDFieldName + ",MAPID," + TARGET_KEY_FIELD;
                    }
                    else
                    {
                        packagesQF.SubFields = pTargetFC.OIDFieldName + "," + TARGET_KEY_FIELD;
                    }
                    
                    // Boundary classes load more fields for the shape rule: the shape for option
                    // 2, whose geometry is copied onto new features, and every field for option 4,
                    // whose master is rewritten and stored.
                    if (sTargetAliasName.ToUpper() == "AirBoundaryArea".ToUpper() ||
                        sTargetAliasName.ToUpper() == "LandBoundaryArea".ToUpper() ||
                        sTargetAliasName.ToUpper() == "SpecialUseAirspace".ToUpper())
                    {
                        if (this.m_iShapeOption == 2)
                        {
                            packagesQF.SubFields += "," + "Shape".ToUpper();
                        }
                        else if (this.m_iShapeOption == 4)
                        {
                            packagesQF.SubFields = "*";
                        }
                    }

                    if (pTargetFC.FeatureDataset == null || !pTargetFC.FeatureDataset.Name.ToUpper().Contains("LandFeatures".ToUpper()))
                    {
                        packagesQF.WhereClause = string.Format("{0} = '{1}' AND NOT {2} IS NULL", "MAPID", "MASTER", TARGET_KEY_FIELD);
                    }
                    else
                    {
                        packagesQF.WhereClause = string.Format("NOT {0} IS NULL", TARGET_KEY_FIELD);
                    }

                    // The count only sizes the progress range.
                    int iCount = pTargetFC.FeatureCount(packagesQF);

                    this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigPreprocMaster, sTargetAliasName);
                    this.m_pStepProgressor.MinRange = 0;
                    this.m_pStepProgressor.MaxRange = iCount;
                    this.m_pStepProgressor.StepValue = 1;
                    this.m_pStepProgressor.Position = 0;
                    this.m_pStepProgressor.Show();

                    // Non-recycling cursor because the features are kept in the dictionary after
                    // the next fetch.
                    pCursor = pTargetFC.Search(packagesQF, false);
                    pFeat = pCursor.NextFeature();

                    while (!(pFeat == null))
                    {
                        this.m_pStepProgressor.Step();
                            // Duplicate keys keep only the first feature. Example: two masters
                            // keyed X1 with OIDs 5 and 9 keep 5 when 5 comes back first.
                            if (!(dicTrgMasters.ContainsKey(pFeat.get_Value(iTrgMastersKeyIndex).ToString())))
                            {
                                dicTrgMasters.Add(pFeat.get_Value(iTrgMastersKeyIndex).ToString(), pFeat);
                            }
           
                        pFeat = pCursor.NextFeature();
                    }

                    return dicTrgMasters;
                }

            }
            catch (Exception ex)
            {
                // A partly built dictionary is dropped on error, so callers get null as for a
                // class without the key field.
                dicTrgMasters = null;
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            finally
            {
                this.m_pStepProgressor.Message = string.Empty;
                this.m_pStepProgressor.Hide();
                this.Cursor = Cursors.Default;
            }

            return dicTrgMasters;
        }

        /// <summary>
        /// Returns a copy of the object, or null after logging when cloning fails.
        /// </summary>
        private IClone Clone(IClone pClone)
        {
            try
            {
                return pClone.Clone();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return null;
        }

        /// <summary>
        /// Walks every dataset of the source for annotation classes that are not the destination of
        /// any relationship, and copies each into the same-named target class per MapID. A class
        /// missing from the target is logged and passed over; each copied class name is added to
        /// dicMigratedFCs.
        /// </summary>
        private void MigrateNonFeatureLinkedAnnoClasses(List<string> colMapIds, IFeatureWorkspace pSourceDB, IFeatureWorkspace pTargetDB, Dictionary<string, string> dicMigratedFCs)
        {
            try
            {
                IWorkspace pSrcWS = pSourceDB as IWorkspace;
                IEnumDatasetName pDSNames = pSrcWS.get_DatasetNames(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTAny);
                IDatasetName pDSname = pDSNames.Next();

                if (dicMigratedFCs == null)
                {
                    dicMigratedFCs = new Dictionary<string, string>();
                }

                //move to next dataset after each pass
                for (; !(pDSname == null); pDSname = pDSNames.Next())
                {
                    // Same dataset walk as GetFeatClassNameListFromFeatWksp: feature datasets are
                    // handled inside their case, standalone classes after the switch, other types
                    // skipped.
                    switch (pDSname.Type)
                    {
                        case ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureDataset:
                            ESRI.ArcGIS.Geodatabase.IFeatureDatasetName fdsName = pDSname as ESRI.ArcGIS.Geodatabase.IFeatureDatasetName;
                            ESRI.ArcGIS.Geodatabase.IEnumDatasetName pEnumFC = fdsName.FeatureClassNames;
                            IFeatureClassName pFCN = pEnumFC.Next() as IFeatureClassName;

                            while (!(pFCN == null))
                            {

                                // Only annotation classes are considered.
                                if (pFCN.FeatureType == esriFeatureType.esriFTAnnotation)
                                {
                                    IName pName = pFCN as IName;
                                    IFeatureClass pFC = pName.Open() as IFeatureClass;
                                    // Only the first relationship is read: null means the class is
                                    // the destination of none.
                                    IRelationshipClass pRelClass = pFC.get_RelationshipClasses(esriRelRole.esriRelRoleDestination).Next();
                                    if (pRelClass == null)
                                    {
                                        // This annotation class is not related to any features and has to be migrated
                                        string sSourceFCName = GeodatabaseUtilities.Table_GetName(pFC as ITable);
                                        IFeatureClass pTargetFC = null;
                                        try
                                        {
                                            pTargetFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(pTargetDB as IWorkspace, sSourceFCName);
                                        }
                                        catch
                                        {
                                        }
                                        if (pTargetFC == null)
                                        {
                                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotFindFLAnno ,sSourceFCName));
                                        }
                                        else
                                        {
                                            // The source class is opened again from its name for
                                            // the copy.
                                            MigrateNonFeatureLinkedAnnoClass(colMapIds, pName.Open() as IFeatureClass, pTargetFC);
                                            if (!dicMigratedFCs.ContainsKey(sSourceFCName))
                                            {
                                                dicMigratedFCs.Add(sSourceFCName, sSourceFCName);
                                            }
                                        }
                                    }
                                }

                                pFCN = pEnumFC.Next() as IFeatureClassName;
                            }
                            continue;

                        case ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureClass:
                            break;
                        
                        default:
                            continue;
                    
                    } // end switch

                    IFeatureClassName pFCN2 = pDSname as IFeatureClassName;
                    if (pFCN2.FeatureType == esriFeatureType.esriFTAnnotation)
                    {
                        IName pName = pFCN2 as IName;
                        IFeatureClass pFC = pName.Open() as IFeatureClass;
                        IRelationshipClass pRelClass = pFC.get_RelationshipClasses(esriRelRole.esriRelRoleDestination).Next();
                        if (pRelClass == null)
                        {
                            // This FC is Annotation  has to be migrated not relates to any features
                            string sSourceFCName = GeodatabaseUtilities.Table_GetName(pFC as ITable);
                            
                            IFeatureClass pTargetFC = null;
                            try
                            {
                                pTargetFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(pTargetDB as IWorkspace, sSourceFCName);
                            }
                            catch
                            {
                            }
                            
                            // FC Annotation not linked to features and has to be migrated
                            if (pTargetFC == null)
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotFindFLAnno, sSourceFCName));
                            }
                            else
                            {
                                MigrateNonFeatureLinkedAnnoClass(colMapIds, pName.Open() as IFeatureClass, pTargetFC);
                                if (!dicMigratedFCs.ContainsKey(sSourceFCName))
                                {
                                    dicMigratedFCs.Add(sSourceFCName, sSourceFCName);
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Copies one unlinked annotation class per MapID: target rows with that MapID are deleted,
        /// then each matching source feature is recreated with its cloned element, fields other
        /// than MasterOID, and shape. A failing step logs, clears the progress texts and keeps the
        /// feature from being stored; the loop then goes on.
        /// </summary>
        private void MigrateNonFeatureLinkedAnnoClass(List<string> colMapIds, IFeatureClass pSourceFC, IFeatureClass pTargetFC)
        {
            IFeatureCursor pCursor = null;
            IAnnotationFeature pSrcAnno = null;
            IFeature pNewFeature = null;
            IAnnotationFeature pNewAnno = null;
            IFeature pSrcFeat = null;

            try
            {
                string sTableName = GeodatabaseUtilities.Table_GetName(pSourceFC as ITable);
                
                if (pTargetFC == null)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFCNotExistTargetDB, sTableName));
                    return;
                }
                // Without MAPID on the target the per-MapID delete and filter cannot be built, so
                // the class is skipped with a log line.
                if (pTargetFC.FindField("MAPID") == -1)
                {
                    this.m_pTraceDebugger.PrintDebug("Could not find MapID field in " + sTableName);
                    return;
                }

                this.m_pProgDlg.Description = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigrating, sTableName);
                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigProcessing, sTableName));

                string sWC = string.Empty;
                IField pSrcFld;
                IQueryFilter pQF;
                bool bProc;
                int iCount = 0;

                // Each MapID is deleted and copied on its own, so the progress range is reset per
                // MapID.
                for (int j = 0; j < colMapIds.Count(); j++)
                {
                    sWC = string.Format("{0} = '{1}'", "MAPID", EscapeSqlValue(colMapIds[j]));
                    this.m_pTraceDebugger.PrintDebug("     " + sTableName + " - " + colMapIds[j] + " - " + DateTime.Now.ToString());
                    pQF = new QueryFilterClass();

                    if (pTargetFC.FindField("MAPID") != -1)
                    {
                        // Clears the target's rows of this MapID before copying, so a rerun
                        // replaces them.
                        this.DeleteRowsInTable(pTargetFC as ITable, sWC);
                        pQF.SubFields = "*";
                        pQF.WhereClause = sWC;
                        // Counted only to size the progress bar.
                        iCount = pSourceFC.FeatureCount(pQF);
                    }

                    this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigrating, colMapIds[j]);
                    this.m_pStepProgressor.MinRange = 0;
                    this.m_pStepProgressor.MaxRange = iCount;
                    this.m_pStepProgressor.StepValue = 1;
                    this.m_pStepProgressor.Position = 0;
                    this.m_pStepProgressor.Show();

                    if (!(pCursor == null))
                    {
                        Marshal.ReleaseComObject(pCursor);
                        pCursor = null;
                    }

                    // Recycling cursor: each feature is read and copied before the next fetch.
                    pCursor = pSourceFC.Search(pQF, true);

                    if (!(pSrcFeat == null))
                    {
                        Marshal.ReleaseComObject(pSrcFeat);
                        pSrcFeat = null;
                    }

                    pSrcFeat = pCursor.NextFeature();
                    
                    while (!(pSrcFeat == null))
                    {
                        this.m_pStepProgressor.Step();

                        if (!(pNewFeature == null))
                        {
                            Marshal.ReleaseComObject(pNewFeature);
                            pNewFeature = null;
                        }
                        pNewFeature = pTargetFC.CreateFeature();
                        bProc = true;


                        if (pNewFeature is IAnnotationFeature)
                        {
                            pSrcAnno = pSrcFeat as IAnnotationFeature;
                            pNewAnno = pNewFeature as IAnnotationFeature;
                            bool bNullAnnotation = false;
                            try
                            {
                                // A read error on the element is treated as not null, so a clone
                                // is attempted below.
                                if (pSrcAnno.Annotation == null)
                                {
                                    bNullAnnotation = true;
                                }
                            }
                            catch
                            {
                                bNullAnnotation = false;
                            }

                            // A null element is logged, but the feature still gets its fields and
                            // shape and is stored.
                            if (bNullAnnotation)
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigTxtElementNull ,sTableName, pSrcFeat.OID));
                            }
                            else
                            {
                                try
                                {
                                    pNewAnno.Annotation = this.Clone(pSrcAnno.Annotation as IClone) as IElement;
                                }
                                catch
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrSetElement, sTableName, pSrcFeat.OID));
                                    bProc = false;
                                    this.m_pStepProgressor.Message = string.Empty;
                                    this.m_pStepProgressor.Hide();
                                    this.Cursor = Cursors.Default;
                                    this.m_pProgDlg.Description = string.Empty;
                                }
                            }
                        }

                        int k;
                        for (k = 0; k < pTargetFC.Fields.FieldCount; k++)
                        {
                            pSrcFld = pTargetFC.Fields.get_Field(k);

                            // MasterOID is left out; other editable, non-blob, non-geometry fields
                            // are copied by name.
                            if (pSrcFld.Name != "MasterOID" && pSrcFld.Editable == true && pSrcFld.Type != esriFieldType.esriFieldTypeBlob && pSrcFld.Type != esriFieldType.esriFieldTypeGeometry)
                            {
                                try
                                {
                                    pNewFeature.set_Value(k, pSrcFeat.get_Value(pSrcFeat.Fields.FindField(pSrcFld.Name)));
                                }

                                catch
                                {
                                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sTableName, pSrcFeat.OID, pSrcFld.Name));
                                    bProc = false;
                                    this.m_pStepProgressor.Message = string.Empty;
                                    this.m_pStepProgressor.Hide();
                                    this.Cursor = Cursors.Default;
                                    this.m_pProgDlg.Description = string.Empty;
                                }
                            }
                        }

                        try
                        {
                            pNewFeature.Shape = pSrcFeat.ShapeCopy;
                        }
                        catch
                        {
                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigErrCopyField, sTableName, pSrcFeat.OID, pSourceFC.ShapeFieldName));
                            bProc = false;
                            this.m_pStepProgressor.Message = string.Empty;
                            this.m_pStepProgressor.Hide();
                            this.Cursor = Cursors.Default;
                            this.m_pProgDlg.Description = string.Empty;
                        }

                        if (bProc)
                        {
                            try
                            {
                                pNewFeature.Store();
                            }
                            catch
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigCouldNotStore, sTableName, pSrcFeat.OID));
                                this.m_pStepProgressor.Message = string.Empty;
                                this.m_pStepProgressor.Hide();
                                this.Cursor = Cursors.Default;
                                this.m_pProgDlg.Description = string.Empty;
                            }
                        }

                        if (!(pSrcFeat == null))
                        {
                            Marshal.ReleaseComObject(pSrcFeat);
                            pSrcFeat = null;
                        }

                        pSrcFeat = pCursor.NextFeature();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            
            finally
            {

                if (!(pSrcFeat == null))
                {
                    Marshal.ReleaseComObject(pSrcFeat);
                    pSrcFeat = null;
                }

                if (!(pNewFeature == null))
                {
                    Marshal.ReleaseComObject(pNewFeature);
                    pNewFeature = null;
                }

                if (!(pSrcAnno == null))
                {
                    Marshal.ReleaseComObject(pSrcAnno);
                    pSrcAnno = null;
                }

                if (!(pNewAnno == null))
                {
                    Marshal.ReleaseComObject(pNewAnno);
                    pNewAnno = null;
                }

                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
        }

        /// <summary>
        /// True only when the feature has SOURCE_KEY_FIELD at an index above 0 and its fc_subtype
        /// is NonFreeFlyZone, DefactoBdry or FrenchBndLine. Any other subtype, a missing field or
        /// an error while reading gives false, and MigrateFeaturesInFC then keeps the feature
        /// without a master.
        /// </summary>
        private bool DoesLandBoundaryLineNeedMasterFeature(IFeature pLandBoundaryLine)
        {
            try
            {
                // A key field at index 0 counts as absent because the test is greater than 0.
                if (pLandBoundaryLine.Fields.FindField(SOURCE_KEY_FIELD) > 0)
                {
                    if ((aeroLandBoundaryAreasSubtype) pLandBoundaryLine.get_Value(pLandBoundaryLine.Fields.FindField("fc_subtype")) == aeroLandBoundaryAreasSubtype.NonFreeFlyZone || (aeroLandBoundaryAreasSubtype)pLandBoundaryLine.get_Value(pLandBoundaryLine.Fields.FindField("fc_subtype")) == aeroLandBoundaryAreasSubtype.DefactoBdry || (aeroLandBoundaryAreasSubtype)pLandBoundaryLine.get_Value(pLandBoundaryLine.Fields.FindField("fc_subtype")) == aeroLandBoundaryAreasSubtype.FrenchBndLine)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return false;
        }

        /// <summary>
        /// Builds m_sWhereClause from m_colMapIDs and fills dicMapIDToSrcCol with one list of
        /// source features per MapID. For Waypoints, features of the Chover subtype go to
        /// dicMapIDToSrcColChover and those keyed UNK are logged and left out. Returns false when
        /// MAPID, or for waypoints fc_subtype or the key field, is missing, or on error.
        /// </summary>
        private bool SetUpSrcDictionary(IFeatureClass pSourceFC, Dictionary<string, List<IFeature>> dicMapIDToSrcCol, Dictionary<string, List<IFeature>> dicMapIDToSrcColChover = null)
        {
            List<IFeature> cDics = null;
            List<IFeature> cDicsChovers = null;
            IFeatureCursor pCursor = null;
            IFeature pSrcFeat = null;

            try
            {
                int idxMAPID = pSourceFC.Fields.FindField("MAPID");
                if (idxMAPID == -1)
                {
                    return false;
                }

                string sMapIDCURR = string.Empty;
                bool bIsWaypoint = false;
                int i;
                int iCount;

                string aliasName = GeodatabaseUtilities.Table_GetName(pSourceFC as ITable);
                this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigPreproc, aliasName);
                this.m_pStepProgressor.MinRange = 1;
                this.m_pStepProgressor.MaxRange = this.m_colMapIDs.Count();
                this.m_pStepProgressor.StepValue = 1;
                this.m_pStepProgressor.Position = 0;
                this.m_pStepProgressor.Show();

                // Only Waypoints need fc_subtype; a missing one returns false before the clause or
                // any list is built.
                int idxFC_SUBTYPE = -1;
                if (aliasName.ToUpper()=="Waypoints".ToUpper())
                {
                    bIsWaypoint = true;
                    idxFC_SUBTYPE = pSourceFC.Fields.FindField("fc_subtype".ToUpper());
                    if(idxFC_SUBTYPE == -1 )
                    {
                        return false;
                    }
                    
                }
 
                // m_colMapIDs needs at least one entry, which ValidateStep3Inputs ensures. Each
                // MapID gets an empty list up front; a duplicate MapID would make Add throw.
                if (this.m_colMapIDs.Count() == 1)
                {
                    sMapIDCURR = this.m_colMapIDs[0];
                    // One MapID gives a plain equality, with quotes doubled.
                    this.m_sWhereClause = string.Format("{0} = '{1}'", "MAPID", EscapeSqlValue(sMapIDCURR));

                    cDics = new List<IFeature>();
                    dicMapIDToSrcCol.Add(sMapIDCURR, cDics);

                    if (bIsWaypoint)
                    {
                        cDicsChovers = new List<IFeature>();
                        dicMapIDToSrcColChover.Add (sMapIDCURR, cDicsChovers);
                    }
                }
                else
                {
                    for (i = 0; i < (this.m_colMapIDs.Count()); i++)
                    {
                        sMapIDCURR = this.m_colMapIDs[i];

                        if (i == 0)
                        {
                            // Several MapIDs build an IN list. Example: A, B and C give MAPID IN
                            // ('A','B','C'), with the closing bracket added after the loop.
                            this.m_sWhereClause = string.Format("{0} IN ('{1}'", "MAPID", EscapeSqlValue(sMapIDCURR));
                        }
                        else
                        {
                            this.m_sWhereClause = string.Format("{0},'{1}'", this.m_sWhereClause, EscapeSqlValue(sMapIDCURR));
                        }

                        cDics = new List<IFeature>();
                        dicMapIDToSrcCol.Add(sMapIDCURR, cDics);

                        if (bIsWaypoint)
                        {
                            cDicsChovers = new List<IFeature>();
                            dicMapIDToSrcColChover.Add (sMapIDCURR, cDicsChovers);
                        }
                    }
                    this.m_sWhereClause = this.m_sWhereClause + ")";
                }


                IQueryFilter pQF = new QueryFilterClass();

                // Several MapIDs also get ORDER BY; a single one needs no sorting.
                if (this.m_colMapIDs.Count() > 1)
                {
                    pQF.WhereClause = this.m_sWhereClause;
                    IQueryFilterDefinition pQFD = pQF as IQueryFilterDefinition;
                    // Sorting by MAPID brings each MapID's features together, so the loops below
                    // switch lists only when the value changes.
                    pQFD.PostfixClause = string.Format("ORDER BY {0}", "MAPID");
                }
                else if (this.m_colMapIDs.Count() == 1)
                {
                    pQF.WhereClause = this.m_sWhereClause;
                }

                // Non-recycling cursor: the features are kept in lists and must stay distinct
                // objects.
                pCursor = pSourceFC.Search(pQF, false);
                // Starting value that never equals a real MapID, so the first feature always picks
                // its list.
                sMapIDCURR = "NOT_A_MAPID";
                pSrcFeat = pCursor.NextFeature();

                if (bIsWaypoint)
                {
                    
                    int iFldWPointNameIdx = -1;
                    iFldWPointNameIdx = pSourceFC.Fields.FindField(SOURCE_KEY_FIELD);
                    // idxMAPID was checked above; the key field is needed to recognise UNK.
                    if(idxMAPID == -1 || iFldWPointNameIdx == -1 )
                    {
                        return false;
                    }
                    
                    while (!(pSrcFeat == null))
                    {
                        try
                        {
                            if (sMapIDCURR != pSrcFeat.get_Value(idxMAPID).ToString())
                            {
                                this.m_pStepProgressor.Step();

                                sMapIDCURR = pSrcFeat.get_Value(idxMAPID).ToString();
                                cDics = dicMapIDToSrcCol[sMapIDCURR];
                                cDicsChovers = dicMapIDToSrcColChover[sMapIDCURR];
                            }

                            // The subtype picks the dictionary; the rest are kept unless their key
                            // reads UNK, compared upper-cased and trimmed.
                            if ((int)pSrcFeat.get_Value(idxFC_SUBTYPE) == (int)aeroWaypointsSubtype.Chover)
                            {
                                cDicsChovers.Add(pSrcFeat);

                            }
                            else if (pSrcFeat.get_Value(iFldWPointNameIdx).ToString().ToUpper().Trim() == "UNK")
                            {
                                this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSrcWaypointUNK,
                                    pSrcFeat.OID.ToString(), pSrcFeat.get_Value(idxFC_SUBTYPE), SOURCE_KEY_FIELD));
                            }
                            else
                            {
                                cDics.Add(pSrcFeat);
                            }
                        }
                        catch
                        {
                            // A feature that cannot be read or placed is logged with its MapID and
                            // OID, and the loop goes on.
                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigUnableProcWaypt, sMapIDCURR, (pSrcFeat.OID).ToString()));
                        }
                        pSrcFeat = pCursor.NextFeature();
                    }
                    
                    // Only the Chover dictionary is trimmed of empty lists here; empty lists in
                    // the main dictionary stay.
                    iCount = CartoMigration.Function.RemoveEmptyCollections(dicMapIDToSrcColChover);
                }
                else
                {
                    while (!(pSrcFeat == null))
                    {
                        try
                        {
                            if (sMapIDCURR != pSrcFeat.get_Value(idxMAPID).ToString().Trim())
                            {
                                this.m_pStepProgressor.Step();

                                sMapIDCURR = pSrcFeat.get_Value(idxMAPID).ToString().Trim();
                                cDics = dicMapIDToSrcCol[sMapIDCURR];
                            }
                            cDics.Add(pSrcFeat);
                        }
                        catch
                        {
                            this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigUnableProcFeature, pSourceFC.AliasName, sMapIDCURR, (pSrcFeat.OID).ToString()));
                        }
                        pSrcFeat = pCursor.NextFeature();
                    }
                    // Empty lists are removed so MapIDs without features are not processed.
                    iCount = CartoMigration.Function.RemoveEmptyCollections(dicMapIDToSrcCol);
                }

                this.m_pStepProgressor.Message = string.Empty;
                this.m_pStepProgressor.Hide();
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            finally
            {
                if (!(pCursor == null))
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Copies every MapID list of dictSrc into pTargetFC inside one edit session on the target,
        /// saved and reopened along the way. bChovers sends each list to MigrateChangeovers;
        /// otherwise bMasters decides whether MigrateFeaturesInFC gets dictTrgMasters. All lists
        /// share dicOutFeatureOIDMap, so it ends up holding the whole class's OID pairs.
        /// </summary>
        private void MigrateDictionary(string sFCName, IFeatureClass pTargetFC, Dictionary<string, List<IFeature>> dictSrc, Dictionary<int, int> dicInFeatureOIDMap, Dictionary<int, int> dicOutFeatureOIDMap, Dictionary<string, string> dicMigratedFCs, bool bChovers = false, bool bMasters = false, Dictionary<string,IFeature> dictTrgMasters = null, IFeatureClass pSourceFC = null)
        {
            List<IFeature> cListFeats = null;
            try
            {
                // A missing target class is logged and nothing is copied.
                if (pTargetFC == null)
                {
                    this.m_pTraceDebugger.PrintDebug(string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigFCNotExistTargetDB ,sFCName));
                    return;
                }
                string sKey = string.Empty;
                this.m_pStepProgressor.MinRange = 0;
                this.m_pStepProgressor.MaxRange = dictSrc.Count;
                this.m_pStepProgressor.StepValue = 1;
                this.m_pStepProgressor.Position = 0;
                this.m_pStepProgressor.Show();

                int j;
                int iCounter = 0;
                ESRI.Production.Aeronautical.Engine.EditSessionHelper pEditSessionHelper = new ESRI.Production.Aeronautical.Engine.EditSessionHelper(this.m_pTargetFW as IWorkspaceEdit);
                this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;
                pEditSessionHelper.StartEditing(false); 

                for (j = 0; j < dictSrc.Count; j++)
                {
                    sKey = dictSrc.Keys.ElementAt(j);

                    this.m_pTraceDebugger.PrintDebug("     " + sFCName + " - " + sKey + " - " + DateTime.Now.ToString());
                    this.m_pStepProgressor.Message = string.Format(ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigProcessing, sKey);
                    this.m_pStepProgressor.Step();
                    cListFeats = dictSrc[sKey];

                    // Saves and restarts the session every 26 lists. Example: with 60 lists the
                    // session is saved before list 26 (index 25) and list 52 (index 51), then once
                    // more after the loop.
                    if (iCounter == 25)
                    {
                        iCounter = 0;
                        this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                        pEditSessionHelper.StopEditing(true);
                        this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigStartEdits;
                        pEditSessionHelper.StartEditing(false);
                    }
                    else
                    {
                        iCounter++;
                    }

                    if (bChovers)
                    {
                        this.MigrateChangeovers(cListFeats, pSourceFC, pTargetFC, dicOutFeatureOIDMap, dicMigratedFCs);
                    }
                    else if (bMasters)
                    {
                        this.MigrateFeaturesInFC(cListFeats, pTargetFC, dicInFeatureOIDMap, dicOutFeatureOIDMap, dicMigratedFCs, dictTrgMasters);
                    }
                    else
                    {
                        this.MigrateFeaturesInFC(cListFeats, pTargetFC, dicInFeatureOIDMap, dicOutFeatureOIDMap, dicMigratedFCs);
                    }
                }

                // The final save covers the lists since the last restart.
                this.m_pStepProgressor.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigSaveEdits;
                pEditSessionHelper.StopEditing(true);

                this.m_pStepProgressor.Message = string.Empty;
                this.m_pStepProgressor.Hide();
                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                // Only a COM object would be released; the list is not one, so the reference is
                // just dropped.
                if (!(cListFeats == null))
                {
                    if (Marshal.IsComObject(cListFeats))
                    {
                        Marshal.ReleaseComObject(cListFeats);
                    }
                    cListFeats = null;
                }
            }
        }


        #endregion

        #region Button event handlers

        /// <summary>
        /// Closes the dialog without the confirmation that cmdCancel_Click asks for.
        /// </summary>
        private void cmdCancel_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Cancels every tab change the user starts by clicking a header; only ActivateTab, which
        /// raises the flag, can switch tabs, so Back and Next are the only way to move between
        /// steps.
        /// </summary>
        private void sstabSteps_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!this.m_blnSelectedByCode) e.Cancel = true;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for designer components such as the tool tip; disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdBack;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.TabControl sstabSteps;
        private System.Windows.Forms.TabPage SelectGeoDB;
        private System.Windows.Forms.TabPage SelectFC;
        private System.Windows.Forms.TabPage SelectMapIDs;
        private System.Windows.Forms.Button cmdClrAllMapIDs;
        private System.Windows.Forms.Button cmdSelAllMapIDs;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.CheckedListBox lstMapIDs;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblOrigGDB;
        private System.Windows.Forms.TextBox txtSourceGDB;
        private System.Windows.Forms.Label lblEditGdb;
        private System.Windows.Forms.TextBox txtTargetGDB;
        private System.Windows.Forms.Button cmdOpenSourceGDB;
        private System.Windows.Forms.Button cmdOpenTargetGDB;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Button cmdClrAllFC;
        private System.Windows.Forms.Button cmdSelAllFC;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.CheckedListBox lstFeatClasses;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Disposes the designer components before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: three tab pages inside a table layout, buttons wired to their handlers,
        /// owner-drawn tabs, sorted check-on-click lists and read-only path boxes, so paths only
        /// come from the browse buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWizard));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmdClrAllMapIDs = new System.Windows.Forms.Button();
            this.cmdSelAllMapIDs = new System.Windows.Forms.Button();
            this.cmdSelAllFC = new System.Windows.Forms.Button();
            this.cmdClrAllFC = new System.Windows.Forms.Button();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdBack = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.sstabSteps = new System.Windows.Forms.TabControl();
            this.SelectGeoDB = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOrigGDB = new System.Windows.Forms.Label();
            this.txtSourceGDB = new System.Windows.Forms.TextBox();
            this.lblEditGdb = new System.Windows.Forms.Label();
            this.txtTargetGDB = new System.Windows.Forms.TextBox();
            this.cmdOpenSourceGDB = new System.Windows.Forms.Button();
            this.cmdOpenTargetGDB = new System.Windows.Forms.Button();
            this.SelectFC = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.lstFeatClasses = new System.Windows.Forms.CheckedListBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.SelectMapIDs = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.lstMapIDs = new System.Windows.Forms.CheckedListBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.sstabSteps.SuspendLayout();
            this.SelectGeoDB.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.SelectFC.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.SelectMapIDs.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdClrAllMapIDs
            // 
            resources.ApplyResources(this.cmdClrAllMapIDs, "cmdClrAllMapIDs");
            this.cmdClrAllMapIDs.Name = "cmdClrAllMapIDs";
            this.toolTip1.SetToolTip(this.cmdClrAllMapIDs, resources.GetString("cmdClrAllMapIDs.ToolTip"));
            this.cmdClrAllMapIDs.UseVisualStyleBackColor = true;
            this.cmdClrAllMapIDs.Click += new System.EventHandler(this.cmdClrAllMapIDs_Click);
            // 
            // cmdSelAllMapIDs
            // 
            resources.ApplyResources(this.cmdSelAllMapIDs, "cmdSelAllMapIDs");
            this.cmdSelAllMapIDs.Name = "cmdSelAllMapIDs";
            this.cmdSelAllMapIDs.Tag = "";
            this.toolTip1.SetToolTip(this.cmdSelAllMapIDs, resources.GetString("cmdSelAllMapIDs.ToolTip"));
            this.cmdSelAllMapIDs.UseVisualStyleBackColor = true;
            this.cmdSelAllMapIDs.Click += new System.EventHandler(this.cmdSelAllMapIDs_Click);
            // 
            // cmdSelAllFC
            // 
            resources.ApplyResources(this.cmdSelAllFC, "cmdSelAllFC");
            this.cmdSelAllFC.Name = "cmdSelAllFC";
            this.cmdSelAllFC.Tag = "";
            this.toolTip1.SetToolTip(this.cmdSelAllFC, resources.GetString("cmdSelAllFC.ToolTip"));
            this.cmdSelAllFC.UseVisualStyleBackColor = true;
            this.cmdSelAllFC.Click += new System.EventHandler(this.cmdSelAllFC_Click);
            // 
            // cmdClrAllFC
            // 
            resources.ApplyResources(this.cmdClrAllFC, "cmdClrAllFC");
            this.cmdClrAllFC.Name = "cmdClrAllFC";
            this.toolTip1.SetToolTip(this.cmdClrAllFC, resources.GetString("cmdClrAllFC.ToolTip"));
            this.cmdClrAllFC.UseVisualStyleBackColor = true;
            this.cmdClrAllFC.Click += new System.EventHandler(this.cmdClrAllFC_Click);
            // 
            // cmdAdvanced
            // 
            resources.ApplyResources(this.cmdAdvanced, "cmdAdvanced");
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // cmdBack
            // 
            resources.ApplyResources(this.cmdBack, "cmdBack");
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.UseVisualStyleBackColor = true;
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // cmdNext
            // 
            resources.ApplyResources(this.cmdNext, "cmdNext");
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // sstabSteps
            // 
            this.sstabSteps.Controls.Add(this.SelectGeoDB);
            this.sstabSteps.Controls.Add(this.SelectFC);
            this.sstabSteps.Controls.Add(this.SelectMapIDs);
            resources.ApplyResources(this.sstabSteps, "sstabSteps");
            this.sstabSteps.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.sstabSteps.Name = "sstabSteps";
            this.sstabSteps.SelectedIndex = 0;
            this.sstabSteps.Tag = "";
            this.sstabSteps.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.sstabSteps_DrawItem);
            this.sstabSteps.SelectedIndexChanged += new System.EventHandler(this.sstabSteps_SelectedIndexChanged);
            this.sstabSteps.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.sstabSteps_Selecting);
            // 
            // SelectGeoDB
            // 
            this.SelectGeoDB.Controls.Add(this.tableLayoutPanel9);
            resources.ApplyResources(this.SelectGeoDB, "SelectGeoDB");
            this.SelectGeoDB.Name = "SelectGeoDB";
            this.SelectGeoDB.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel9
            // 
            resources.ApplyResources(this.tableLayoutPanel9, "tableLayoutPanel9");
            this.tableLayoutPanel9.Controls.Add(this.lblOrigGDB, 0, 2);
            this.tableLayoutPanel9.Controls.Add(this.txtSourceGDB, 0, 3);
            this.tableLayoutPanel9.Controls.Add(this.lblEditGdb, 0, 5);
            this.tableLayoutPanel9.Controls.Add(this.txtTargetGDB, 0, 6);
            this.tableLayoutPanel9.Controls.Add(this.cmdOpenSourceGDB, 1, 3);
            this.tableLayoutPanel9.Controls.Add(this.cmdOpenTargetGDB, 1, 6);
            this.tableLayoutPanel9.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblOrigGDB
            // 
            resources.ApplyResources(this.lblOrigGDB, "lblOrigGDB");
            this.lblOrigGDB.Name = "lblOrigGDB";
            // 
            // txtSourceGDB
            // 
            this.txtSourceGDB.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.txtSourceGDB, "txtSourceGDB");
            this.txtSourceGDB.Name = "txtSourceGDB";
            this.txtSourceGDB.ReadOnly = true;
            // 
            // lblEditGdb
            // 
            resources.ApplyResources(this.lblEditGdb, "lblEditGdb");
            this.lblEditGdb.Name = "lblEditGdb";
            // 
            // txtTargetGDB
            // 
            this.txtTargetGDB.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.txtTargetGDB, "txtTargetGDB");
            this.txtTargetGDB.Name = "txtTargetGDB";
            this.txtTargetGDB.ReadOnly = true;
            // 
            // cmdOpenSourceGDB
            // 
            this.cmdOpenSourceGDB.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.cmdOpenSourceGDB, "cmdOpenSourceGDB");
            this.cmdOpenSourceGDB.Name = "cmdOpenSourceGDB";
            this.cmdOpenSourceGDB.UseVisualStyleBackColor = false;
            this.cmdOpenSourceGDB.Click += new System.EventHandler(this.cmdOpenSourceGdb_Click);
            // 
            // cmdOpenTargetGDB
            // 
            this.cmdOpenTargetGDB.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.cmdOpenTargetGDB, "cmdOpenTargetGDB");
            this.cmdOpenTargetGDB.Name = "cmdOpenTargetGDB";
            this.cmdOpenTargetGDB.UseVisualStyleBackColor = false;
            this.cmdOpenTargetGDB.Click += new System.EventHandler(this.cmdOpenTargetGdb_Click);
            // 
            // SelectFC
            // 
            this.SelectFC.Controls.Add(this.tableLayoutPanel7);
            this.SelectFC.Controls.Add(this.tableLayoutPanel6);
            resources.ApplyResources(this.SelectFC, "SelectFC");
            this.SelectFC.Name = "SelectFC";
            this.SelectFC.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel8, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.lstFeatClasses, 0, 0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // tableLayoutPanel8
            // 
            resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
            this.tableLayoutPanel8.Controls.Add(this.cmdClrAllFC, 3, 0);
            this.tableLayoutPanel8.Controls.Add(this.cmdSelAllFC, 2, 0);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            // 
            // lstFeatClasses
            // 
            this.lstFeatClasses.CheckOnClick = true;
            resources.ApplyResources(this.lstFeatClasses, "lstFeatClasses");
            this.lstFeatClasses.FormattingEnabled = true;
            this.lstFeatClasses.Name = "lstFeatClasses";
            this.lstFeatClasses.Sorted = true;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // SelectMapIDs
            // 
            this.SelectMapIDs.Controls.Add(this.tableLayoutPanel4);
            this.SelectMapIDs.Controls.Add(this.tableLayoutPanel5);
            this.SelectMapIDs.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.SelectMapIDs, "SelectMapIDs");
            this.SelectMapIDs.Name = "SelectMapIDs";
            this.SelectMapIDs.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.lstMapIDs, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // lstMapIDs
            // 
            this.lstMapIDs.CheckOnClick = true;
            resources.ApplyResources(this.lstMapIDs, "lstMapIDs");
            this.lstMapIDs.FormattingEnabled = true;
            this.lstMapIDs.Name = "lstMapIDs";
            this.lstMapIDs.Sorted = true;
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.cmdClrAllMapIDs, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.cmdSelAllMapIDs, 2, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label6, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.cmdAdvanced, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdBack, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdCancel, 4, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmdNext, 3, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.sstabSteps, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // frmWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWizard";
            this.Load += new System.EventHandler(this.frmWizard_Load);
            this.sstabSteps.ResumeLayout(false);
            this.SelectGeoDB.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.SelectFC.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.SelectMapIDs.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
