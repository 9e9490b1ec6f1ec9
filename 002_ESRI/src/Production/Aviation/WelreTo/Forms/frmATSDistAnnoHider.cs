/*
 * Provides a dialog that hides total-distance annotation for the product instances the user checks
 * in a tree, using one annotation class picked in a selector. The constructor fills the tree from
 * the product library and the selector from the production workspace. Both the tree's check event
 * and the selector's change event recompute one rule for the OK button: at least one checked
 * instance and a selected class. Clicking OK builds a new apTotalDistanceHider, hands it the
 * class, the instances, the window handle and a cancel tracker, then validates, executes and
 * reports the result.
 */
namespace ESRI.Production.Aviation.WelreTo.Forms
{
  using System;
  using Aeronautical.Engine;
  using Aeronautical.Desktop.Forms;
  using Aeronautical.Desktop.Controls;
  using System.Windows.Forms;
  using ESRI.Production.Aeronautical.Engine.Utilities;
  using ESRI.Production.Aviation.WelreTo.Properties;

  /// <summary>
  /// Summary description for frmATSDistAnnoHider.
  /// </summary>
  public class frmATSDistAnnoHider : AeroProductBaseDialog
  {
    #region Class Constructor
    public frmATSDistAnnoHider()
    {
      // Must run before the Initialize calls below, because it creates
      // selectAnnotationClassControl1 and the layout that holds it.
      InitializeComponent();

      this.aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
      // Loads the selector's choices from the production database workspace using the two names
      // given. The OK rule depends on its SelectedFeatureClass being non-null.
      this.selectAnnotationClassControl1.Initialize(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes", "ATSTotalDistance_Anno");
    }
    #endregion

    #region Overridden Class Methods
    /// <summary>
    /// Each click builds a fresh process object. The class is set on the concrete
    /// apTotalDistanceHider before Init receives the checked instances, this window's handle and
    /// the tracker. Validate must return ok before Execute runs; when validation fails, no message
    /// is shown.
    /// </summary>
    protected override void createButton_Click(object sender, System.EventArgs e)
    {
      // count number of selected instances to process
      int numInstances = this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count;

      // create process object and set properties
      IAeroProcess atsTotalDist = new apTotalDistanceHider();

      // create tracl cancel object
      ESRI.ArcGIS.esriSystem.ITrackCancel trckTotalDist = Utilities.GetCancelTracker(this.Handle.ToInt32(), this.Text);

      // Initialize total distance annotation class hider
      (atsTotalDist as apTotalDistanceHider).TotalDistAnnoClass = this.selectAnnotationClassControl1.SelectedFeatureClass;

      // pass parameters for total distance hider
      atsTotalDist.Init(this.aeronauticalTreeViewUserControl.InstanceListToProcess(), this.Handle.ToInt32(), trckTotalDist);

      // validate and execute total distance hider
      if (atsTotalDist.Validate() == aeroProcessValidateResult.aeroProcessValidateOk)
      {
        // execute
        if (atsTotalDist.Execute() == aeroProcessExecuteResult.aeroProcessExecSuccess)
        {
          // display to alert the user that process is complete
          MessageBox.Show(Resources.ProcessingComplete.ToString(), Resources.ATSTotalDist, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        else
        {
          // Any Execute result other than success is reported to the user as a cancellation.
          MessageBox.Show(Resources.ProcessingCanceled.ToString(), Resources.ATSTotalDist.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }

    /// <summary>
    /// Recomputes OK whenever a tree layer is checked or unchecked. For example, two checked
    /// instances with no class chosen gives true &amp;&amp; false, so OK stays disabled.
    /// </summary>
    protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
    {
      // enable the button if there is at least one instance selected and 
      // valid annotation classes have been selected
      this.OKButton.Enabled = ((this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) && 
        (this.selectAnnotationClassControl1.SelectedFeatureClass != null));
    }

    protected override void closeButton_Click(object sender, System.EventArgs e)
    {
      // close the dialog
      this.Close();
    }
    #endregion

    #region Overridden Class Events
    /// <summary>
    /// Applies the same rule when the annotation class changes, so OK ends up correct whichever
    /// choice the user makes last.
    /// </summary>
    private void selectAnnotationClassControl1_AfterSelectedIndexChanged(object sender, System.EventArgs e)
    {
      // enable the button if there is at least one instance selected and 
      // valid annotation classes have been selected
      this.OKButton.Enabled = ((this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) &&
                               (this.selectAnnotationClassControl1.SelectedFeatureClass != null));
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private SelectAnnotationClassControl selectAnnotationClassControl1;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmATSDistAnnoHider));
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.selectAnnotationClassControl1 = new ESRI.Production.Aviation.WelreTo.Forms.SelectAnnotationClassControl();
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
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.selectAnnotationClassControl1, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // selectAnnotationClassControl1
      //
      resources.ApplyResources(this.selectAnnotationClassControl1, "selectAnnotationClassControl1");
      this.selectAnnotationClassControl1.Name = "selectAnnotationClassControl1";
      this.selectAnnotationClassControl1.SelectFeatureClassName = "Total Distance";
      this.selectAnnotationClassControl1.AfterSelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.selectAnnotationClassControl1_AfterSelectedIndexChanged);
      // 
      // frmATSDistAnnoHider
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "frmATSDistAnnoHider";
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
    #endregion
  }
}
