namespace ESRI.Production.Nautical.Dialogs
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using ESRI.ArcGIS.esriSystem;
  using ESRI.ArcGIS.Framework;
  using ESRI.Production.Engine;

  /// <summary>
  /// The S-57 import dialog: the cells (.000 files) to import into the chosen feature dataset and
  /// whether their update files (ERs) are applied. On OK the cells are read once, so that a cell
  /// that cannot be read is reported before anything is imported; the files read are handed to
  /// the importer.
  /// </summary>
  [ComVisible(false)]
  public class S57ImportUI : Form, IS57ImportUI, IDialog
  {
    private readonly IApplication m_ipApp;
    private string[] m_asCells = new string[0];
    private IS57File[] m_aipFiles = new IS57File[0];
    private bool m_bIncludeERs;
    private bool m_bProceed;

    private ListBox m_lstCells;
    private CheckBox m_chkIncludeERs;
    private Button m_btnAdd;
    private Button m_btnRemove;
    private Button m_btnOK;
    private Button m_btnCancel;

    public S57ImportUI(IApplication ipApp)
    {
      m_ipApp = ipApp;
      InitializeComponent();
    }

    #region IS57ImportUI

    public void Initialize(string strGeoDatasetName, ESRI.Production.Engine.IProductConfiguration pProductConfiguration, IUnitConversionsCollection pUnitConversionsCollection, IRoundingRulesCollection pRoundingRulesCollection, ref ITrackCancel pTrackCancel)
    {
      Text = Properties.Resources.S57ImporterCommandCaption + " - " + strGeoDatasetName;
    }

    public string[] GetInputS57Cells
    {
      get { return m_asCells; }
    }

    public bool IncludeERs
    {
      get { return m_bIncludeERs; }
    }

    void IS57ImportUI.ShowDialog()
    {
      DoModal(m_ipApp == null ? 0 : m_ipApp.hWnd);
    }

    public bool ProceedToImport
    {
      get { return m_bProceed; }
    }

    public IS57File[] S57Files
    {
      get { return m_aipFiles; }
    }

    /// <summary>No field is mapped to a conversion here: the importer writes the values as the cell holds them.</summary>
    public IFieldToConversionMappingCollection FieldToConversionMappingCollection
    {
      get { return null; }
    }

    /// <summary>None: the command opens its own log.</summary>
    public ITraceDebugger TraceDebugger
    {
      get { return null; }
    }

    public string LogFilename
    {
      get { return null; }
    }

    #endregion

    #region IDialog

    public bool WasCanceled
    {
      get { return !m_bProceed; }
    }

    public void DoModal(int hWndParent)
    {
      ShowDialog(NativeWindow.FromHandle(new IntPtr(hWndParent)));
    }

    public void DoModeless()
    {
      Show(NativeWindow.FromHandle(new IntPtr(m_ipApp == null ? 0 : m_ipApp.hWnd)));
    }

    public string DialogText
    {
      get { return Text; }
      set { Text = value; }
    }

    #endregion

    /// <summary>
    /// Reads every cell chosen; a cell that cannot be read keeps the dialog open.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      List<string> lstCells = new List<string>();
      List<IS57File> lstFiles = new List<IS57File>();
      foreach (object oItem in m_lstCells.Items)
      {
        string sCell = oItem.ToString();
        try
        {
          IS57Importer ipImporter = new S57ImporterClass();
          ipImporter.LoadS57File(sCell, false, null, null);
          lstFiles.Add(ipImporter.S57File);
          lstCells.Add(sCell);
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, Properties.Resources.S57ImporterReadingCell + " " + sCell + "\r\n" + ex.Message, Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
      }
      if (lstCells.Count == 0)
      {
        return;
      }
      m_asCells = lstCells.ToArray();
      m_aipFiles = lstFiles.ToArray();
      m_bIncludeERs = m_chkIncludeERs.Checked;
      m_bProceed = true;
      DialogResult = DialogResult.OK;
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
      using (OpenFileDialog oDialog = new OpenFileDialog())
      {
        oDialog.Title = Properties.Resources.S57ImporterScanS57Files;
        oDialog.Filter = "S-57 cells (*.000)|*.000";
        oDialog.Multiselect = true;
        if (oDialog.ShowDialog(this) != DialogResult.OK)
        {
          return;
        }
        foreach (string sFile in oDialog.FileNames)
        {
          if (!m_lstCells.Items.Contains(sFile))
          {
            m_lstCells.Items.Add(sFile);
          }
        }
      }
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      while (m_lstCells.SelectedItems.Count > 0)
      {
        m_lstCells.Items.Remove(m_lstCells.SelectedItems[0]);
      }
    }

    private void InitializeComponent()
    {
      Label lblCells = new Label();
      m_lstCells = new ListBox();
      m_chkIncludeERs = new CheckBox();
      m_btnAdd = new Button();
      m_btnRemove = new Button();
      m_btnOK = new Button();
      m_btnCancel = new Button();
      SuspendLayout();

      lblCells.SetBounds(12, 9, 360, 16);
      lblCells.Text = Properties.Resources.S57ImportLabel1Text;
      m_lstCells.SetBounds(12, 28, 360, 150);
      m_lstCells.SelectionMode = SelectionMode.MultiExtended;
      m_btnAdd.SetBounds(380, 28, 80, 24);
      m_btnAdd.Text = "Add...";
      m_btnAdd.Click += new EventHandler(btnAdd_Click);
      m_btnRemove.SetBounds(380, 58, 80, 24);
      m_btnRemove.Text = "Remove";
      m_btnRemove.Click += new EventHandler(btnRemove_Click);
      m_chkIncludeERs.SetBounds(12, 186, 360, 20);
      m_chkIncludeERs.Text = "Include updates (ERs)";
      m_btnOK.SetBounds(300, 216, 80, 24);
      m_btnOK.Text = "OK";
      m_btnOK.Click += new EventHandler(btnOK_Click);
      m_btnCancel.SetBounds(386, 216, 80, 24);
      m_btnCancel.Text = "Cancel";
      m_btnCancel.DialogResult = DialogResult.Cancel;

      AcceptButton = m_btnOK;
      CancelButton = m_btnCancel;
      ClientSize = new System.Drawing.Size(475, 250);
      Controls.AddRange(new Control[] { lblCells, m_lstCells, m_btnAdd, m_btnRemove, m_chkIncludeERs, m_btnOK, m_btnCancel });
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = Properties.Resources.S57ImporterCommandCaption;
      ResumeLayout(false);
    }
  }
}
