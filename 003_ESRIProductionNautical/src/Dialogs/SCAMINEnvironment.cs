/*
 * Holds the SCAMIN XML folder path as a property that a property grid can edit through a folder
 * browser. FolderPathEditor supplies that editing: the grid opens it modally and stores the path
 * it returns.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.ComponentModel;

using ESRI.Production.Nautical;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
  [Guid("15a6ddab-790d-4691-8179-1d3c43e96a32")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("ESRI.Production.Nautical.SCAMINEnvironment")]
  [ComVisible(true)]
  public class SCAMINEnvironment
  {
    private string m_strXMLFileDirectory;
    #region properties
    /// <summary>
    /// The Editor attribute makes a property grid edit this value with FolderPathEditor rather than
    /// as plain text.
    /// </summary>
    [Editor(typeof(FolderPathEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("SCAMIN"), DisplayName("SCAMINXMLFileLocation"), Description("SCAMINXMLFileLocation")]
    public string XMLFileDirectory
    {
      get { return m_strXMLFileDirectory; }
      set { m_strXMLFileDirectory = value; }
    }
    #endregion

    public void Initialize()
    {
      XMLFileDirectory = m_strXMLFileDirectory;
    }
  }

  class FolderPathEditor : System.Drawing.Design.UITypeEditor
  {
    /// <summary>
    /// Created once per editor and reused for every edit, so ShowNewFolderButton is set only in the
    /// constructor.
    /// </summary>
    FolderBrowserDialog m_oFolderBrowserDialog;

    public FolderPathEditor()
    {
      m_oFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      m_oFolderBrowserDialog.ShowNewFolderButton = true;
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      // Modal makes the grid show a button that calls EditValue.
      return System.Drawing.Design.UITypeEditorEditStyle.Modal;
    }

    public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      string currentPath = "";
      // A null or non-string value starts the browser with an empty path.
      if (value != null && value is string)
        currentPath = (string)value;

      m_oFolderBrowserDialog.SelectedPath = currentPath;
      m_oFolderBrowserDialog.ShowDialog();

      // The ShowDialog result is not checked, so this returns SelectedPath as it stands once the
      // dialog closes.
      string pathSelected = m_oFolderBrowserDialog.SelectedPath;

      return pathSelected;
    }
  }

}
