/*
 * Provides an ArcMap command that finds a geodatabase workspace, checks it holds the DBS_FC_VVT
 * table, asks for a text file and opens NTMForm on those inputs. OnCreate keeps the document and
 * the editor, subscribes to document and edit-session events, and fetches a dockable window that
 * later handlers hide. Dispose removes those subscriptions through the delegates stored in the
 * private fields. While editing, the workspace comes from the edit session; otherwise it comes
 * from SelectWorkspaceForm over the map's feature layers. Enabled requires a focus map with layers
 * and an enabled nautical extension.
 */
using System;

using System.Data;



using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoDatabaseDistributed;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.GeoprocessingUI;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.OutputUI;
using ESRI.ArcGIS.SystemUI;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Geodatabase;
using ESRI.Production.Nautical.Desktop;
using ESRI.Production.Nautical.Desktop.Interop;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Engine.Interop;
using ESRI.Production.Nautical.Properties;
using static ESRI.Production.Nautical.StaticUtilities;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Solution.Desktop;

using ESRI.Production.Solution.Desktop.Interop;

using ESRI.Production.Solution.Engine;
using ESRI.Production.Solution.Engine.Interop;

using ESRI.Reviewer.Public.Desktop.Interop;

using ESRI.Reviewer.Public.Engine.Interop;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using Microsoft.Win32;

using stdole;

namespace ESRI.Production.Nautical.Commands
{
  [Guid("69a0e2d1-b7a3-4c9c-b7e8-f13fb26fb3f9")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("ESRI.Production.Nautical.Commands.NTMCommand")]
  [ComVisible(true)]	
	public sealed class NTMCommand : PLTSBaseMxCommand, IDisposable
	{
		#region "COM Registration"
		/// <summary>
		/// Runs during COM registration of the assembly and adds the class to the ArcMap commands
		/// category through its CLSID key.
		/// </summary>
		[ComRegisterFunctionAttribute()]
		[ComVisibleAttribute(false)]
		static void RegisterFunction(Type registerType)
		{
		  NTMCommand.ArcGISCategoryRegistration(registerType);
		}
		[ComUnregisterFunctionAttribute()]
		[ComVisibleAttribute(false)]
		static void UnregisterFunction(Type registerType)
		{
		  NTMCommand.ArcGISCategoryUnregistration(registerType);
		}
		private static void ArcGISCategoryRegistration(Type registerType)
		{
			// The doubled braces are escapes, so the key ends in the GUID wrapped in single
			// braces, such as HKEY_CLASSES_ROOT\CLSID\{69a0e2d1-...}.
			string strRegKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			MxCommands.Register(strRegKey);
		}
		private static void ArcGISCategoryUnregistration(Type registerType)
		{
			string strRegKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			MxCommands.Unregister(strRegKey);
		}
		#endregion
		#region "Member Variables"
		/// <summary>
		/// Set in OnCreate; Enabled reads the focus map's layer count from it and GetSDEWorkspace
		/// enumerates its layers.
		/// </summary>
		private IMxDocument m_ipMxDoc;
		/// <summary>
		/// Editor extension found by UID in OnCreate; OnClick reads its edit state and edit
		/// workspace and passes it on to the form.
		/// </summary>
		private IEditor m_ipEditor;
		/// <summary>
		/// Created once by SetupDockableWindow and hidden at the start of each click, on new or
		/// closed documents, and when an edit session starts with S57EditExtension loaded.
		/// </summary>
		private IDockableWindow m_ipNTMDocWin;
		private IPLTSDesktopUtils m_ipPltsDesktopUtils;
		/// <summary>
		/// Set true by OnStartEditing when S57EditExtension is present and reset to false by
		/// OnStopEditing.
		/// </summary>
		private bool m_bIsImport;
		#endregion
    /// <summary>
    /// Constructor for the NTMCommand command.
    /// </summary>
    public NTMCommand()
        : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
		{
		  this.m_category = ESRI.Production.Nautical.Properties.Resources.NauticalSolutionCat;
		  this.m_caption = ESRI.Production.Nautical.Properties.Resources.NoticeToMariners;
		  this.m_message = ESRI.Production.Nautical.Properties.Resources.NTMToolMessage;
		  this.m_toolTip = ESRI.Production.Nautical.Properties.Resources.NoticeToMariners;
          this.m_name = "NauticalSolution_NoticeToMariners";

          this.m_bitmap = ESRI.Production.Nautical.Properties.Resources.NTMImage2;
          this.m_helpFile = ESRI.Production.Nautical.Properties.Resources.HelpFile;
          this.m_helpID = 99950004;

          // Used by Enabled for the extension check and by OnClick to browse for the notice text
          // file.
          this.m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
		}
    #region "Disposing"
    public void Dispose()
    {
      // The flag turns repeated Dispose calls into no-ops, and each removal has its own try so
      // that one failing unsubscription does not stop the others.
      if (!this.m_bDisposed)
      {
        // Both the event source and the stored delegate must exist, because removal needs the same
        // delegate instance that OnCreate added.
        if (this.m_ipDocEvent != null && this.m_ipNewDocHandler != null)
        {
          try
          {
            // stop listening for this event
            this.m_ipDocEvent.NewDocument -= this.m_ipNewDocHandler;
          }
          catch {}
        }
        if (this.m_ipDocEvent != null && this.m_ipCloseDocHandler != null)
        {
          try
          {
            // stop listening for this event
            this.m_ipDocEvent.CloseDocument -= this.m_ipCloseDocHandler;
          }
          catch {}
        }

        if (this.m_ipEditEvents != null && this.m_ipStopEditingEventHandler != null)
        {
          try
          {
            // stop listening for this event
            this.m_ipEditEvents.OnStopEditing -= this.m_ipStopEditingEventHandler;
          }
          catch {}
        }

        if (this.m_ipEditEvents != null && this.m_ipStartEditingEventHandler != null)
        {
          try
          {
            // stop listening for this event
            this.m_ipEditEvents.OnStartEditing -= this.m_ipStartEditingEventHandler;
          }
          catch {}
        }
        this.m_bDisposed = true;
      }
    }
    #endregion
    #region "Event Handlers"
    /// <summary>
    /// Keeps the document and the editor, listens to the document and edit session events and
    /// sets up the (hidden) NTM dockable window.
    /// </summary>
    public override void OnCreate(object hook)
    {
      base.OnCreate(hook);
      // Without an application nothing is hooked, so every field set below stays null.
      if (this.Application == null)
        return;

      this.m_ipMxDoc = this.Application.Document as IMxDocument;
      ESRI.ArcGIS.esriSystem.UID ipEditorID = new ESRI.ArcGIS.esriSystem.UIDClass();
      ipEditorID.Value = "esriEditor.Editor";
      // Null when the editor extension isn't loaded; the edit events are then not hooked.
      this.m_ipEditor = this.Application.FindExtensionByCLSID(ipEditorID) as IEditor;

      // The handlers are kept in fields so that Dispose can remove exactly these delegates.
      this.m_ipDocEvent = this.m_ipMxDoc as ESRI.ArcGIS.ArcMapUI.IDocumentEvents_Event;
      if (this.m_ipDocEvent != null)
      {
        this.m_ipNewDocHandler = new IDocumentEvents_NewDocumentEventHandler(this.OnNewDocument);
        this.m_ipCloseDocHandler = new IDocumentEvents_CloseDocumentEventHandler(this.OnCloseDocument);
        this.m_ipDocEvent.NewDocument += this.m_ipNewDocHandler;
        this.m_ipDocEvent.CloseDocument += this.m_ipCloseDocHandler;
      }
      this.m_ipEditEvents = this.m_ipEditor as IEditEvents_Event;
      if (this.m_ipEditEvents != null)
      {
        this.m_ipStopEditingEventHandler = new IEditEvents_OnStopEditingEventHandler(this.OnStopEditing);
        this.m_ipStartEditingEventHandler = new IEditEvents_OnStartEditingEventHandler(this.OnStartEditing);
        this.m_ipEditEvents.OnStopEditing += this.m_ipStopEditingEventHandler;
        this.m_ipEditEvents.OnStartEditing += this.m_ipStartEditingEventHandler;
      }
      this.SetupDockableWindow();
    }

    public override void OnClick()
		{
		  try
		  {
			// Hides the dockable window before the workflow starts.
			this.m_ipNTMDocWin.Show(false);

            IPLTSUtils ipUtils = new PLTSUtilsClass();

            string strOwner = string.Empty, strSelWSName = string.Empty;

            ESRI.ArcGIS.Geodatabase.IFeatureWorkspace ipFWS = null;
            ESRI.ArcGIS.Geodatabase.IWorkspace ipWS = null;

            ESRI.ArcGIS.Geodatabase.ISQLSyntax ipSQLSyntax = null;

            string strNTMVesselVoy = "";
            NTMForm frmNTM = new ESRI.Production.Nautical.Dialogs.NTMForm();

			// While editing, the edit workspace supplies both the feature workspace and the SQL
			// syntax; ipWS stays null, and the null check below passes on ipSQLSyntax alone.
			if (this.m_ipEditor.EditState == esriEditState.esriStateEditing)
			{
              ipFWS = this.m_ipEditor.EditWorkspace as ESRI.ArcGIS.Geodatabase.IFeatureWorkspace;
              ipSQLSyntax = this.m_ipEditor.EditWorkspace as ESRI.ArcGIS.Geodatabase.ISQLSyntax;

              frmNTM.SelectedWorkspace = this.m_ipEditor.EditWorkspace.PathName;
			}
			else if (this.m_ipEditor.EditState == esriEditState.esriStateNotEditing)
			{
              // When not editing, the workspace is picked from the map's feature layers. Any other
              // edit state skips both branches and ends at the warning below.
              SelectWorkspaceForm frmSelWS = new SelectWorkspaceForm();

              frmSelWS.Application = this.Application;
              if (frmSelWS.GetWorkspacesFromFeatureLayers())
              {
                // The picker dialog is shown only when AppStatus is true and more than one
                // workspace was gathered.
                if (frmSelWS.AppStatus && frmSelWS.NumberOfWorkspaces > 1)
                {
                  frmSelWS.ShowDialog();
	            }
                // With AppStatus false and at least one workspace, the selected one is used. With
                // AppStatus false and none, the click ends silently. If AppStatus is still true,
                // or nothing was gathered, ipWS stays null and the warning follows.
                if (!frmSelWS.AppStatus && frmSelWS.NumberOfWorkspaces >= 1)
                {
                  strSelWSName = frmSelWS.SelectedWorkspaceName;

                  frmNTM.SelectedWorkspace = strSelWSName;

                  ipWS = frmSelWS.SelectedWorkspace;
                }
                else if (!frmSelWS.AppStatus)
                  return;
              }
			}

            if (ipWS == null && ipSQLSyntax == null)
            {
              MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.SelWSNull, ESRI.Production.Nautical.Properties.Resources.NoticeToMariners, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return;
            }

            // Fills whichever interface the edit-session branch left unset, taking it from the
            // chosen workspace.
            if (ipSQLSyntax == null)
              ipSQLSyntax = ipWS as ESRI.ArcGIS.Geodatabase.ISQLSyntax;

            if (ipFWS == null)
              ipFWS = ipWS as ESRI.ArcGIS.Geodatabase.IFeatureWorkspace;

            // GetTable supplies a table whose database and owner are used to qualify the
            // DBS_FC_VVT name; a null result ends the click with a message.
            ITable ipTable = ESRI.Production.Nautical.Utilities.DNCUtilities.GetTable(ipFWS as IWorkspace);

            if (ipTable == null)
            {
              MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NotTablesFoundInGDB);
                return;
            }

            string strDBSVVTDBName = ipUtils.Table_GetDatabase(ipTable);
            string strDBSVVTOwn = ipUtils.Table_GetOwner(ipTable);

            // The vessel/voyage table name gets the same database and owner qualification as that
            // table, written in the workspace's own SQL syntax.
            strNTMVesselVoy = ipSQLSyntax.QualifyTableName(strDBSVVTDBName, strDBSVVTOwn, "DBS_FC_VVT");

            if (!ipUtils.Workspace_TableExists(ipFWS, strNTMVesselVoy))
            {
              MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NTM_DBS_Requires);
              return;
            }

            // A null or empty path, such as from a cancelled browse, ends the click.
            string strTextFile = m_ipPltsDesktopUtils.BrowseForTextFile(0, ESRI.Production.Nautical.Properties.Resources.BrowseNTMTxtFile, ESRI.Production.Nautical.Properties.Resources.Select, "");
            if (string.IsNullOrEmpty(strTextFile))
              return;

			// The form receives all of its inputs before InitForm runs, and is then shown modeless
			// and owned by the ArcMap main window.
			frmNTM.DocWindow = this.m_ipNTMDocWin;
            frmNTM.Application = this.Application;
            frmNTM.DBS_FC_VVT = ipFWS.OpenTable(strNTMVesselVoy);
            frmNTM.NTMTextFile = strTextFile;
						
			if (this.m_ipEditor != null)
            frmNTM.Editor = this.m_ipEditor;

            frmNTM.InitForm();

            frmNTM.Show(NativeWindow.FromHandle((IntPtr)this.Application.hWnd));
		  }
		  catch(Exception ex)
		  {
			ExceptionsUtilities.HandleException(ex);
		  }
		}
		public override bool Enabled
		{
		  get
		  {
			try
			{              
              // Any exception, for instance from a missing document or focus map, also disables
              // the command.
              if (!base.Enabled || this.m_ipPltsDesktopUtils == null || this.m_ipMxDoc.FocusMap.LayerCount == 0 || !this.m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, (AppRef)this.Application))
				return false;
			}
			catch
			{
			  return false;
			}
			return true;
		  }
		}
		private void OnNewDocument()
		{
		  if (this.m_ipNTMDocWin != null)
			this.m_ipNTMDocWin.Show(false);
		}
		private void OnCloseDocument()
		{
		  if (this.m_ipNTMDocWin != null)
			this.m_ipNTMDocWin.Show(false);
		}
		public void OnStopEditing(bool save)
		{
		  this.m_bIsImport = false;
		}
		/// <summary>
		/// Acts only when an extension named S57EditExtension is loaded: it hides the NTM window if
		/// that window is visible and sets the import flag.
		/// </summary>
		public void OnStartEditing()
		{
		  if (this.IsImport())
		  {
			if (this.m_ipNTMDocWin != null)
			{
			  if (this.m_ipNTMDocWin.IsVisible())
				this.m_ipNTMDocWin.Show(false);
			}
			this.m_bIsImport = true;
		  }
		}
		private bool IsImport()
		{
		  if (this.Application.FindExtensionByName("S57EditExtension") == null)
			return false;
		  return true;
		}
    #endregion
    #region "Helper Functions"
    /// <summary>
    /// Runs once from OnCreate; a null manager leaves the window null.
    /// </summary>
    private void SetupDockableWindow()
    {
      if (this.m_ipNTMDocWin == null)
      {
        IDockableWindowManager docWinMgr = this.Application as IDockableWindowManager;
        if (docWinMgr == null)
          return;

        ESRI.ArcGIS.esriSystem.UID ntmWinID = new ESRI.ArcGIS.esriSystem.UIDClass();
        ntmWinID.Value = "{f1d563f9-9d4e-4eb8-bf7d-03157ce0db7d}";
        // The window is looked up by its registered UID and hidden straight away.
        this.m_ipNTMDocWin = docWinMgr.GetDockableWindow(ntmWinID);

        this.m_ipNTMDocWin.Show(false);
      }
    }
		/// <summary>
		/// Splits strInfo into version and server around " - ", then searches the focus map's
		/// versioned feature classes for a workspace whose server and version match. Example:
		/// "DEFAULT - SRV1" gives pos 7, strVersion "DEFAULT", and strServer from index 10 with
		/// length 14-7-3=4, which is "SRV1". Returns false for empty input, a missing separator or
		/// any exception, and true otherwise even when nothing matched, so callers must test
		/// ipOutWS for null.
		/// </summary>
		private bool GetSDEWorkspace(string strInfo, out ESRI.ArcGIS.Geodatabase.IWorkspace ipOutWS)
		{
		  ipOutWS = null;
		  try
		  {
			if (strInfo == null || strInfo == string.Empty)
			  return false;

			int pos = strInfo.IndexOf(" - ");
			if (pos == -1)
			  return false;

			string strVersion = strInfo.Substring(0, pos);
			string strServer = strInfo.Substring(pos + 3, strInfo.Length - pos - 3);

			string strPureName = string.Empty;

            IFeatureLayer ipFLayer;
            // A null UID with recursion set to true also reaches layers nested inside group
            // layers.
            IEnumLayer ipEnumLayer = this.m_ipMxDoc.ActivatedView.FocusMap.get_Layers(null, true);
			ipEnumLayer.Reset();
			ILayer ipLayer = ipEnumLayer.Next();
			while (ipLayer != null)
			{
				if (ipLayer is IFeatureLayer)
				{
				  ipFLayer = ipLayer as IFeatureLayer;
                  if (ipFLayer.FeatureClass is IVersionedObject)
				  {
                    IVersionedObject ipVObject = ipFLayer.FeatureClass as IVersionedObject;
					if (ipVObject.IsRegisteredAsVersioned)
					{
                      IVersion ipVersion = ipVObject.Version;

                      ESRI.ArcGIS.Geodatabase.IWorkspace ipWS = ((ESRI.ArcGIS.Geodatabase.IDataset)ipFLayer.FeatureClass).Workspace;
                      ESRI.ArcGIS.esriSystem.IPropertySet ipPropSet = ipWS.ConnectionProperties;

					  object objKeys, objValues;
                      ipPropSet.GetAllProperties(out objKeys, out objValues);

					  string[] strKeys = (string[])objKeys;
					  // If several keys are SERVER, the last one wins; when there is none, the
					  // workspace path is used instead.
					  for (int i = 0; i < ipPropSet.Count; i++)
					  {
						if (strKeys[i] == "SERVER")
                          strPureName = ipPropSet.GetProperty(strKeys[i]).ToString();
					  }

					  if (strPureName == string.Empty)
                        strPureName = ipWS.PathName;

					  // Only the layer's server name is upper-cased, so strServer must already be
					  // upper case to match; version names are compared exactly.
					  if (strPureName.ToUpper() == strServer && ipVersion.VersionName == strVersion)
					  {
                        ipOutWS = ipWS;
						// The first matching layer ends the search.
						break;
					  }
					}
				  }
				}
				ipLayer = ipEnumLayer.Next();
			}
		  }
		  catch
		  {
			return false;
		  }
		  return true;
		}
    #endregion
    #region "Private Variables"
    /// <summary>
    /// Set by Dispose so that the unsubscriptions run once.
    /// </summary>
    private bool m_bDisposed;
    private ESRI.ArcGIS.ArcMapUI.IDocumentEvents_Event m_ipDocEvent;
        private IDocumentEvents_NewDocumentEventHandler m_ipNewDocHandler;
        private IDocumentEvents_CloseDocumentEventHandler m_ipCloseDocHandler;
        private IEditEvents_Event m_ipEditEvents;
        private IEditEvents_OnStopEditingEventHandler m_ipStopEditingEventHandler;
        private IEditEvents_OnStartEditingEventHandler m_ipStartEditingEventHandler;
    #endregion

	}
}
