using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using System.Xml.XPath;

using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.PropertyPages;


namespace ESRI.Production.Nautical.Dialogs
{
  [Guid("6272a3e0-1822-45a6-aff8-bade6f56178e")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class ProfilePropertiesDialog : ESRI.Production.Engine.BaseDialog, IProfilePropertiesDialog
  {

    #region member definitions
    private string m_sAgencyTag = "PRODUCERAGENCY";
    private XmlDocument m_oXmlDoc;
    private string m_sXmlFullPath = "";
    private int m_iSortColumn = -1;
    #endregion

    #region control definitions
    private Button m_cmdCancel;
    private Button m_cmdOK;
    private TextBox m_txtFIDS;
    private Label m_lblFIDS;
    private ListView m_lvAgency;
    private Label m_lblAgency;
    private ColumnHeader m_colHdr1;
    private ColumnHeader m_colHdr2;
    private GroupBox m_groupBox1;
    private GroupBox m_groupBox2;
    #endregion

    #region public properties
    public string Agency
    {
      get; private set;
    }

    public string FIDS
    {
      get; private set;
    }
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public ProfilePropertiesDialog()
    {
      InitializeComponent();
      // Create the listview of production agencies
      PopulateAgencyListView();
    }

    /// <summary>
    /// Public method to set the initial properties of the dialog
    /// </summary>
    public void Initialize(string sAgency, string sFIDS)
    {
      // Agency must be set before the list is selected, because SetCurrentAgencyInListView reads
      // it.
      try
      {
        // Set the production agency properties
        Agency = sAgency;
        // select the current agency in the production agency list view
        SetCurrentAgencyInListView();
        // Set the FIDS properties
        FIDS = sFIDS;
        // Setting the text raises TextChanged, which rewrites FIDS from the box and re-evaluates
        // OK.
        m_txtFIDS.Text = FIDS;
        // Enable the OK button if the fids and agency properties are valid
        SetOkEnabled();
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(Properties.Resources.ESRINauticalProfileProperties, ex);
      }
    }

    /// <summary>
    /// Highlight the current production agency in the list view
    /// </summary>
    private void SetCurrentAgencyInListView()
    {
      // With no stored agency or no rows there is nothing to highlight and no selection is made.
      if ((string.IsNullOrEmpty(Agency)) || (m_lvAgency.Items.Count == 0))
        return;

      // find the agency in the list view and select it
      Int32 iSelected = 0;
      for (Int32 iIdx = 0; iIdx < m_lvAgency.Items.Count; iIdx++)
      {
        // Matching ignores case, so a stored "abc" selects a row whose value is "ABC".
        if (string.Equals(Agency, m_lvAgency.Items[iIdx].SubItems[0].Text, StringComparison.CurrentCultureIgnoreCase))
        {
          iSelected = iIdx;
          break;
        }
      }
      // If the stored agency is not found, the first row is selected instead. That selection fires
      // SelectedIndexChanged, which overwrites Agency with that row's value.
      m_lvAgency.Items[iSelected].Selected = true;
      m_lvAgency.Items[iSelected].Focused = true;
      m_lvAgency.TopItem = m_lvAgency.Items[iSelected];
    }

    /// <summary>
    /// Create the XML path and Populate the list view with the production agencies from the XML
    /// </summary>
    private void PopulateAgencyListView()
    {
      // Get the path to the products configuration file
      m_sXmlFullPath = LoadPropertiesPath();

      // The path is case-sensitive here, so a configured file name ending in ".XML" is skipped
      // silently and the list stays empty.
      if (m_sXmlFullPath.EndsWith(".xml"))
      {
        try
        {
          string sValue = "";
          string sDescription = "";

          // Clear pre-existing items in the list view
          m_lvAgency.Items.Clear();
          // clear the FIDS text box, it will get set below
          m_txtFIDS.Text = "";

          // load the XML file
          m_oXmlDoc = new XmlDocument();
          // With no resolver, external DTDs and entities referenced by the configuration file are
          // not fetched during Load.
          m_oXmlDoc.XmlResolver = null;
          m_oXmlDoc.Load(m_sXmlFullPath);

          // Only the first PRODUCERAGENCY element anywhere in the document is read, and each of
          // its child nodes becomes one row. If no such element exists, indexing [0] throws and
          // the exception handler below reports it, leaving the list empty.
          XmlNodeList agencyNodes = m_oXmlDoc.SelectNodes("descendant::" + m_sAgencyTag)[0].ChildNodes;

          for (int i = 0; i <= agencyNodes.Count - 1; i++)
          {
            XmlNode node = agencyNodes[i];
            // Every child must carry both "value" and "description" attributes; a comment node or
            // a child missing either one makes the lookup return null and aborts the whole load.
            sValue = node.Attributes.GetNamedItem("value").Value;
            sDescription = node.Attributes.GetNamedItem("description").Value;

            ListViewItem newItem = new ListViewItem(new string[] { sValue, sDescription }, -1);
            newItem.ToolTipText = sDescription;
            m_lvAgency.Items.Add(newItem);
          }
          // Highlight the current production agency in the list view
          SetCurrentAgencyInListView();
          // Resize the description column to fit the widest one
          m_colHdr2.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }
        catch (Exception ex)
        {
          ExceptionHandler.HandleException(Properties.Resources.ESRINauticalProfileProperties, ex);
        }
      }
    }

    /// <summary>
    /// Load the full path to the XML profile configuration file
    /// </summary>
    /// <returns>the path including folder and file name</returns>
    private string LoadPropertiesPath()
    {
      try
      {
        IPropertyManager loPM = new PropertyManagerClass();
        string fullPath = ResourceUtilities.GetDirectoryPath(ESRI.Production.Engine.productionDirectoryPath.SOLUTION_CONFIG);
        // Each segment is joined with a backslash only if one is not already present, avoiding
        // doubled separators.
        if (!fullPath.EndsWith("\\")) fullPath += "\\";
        fullPath += loPM.GetStringProperty(ESRI.Production.Nautical.Constants.PM_PROJECT_NAUTICAL_PROPERTIES, ESRI.Production.Nautical.Constants.PM_PROPERTY_PRODUCT_XML_DIRECTORY);
        if (!fullPath.EndsWith("\\")) fullPath += "\\";
        fullPath += loPM.GetStringProperty(ESRI.Production.Nautical.Constants.PM_PROJECT_NAUTICAL_SOLUTION, ESRI.Production.Nautical.Constants.PM_PROPERTY_PRODUCTS_CONFIG_FILENAME);
        return fullPath;
      }
      catch (Exception)
      {
        // The original error is replaced, so only this resource message reaches the caller.
        throw new Exception(Properties.Resources.ErrorCouldntGetProductsConfigFileName);
      }
    }

    private void txtFIDS_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Only allow numbers or backspace (ASCII 8)
      e.Handled = !(Char.IsDigit(e.KeyChar) || e.KeyChar == (char)8);
    }

    /// <summary>
    /// Enable the OK button if the fids and production agency are valid
    /// </summary>
    private void SetOkEnabled()
    {
      m_cmdOK.Enabled = IsFIDSValid() && !string.IsNullOrEmpty(Agency);
    }

    /// <summary>
    /// When a new production agency is selected from the list view
    /// </summary>
    private void m_lvAgency_SelectedIndexChanged(object sender, EventArgs e)
    {
      // MultiSelect is off, so the count is 0 or 1. Deselecting clears Agency, which disables OK.
      Agency = (m_lvAgency.SelectedItems.Count == 1) ? m_lvAgency.SelectedItems[0].SubItems[0].Text.Trim() : string.Empty;
      SetOkEnabled();
    }

    /// <summary>
    /// When the first ID number has changed
    /// </summary>
    private void m_txtFIDS_TextChanged(object sender, EventArgs e)
    {
      FIDS = m_txtFIDS.Text;
      SetOkEnabled();
    }

    /// <summary>
    /// Determine if the fids is greater than zero and below the largest ushort value
    /// </summary>
    private bool IsFIDSValid()
    {
      Int32 value = 0;
      // Valid range is 1 to 65534. For example, "0" and "65535" are rejected, as are text too long
      // to fit an Int32 and an empty box.
      return (Int32.TryParse(m_txtFIDS.Text, out value) && (value > 0) && (value <= UInt16.MaxValue - 1));
    }

    /// <summary>
    /// Sort the view by column header ascending/descending each time its clicked
    /// </summary>
    private void m_lvAgency_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // Determine whether the column is the same as the last column clicked.
      if (m_iSortColumn != e.Column)
      {
        // set the current column number
        m_iSortColumn = e.Column;
        // Set Ascending as the sort order.
        m_lvAgency.Sorting = SortOrder.Ascending;
      }
      else
      {
         // Determine what the last sort order was and change it.
          m_lvAgency.Sorting = ((m_lvAgency.Sorting == SortOrder.Descending) || (m_lvAgency.Sorting == SortOrder.None)) ? SortOrder.Ascending : SortOrder.Descending;
      }

      // Set the ListViewItemSorter property to a new ListViewItemComparer object.
      m_lvAgency.ListViewItemSorter = new ListViewItemComparer(e.Column, m_lvAgency.Sorting);
      // Call the sort method to manually sort.
      m_lvAgency.Sort();
    }

    /// <summary>
    /// when the cancel button is clicked close the form
    /// </summary>
    private void m_cmdCancel_Click(object sender, EventArgs e)
    {
      // The DialogResult set in InitializeComponent closes the form; these flags only record which
      // button was used.
      m_blnWasCanceled = true;
      m_blnWasOKed = false;
    }

    /// <summary>
    /// when the OK button is clicked close the form
    /// </summary>
    private void m_cmdOK_Click(object sender, EventArgs e)
    {
      m_blnWasCanceled = false;
      m_blnWasOKed = true;
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfilePropertiesDialog));
      this.m_cmdCancel = new Button();
      this.m_cmdOK = new Button();
      this.m_txtFIDS = new TextBox();
      this.m_lblFIDS = new Label();
      this.m_lvAgency = new ListView();
      this.m_colHdr1 = new ColumnHeader();
      this.m_colHdr2 = new ColumnHeader();
      this.m_lblAgency = new Label();
      this.m_groupBox1 = new GroupBox();
      this.m_groupBox2 = new GroupBox();
      this.SuspendLayout();
      // 
      // m_cmdCancel
      // 
      this.m_cmdCancel.DialogResult = DialogResult.Cancel;
      resources.ApplyResources(this.m_cmdCancel, "m_cmdCancel");
      this.m_cmdCancel.Name = "m_cmdCancel";
      this.m_cmdCancel.UseVisualStyleBackColor = true;
      this.m_cmdCancel.Click += new EventHandler(this.m_cmdCancel_Click);
      // 
      // m_cmdOK
      // 
      this.m_cmdOK.DialogResult = DialogResult.OK;
      resources.ApplyResources(this.m_cmdOK, "m_cmdOK");
      this.m_cmdOK.Name = "m_cmdOK";
      this.m_cmdOK.UseVisualStyleBackColor = true;
      this.m_cmdOK.Click += new EventHandler(this.m_cmdOK_Click);
      // 
      // m_txtFIDS
      // 
      resources.ApplyResources(this.m_txtFIDS, "m_txtFIDS");
      this.m_txtFIDS.Name = "m_txtFIDS";
      this.m_txtFIDS.TextChanged += new EventHandler(this.m_txtFIDS_TextChanged);
      this.m_txtFIDS.KeyPress += new KeyPressEventHandler(this.txtFIDS_KeyPress);
      // 
      // m_lblFIDS
      // 
      resources.ApplyResources(this.m_lblFIDS, "m_lblFIDS");
      this.m_lblFIDS.FlatStyle = FlatStyle.System;
      this.m_lblFIDS.Name = "m_lblFIDS";
      // 
      // m_lvAgency
      // 
      this.m_lvAgency.Columns.AddRange(new ColumnHeader[] { this.m_colHdr1, this.m_colHdr2 });
      this.m_lvAgency.FullRowSelect = true;
      this.m_lvAgency.HideSelection = false;
      resources.ApplyResources(this.m_lvAgency, "m_lvAgency");
      this.m_lvAgency.MultiSelect = false;
      this.m_lvAgency.Name = "m_lvAgency";
      this.m_lvAgency.ShowItemToolTips = true;
      this.m_lvAgency.Sorting = SortOrder.Ascending;
      this.m_lvAgency.UseCompatibleStateImageBehavior = false;
      this.m_lvAgency.View = View.Details;
      this.m_lvAgency.ColumnClick += new ColumnClickEventHandler(this.m_lvAgency_ColumnClick);
      this.m_lvAgency.SelectedIndexChanged += new EventHandler(this.m_lvAgency_SelectedIndexChanged);
      // 
      // m_colHdr1
      // 
      resources.ApplyResources(this.m_colHdr1, "m_colHdr1");
      // 
      // m_colHdr2
      // 
      resources.ApplyResources(this.m_colHdr2, "m_colHdr2");
      // 
      // m_lblAgency
      // 
      resources.ApplyResources(this.m_lblAgency, "m_lblAgency");
      this.m_lblAgency.FlatStyle = FlatStyle.System;
      this.m_lblAgency.Name = "m_lblAgency";
      // 
      // m_groupBox1
      // 
      resources.ApplyResources(this.m_groupBox1, "m_groupBox1");
      this.m_groupBox1.Name = "m_groupBox1";
      this.m_groupBox1.TabStop = false;
      // 
      // m_groupBox2
      // 
      resources.ApplyResources(this.m_groupBox2, "m_groupBox2");
      this.m_groupBox2.Name = "m_groupBox2";
      this.m_groupBox2.TabStop = false;
      // 
      // ProfilePropertiesDialog
      // 
      this.AcceptButton = this.m_cmdOK;
      this.CancelButton = this.m_cmdCancel;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.m_cmdCancel);
      this.Controls.Add(this.m_cmdOK);
      this.Controls.Add(this.m_txtFIDS);
      this.Controls.Add(this.m_lblFIDS);
      this.Controls.Add(this.m_lvAgency);
      this.Controls.Add(this.m_lblAgency);
      this.Controls.Add(this.m_groupBox1);
      this.Controls.Add(this.m_groupBox2);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProfilePropertiesDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

  }

}
