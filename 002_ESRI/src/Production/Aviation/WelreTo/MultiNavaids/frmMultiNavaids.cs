/*
 * A dialog where the user ticks product instances in a tree view and then builds or refreshes
 * multi-navaid features for each one. The create button opens the MultiNavaids and NAVAIDS feature
 * classes from the production workspace and stops with a message if either is missing. In create
 * mode it then hides itself, calls CreateMultinavaids.UpdateMultinavaids once per ticked instance,
 * and collects one result statistic per call. It shows those statistics in a result dialog and
 * then closes. GetFieldIndices maps field names, optionally prefixed with N_#_, to their positions
 * in a field set.
 */
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Framework;
using Infragistics.Win.UltraWinTree;
using ESRI.Production.Aeronautical.Desktop.Foundation.Forms;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.MultiNavaids
{
    [ClassInterface(ClassInterfaceType.None), ComVisible(true), Guid("6F758E10-7C73-4368-AC61-293F3030937B")]
    public partial class frmMultiNavaids : AeroProductBaseDialog
    {

        private IApplication m_pApp = null;
        /// <summary>
        /// Defaults to true, so the parameterless constructor gives the create behaviour. Only the
        /// overload taking a flag can turn it off, and then the create button does nothing after
        /// the two feature classes are found.
        /// </summary>
        bool bIsCreateMultiNavaidsfrm = true;

        public frmMultiNavaids()
        {
            try
            {
                InitializeComponent();

                aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);

            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(GetType().Namespace, ex); }
        }

        public frmMultiNavaids(bool IsCreateFrm)
        {
            try
            {
                InitializeComponent();

                aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
                // This runs after the tree view is initialised. If InitializeComponent or
                // Initialize throws, the flag keeps its default of true.
                bIsCreateMultiNavaidsfrm = IsCreateFrm;
              

            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(GetType().Namespace, ex); }
        }

        private void frmMultiNavaids_Load(object sender, EventArgs e)
        {
        }

        private void frmMultiNavaids_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                m_pApp = null;
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(GetType().Namespace, ex); }
        }

        /// <summary>
        /// Stores the host application. FormClosed clears it again.
        /// </summary>
        internal void Initialize(IApplication pApp)
        {
            m_pApp = pApp;
        }

        protected override void createButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                IPCatInstanceList pInstances = aeronauticalTreeViewUserControl.InstanceListToProcess();
                // Only this first instance is checked for null. The processing loop further down
                // walks the whole list by index.
                IPCatInstance pInstance = pInstances.Item(0);
                IFeatureClass pMultiFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "MultiNavaids");
                if (pMultiFeatureClass == null)
                {
                    MessageBox.Show(Properties.Resources.MultiNavaidFCNotFound, Properties.Resources.CreateMultiNavaids, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                IFeatureClass pNavaidsFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                if (pNavaidsFC == null)
                {
                    MessageBox.Show(Properties.Resources.NavaidFCNotFound, Properties.Resources.CreateMultiNavaids, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (bIsCreateMultiNavaidsfrm == true)
                {
                    // The form is hidden during processing. It is shown again only if the instance
                    // check below fails, and is closed at the end.
                    this.Hide();

                    #region BUFFERED STATICS
                    Dictionary<string, int> dictNAVAID_Fields = null;
                    Dictionary<string, int> dictMULTNAV_Fields = null;
                    Dictionary<string, int> dictMULTNAV_OPTMask_Fields = null;
                    Dictionary<int, Dictionary<string, int>> dictMULTNAV_MaskedFMSWPTs_Fields = null;
                    // These locals are declared null just above, so this block runs on every click
                    // and the lookups are rebuilt each time.
                    if (dictNAVAID_Fields == null || dictMULTNAV_Fields == null || dictMULTNAV_OPTMask_Fields == null || dictNAVAID_Fields == null)
                    {
                        List<string> liNAVAID_Names = new List<string>
                            {
                                "Name", 
                                "wgs_lat", 
                                "wgs_long",
                                "special_exclusion", 
                                "Product"
                            };
                        List<string> liTERMPORACAN_OPT = new List<string>
                            {
                                "OBJECTID",
                                "fc_subtype", 
                                "opr_hours",
                                "freq",
                                "nav_ident",
                                "channel",
                                "out_of_srvc",
                                "voice",
                                "freq_prot",
                                "wpt_nav_flg",
                                "tacan_dme_mode",
                                "mult_prot",
                                "RNAV",
                                "paired_freq"
                            };
                        List<string> liMaskedTERMPACANOPT = new List<string>
                            {
                                "OID",
                                "fc_subtype",
                                "opr_hours",
                                "freq",
                                "nav_ident",
                                "channel",
                                "out_of_srvc",
                                "voice",
                                "freq_prot",
                                "wpt_nav_flg",
                                "tacan_dme_mode",
                                "mult_prot",
                                "RNAV",
                                "paired_freq"
                            };
                        List<string> liMULTNAV_Fields = new List<string>
                            {
                                "Name",
                                "wgs_lat",
                                "wgs_long",
                                "fc_subtype",
                                "ShowIt",
                                "Product",
                                "special_exclusion",
                                "LastUpdate",
                                "MapID"
                            };
                        dictNAVAID_Fields = GetFieldIndices(pNavaidsFC.Fields, liNAVAID_Names);
                        dictMULTNAV_OPTMask_Fields = GetFieldIndices(pNavaidsFC.Fields, liTERMPORACAN_OPT);
                        dictMULTNAV_Fields = GetFieldIndices(pMultiFeatureClass.Fields, liMULTNAV_Fields);
                        dictMULTNAV_MaskedFMSWPTs_Fields = new Dictionary<int, Dictionary<string, int>>();
                        // Indices 1 to 5 produce the slot prefixes N_1_ through N_5_. Each inner
                        // dictionary keeps the unprefixed names as keys, so the same key finds a
                        // given column in any slot.
                        for (int Index = 1; Index < 6; Index++)
                        {
                            Dictionary<string, int> dictFMSMasked = GetFieldIndices(pMultiFeatureClass.Fields, liMaskedTERMPACANOPT, Index);
                            dictMULTNAV_MaskedFMSWPTs_Fields.Add(Index, dictFMSMasked);
                        }
                    }
                    #endregion

                    if (pInstance == null)
                    {
                        // The hidden dialog is shown again so the user can change the selection
                        // and retry.
                        MessageBox.Show(Properties.Resources.CreateInstMessage, Properties.Resources.CreateMultiNavaids, MessageBoxButtons.OK);
                        this.Show();
                        return;
                    }
                    // The cancel tracker is tied to this form's window handle. The same tracker is
                    // passed to every instance run.
                    ITrackCancel pTrackCancel = Utilities.GetCancelTracker(Handle.ToInt32(), Properties.Resources.CreatingMultiNavaids);

                    IToolResultStatisticCollection pToolResultStatistics = new ToolResultStatisticCollectionClass();
                    // Runs are sequential, one new CreateMultinavaids per instance. Each returned
                    // statistic is added in list order, so the result dialog lists instances in
                    // the tree's processing order.
                    for (int Index = 0; Index < pInstances.Count; Index++)
                    {
                        CreateMultinavaids pMultinav = new CreateMultinavaids();
                        IToolResultStatistic pStat = pMultinav.UpdateMultinavaids(pInstances.Item(Index), pNavaidsFC, pMultiFeatureClass, pTrackCancel, null, null, null, null);
                        pToolResultStatistics.Add(pStat);
                    }

                    // ShowDialog blocks until the user closes the results. The using block then
                    // disposes the dialog before this form closes.
                    using (ToolResultStatisticsDialog pDialog = new ToolResultStatisticsDialog())
                    {
                        pDialog.Text = this.Text;
                        pDialog.Icon = this.Icon;
                        pDialog.ShowIcon = true;
                        pDialog.GroupKeywordCaption = ESRI.Production.Aeronautical.Desktop.AeronauticalDesktopConstants.ToolResultStatisticInstance;
                        pDialog.Initialize(pToolResultStatistics);
                        pDialog.ShowDialog();
                    }
                    Cursor = Cursors.Default;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here because an exception skips the reset on the success
                // path. The form may stay hidden if the failure happens after Hide.
                Cursor = Cursors.Default;
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        protected override void closeButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(GetType().Namespace, ex); }
        }

        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            // Rechecked on every layer check change, so OK is enabled only while at least one
            // instance is ticked.
            OKButton.Enabled = (aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0);
        }

        /// <summary>
        /// Compute a dictionary of field names to indices; optionally mask those field names with 'N_#_' prefix.
        /// </summary>
        /// <param name="ipFields">Required incoming IFields of the feature class containing these fields</param>
        /// <param name="sFieldNames">Required list of strings that are the field names to index</param>
        /// <param name="i">Optional, masks the field names with an '#' numeric prefix (N_1_{fields}, N_2_{fields}, ... )</param>
        /// <returns>A dictionary of string names to their integer indices</returns>
        public Dictionary<string, int> GetFieldIndices(IFields ipFields, List<string> sFieldNames, int i = -1)
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            foreach (string sN in sFieldNames)
            {
                // Only a negative i leaves names unprefixed, so 0 would produce N_0_. For example,
                // i = 3 and "freq" looks up "N_3_freq", while the key stays "freq".
                string sFN = (i < 0) ? sN : string.Format("N_{0}_{1}", i, sN);
                // FindField gives -1 for a field that is absent, so callers must test for -1. A
                // repeated name overwrites its earlier entry through the indexer instead of
                // throwing.
                dict[sN] = ipFields.FindField(sFN);
            }
            return dict;
        }

    }
}
