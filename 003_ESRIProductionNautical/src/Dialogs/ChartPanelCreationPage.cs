/*
 * Shows the chart panels (instances) of a nautical product as rows in a grid and lets the user
 * edit or remove them before going on in the wizard. Each grid row is mapped through
 * m_dictRowDataMap to the nested new-instance wizard and the metadata that belong to it. Removing
 * a row deletes the instance's metadata, its AOI and its extraction queries from the shared
 * INauticalEntryProperties. Clicking a row's properties button reopens that row's wizard and
 * writes the edited metadata and title back. Moving to the next page requires at least one row and
 * no repeated panel titles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

using ESRI.Production.Engine;
using ESRI.Production.Nautical.Controls;


namespace ESRI.Production.Nautical.Dialogs
{
  public partial class ChartPanelCreationPage : WizardPage, System.IDisposable
  {
    /// <summary>
    /// Application reference passed in by the owning wizard and kept for later use.
    /// </summary>
    private ESRI.ArcGIS.Framework.AppRef m_ipAppRef;
    /// <summary>
    /// Parent window handle; each nested instance wizard opened from the grid is shown modally over
    /// it.
    /// </summary>
    private int m_hWnd;
    /// <summary>
    /// Shared entry state that holds the metadata manager, the AOI set and the extraction queries
    /// that removals and edits change.
    /// </summary>
    private INauticalEntryProperties m_ipNauticalEntryProperties;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.GroupBox chartPanelsGroupBox;
    private System.Windows.Forms.Button removeButton;
    private System.Windows.Forms.Button addButton;
    private System.Windows.Forms.DataGridViewTextBoxColumn panelTitleColumn;
    private System.Windows.Forms.DataGridViewButtonColumn panelPropertiesColumn;
    /// <summary>
    /// Keyed by the DataGridViewRow object itself, so every grid row needs a matching entry, and an
    /// entry must be removed whenever its row is removed.
    /// </summary>
    private Dictionary<DataGridViewRow, RowData> m_dictRowDataMap = new Dictionary<DataGridViewRow, RowData>();

    /// <summary>
    /// Pairs a row's nested wizard with the metadata that wizard edits; on Dispose the page
    /// disposes every stored wizard.
    /// </summary>
    struct RowData
    {
      public INewInstanceWizard NewInstanceWizard;
      public INauticalMetadata InstanceMetadata;
    }

    public ChartPanelCreationPage(AppRef ipApp, int hWnd, INauticalEntryProperties ipNauticalEntryProperties)
    {
      Title = Properties.Resources.NPWChartPanelCreationTitle;
      Subtitle = Properties.Resources.NPWChartPanelCreationSubtitle;
      m_ipAppRef = ipApp;
      m_hWnd = hWnd;
      m_ipNauticalEntryProperties = ipNauticalEntryProperties;

      //// This call is required by the Windows Form Designer.
      InitializeComponent();
    }

    // It is strongly recommended that this destructor not be removed because it is an effective safety measure in the event
    // that users forget to call Dispose() on this object, which could result in unwanted memory leaks.
    ~ChartPanelCreationPage()
    {
      Dispose(false);
    }

    private void removeButton_Click(object sender, EventArgs e)
    {
      foreach (DataGridViewRow row in dataGridView1.SelectedRows)
      {
        // The instance ID is turned into a string once, and that string is used to match the
        // metadata, the AOI and the queries below.
        string strInstanceID = ((m_dictRowDataMap[row].InstanceMetadata as IInstanceCommonMetadata).InstanceID.Value).ToString();

        // delete instance metadata
        (m_ipNauticalEntryProperties.Metadata as IInstanceMetadataManager).DeleteMetadataByID(strInstanceID);

        // find AOI associated with instance and delete it
        bool bFoundAOIForInstance = false;
        // The set is walked with Reset/Next, so it must be reset before the loop or the walk would
        // start wherever an earlier pass stopped.
        m_ipNauticalEntryProperties.NauticalAOISet.Reset();
        for (int i = 0; i < m_ipNauticalEntryProperties.NauticalAOISet.Count; i++)
        {
          INauticalAOI pNauticalAOI = m_ipNauticalEntryProperties.NauticalAOISet.Next() as INauticalAOI;
          // Only the first AOI whose PCatInstanceID matches is removed, and the loop then stops.
          if (pNauticalAOI.PCatInstanceID == strInstanceID)
          {
            m_ipNauticalEntryProperties.NauticalAOISet.Remove(pNauticalAOI);
            bFoundAOIForInstance = true;
            break;
          }
        }
        // By this point the instance metadata has already been deleted, so this exception leaves
        // that deletion in place.
        if (!bFoundAOIForInstance)
          throw new Exception(Properties.Resources.InstanceAOINotFound);

        // remove any relevant queries
        ISet aeqInfoList = m_ipNauticalEntryProperties.ExtractionQueries;
        if (aeqInfoList != null)
        {
          aeqInfoList.Reset();
          for (int i = 0; i < aeqInfoList.Count; i++)
          {
            INauticalExtractionInfo aeq = aeqInfoList.Next() as INauticalExtractionInfo;
            // Each removal resets the cursor and sets i to -1, so the loop step brings i back to 0
            // and the scan restarts against the smaller set. This removes every matching query.
            // For example, with 3 queries and a match at i=1, the set drops to 2 and the scan
            // starts again at 0.
            if (aeq.InstanceID == strInstanceID)
            {
              aeqInfoList.Remove(aeq);
              aeqInfoList.Reset();
              i = -1;
            }
          }
        }

        // remove the row from the map and the list
        m_dictRowDataMap.Remove(row);
        // The map entry goes before the row, so no entry is left keyed by a row the grid no longer
        // holds.
        dataGridView1.Rows.Remove(row);
      }
    }

    private void ChartPanelCreationPage_Load(object sender, EventArgs e)
    {

    }

    private void ChartPanelCreationPage_Enter(object sender, EventArgs e)
    {
      // Back and Next are turned on each time the page gets focus.
      SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
    }

    private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      // Column 1 is panelPropertiesColumn, the button column. RowIndex is -1 for a header click,
      // and that case is ignored.
      if (e.ColumnIndex == 1 && e.RowIndex >= 0)
      {
        // debug
        if (e.RowIndex >= dataGridView1.Rows.Count)
          throw new Exception(Properties.Resources.ErrorUnexpectedRowClick);

        // Both values come from the same map entry, so the metadata is the object the nested
        // wizard edits.
        INewInstanceWizard newInstWiz = m_dictRowDataMap[dataGridView1.Rows[e.RowIndex]].NewInstanceWizard;
        INauticalMetadata instMetadata = m_dictRowDataMap[dataGridView1.Rows[e.RowIndex]].InstanceMetadata;

        (newInstWiz as BaseWizardSheet).SetActivePage(0);
        (newInstWiz as IDialog).DoModal(m_hWnd);

        // The metadata is written back to the manager and the title refreshed only when the nested
        // wizard was not canceled.
        if (!(newInstWiz as IDialog).WasCanceled)
        {
          (m_ipNauticalEntryProperties.Metadata as IInstanceMetadataManager).SetMetadata(instMetadata);

          // The title cell changes only when the metadata is chart metadata with a non-null
          // PanelTitle value; otherwise the old text stays.
          IInstanceChartMetadata instChartMetadata = instMetadata as IInstanceChartMetadata;
          if (instChartMetadata != null)
            if (instChartMetadata.PanelTitle != null && instChartMetadata.PanelTitle.Value != null)
              dataGridView1.Rows[e.RowIndex].Cells[0].Value = (instChartMetadata.PanelTitle.Value).ToString();
        }
      }
    }

    private void ChartPanelCreationPage_WizardNext(object sender, WizardPageEventArgs e)
    {
      int nRows = dataGridView1.Rows.Count;
      // Setting e.Cancel keeps the wizard on this page. With zero rows the duplicate loops below
      // do no work.
      if (nRows < 1)
      {
        MessageBox.Show(Properties.Resources.NoChartInstancesPresent,
          Properties.Resources.NoChartInstancesPresentCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        e.Cancel = true;
      }

      bool bFoundDuplicate = false;
      // Every pair of column-0 texts is compared, and both loops stop at the first duplicate. For
      // example, with titles A, B, A, the match at i=0, j=2 shows one message and cancels.
      for (int i = 0; i < nRows && !bFoundDuplicate; ++i)
      {
        string strValCurRow = dataGridView1[0, i].Value.ToString();
        for (int j = i + 1; j < nRows; ++j)
        {
          if (strValCurRow == dataGridView1[0, j].Value.ToString())
          {
            MessageBox.Show(Properties.Resources.ErrorDuplicatePanelTitle,
              Properties.Resources.ErrorDuplicatePanelTitleCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Cancel = true;
            bFoundDuplicate = true;
            break;
          }
        }
      }
    }

    #region IDisposable Members
    void System.IDisposable.Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Called with disposing true, it disposes the designer components and each nested wizard in
    /// the map, clears the map and suppresses finalization. From the finalizer only the base class
    /// is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      if (disposing)
      {
        foreach (KeyValuePair<DataGridViewRow, RowData> kvp in m_dictRowDataMap)
          ((kvp.Value.NewInstanceWizard) as IDisposable).Dispose();
        m_dictRowDataMap.Clear();
        GC.SuppressFinalize(this);
      }

      base.Dispose(disposing);
    }
    #endregion

    #region WinForms Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPanelCreationPage));
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.chartPanelsGroupBox = new System.Windows.Forms.GroupBox();
      this.removeButton = new System.Windows.Forms.Button();
      this.addButton = new System.Windows.Forms.Button();
      this.panelTitleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.panelPropertiesColumn = new System.Windows.Forms.DataGridViewButtonColumn();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.chartPanelsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // dataGridView1
      // 
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.panelTitleColumn,
        this.panelPropertiesColumn});
      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
      // 
      // chartPanelsGroupBox
      // 
      this.chartPanelsGroupBox.Controls.Add(this.removeButton);
      this.chartPanelsGroupBox.Controls.Add(this.addButton);
      this.chartPanelsGroupBox.Controls.Add(this.dataGridView1);
      resources.ApplyResources(this.chartPanelsGroupBox, "chartPanelsGroupBox");
      this.chartPanelsGroupBox.Name = "chartPanelsGroupBox";
      this.chartPanelsGroupBox.TabStop = false;
      // 
      // removeButton
      // 
      resources.ApplyResources(this.removeButton, "removeButton");
      this.removeButton.Name = "removeButton";
      this.removeButton.UseVisualStyleBackColor = true;
      this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
      // 
      // addButton
      // 
      resources.ApplyResources(this.addButton, "addButton");
      this.addButton.Name = "addButton";
      this.addButton.UseVisualStyleBackColor = true;
      this.addButton.Click += new System.EventHandler(this.addButton_Click);
      // 
      // panelTitleColumn
      // 
      resources.ApplyResources(this.panelTitleColumn, "panelTitleColumn");
      this.panelTitleColumn.MaxInputLength = 16;
      this.panelTitleColumn.Name = "panelTitleColumn";
      this.panelTitleColumn.ReadOnly = true;
      this.panelTitleColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // panelPropertiesColumn
      // 
      resources.ApplyResources(this.panelPropertiesColumn, "panelPropertiesColumn");
      this.panelPropertiesColumn.Name = "panelPropertiesColumn";
      this.panelPropertiesColumn.ReadOnly = true;
      this.panelPropertiesColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.panelPropertiesColumn.Text = ". . .";
      this.panelPropertiesColumn.UseColumnTextForButtonValue = true;
      // 
      // ChartPanelCreationPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.chartPanelsGroupBox);
      this.Name = "ChartPanelCreationPage";
      this.WizardNext += new ESRI.Production.Nautical.Controls.WizardPageEventHandler(this.ChartPanelCreationPage_WizardNext);
      this.Load += new System.EventHandler(this.ChartPanelCreationPage_Load);
      this.Enter += new System.EventHandler(this.ChartPanelCreationPage_Enter);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.chartPanelsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
