/*
 * Chooses one geodatabase workspace from the edit session, from the document's workspaces, from
 * the workspaces behind visible feature layers, or from a set the caller passes in. The Initialize
 * methods store the application, document and parent window handle that the Find methods rely on.
 * Each Find method takes a single candidate directly, but with more than one it calls ShowList,
 * which fills the list box and runs the form modally against the stored handle. The OK handler
 * then maps the selected index back into m_ipLoadedWorkspaceList. Workspaces are compared by a key
 * built from the path name plus, for remote databases, the version name.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

using NauticalCommon = ESRI.Production.Nautical.Common;
using NauticalArcObj = ESRI.Production.Nautical.Common.ArcObjectsSpace;

namespace ESRI.Production.Nautical.Dialogs
{
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("56452655-2D45-4ecb-9BB3-2F4490B91826")]
  [ComVisible(true)]
  public class SelectWorkspaceDialog : ESRI.Production.Engine.BaseDialog,
                                               ISelectWorkspaceDialog
  {
    private IApplication m_ipApp;
    private IMxDocument m_ipMxDoc;
    /// <summary>
    /// Parent window handle, built from the integer passed to Initialize or InitializeAll and
    /// passed back to DoModal as an integer when the list is shown.
    /// </summary>
    private IntPtr m_ipIntPtr;
    
    private IWorkspace m_ipSelectedWorkspace;

    /// <summary>
    /// Parallel to the list box items, so index i in both refers to the same workspace; rebuilt by
    /// ShowList and emptied by the OK handler.
    /// </summary>
    private List<IWorkspace> m_ipLoadedWorkspaceList;
    private int m_intCount;
    /// <summary>
    /// One flag per list item, true when that workspace has replicas; the draw handler uses it to
    /// render the item in italics.
    /// </summary>
    private bool[] m_boolArray;
    
    #region Windows Form Designer generated code

    private bool m_bDisposed = true;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    
    private System.Windows.Forms.ListBox WorkspaceListBox;
    private System.Windows.Forms.Button cmdOK;
    #endregion

    public SelectWorkspaceDialog() : base() 
    {
      InitializeComponent();

      m_ipApp = null;
      m_ipMxDoc = null;
      m_ipSelectedWorkspace = null;
    }
    
    ~SelectWorkspaceDialog()
    {
      m_ipApp = null;
      m_ipMxDoc = null;
      m_ipSelectedWorkspace = null;

      Close();
    }

    public void InitializeAll(AppRef ipApp, ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc, int hWndParent)
    {
      m_ipApp = ipApp;
      m_ipMxDoc = ipMxDoc;
      m_ipIntPtr = new IntPtr(hWndParent);
      m_ipSelectedWorkspace = null;
    }

    public void Initialize(int hWndParent)
    {
      m_ipIntPtr = new IntPtr(hWndParent);
      m_ipSelectedWorkspace = null;
    }

    public void InitializeDocument(ESRI.ArcGIS.ArcMapUI.IMxDocument ipMxDoc)
    {
      m_ipMxDoc = ipMxDoc;
    }

    public IWorkspace FindWorkspace()
    {
      // Both results are reset first, so a call that finds nothing returns null and Count reads
      // -1.
      m_ipSelectedWorkspace = null;
      this.m_intCount = -1;

      if (m_ipMxDoc != null)
      {
        IntPtr ipParent = this.m_ipIntPtr;
        NauticalArcObj.Desktop.EditorWrapper pEditorWrapper = NauticalArcObj.Desktop.EditorWrapper.GetInstance(m_ipApp);
        // During an edit session the edit workspace is returned at once, without a list and
        // without setting m_ipSelectedWorkspace, so callers must use the return value rather than
        // the field.
        if (pEditorWrapper.IsEditSessionStarted)
        {
          return pEditorWrapper.EditWorkspace;
        }
        else
        {
          ISet ipInputWorkspaceSet = ESRI.Production.Desktop.DesktopUtilities.GetDocWorkspaces(m_ipMxDoc);

          if (ipInputWorkspaceSet != null)
          {
            ipInputWorkspaceSet.Reset();
            this.m_intCount = ipInputWorkspaceSet.Count;
            // With two or more workspaces the user chooses; with one or zero the first Next result
            // is taken without showing the form.
            if (ipInputWorkspaceSet.Count > 1)
            {
              ShowList(ipInputWorkspaceSet);
            }
            else
            {
              m_ipSelectedWorkspace = ipInputWorkspaceSet.Next() as IWorkspace;
            }
          }
        }
      }

      return m_ipSelectedWorkspace;
    }

    /// <summary>
    /// Number of candidate workspaces seen by the last FindWorkspace or FindWorkspaceFromInputSet
    /// call, or -1 when no set was examined; FindVisibleWorkspace resets it to -1 and leaves it
    /// there.
    /// </summary>
    public int Count
    {
      get
      {
        return m_intCount;
      }
    }

    public IWorkspace FindVisibleWorkspace()
    {
      m_ipSelectedWorkspace = null;
      this.m_intCount = -1;

      if (m_ipMxDoc != null)
      {
        IntPtr ipParent = this.m_ipIntPtr;
        var ipActiveView = m_ipMxDoc.FocusMap;
        ArrayList currentFeatClassList = new ArrayList();
        ISet ipInputWorkspaceSet = new SetClass();

        // A null UID with recursive true enumerates every layer in the focus map, including layers
        // inside group layers.
        ESRI.ArcGIS.Carto.IEnumLayer ipEnumLayer = ipActiveView.get_Layers(null, true);
        ESRI.ArcGIS.Carto.ILayer ipLayer = null;
        if (ipEnumLayer != null)
        {
          ipEnumLayer.Reset();
          
          while ((ipLayer = ipEnumLayer.Next()) != null)
          {
            ESRI.ArcGIS.Carto.IFeatureLayer ipFeatLayer = ipLayer as ESRI.ArcGIS.Carto.IFeatureLayer;
            if (ipFeatLayer != null && ipFeatLayer.Visible && ipFeatLayer.FeatureClass != null)
            {
              ESRI.ArcGIS.Geodatabase.IDataset ipDataset = ipFeatLayer.FeatureClass as ESRI.ArcGIS.Geodatabase.IDataset;
              string sKey = this.GetKey(ipDataset.Workspace);
              // Deduplicates by key so a workspace reached through several layers is added once;
              // three visible layers stored in two geodatabases give a set of two, which then
              // opens the list.
              if (!currentFeatClassList.Contains(sKey))
              {
                currentFeatClassList.Add(sKey);
                ipInputWorkspaceSet.Add(ipDataset.Workspace);
              }
            }
          }
        }

        if (ipInputWorkspaceSet != null)
        {
          ipInputWorkspaceSet.Reset();
          if (ipInputWorkspaceSet.Count > 1)
          {
            ShowList(ipInputWorkspaceSet);
          }
          else
          {
            m_ipSelectedWorkspace = ipInputWorkspaceSet.Next() as IWorkspace;
          }
        }
      }

      return m_ipSelectedWorkspace;
    }

    public IWorkspace FindWorkspaceFromInputSet(ISet ipWorkspaceSet)
    {
      m_ipSelectedWorkspace = null;
      this.m_intCount = -1;

      IntPtr ipParent = this.m_ipIntPtr;

      if (ipWorkspaceSet != null)
      {
        ipWorkspaceSet.Reset();
        this.m_intCount = ipWorkspaceSet.Count;
        if (ipWorkspaceSet.Count > 1)
        {
          ShowList(ipWorkspaceSet);
        }
        else
        {
          m_ipSelectedWorkspace = ipWorkspaceSet.Next() as IWorkspace;
        }
      }

      return m_ipSelectedWorkspace;
    }
    
    public IWorkspace GetWorkspace(IMxDocument ipMxDoc, int hWndParent)
    {
      // Reuses the application already stored, then returns the workspace found by FindWorkspace
      // after the form is closed.
      InitializeAll((AppRef)m_ipApp, ipMxDoc, hWndParent);
      // Returns FindWorkspace's result rather than the field, which matters when an edit session
      // supplies the workspace.
      IWorkspace ipWorkspace = FindWorkspace();
      this.Close();
      return ipWorkspace;
    }
    
    public IWorkspace GetVisibleWorkspace(IMxDocument ipMxDoc, int hWndParent)
    {
      // Reuses the application already stored; the result is read from the field that
      // FindVisibleWorkspace or the OK handler set.
      InitializeAll((AppRef)m_ipApp, ipMxDoc, hWndParent);
      FindVisibleWorkspace();
      this.Close();
      return this.m_ipSelectedWorkspace;
    }

    public IWorkspace GetWorkspaceFromInputSet(int hWndParent, ISet ipWorkspaceSet)
    {
      Initialize(hWndParent);
      FindWorkspaceFromInputSet(ipWorkspaceSet);
      this.Close();
      return this.m_ipSelectedWorkspace;
    }

    public bool IsWorkspaceEqual(IWorkspace ipWorkspace1, IWorkspace ipWorkspace2)
    {
      // Two connections with the same path but different versions give different keys and compare
      // as unequal.
      string sName1 = this.GetKey(ipWorkspace1);
      string sName2 = this.GetKey(ipWorkspace2);
      return (sName1 == sName2);
    }

    public bool IsWorkspacePresent(IWorkspace ipWorkspace)
    {
      bool bPresent = false;
      string sName = this.GetKey(ipWorkspace);
      
      // Without a document the workspace is reported as absent; otherwise each document
      // workspace's key is compared until one matches.
      if (m_ipMxDoc != null)
      {
        IntPtr ipParent = this.m_ipIntPtr;
        ISet ipWSSet = ESRI.Production.Desktop.DesktopUtilities.GetDocWorkspaces(m_ipMxDoc);
        if (ipWSSet == null)
          return false;

        ipWSSet.Reset();

        string sName1;
        IWorkspace pWSpace = null;

        ipWSSet.Reset();
        for (int i = 0; i < ipWSSet.Count; i++)
        {
          pWSpace = ipWSSet.Next() as IWorkspace;
          sName1 = this.GetKey(pWSpace);
          if (sName == sName1)
          {
            bPresent = true;
            break;
          }
        }
      }

      return bPresent;
    }

    private void ShowList(ISet ipWorkspaceSet)
    {
      // Names, replica flags and workspaces are filled in one pass so all three stay index-aligned
      // with the list box.
      m_ipLoadedWorkspaceList = new List<IWorkspace>();
      ipWorkspaceSet.Reset();
      IWorkspace ipWorkspace;
      string[] arrWorkspaceName = new string[ipWorkspaceSet.Count];
      m_boolArray = new bool[ipWorkspaceSet.Count];
      for (int i = 0; i < ipWorkspaceSet.Count; i++)
      {
        ipWorkspace = ipWorkspaceSet.Next() as IWorkspace;
        arrWorkspaceName[i] = this.GetDisplayName(ipWorkspace);
        m_boolArray[i] = CheckIfReplicasExist(ipWorkspace);
        m_ipLoadedWorkspaceList.Add(ipWorkspace);
      }
      
      WorkspaceListBox.Items.Clear();
      WorkspaceListBox.Items.AddRange(arrWorkspaceName);

      int maxLen = 0;
      string widestItem = null;
      for (int i = 0; i < WorkspaceListBox.Items.Count; i++)
      {
        if (WorkspaceListBox.Items[i].ToString().Length > maxLen)
        {
          widestItem = WorkspaceListBox.Items[i].ToString();
          maxLen = widestItem.Length;
        }
      }

      WorkspaceListBox.HorizontalScrollbar = true;
      Graphics g = WorkspaceListBox.CreateGraphics();
      int hzSize = (int)g.MeasureString(widestItem, WorkspaceListBox.Font).Width;
      WorkspaceListBox.HorizontalExtent = hzSize;
      this.cmdOK.Enabled = false;

      // Blocks until the form is hidden by the OK handler; m_ipSelectedWorkspace stays null unless
      // an item was selected.
      this.DoModal(this.m_ipIntPtr.ToInt32());
    }

    private string GetKey(IWorkspace ipWorkspace)
    {
      // Remote database keys append the version name in parentheses, so a path "a.sde" on version
      // "V1" becomes "a.sde(V1)"; other workspace types use the path alone.
      string sName = ipWorkspace.PathName.ToString();
      if (ipWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
      {
        IVersionedWorkspace ipVWorkspace = (IVersionedWorkspace)ipWorkspace;
        if (ipVWorkspace != null)
        {
          IVersion ipVersion = (IVersion)ipVWorkspace;
          sName = ipWorkspace.PathName.ToString() + "(" + ipVersion.VersionName + ")";
        }
      }
      return sName;
    }

    private bool CheckIfReplicasExist(IWorkspace ipWorkspace)
    {
      try
      {
        // Wraps the workspace in a geodata server to read its replica list; any failure while
        // doing so counts as having no replicas.
        ESRI.ArcGIS.GeoDatabaseDistributed.GeoDataServerClass ipGDSInit1 = new ESRI.ArcGIS.GeoDatabaseDistributed.GeoDataServerClass();
        ((ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServerInit)ipGDSInit1).InitWithWorkspace(ipWorkspace);

        ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServer ipGDS = ipGDSInit1 as ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServer;
        if (ipGDS != null)
        {
          IGPReplicas ipCurrentReplicas = ipGDS.Replicas;
          if (ipCurrentReplicas != null)
          {
            return (ipCurrentReplicas.Count > 0);
          }
        }
      }
      catch (System.Exception)
      {
        return false;
      }

      return false;
    }

    private string GetDisplayName(IWorkspace ipWorkspace)
    {
      string sName = "";
      if (ipWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
      {
        IVersionedWorkspace ipVWorkspace = (IVersionedWorkspace)ipWorkspace;
        if (ipVWorkspace != null)
        {
          IVersion ipVersion = (IVersion)ipVWorkspace;

          // The names and values from GetAllProperties are index-aligned, so the value at the
          // "SERVER" position gives the server. The loop does not stop at a match, and the name
          // comparison is case-sensitive.
          ESRI.ArcGIS.esriSystem.IPropertySet ipPropertyset = ipWorkspace.ConnectionProperties;
          Object o1, o2;
          ipPropertyset.GetAllProperties(out o1, out o2);
          string[] names = o1 as string[];
          object[] valuepairs = o2 as object[];
          bool bFound = false;

          for (int index = 0; index < ipPropertyset.Count; index++)
          {
            if (names[index] == "SERVER")
            {
              // Produces "version - server"; if no SERVER property exists, the path name replaces
              // the server.
              sName = ipVersion.VersionName + " - " + valuepairs[index].ToString();
              bFound = true;
            }
          }

          if (!bFound)
            sName = ipVersion.VersionName + " - " + ipWorkspace.PathName.ToString();
        }
      }
      else
      {
        sName = ipWorkspace.PathName.ToString();
      }
      return sName;
    }

    #region Windows Event Handlers

    private void cmdOK_Click(object sender, System.EventArgs e)
    {
      if (this.WorkspaceListBox.SelectedItem != null)
      {
        m_ipSelectedWorkspace = m_ipLoadedWorkspaceList[this.WorkspaceListBox.SelectedIndex] as IWorkspace;
      }

      m_ipLoadedWorkspaceList.Clear();
      Hide();
    }

    private void WorkspaceListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.WorkspaceListBox.SelectedItem != null)
      {
        this.cmdOK.Enabled = true;
      }
    }

    private void WorkspaceListBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Italic marks workspaces with replicas and regular marks those without; m_boolArray is
      // indexed by the same position as the item text.
      WorkspaceListBox.DrawMode = DrawMode.OwnerDrawFixed;
      
      e.DrawBackground();
      Font myFont = new Font(this.Font, FontStyle.Italic);

      Brush myBrush = System.Drawing.SystemBrushes.ControlText;

      int itemIndex = e.Index;
      string itemText = WorkspaceListBox.Items[itemIndex].ToString();

      if (m_boolArray[itemIndex] == false)
        myFont = new Font(this.Font, FontStyle.Regular);

      // The focus rectangle is drawn only when the state is exactly this combination of flags, not
      // when they are merely included.
      if (e.State == (DrawItemState.NoAccelerator | DrawItemState.NoFocusRect))
        e.DrawFocusRectangle();

      e.Graphics.DrawString(itemText, myFont, myBrush, e.Bounds, StringFormat.GenericDefault);
    }
    #endregion

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (!m_bDisposed)
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        }

        base.Dispose(disposing);
        m_bDisposed = true;
      }
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectWorkspaceDialog));
      this.WorkspaceListBox = new System.Windows.Forms.ListBox();
      this.cmdOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // WorkspaceListBox
      // 
      this.WorkspaceListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.WorkspaceListBox.FormattingEnabled = true;
      resources.ApplyResources(this.WorkspaceListBox, "WorkspaceListBox");
      this.WorkspaceListBox.Name = "WorkspaceListBox";
      this.WorkspaceListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.WorkspaceListBox_DrawItem);
      this.WorkspaceListBox.SelectedIndexChanged += new System.EventHandler(this.WorkspaceListBox_SelectedIndexChanged);
      // 
      // cmdOK
      // 
      resources.ApplyResources(this.cmdOK, "cmdOK");
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // SelectWorkspaceDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.WorkspaceListBox);
      this.DialogText = "Select Workspace";
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectWorkspaceDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
    }
    #endregion
  }
}
