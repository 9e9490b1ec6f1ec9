using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Carto.Engine;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Nautical.Properties;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using ESRI.Production.Nautical.Dialogs;
using ESRI.ArcGIS.ArcMapUI;
using System.Collections.Generic;

namespace ESRI.Production.Nautical.Commands
{
    //IMPORTANT NOTES: If you change the class name "NotesEditorCommand" to another name, do not forget to update the
    //ProgID attribute applied to this class. With respect to the GUID, you obtain it from the GuidGen tool that comes 
    //with Visual Studio.
    [Guid("a5131444-4a05-48ce-b060-cf0f891956c4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("NauticalDNC.NotesEditorCommand")]
    [ComVisible(true)]
    public sealed class NotesEditorCommand : PLTSBaseMxCommand
    {
        #region Class Constructor
        /// <summary>
        /// Command that opens one modeless notes editor on the edit workspace while an edit session
        /// is active, or else on the workspace of the first feature layer in the focus map.
        /// </summary>
        public NotesEditorCommand()
            : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = Resources.NauticalCategory;
            m_caption = Resources.NotesEditorCmdName;
            m_message = Resources.NotesEditorMsg;
            m_toolTip = Resources.NotesEditorCmdName;
            m_name = "NauticalDNC_NotesEditor";
            m_bitmap = Resources.NotesEditorImage2;
            m_helpFile = Resources.HelpFile;
            m_helpID = 99950003;
            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
        }
        #endregion

        #region Overriden Class Methods
        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);

            if (Application == null)
                return;

            //Get the IEditor interface
            UID editorUID = new UIDClass();
            editorUID.Value = "{F8842F20-BB23-11D0-802B-0000F8037368}";
            // The editor is kept as found; when the lookup fails it stays null and the click falls
            // back to the map's workspaces.
            m_ipEditor = (Application.FindExtensionByCLSID(editorUID) as IEditor);
        }
        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            // The cursor is set before the try so the finally block can always restore it,
            // including on the early returns.
            IWorkspace ipWorkspace = null;
            IMouseCursor ipMouseCursor = new MouseCursorClass();
            try
            {
                //Set the cursor to the wait mode
                ipMouseCursor.SetCursor(2);

                //Avoid opening a second dialog
                if (m_notesEditorDialog != null && m_notesEditorDialog.Visible) return;

                //Dispose the dialog just in case
                if (m_notesEditorDialog != null)
                {
                    // A hidden dialog is disposed and replaced, so each opening gets fresh tables
                    // and workspace.
                    m_notesEditorDialog.Dispose();
                    m_notesEditorDialog = null;
                }

                m_notesEditorDialog = new NotesEditorDialog();

                if (m_ipEditor != null && m_ipEditor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing)
                {
                    ipWorkspace = m_ipEditor.EditWorkspace;
                }
                else
                {
                    // FindWSLoad yields lazily; Distinct, Count and First each walk the layers
                    // again.
                    IEnumerable<IWorkspace> workspaces = FindWSLoad();
                    // Distinct compares references, so two layers on the same workspace count once
                    // only when they return the same object.
                    if (workspaces.Distinct().Count() > 1)
                    {
                        // With more than one workspace the user is told which is used, and the
                        // first layer's workspace is taken.
                        MessageBox.Show(Resources.MultipleWSFoundMsg + "\r\n" + workspaces.First().PathName);
                    }
                    // No workspace is found when the focus map has no feature layers; Enabled only
                    // proves the layer count is not zero.
                    ipWorkspace = workspaces.FirstOrDefault();
                    if (ipWorkspace == null)
                        return;
                    
                }

                ITable ipDBS_FC_VVT, ipNotesJoinTable;
                ipDBS_FC_VVT = ipNotesJoinTable = null;
                // When the required tables are not found the method returns with the new dialog
                // created but never shown.
                if (DNCUtilities.CheckForTables(Application, ipWorkspace, ref ipDBS_FC_VVT, ref ipNotesJoinTable) == false)
                    return;

                m_notesEditorDialog.Application = Application;
                m_notesEditorDialog.Editor = m_ipEditor;
                m_notesEditorDialog.DBS_FC_VVT = ipDBS_FC_VVT;
                m_notesEditorDialog.NotesJoinTable = ipNotesJoinTable;
                m_notesEditorDialog.Workspace = ipWorkspace;
                // The title carries the workspace file name without its extension, and an editing
                // mark is added only during an edit session.
                m_notesEditorDialog.Text = Resources.NotesEditorCmdName + " " + Path.GetFileNameWithoutExtension(ipWorkspace.PathName);
                if (m_ipEditor != null && m_ipEditor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing)
                    m_notesEditorDialog.Text += Resources.Editing;
                // Parenting on the ArcMap window keeps the modeless dialog above the application.
                m_notesEditorDialog.Show(NativeWindow.FromHandle(new IntPtr(Application.hWnd)));

                // Features are selected only after Show, once the dialog's properties are all set.
                m_notesEditorDialog.SelectFeatures();
            }
            finally
            {
                //Restore the default cursor
                ipMouseCursor.SetCursor(0);
            }            
        }
        
        #endregion

        #region Class Properties
        /// <summary>
        /// Occurs when this command has to be enabled or disabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                //Check if the Nautical extension is enabled
                try
                {
                    if (base.Enabled == false ||
                        m_ipPltsDesktopUtils == null ||
                        m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME,
                        (AppRef)Application) == false)
                    {
                        return false;
                    }

                    // Any focus map with at least one layer enables the command, even if none is a
                    // feature layer.
                    if ((Application.Document as IMxDocument).FocusMap.LayerCount == 0)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region Class Private Methods
        /// <summary>
        /// Yields the workspace of each feature layer in the focus map in layer order, searching
        /// inside group layers too; duplicates are not removed.
        /// </summary>
        IEnumerable<IWorkspace> FindWSLoad()
        {
            IMap ipMap = (Application.Document as IMxDocument).FocusMap;

            //Get all of the feature layers in the data frame
            UID ipUID = new UIDClass();
            ipUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
            IEnumLayer ipEnumLayer = ipMap.get_Layers(ipUID, true);
            IFeatureLayer ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;
            while (ipFeatureLayer != null)
            {
                // A layer whose feature class is missing or not a dataset gives a null here, and
                // is skipped.
                IDataset ipDataset = ipFeatureLayer.FeatureClass as IDataset;
                if (ipDataset != null)
                    yield return ipDataset.Workspace;
                ipFeatureLayer = ipEnumLayer.Next() as IFeatureLayer;
            }
        }

        //This method in meant to register the AddIn within ArcGIS
        [ComRegisterFunction(), ComVisible(false)]
        private static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction(), ComVisible(false)]
        private static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }

        private static void ArcGISCategoryRegistration(Type registerType)
        {
            MxCommands.Register(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}",
                registerType.GUID));
        }
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            MxCommands.Unregister(string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}",
                registerType.GUID));
        }

        #endregion

        #region Class Private Members
        private IEditor m_ipEditor;
        private IPLTSDesktopUtils m_ipPltsDesktopUtils;
        private NotesEditorDialog m_notesEditorDialog;
        #endregion
    }
}
