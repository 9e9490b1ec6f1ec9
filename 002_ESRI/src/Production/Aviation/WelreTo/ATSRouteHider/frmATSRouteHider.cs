/*
 * Provides the dialog where the user checks a chart in the product library tree and runs the ATS
 * route hider on it. The OK button is enabled only while the tree yields at least one instance to
 * process. Clicking it creates clsAeroCmdImp, calls Init, Validate and Execute in that order,
 * reports the outcome in a message box, and then closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using Managed = ESRI.Production.Aeronautical.Engine.IAeroProcess;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using Infragistics.Win.UltraWinTree;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aviation.WelreTo.ATSRouteHider
{
    public class frmATSRouteHider : AeroProductBaseDialog
    {
        private System.ComponentModel.IContainer components = null;

        public frmATSRouteHider()
        {
            InitializeComponent();
            // Multiple checking is off, which matches Execute, since it processes only the first
            // instance of the list.
            aeronauticalTreeViewUserControl.AllowMultipleCheck = false;
            aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
        }
        
        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            // Re-evaluated on every check change, so unchecking the last chart disables OK again.
            if (aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0)
            {
                OKButton.Enabled = true;
            }
            else
            {
                OKButton.Enabled = false;
            }
        }

        protected override void createButton_Click(object sender, System.EventArgs e)
        {
            try
            {

                Managed pProcessCommand = new clsAeroCmdImp() as Managed;

                IPCatInstanceList pPCatInstanceList = aeronauticalTreeViewUserControl.InstanceListToProcess();
                // The cancel tracker is tied to this dialog's window handle and titled with the
                // process name, and the same handle is passed to Init.
                ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel = Utilities.GetCancelTracker(Handle.ToInt32(),
                    ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSRouteHider);


                pProcessCommand.Init(pPCatInstanceList, Handle.ToInt32(), pTrackCancel);
                // When validation fails, Validate has already shown its own message, so nothing
                // more is shown here before closing.
                if (pProcessCommand.Validate() == aeroProcessValidateResult.aeroProcessValidateResult_OK)
                {
                    if (pProcessCommand.Execute() == aeroProcessExecuteResult.aeroProcessExecuteResult_OK)
                    {
                        System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.
                            Properties.Resources.ProcessingComplete.ToString(),
                            ESRI.Production.Aviation.WelreTo.
                            Properties.Resources.ATSRouteHider.ToString(), MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // Any result other than OK, whether Canceled, NothingToDo or Failed,
                        // reaches this branch, resets the cursor and shows the cancellation
                        // message.
                        Cursor = Cursors.Default;
                        System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.
                            Properties.Resources.ProcessingCancel.ToString(),
                            ESRI.Production.Aviation.WelreTo.
                            Properties.Resources.ATSRouteHider.ToString(), MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                
                // The dialog closes after either outcome. If an exception is thrown first, the
                // handler reports it and the dialog stays open.
                base.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        protected override void closeButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Applies localized layout from the form's resources to the inherited split containers and
        /// collapses the second panel of the left container. Layout stays suspended until all
        /// settings are applied.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmATSRouteHider));
            MainSplitContainer.Panel1.SuspendLayout();
            MainSplitContainer.SuspendLayout();
            LeftSplitContainer.Panel1.SuspendLayout();
            LeftSplitContainer.Panel2.SuspendLayout();
            LeftSplitContainer.SuspendLayout();
            RightSplitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // MainSplitContainer
            // 
            resources.ApplyResources(MainSplitContainer, "MainSplitContainer");
            // 
            // LeftSplitContainer
            // 
            LeftSplitContainer.Panel2Collapsed = true;
            resources.ApplyResources(LeftSplitContainer, "LeftSplitContainer");
            // 
            // aeronauticalTreeViewUserControl
            // 
            resources.ApplyResources(aeronauticalTreeViewUserControl, "aeronauticalTreeViewUserControl");
            // 
            // frmATSRouteHider
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "frmATSRouteHider";
            ShowInTaskbar = false;
            MainSplitContainer.Panel1.ResumeLayout(false);
            MainSplitContainer.ResumeLayout(false);
            LeftSplitContainer.Panel1.ResumeLayout(false);
            LeftSplitContainer.Panel1.PerformLayout();
            LeftSplitContainer.Panel2.ResumeLayout(false);
            LeftSplitContainer.ResumeLayout(false);
            RightSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
