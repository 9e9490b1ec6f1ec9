/*
 * Dialog in which the user picks product instances in a tree and chooses to refresh existing
 * multi-boundary records, create new ones, or both. The OK button is enabled only when at least
 * one instance is selected and at least one box is checked. Both boxes start checked.
 * createButton_Click hides the dialog, refuses to run if the workspace is already being edited,
 * and then runs apRefreshMabas followed by apCreateMabas through RunAeroProcess. Both processes
 * share one cancel tracker and one edit session helper on the production workspace, and a
 * cancelled refresh discards its edits and skips the create step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Forms;

namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    /// <summary>
    /// Summary description for frmMABAs.
    /// </summary>
    [ComVisible(true)]
    [Guid("1696876D-8540-475E-85B6-6086239B6D09")]
    [ClassInterface(ClassInterfaceType.None)]
    public class frmUpdateMabas : AeroProductBaseDialog
    {
        /// <summary>
        /// Set on Load from the production database, when that database has a workspace.
        /// createButton_Click casts it to IWorkspaceEdit.
        /// </summary>
        private IFeatureWorkspace m_pFeatureWorkspace;
        /// <summary>
        /// Created on each create click and shared by both processes. RunAeroProcess cancels it
        /// when an exception occurs.
        /// </summary>
        private ITrackCancel m_pTrackCancel;

        #region ComponentDesigner generated variables Removed - but necessary for the designer to edit this new version

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkCreateMabas;
        private System.Windows.Forms.CheckBox chkUpdateMabas;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// The tree is loaded from the shared product library as soon as the designer controls
        /// exist.
        /// </summary>
        public frmUpdateMabas()
        {
            try
            {
                InitializeComponent();

                // Directly set the reference utilities product library.
                aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region Event Hanlders
        /// <summary>
        /// Caches the feature workspace and checks both boxes, so by default a run does both
        /// refresh and create.
        /// </summary>
        private void frmUpdateMabas_Load(object sender, EventArgs e)
        {
            try
            {
                if (AeroReferenceUtilities.ProductionDatabase.Workspace != null)
                {
                    m_pFeatureWorkspace = (IFeatureWorkspace)AeroReferenceUtilities.ProductionDatabase.Workspace;
                }

                this.chkCreateMabas.CheckState = CheckState.Checked;
                this.chkUpdateMabas.CheckState = CheckState.Checked;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Drops the workspace and tracker references once the form is closed.
        /// </summary>
        private void frmUpdateMabas_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // release ArcObject resources that are no longer needed.
                m_pFeatureWorkspace = null;
                m_pTrackCancel = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region Class Methods

        /// <summary>
        /// Runs one process in the order it requires: Init with the selected instances, the window
        /// handle and the shared tracker, then Validate, then Execute only if validation passed.
        /// </summary>
        private void RunAeroProcess(IAeroProcess pAeroProcess)
        {
            try
            {
                IPCatInstanceList ipInstanceList = aeronauticalTreeViewUserControl.InstanceListToProcess();
                pAeroProcess.Init(ipInstanceList, this.Handle.ToInt32(), m_pTrackCancel);
                if (pAeroProcess.Validate() == aeroProcessValidateResult.aePVPassed)
                {
                    // With both boxes checked, the completion message is left out for the refresh
                    // because the create step follows and reports its own result.
                    if (chkUpdateMabas.CheckState == CheckState.Checked && 
                        chkCreateMabas.CheckState == CheckState.Checked)
                    {
                        if (pAeroProcess.Execute() == aeroProcessExecuteResult.aePECompleted)
                        {
                            if(!(pAeroProcess is apRefreshMabas)) // Don't need to show this msg. for the refresh as we need to create next
                            {
                                System.Windows.Forms.MessageBox.Show(
                                    Resources.ProcessingComplete.ToString(), Resources.MabasUpdateCaption.ToString(),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else
                        {
                            // Any result other than Completed, including CompletedWithoutAction,
                            // resets the cursor and shows the cancel message.
                            this.Cursor = Cursors.Default;
                            System.Windows.Forms.MessageBox.Show(
                                Resources.ProcessingCancel.ToString(), Resources.MabasUpdateCaption.ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        if (pAeroProcess.Execute() == aeroProcessExecuteResult.aePECompleted)
                        {
                            System.Windows.Forms.MessageBox.Show(
                                Resources.ProcessingComplete.ToString(), Resources.MabasUpdateCaption.ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            this.Cursor = Cursors.Default;
                            System.Windows.Forms.MessageBox.Show(
                                Resources.ProcessingCancel.ToString(), Resources.MabasUpdateCaption.ToString(),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                else
                {
                    // A failed validation shows an error message, and Execute is not called.
                    System.Windows.Forms.MessageBox.Show(
                        Resources.MabasUpdtError, Resources.MabasUpdateCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);     
                }          
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex );
                // Cancelling the tracker makes the Continue check in createButton_Click take the
                // path that discards the edits.
                m_pTrackCancel.Cancel();
            }
        }
        #endregion

        #region Overriden Methods
        protected override void createButton_Click(object sender, EventArgs e)
        {
            try
            {
                // hide the dialog so that it isn't modal when our progressor is running
                // and when we show completion - it will still be closed when we finish
                this.Hide();

                EditSessionHelper pEditSessionHelper = new EditSessionHelper(m_pFeatureWorkspace as IWorkspaceEdit);
                // Check to see if the workspace is being edited.  If so
                // then we should stop this process, because otherwise when we 
                // start editing the MABA features again, we get a message
                // showing that a fault has occurred from the Geodatabase GE.
                IWorkspaceEdit pWorkspaceEdit = m_pFeatureWorkspace as IWorkspaceEdit;
                // An edit already running on the workspace stops the process, and the dialog is
                // shown again.
                if (pWorkspaceEdit.IsBeingEdited() == true)
                {
                    MessageBox.Show(Resources.MabasEditErrorMsg);
                    this.Show();
                    return;
                }

                IPCatInstanceList ipPCatInstanceList = aeronauticalTreeViewUserControl.InstanceListToProcess();
                // A null first item is treated as no instance being selected, and the dialog is
                // shown again.
                IPCatInstance pPCatFirstInstance = ipPCatInstanceList.Item(0);
                if (pPCatFirstInstance == null)
                {
                    System.Windows.Forms.MessageBox.Show(
                        Resources.MabasSelInstance, Resources.MabasUpdateCaption, 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Show();
                    return;
                }
                
                // create a cancel dialog box to stay opened
                m_pTrackCancel = Utilities.GetCancelTracker(this.Handle.ToInt32(), Resources.MabasUpdateCaption);

                if (chkUpdateMabas.CheckState == CheckState.Checked)
                {
                    // An outer session wraps the refresh, and whether it is saved depends on the
                    // tracker state after the process has run.
                    pEditSessionHelper.StartEditing(false);
                    apRefreshMabas pARMabaObj = new apRefreshMabas();
                    RunAeroProcess(pARMabaObj);

                    // When not cancelled, the refresh edits are saved and the tracker is reset so
                    // that the create step starts clean.
                    if (m_pTrackCancel.Continue())
                    {
                        pEditSessionHelper.StopEditing(true);
                        m_pTrackCancel.Reset();
                    }
                    else
                    {
                        // A cancelled refresh discards its edits, hides the progressor, and
                        // returns without running the create step.
                        pEditSessionHelper.StopEditing(false);
                        m_pTrackCancel.Progressor.Hide();
                        return;
                    }
                }
                
                if (chkCreateMabas.CheckState == CheckState.Checked)
                {
                    // The create step gets its own outer session, saved or discarded by the same
                    // Continue check.
                    pEditSessionHelper.StartEditing(false);
                    apCreateMabas pACMabaObj = new apCreateMabas();
                    RunAeroProcess(pACMabaObj);

                    if (m_pTrackCancel.Continue())
                    {
                        pEditSessionHelper.StopEditing(true);
                    }
                    else
                    {
                        pEditSessionHelper.StopEditing(false);
                    }
                }
                // This point is reached only when refresh was not cancelled. A cancelled refresh
                // hides the progressor before it returns.
                m_pTrackCancel.Progressor.Hide();

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        protected override void closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing the form runs frmUpdateMabas_FormClosed, which clears the held
                // references.
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion


        /// <summary>
        /// Checking or unchecking an instance in the tree re-evaluates whether the OK button can be
        /// used.
        /// </summary>
        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            EnableDisableLogic();
        }

        private void EnableDisableLogic()
        {
            // For example, with two instances selected and both boxes unchecked the button is
            // disabled, and checking either box enables it.
            OKButton.Enabled = (aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) &&
                               (chkCreateMabas.Checked || chkUpdateMabas.Checked);
        }

        /// <summary>
        /// Each checkbox change re-evaluates the OK button in the same way.
        /// </summary>
        private void chkCreateMabas_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableLogic();
        }

        private void chkUpdateMabas_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableLogic();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdateMabas));
            this.chkCreateMabas = new System.Windows.Forms.CheckBox();
            this.chkUpdateMabas = new System.Windows.Forms.CheckBox();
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
            // chkCreateMabas
            // 
            resources.ApplyResources(this.chkCreateMabas, "chkCreateMabas");
            this.chkCreateMabas.Name = "chkCreateMabas";
            this.chkCreateMabas.UseVisualStyleBackColor = true;
            this.chkCreateMabas.CheckedChanged += new System.EventHandler(this.chkCreateMabas_CheckedChanged);
            // 
            // chkUpdateMabas
            // 
            resources.ApplyResources(this.chkUpdateMabas, "chkUpdateMabas");
            this.chkUpdateMabas.Name = "chkUpdateMabas";
            this.chkUpdateMabas.UseVisualStyleBackColor = true;
            this.chkUpdateMabas.CheckedChanged += new System.EventHandler(this.chkUpdateMabas_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.chkUpdateMabas, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkCreateMabas, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // frmUpdateMabas
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "frmUpdateMabas";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmUpdateMabas_FormClosed);
            this.Load += new System.EventHandler(this.frmUpdateMabas_Load);
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.PerformLayout();
            this.LeftSplitContainer.Panel2.ResumeLayout(false);
            this.LeftSplitContainer.ResumeLayout(false);
            this.RightSplitContainer.Panel2.ResumeLayout(false);
            this.RightSplitContainer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
