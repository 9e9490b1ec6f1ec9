/*
 * Hosts RelationshipManagerDialog as an ArcMap dockable window through COM. The COM register and
 * unregister functions add this class to the MxDockableWindows category, so ArcMap creates it. The
 * dialog is built in the constructor and later initialized with the IApplication that ArcMap
 * passes to OnCreate. OnDocumentChange restarts the dialog's listeners and session, then unwires
 * the document events.
 */
using System;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;
using System.Windows.Forms;


namespace ESRI.Production.Nautical
{
  [System.Runtime.InteropServices.Guid("558B9B59-F192-4f17-89AC-1DD84D2C1E66"), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ComVisible(true)]
  public sealed partial class RelationshipManagerDockableWindow : ESRI.ArcGIS.Framework.IDockableWindowDef, IRelationshipManagerDialog
  {
    #region Registration Function
    // For MxDockableWindows:
    [System.Runtime.InteropServices.ComRegisterFunction()]
    static void Reg(string regKey)
    {
      // Puts this class in the MxDockableWindows component category so ArcMap lists it as a
      // dockable window.
      ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Register(regKey);

    }
    [System.Runtime.InteropServices.ComUnregisterFunction()]
    static void Unreg(string regKey)
    {
      ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Unregister(regKey);

    }
    #endregion
    #region private
    private RelationshipManagerDialog m_pRelationshipManagerDialog;
    private ESRI.ArcGIS.Framework.IApplication m_pApp;
    private ESRI.ArcGIS.ArcMapUI.IMxDocument _mxDoc;

    #endregion

    #region public - implement IRelationshipManagerDialog

    /// <summary>
    /// The dialog is created here, before OnCreate, so ChildHWND can return its handle.
    /// </summary>
    public RelationshipManagerDockableWindow()
    {
      m_pRelationshipManagerDialog = new RelationshipManagerDialog();
    }

    /// <summary>
    /// Initializes the dialog again with the application saved by OnCreate. Before OnCreate has
    /// run, that application is null.
    /// </summary>
    public void Initialize()
    {
      try
      {
        m_pRelationshipManagerDialog.Initialize(m_pApp);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }
    #endregion

    #region public, Dockable Window Overrides

    public int ChildHWND
    {
      // ArcMap places this window handle, narrowed to a 32-bit integer, inside the dock frame.
      get { return m_pRelationshipManagerDialog.Handle.ToInt32(); }
    }

    /// <summary>
    /// If the hook is not an IApplication, m_pApp becomes null and the dialog is initialized with
    /// null.
    /// </summary>
    public void OnCreate(object hook)
    {
      m_pApp = hook as ESRI.ArcGIS.Framework.IApplication;

      try
      {
        m_pRelationshipManagerDialog.Initialize(m_pApp);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.RelationshipManagerProjectName, ex);
      }
    }

    /// <summary>
    /// An error while unwiring is shown in a message box rather than logged. The references are
    /// dropped even when unwiring fails.
    /// </summary>
    public void OnDestroy()
    {
      try
      {
        this.UnwireUpDocumentEvents();
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }
      m_pRelationshipManagerDialog = null;
      m_pApp = null;

    }

    public string Caption
    {
      get { return ESRI.Production.Nautical.Properties.Resources.RelationshipManagerDialogCaption; }
    }

    public string Name
    {
      get { return ESRI.Production.Nautical.Properties.Resources.RelationshipManagerDialogName; }
    }

    public object UserData
    {
      get { return this; }
    }

    #endregion

    #region eventHandling

    /// <summary>
    /// Restarts the dialog's event listeners and session for the new document, then unwires the
    /// document events. A later document change reaches this method only after the events are wired
    /// again.
    /// </summary>
    private void OnDocumentChange()
    {
      if (m_pRelationshipManagerDialog != null)
      {
        m_pRelationshipManagerDialog.StartEventListeners();
        m_pRelationshipManagerDialog.InitializeSession();
      }

      this.UnwireUpDocumentEvents();
    }
    #endregion

  }
}
