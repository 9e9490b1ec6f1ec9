/*
 * Provides a dialog that hides bearing annotation for checked product instances, using two
 * annotation classes, one for each bearing. The constructor creates a single apBearingHider, kept
 * in m_pAeroProcess for the life of the form. The OK click and both browse handlers all write its
 * Wpt1FC and Wpt2FC. The second selector is filled from the classes the first selector's
 * Initialize returns. OK is enabled only when at least one instance is checked and both selectors
 * hold a class. On OK, the process is initialized, validated and executed in that order, and a
 * message reports completion or cancellation.
 */
namespace ESRI.Production.Aviation.WelreTo.Forms
{
  using System;
  using ESRI.ArcGIS.Geodatabase;
  using Engine;
  using ESRI.Production.Aeronautical.Engine;
  using Aeronautical.Desktop.Forms;
  using Aeronautical.Desktop.Controls;
  using System.Windows.Forms;  
  using Infragistics.Win.UltraWinTree;
  using Infragistics.Win.UltraWinGrid;
  using ESRI.Production.Aeronautical.Engine.Utilities;
  using ESRI.Production.Aviation.WelreTo.Properties;

  /// <summary>
  /// Summary description for frmATSWPTAnnoHider.
  /// </summary>
  public class frmATSWPTAnnoHider : AeroProductBaseDialog
  {
    /// <summary>
    /// abstract base class defmeintion for a Aero Process child class
    /// </summary>
    private IAeroProcess m_pAeroProcess;

    #region Class Constructor
    public frmATSWPTAnnoHider()
    {
      // Must run first, because it creates both selectors that are initialized below.
      InitializeComponent();

      // Created once rather than per click, so values set on it by the browse buttons persist
      // until the next OK click overwrites them.
      apBearingHider atsBearing = new apBearingHider();
      m_pAeroProcess = atsBearing;

      // The tree is set up first. The first selector's Initialize returns the annotation classes
      // it loaded, and the second selector is then initialized from that same collection with its
      // own name argument rather than with the workspace.
      this.aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);

      // Initialize first bearing select point annotation class control
      var wpt2AnnoClasses = this.selectAnnotationClassControl1.Initialize(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes", "Bearing1_Anno");
     
      // Initalize second bearing select point annotation class control
      this.selectAnnotationClassControl2.Initialize(wpt2AnnoClasses, "Bearing2_Anno");
    }
    #endregion

    #region Overridden Class Methods
    /// <summary>
    /// Wpt1FC and Wpt2FC are taken from the selectors on every click, so they replace any class
    /// chosen earlier through a browse button. Init then receives the checked instances, this
    /// window's handle and the tracker. Execute runs only after Validate returns ok, and no message
    /// appears when validation fails.
    /// </summary>
    protected override void createButton_Click(object sender, System.EventArgs e)
    {
      // count number of selected instances to process
      int numInstances = this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count;

      // create tracl cancel object
      ESRI.ArcGIS.esriSystem.ITrackCancel trkATS = Utilities.GetCancelTracker(this.Handle.ToInt32(), this.Text);

      // create bearing hider process object and set properties
      (this.m_pAeroProcess as apBearingHider).Wpt1FC = this.selectAnnotationClassControl1.SelectedFeatureClass;
      (this.m_pAeroProcess as apBearingHider).Wpt2FC = this.selectAnnotationClassControl2.SelectedFeatureClass;

      // pass parameters for bearing hider
      this.m_pAeroProcess.Init(this.aeronauticalTreeViewUserControl.InstanceListToProcess(), this.Handle.ToInt32(), trkATS);

      // validate and execute bearing hider
      if (this.m_pAeroProcess.Validate() == aeroProcessValidateResult.aeroProcessValidateOk)
      {
        // execute
        if (this.m_pAeroProcess.Execute() == aeroProcessExecuteResult.aeroProcessExecSuccess)
        {
          // display to alert the user that process is complete
          MessageBox.Show(Resources.ProcessingComplete.ToString(), Resources.ATSBearHiding.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        else
        {
          // Any Execute result other than success is shown as a cancellation.
          MessageBox.Show(Resources.ProcessingCanceled.ToString(), Resources.ATSBearHiding.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }

    protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
    {
      EnableDisableButtons();
    }

    /// <summary>
    /// All three conditions must hold. For example, three checked instances with Bearing 1 chosen
    /// and Bearing 2 empty gives true &amp;&amp; true &amp;&amp; false, so OK stays disabled.
    /// </summary>
    private void EnableDisableButtons()
    {
      // Enable the button if there is at least one instance selected and valid annotation classes have been selected
      this.OKButton.Enabled = ((this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) &&
                                (this.selectAnnotationClassControl1.SelectedFeatureClass != null) &&
                                (this.selectAnnotationClassControl2.SelectedFeatureClass != null));
    }

    protected override void closeButton_Click(object sender, System.EventArgs e)
    {
      // close the dialog
      this.Close();
    }

    /// <summary>
    /// Asks for a class through modPublicUtils.GetAnnoClass with a prompt resource and this
    /// window's handle. A null result leaves Wpt1FC as it was. The OK state afterwards still
    /// depends only on the selectors, so a browsed class alone cannot enable OK. Exceptions are
    /// passed to ExceptionHandler with this type's namespace.
    /// </summary>
    private void cmdBrowse1_Click(object sender, System.EventArgs e)
    {
      try
      {
        ESRI.ArcGIS.Geodatabase.IFeatureClass pFC = modPublicUtils.GetAnnoClass(Resources.GetB1AnnoClass, this.Handle.ToInt32());
        if (pFC != null)
        {
          (this.m_pAeroProcess as apBearingHider).Wpt1FC = pFC;
          ESRI.ArcGIS.Geodatabase.IDataset pFCdets = (ESRI.ArcGIS.Geodatabase.IDataset)(this.m_pAeroProcess as apBearingHider).Wpt1FC;
        }

        this.OKButton.Enabled = (((this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) &&
                                  (this.selectAnnotationClassControl1.SelectedFeatureClass != null)) &&
                                 (this.selectAnnotationClassControl2.SelectedFeatureClass != null));

      }
      catch (System.Exception excep)
      {
        ExceptionHandler.HandleException(typeof(frmATSWPTAnnoHider).Namespace, excep);
      }
    }

    /// <summary>
    /// Same flow as cmdBrowse1_Click, but it sets Wpt2FC and uses the Bearing 2 prompt resource.
    /// </summary>
    private void cmdBrowse2_Click(object sender, System.EventArgs e)
    {
      try
      {
        ESRI.ArcGIS.Geodatabase.IFeatureClass pFC = modPublicUtils.GetAnnoClass(Resources.GetB2AnnoClass, this.Handle.ToInt32());
        if (pFC != null)
        {
          (this.m_pAeroProcess as apBearingHider).Wpt2FC = pFC; 
          ESRI.ArcGIS.Geodatabase.IDataset pFCdets = (ESRI.ArcGIS.Geodatabase.IDataset)(this.m_pAeroProcess as apBearingHider).Wpt2FC;
        }
        
        this.OKButton.Enabled = (((this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) &&
                                  (this.selectAnnotationClassControl1.SelectedFeatureClass != null)) &&
                                 (this.selectAnnotationClassControl2.SelectedFeatureClass != null));
      }
      catch (System.Exception excep)
      {
        ExceptionHandler.HandleException(typeof(frmATSWPTAnnoHider).Namespace, excep);
      }
    }

    #endregion

    #region Overridden Class Events
    /// <summary>
    /// InitializeComponent attaches this one handler to both selectors' AfterSelectedIndexChanged,
    /// so a change in either rechecks all three conditions.
    /// </summary>
    private void selectAnnotationClassControl1_AfterSelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Enable the button if there is at least one instance selected and valid annotation classes have been selected
      this.OKButton.Enabled = ((this.aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0) &&
                                (this.selectAnnotationClassControl1.SelectedFeatureClass != null) &&
                                (this.selectAnnotationClassControl2.SelectedFeatureClass != null));
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Components are disposed only when disposing is true; the base class is called in every
      // case.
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
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog2;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    /// <summary>
    /// In tableLayoutPanel1, row 0 holds the Bearing 1 selector and row 1 holds the Bearing 2
    /// selector.
    /// </summary>
    private SelectAnnotationClassControl selectAnnotationClassControl1;
    private SelectAnnotationClassControl selectAnnotationClassControl2;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmATSWPTAnnoHider));
      this.panel1 = new System.Windows.Forms.Panel();
      this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
      this.folderBrowserDialog2 = new System.Windows.Forms.FolderBrowserDialog();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.selectAnnotationClassControl2 = new ESRI.Production.Aviation.WelreTo.Forms.SelectAnnotationClassControl();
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
      resources.ApplyResources(this.RightSplitContainer, "RightSplitContainer");
      this.RightSplitContainer.Panel2.Controls.Add(this.tableLayoutPanel1);
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.selectAnnotationClassControl2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.selectAnnotationClassControl1, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // selectAnnotationClassControl2
      // 
      resources.ApplyResources(this.selectAnnotationClassControl2, "selectAnnotationClassControl2");
      this.selectAnnotationClassControl2.Name = "selectAnnotationClassControl2";
      this.selectAnnotationClassControl2.SelectFeatureClassName = "Bearing 2";
      this.selectAnnotationClassControl2.AfterSelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.selectAnnotationClassControl1_AfterSelectedIndexChanged);
      // 
      // selectAnnotationClassControl1
      // 
      resources.ApplyResources(this.selectAnnotationClassControl1, "selectAnnotationClassControl1");
      this.selectAnnotationClassControl1.Name = "selectAnnotationClassControl1";
      this.selectAnnotationClassControl1.SelectFeatureClassName = "Bearing 1";
      this.selectAnnotationClassControl1.AfterSelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.selectAnnotationClassControl1_AfterSelectedIndexChanged);
      // 
      // frmATSWPTAnnoHider
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Name = "frmATSWPTAnnoHider";
      this.Controls.SetChildIndex(this.panel1, 0);
      this.Controls.SetChildIndex(this.MainSplitContainer, 0);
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
