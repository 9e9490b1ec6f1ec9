/*
 * A settings dialog with two tab pages. The first page arranges processes into a named flow: a
 * list of available processes, a list of processes in the flow, buttons to add, remove and reorder
 * them, and a combo box of flows. The second page edits a single process through name and
 * description boxes, a checked product list, an id list and a label. Control text, sizes and
 * positions come from the form's resource file rather than from code.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.BaseClasses;

namespace ESRI.Production.Aviation.WelreTo.Forms {
    public class frmAdvSetup : Form {
        /// <summary>
        /// Owns ToolTip1, which is created with this container, so disposing the container releases
        /// the tooltip too.
        /// </summary>
        private IContainer components = null;

        public ToolTip ToolTip1;
        public System.Windows.Forms.Button cmdDeleteProcessFlow;
        public System.Windows.Forms.Button cmdMoveUp;
        public System.Windows.Forms.TextBox txtDescription;
        public System.Windows.Forms.ListBox lstProcessToUpdate;
        public System.Windows.Forms.Button cmdApplyProcessFlow;
        public System.Windows.Forms.TextBox txtName;
        public System.Windows.Forms.Button cmdMoveDown;
        public System.Windows.Forms.Label lblClsid;
        public System.Windows.Forms.Button cmdCustomProcessApply;
        public System.Windows.Forms.Button cmdRemoveFromFlow;
        public System.Windows.Forms.Button cmdAddToFlow;
        /// <summary>
        /// Uses MultiExtended selection, as lstAvailableProcesses does, so several entries can be
        /// moved at once with Shift or Ctrl.
        /// </summary>
        public System.Windows.Forms.ListBox lstProcessInFlow;
        public System.Windows.Forms.CheckedListBox lstProduct;
        public System.Windows.Forms.Button cmdAddFromCat;
        public System.Windows.Forms.ListBox lstClsids;
        public System.Windows.Forms.Button cmdDelete;
        public System.Windows.Forms.ListBox lstAvailableProcesses;
        public System.Windows.Forms.Button cmdNewProcessFlow;
        public System.Windows.Forms.Label Label8;
        /// <summary>
        /// DropDownList style means the user can only pick an existing flow, not type a new name.
        /// </summary>
        public System.Windows.Forms.ComboBox cboProcessFlow;
        public System.Windows.Forms.Label Label10;
        public System.Windows.Forms.Label Label9;
        public System.Windows.Forms.Label Label4;
        public System.Windows.Forms.Label Label7;
        public System.Windows.Forms.Button cmdDismiss;
        public System.Windows.Forms.TabPage _tabAdvProc_TabPage0;
        public System.Windows.Forms.Label Label6;
        public System.Windows.Forms.TabControl tabAdvProc;
        public System.Windows.Forms.TabPage _tabAdvProc_TabPage1;
        public System.Windows.Forms.Label Label2;
        public System.Windows.Forms.Label Label3;
        public System.Windows.Forms.Label Label1;
        public System.Windows.Forms.Label Label5;
        public System.Windows.Forms.Button cmdLinkProcess;

        public frmAdvSetup() {
            // Sets each control's text and layout by looking up its name in the resource file, so
            // renaming a control also needs its resource keys renamed.
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing) {
            // The container is disposed only on an explicit Dispose call, not when a finalizer
            // runs.
            if (disposing) {
                if ((components != null)) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvSetup));
            this.components = new System.ComponentModel.Container();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmdDeleteProcessFlow = new System.Windows.Forms.Button();
            this.cmdMoveUp = new System.Windows.Forms.Button();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lstProcessToUpdate = new System.Windows.Forms.ListBox();
            this.cmdApplyProcessFlow = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.cmdMoveDown = new System.Windows.Forms.Button();
            this.lblClsid = new System.Windows.Forms.Label();
            this.cmdCustomProcessApply = new System.Windows.Forms.Button();
            this.cmdRemoveFromFlow = new System.Windows.Forms.Button();
            this.cmdAddToFlow = new System.Windows.Forms.Button();
            this.lstProcessInFlow = new System.Windows.Forms.ListBox();
            this.lstProduct = new System.Windows.Forms.CheckedListBox();
            this.cmdAddFromCat = new System.Windows.Forms.Button();
            this.lstClsids = new System.Windows.Forms.ListBox();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.lstAvailableProcesses = new System.Windows.Forms.ListBox();
            this.cmdNewProcessFlow = new System.Windows.Forms.Button();
            this.Label8 = new System.Windows.Forms.Label();
            this.cboProcessFlow = new System.Windows.Forms.ComboBox();
            this.Label10 = new System.Windows.Forms.Label();
            this.Label9 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label7 = new System.Windows.Forms.Label();
            this.cmdDismiss = new System.Windows.Forms.Button();
            this._tabAdvProc_TabPage0 = new System.Windows.Forms.TabPage();
            this.Label6 = new System.Windows.Forms.Label();
            this.tabAdvProc = new System.Windows.Forms.TabControl();
            this._tabAdvProc_TabPage1 = new System.Windows.Forms.TabPage();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.cmdLinkProcess = new System.Windows.Forms.Button();
            this._tabAdvProc_TabPage0.SuspendLayout();
            this.tabAdvProc.SuspendLayout();
            this._tabAdvProc_TabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdDeleteProcessFlow
            // 
            this.cmdDeleteProcessFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdDeleteProcessFlow, "cmdDeleteProcessFlow");
            this.cmdDeleteProcessFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteProcessFlow.Name = "cmdDeleteProcessFlow";
            this.cmdDeleteProcessFlow.UseVisualStyleBackColor = false;
            // 
            // cmdMoveUp
            // 
            this.cmdMoveUp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveUp.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdMoveUp, "cmdMoveUp");
            this.cmdMoveUp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveUp.Name = "cmdMoveUp";
            this.cmdMoveUp.UseVisualStyleBackColor = false;
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDescription.Name = "txtDescription";
            // 
            // lstProcessToUpdate
            // 
            this.lstProcessToUpdate.BackColor = System.Drawing.SystemColors.Window;
            this.lstProcessToUpdate.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstProcessToUpdate, "lstProcessToUpdate");
            this.lstProcessToUpdate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstProcessToUpdate.Name = "lstProcessToUpdate";
            // 
            // cmdApplyProcessFlow
            // 
            this.cmdApplyProcessFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdApplyProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdApplyProcessFlow, "cmdApplyProcessFlow");
            this.cmdApplyProcessFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdApplyProcessFlow.Name = "cmdApplyProcessFlow";
            this.cmdApplyProcessFlow.UseVisualStyleBackColor = false;
            // 
            // txtName
            // 
            this.txtName.AcceptsReturn = true;
            this.txtName.BackColor = System.Drawing.SystemColors.Window;
            this.txtName.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtName.Name = "txtName";
            // 
            // cmdMoveDown
            // 
            this.cmdMoveDown.BackColor = System.Drawing.SystemColors.Control;
            this.cmdMoveDown.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdMoveDown, "cmdMoveDown");
            this.cmdMoveDown.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdMoveDown.Name = "cmdMoveDown";
            this.cmdMoveDown.UseVisualStyleBackColor = false;
            // 
            // lblClsid
            // 
            this.lblClsid.BackColor = System.Drawing.SystemColors.Control;
            this.lblClsid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblClsid.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lblClsid, "lblClsid");
            this.lblClsid.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblClsid.Name = "lblClsid";
            // 
            // cmdCustomProcessApply
            // 
            this.cmdCustomProcessApply.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCustomProcessApply.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdCustomProcessApply, "cmdCustomProcessApply");
            this.cmdCustomProcessApply.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCustomProcessApply.Name = "cmdCustomProcessApply";
            this.cmdCustomProcessApply.UseVisualStyleBackColor = false;
            // 
            // cmdRemoveFromFlow
            // 
            this.cmdRemoveFromFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRemoveFromFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdRemoveFromFlow, "cmdRemoveFromFlow");
            this.cmdRemoveFromFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRemoveFromFlow.Name = "cmdRemoveFromFlow";
            this.cmdRemoveFromFlow.UseVisualStyleBackColor = false;
            // 
            // cmdAddToFlow
            // 
            this.cmdAddToFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddToFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdAddToFlow, "cmdAddToFlow");
            this.cmdAddToFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddToFlow.Name = "cmdAddToFlow";
            this.cmdAddToFlow.UseVisualStyleBackColor = false;
            // 
            // lstProcessInFlow
            // 
            this.lstProcessInFlow.BackColor = System.Drawing.SystemColors.Window;
            this.lstProcessInFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstProcessInFlow, "lstProcessInFlow");
            this.lstProcessInFlow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstProcessInFlow.Name = "lstProcessInFlow";
            this.lstProcessInFlow.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // lstProduct
            // 
            this.lstProduct.BackColor = System.Drawing.SystemColors.Window;
            this.lstProduct.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstProduct, "lstProduct");
            this.lstProduct.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstProduct.Name = "lstProduct";
            // 
            // cmdAddFromCat
            // 
            this.cmdAddFromCat.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddFromCat.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdAddFromCat, "cmdAddFromCat");
            this.cmdAddFromCat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddFromCat.Name = "cmdAddFromCat";
            this.cmdAddFromCat.UseVisualStyleBackColor = false;
            // 
            // lstClsids
            // 
            this.lstClsids.BackColor = System.Drawing.SystemColors.Window;
            this.lstClsids.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstClsids, "lstClsids");
            this.lstClsids.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstClsids.Name = "lstClsids";
            // 
            // cmdDelete
            // 
            this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdDelete, "cmdDelete");
            this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.UseVisualStyleBackColor = false;
            // 
            // lstAvailableProcesses
            // 
            this.lstAvailableProcesses.BackColor = System.Drawing.SystemColors.Window;
            this.lstAvailableProcesses.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.lstAvailableProcesses, "lstAvailableProcesses");
            this.lstAvailableProcesses.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstAvailableProcesses.Name = "lstAvailableProcesses";
            this.lstAvailableProcesses.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // cmdNewProcessFlow
            // 
            this.cmdNewProcessFlow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdNewProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdNewProcessFlow, "cmdNewProcessFlow");
            this.cmdNewProcessFlow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdNewProcessFlow.Name = "cmdNewProcessFlow";
            this.cmdNewProcessFlow.UseVisualStyleBackColor = false;
            // 
            // Label8
            // 
            this.Label8.BackColor = System.Drawing.SystemColors.Control;
            this.Label8.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label8, "Label8");
            this.Label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label8.Name = "Label8";
            // 
            // cboProcessFlow
            // 
            this.cboProcessFlow.BackColor = System.Drawing.SystemColors.Window;
            this.cboProcessFlow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboProcessFlow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboProcessFlow, "cboProcessFlow");
            this.cboProcessFlow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboProcessFlow.Name = "cboProcessFlow";
            // 
            // Label10
            // 
            this.Label10.BackColor = System.Drawing.SystemColors.Control;
            this.Label10.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label10, "Label10");
            this.Label10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label10.Name = "Label10";
            // 
            // Label9
            // 
            this.Label9.BackColor = System.Drawing.SystemColors.Control;
            this.Label9.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label9, "Label9");
            this.Label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label9.Name = "Label9";
            // 
            // Label4
            // 
            this.Label4.BackColor = System.Drawing.SystemColors.Control;
            this.Label4.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label4.Name = "Label4";
            // 
            // Label7
            // 
            this.Label7.BackColor = System.Drawing.SystemColors.Control;
            this.Label7.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label7, "Label7");
            this.Label7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label7.Name = "Label7";
            // 
            // cmdDismiss
            // 
            this.cmdDismiss.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDismiss.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdDismiss, "cmdDismiss");
            this.cmdDismiss.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDismiss.Name = "cmdDismiss";
            this.cmdDismiss.UseVisualStyleBackColor = false;
            // 
            // _tabAdvProc_TabPage0
            // 
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdDeleteProcessFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdApplyProcessFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdMoveUp);
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdMoveDown);
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdRemoveFromFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdAddToFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.lstProcessInFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.lstAvailableProcesses);
            this._tabAdvProc_TabPage0.Controls.Add(this.cmdNewProcessFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.cboProcessFlow);
            this._tabAdvProc_TabPage0.Controls.Add(this.Label10);
            this._tabAdvProc_TabPage0.Controls.Add(this.Label9);
            this._tabAdvProc_TabPage0.Controls.Add(this.Label4);
            this._tabAdvProc_TabPage0.Controls.Add(this.Label6);
            resources.ApplyResources(this._tabAdvProc_TabPage0, "_tabAdvProc_TabPage0");
            this._tabAdvProc_TabPage0.Name = "_tabAdvProc_TabPage0";
            // 
            // Label6
            // 
            this.Label6.BackColor = System.Drawing.SystemColors.Control;
            this.Label6.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label6, "Label6");
            this.Label6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label6.Name = "Label6";
            // 
            // tabAdvProc
            // 
            resources.ApplyResources(this.tabAdvProc, "tabAdvProc");
            this.tabAdvProc.Controls.Add(this._tabAdvProc_TabPage0);
            this.tabAdvProc.Controls.Add(this._tabAdvProc_TabPage1);
            this.tabAdvProc.Name = "tabAdvProc";
            this.tabAdvProc.SelectedIndex = 1;
            // 
            // _tabAdvProc_TabPage1
            // 
            this._tabAdvProc_TabPage1.Controls.Add(this.Label2);
            this._tabAdvProc_TabPage1.Controls.Add(this.Label3);
            this._tabAdvProc_TabPage1.Controls.Add(this.Label1);
            this._tabAdvProc_TabPage1.Controls.Add(this.Label5);
            this._tabAdvProc_TabPage1.Controls.Add(this.Label7);
            this._tabAdvProc_TabPage1.Controls.Add(this.Label8);
            this._tabAdvProc_TabPage1.Controls.Add(this.lblClsid);
            this._tabAdvProc_TabPage1.Controls.Add(this.cmdCustomProcessApply);
            this._tabAdvProc_TabPage1.Controls.Add(this.txtName);
            this._tabAdvProc_TabPage1.Controls.Add(this.txtDescription);
            this._tabAdvProc_TabPage1.Controls.Add(this.lstProcessToUpdate);
            this._tabAdvProc_TabPage1.Controls.Add(this.lstProduct);
            this._tabAdvProc_TabPage1.Controls.Add(this.cmdAddFromCat);
            this._tabAdvProc_TabPage1.Controls.Add(this.lstClsids);
            this._tabAdvProc_TabPage1.Controls.Add(this.cmdDelete);
            this._tabAdvProc_TabPage1.Controls.Add(this.cmdLinkProcess);
            resources.ApplyResources(this._tabAdvProc_TabPage1, "_tabAdvProc_TabPage1");
            this._tabAdvProc_TabPage1.Name = "_tabAdvProc_TabPage1";
            // 
            // Label2
            // 
            this.Label2.BackColor = System.Drawing.SystemColors.Control;
            this.Label2.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label2.Name = "Label2";
            // 
            // Label3
            // 
            this.Label3.BackColor = System.Drawing.SystemColors.Control;
            this.Label3.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label3.Name = "Label3";
            // 
            // Label1
            // 
            this.Label1.BackColor = System.Drawing.SystemColors.Control;
            this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Name = "Label1";
            // 
            // Label5
            // 
            this.Label5.BackColor = System.Drawing.SystemColors.Control;
            this.Label5.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Label5, "Label5");
            this.Label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label5.Name = "Label5";
            // 
            // cmdLinkProcess
            // 
            this.cmdLinkProcess.BackColor = System.Drawing.SystemColors.Control;
            this.cmdLinkProcess.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cmdLinkProcess, "cmdLinkProcess");
            this.cmdLinkProcess.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdLinkProcess.Name = "cmdLinkProcess";
            this.cmdLinkProcess.UseVisualStyleBackColor = false;
            // 
            // frmAdvSetup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdDismiss);
            this.Controls.Add(this.tabAdvProc);
            this.Name = "frmAdvSetup";
            this._tabAdvProc_TabPage0.ResumeLayout(false);
            this.tabAdvProc.ResumeLayout(false);
            this._tabAdvProc_TabPage1.ResumeLayout(false);
            this._tabAdvProc_TabPage1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
