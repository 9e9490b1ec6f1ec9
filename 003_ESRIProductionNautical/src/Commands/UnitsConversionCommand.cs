/*
 * Adds an ArcMap command that opens the units conversion form for the current edit session. It
 * first checks that the edit workspace holds the table and fields the conversion needs. OnCreate
 * looks up the Editor extension; its edit state gates Enabled, and OnClick validates its edit
 * workspace through ErrorCheckForMDB. A failed check shows the returned message and stops.
 * Otherwise a new modeless form is initialized and shown, unless the previous one is still
 * visible. The COM registration hooks add and remove the class in the ArcMap command category.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Editor;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Nautical.Properties;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Nautical.Commands
{
    #region UnitsConversionCommand
    [Guid("f6043487-f769-43a1-84ba-f50344cd3e18")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.UnitsConversionCommand")]
    [ComVisible(true)]
    public sealed class UnitsConversionCommand : PLTSBaseMxCommand
    {
        #region Member variables

        /// <summary>
        /// Created in the constructor and used only by Enabled, to ask whether the nautical
        /// extension is enabled.
        /// </summary>
        private IPLTSDesktopUtils m_ipPltsDesktopUtils;
        /// <summary>
        /// Stays null when OnCreate gets no application or the Editor extension is not found, which
        /// keeps Enabled false.
        /// </summary>
        private IEditor m_ipEditor;
        /// <summary>
        /// Holds the last form created, so a second click while that form is visible opens nothing
        /// new.
        /// </summary>
        private UnitsConversionForm m_oUnitConversionForm;

        #endregion

        #region COM Registration Function(s)

        [ComRegisterFunction(), ComVisible(false)]
        private static void RegisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction(), ComVisible(false)]
        private static void UnregisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryUnregistration(registerType);
        }

        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // The doubled braces produce literal braces, so a class GUID g yields the key
            // HKEY_CLASSES_ROOT\CLSID\{g}. MxCommands then registers the class under that key in
            // the ArcMap commands category.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Register(regKey);
        }
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Unregister(regKey);
        }

        #endregion

        #region Public Interface
        public UnitsConversionCommand()
            : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = Properties.Resources.NauticalCategory;
            m_caption = Properties.Resources.UnitsConversion;
            m_message = Properties.Resources.UnitsConversionToolMessage;
            m_toolTip = Properties.Resources.UnitsConversion;
            m_name = "NauticalDNC_UnitsConversion";
            m_bitmap = Properties.Resources.UnitsConversionImg2;

            m_helpFile = Properties.Resources.HelpFile;
            m_helpID = 99950006;

            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
        }

        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);
            // Without an application there is nothing to search for the Editor, so m_ipEditor
            // stays null.
            if (base.Application == null)
            {
                return;
            }

            // Create a new UID instance (LVariant)
            UID uID = new UIDClass();

            // The UID.Value member is set to the extension's ClassID.
            // Both the UID.Value and UID.SubType must be set:
            //  If only Value is set, all of the Editor's commands will be returned.
            //  To retrieve a specific command, set UID.SubType  with the CommandID.
            //  To retrieve a specific tool, set UID.SubType  with tool ID.
            uID.Value = "esriEditor.Editor";
            m_ipEditor = base.Application.FindExtensionByCLSID(uID) as IEditor;            
        }

        public override void OnClick()
        {
            IMxDocument ipMxDocument = base.Application.Document as IMxDocument;
            IMap ipMap = ipMxDocument.FocusMap;

            // Enabled already requires an active edit session, so the workspace checked here is
            // the one being edited.
            string sError = ErrorCheckForMDB(m_ipEditor.EditWorkspace);
            if (! String.IsNullOrEmpty(sError))
            {
                MessageBox.Show(sError, Properties.Resources.UnitsConversion );
                return;
            }

            //ok we are set to go
            if (m_oUnitConversionForm == null || !m_oUnitConversionForm.Visible)
            {
                // A form that is still visible is left as it is. A closed or hidden one is
                // replaced by a new instance rather than shown again.
                m_oUnitConversionForm = new UnitsConversionForm();

                // The form is shown only when Init accepts the application and editor; otherwise
                // the new instance is never displayed.
                if (m_oUnitConversionForm.Init(base.Application, m_ipEditor) == true)
                {
                    // Shown modeless, with a window wrapper for the ArcMap main window handle as
                    // its owner.
                    m_oUnitConversionForm.Show(NativeWindow.FromHandle(new IntPtr(base.Application.hWnd)));
                }
            }       
        }

        public override bool Enabled
        {
            get
            {
                try
                {
                    // Returns true only when the base check passes, the desktop utility exists,
                    // the nautical extension is enabled and the editor is editing. Any exception
                    // from these checks disables the command instead of propagating.
                    if (base.Enabled && m_ipPltsDesktopUtils != null && m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, (AppRef)base.Application))
                    {
                        if (m_ipEditor != null && m_ipEditor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing) // bugzilla id 1968
                            return true;
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// To be able to use this command we need to insure the following criteria is met before entering the Edit Session:
        ///     1.  The DBS Table exists in the file geodatabase
        ///     2.  It contains the ELEVATION, DEPTH, and FEATURECLASS fields
        /// </summary>
        public static string ErrorCheckForMDB(IWorkspace ipWS)
        {
            // Table names are matched without regard to case, because each name is upper-cased
            // before comparison. The table is then opened with this upper-case spelling.
            string sTableName = "DBS_FC_VVT";
            string sElevation = "ELEVATION";
            string sDepth = "DEPTH";
            string sFeatureClass = "FEATURECLASS";

            ITable ipTable = null; 
            try
            {
                // First -- Error Checking for proper file geodatabase (MDB) being present.
                IEnumDataset ipEnumDataset = ipWS.get_Datasets(esriDatasetType.esriDTTable);
                ipEnumDataset.Reset();
                IDataset ipDataset = ipEnumDataset.Next();
                
                IPLTSUtils ipPltsUtils = new PLTSUtilsClass();
                bool bFoundTable = false;
                ITable       ipWorkingTable = null;
                // Walks the table datasets in the workspace and stops at the first one whose
                // upper-cased name equals DBS_FC_VVT.
                while (ipDataset != null)
                {
                    ipWorkingTable = ipDataset as ITable;
                    if (ipPltsUtils.Table_GetName(ipWorkingTable).ToUpper() == sTableName )
                    {
                        bFoundTable = true;
                        break; // get out we found it
                    }
                    ipDataset = ipEnumDataset.Next();
                }
                if (!bFoundTable)
                {
                    return Properties.Resources.DbsTableNotFound;
                }
                else // continue checking
                {
                    ipTable = (ipWS as IFeatureWorkspace).OpenTable(sTableName);
                    // Fields are checked in this order, and only the first missing one is
                    // reported. For example, a table lacking DEPTH and FEATURECLASS returns DEPTH,
                    // a line break and the not-found text.
                    if (ipTable.FindField(sElevation) == -1)
                    {
                        return sElevation + "\r\n" + Properties.Resources.FieldNotFound ;
                    }

                    if (ipTable.FindField(sDepth) == -1)
                    {
                        return sDepth + "\r\n" + Properties.Resources.FieldNotFound;
                    }

                    if (ipTable.FindField(sFeatureClass) == -1)
                    {
                        return sFeatureClass + "\r\n" + Properties.Resources.FieldNotFound;
                    }
                }

            }
            catch (Exception oException)
            {
                // Any failure, including a null workspace, goes to the shared handler and is
                // turned into a non-empty message, so OnClick still stops.
                ExceptionsUtilities.HandleException(oException);
                return oException.Source + "Description: " + oException.Message;
            }
            // An empty string is the only success value, which OnClick tests with
            // String.IsNullOrEmpty.
            return String.Empty;
        }

        #endregion
    }
    #endregion
}
