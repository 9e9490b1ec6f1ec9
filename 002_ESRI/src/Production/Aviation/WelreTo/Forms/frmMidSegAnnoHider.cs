/*
 * Dialog that lets the user check chart instances in a tree and pick a mid-segment annotation
 * class, then runs the apHideMideSegAnno process on them and reports the outcome in a message box.
 * The OK button stays disabled until at least one instance is checked and a class is selected. The
 * chosen class is handed to the process before Validate, so no second selection dialog appears.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo.Forms;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aviation.WelreTo.ATSMidSegAnnoHider;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    public partial class frmMidSegAnnoHider : AeroProductBaseDialog
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because it creates selectAnnotationClassControl1,
        /// which is then bound to ATSRoutes and ATSMidSeg_anno in the production workspace.
        /// </summary>
        public frmMidSegAnnoHider()
        {
            InitializeComponent();

            // Initialize the tree view
            aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
            // Initialise selectAnnotationClassControl1
            selectAnnotationClassControl1.Initialize(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes", "ATSMidSeg_anno");
        }
        #endregion Constructor

        #region AeroProductBaseDialog overrides
        protected override void createButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Create the process
                IAeroProcess oProcess = new apHideMideSegAnno();
                // Get the instance list
                IPCatInstanceList oInstanceList = aeronauticalTreeViewUserControl.InstanceListToProcess();

                IPCatInstance PCatInstance = oInstanceList.Item(0);

                // The cancel tracker is tied to this window's handle and passed to Init, which
                // also takes its progressor for the run's progress bar.
                ITrackCancel pTrackCancel = Utilities.GetCancelTracker(this.Handle.ToInt32(), Resources.ATSMidSegAnnoHider_MidSegAnnoHide);
                this.Cursor = Cursors.Default;
                oProcess.Init(oInstanceList, this.Handle.ToInt32(), pTrackCancel);

                (oProcess as apHideMideSegAnno).MidSegAnnoClass = this.selectAnnotationClassControl1.SelectedFeatureClass;

                // MidSegAnnoClass was set just above, so Validate only has to open ATSRoutes; any
                // result other than success from Validate or Execute, cancellation included, shows
                // the same running-error message.
                if (oProcess.Validate() == ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateResultSuccesful)
                {
                    //Execute the process
                    if (oProcess.Execute() == ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSuccesful)
                    {
                        MessageBox.Show(Resources.ProcessingComplete.ToString(), Resources.ATSMidSegAnnoHider_MidSegAnnoHide.ToString()
                                , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show(Resources.ATSMidSegAnnoHider_RunningError.ToString(), Resources.ATSMidSegAnnoHider_MidSegAnnoHide.ToString()
                                , MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                }
                else
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(Resources.ATSMidSegAnnoHider_RunningError.ToString(), Resources.ATSMidSegAnnoHider_MidSegAnnoHide.ToString()
                            , MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Closes the dialog without running the process.
        /// </summary>
        protected override void closeButton_Click(object sender, EventArgs e)
        {

            this.Close();
        }
        #endregion AeroProductBaseDialog overrides

        #region AeroProductTreeViewUserControl Called Methods

        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            // This handler and the selection handler below apply the same rule, so the button
            // reflects both inputs whichever one changed last.
            this.OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0 && this.selectAnnotationClassControl1.SelectedFeatureClass != null;
        }

        #endregion AeroProductTreeViewUserControl Called Methods

        private void selectAnnotationClassControl1_AfterSelectedIndexChanged(object sender, EventArgs e)
        {
            this.OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0 && this.selectAnnotationClassControl1.SelectedFeatureClass != null;
        }

    }
}
