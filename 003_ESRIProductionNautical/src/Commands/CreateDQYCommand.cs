/*
 * Opens a modeless dialog for creating DQY areas. The command is available only while the Nautical
 * extension is enabled, an edit session is active and the current edit target is a polygon layer
 * that is not annotation. OnCreate finds the editor extension that both Enabled and the dialog
 * rely on, and OnClick hands the application and that editor to the dialog. The COM functions add
 * and remove the class in the ArcMap command category using its GUID.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    [Guid("00d13549-4722-4a7e-b213-d6b5ba123c45")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.CreateDQYCommand")]
    [ComVisible(true)]
    public sealed class CreateDQYCommand : PLTSBaseMxCommand
    {
        #region "Local Variables"

        /// <summary>
        /// Editor found in OnCreate; it stays null when the hook gives no application, and that
        /// keeps Enabled false.
        /// </summary>
        private IEditor m_ipEditor;
        private IPLTSDesktopUtils m_ipPltsDesktopUtils;
        /// <summary>
        /// Last dialog opened; kept so that a click while it is still visible does not open a
        /// second copy.
        /// </summary>
        private CreateDQYDialog m_dlgDQY;

        #endregion

        #region COM Registration Function(s)

        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryUnregistration(registerType);
        }

        #region ArcGIS Component Category Registrar generated code
        /// <summary>
        /// Required method for ArcGIS Component Category registration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // Builds the class's CLSID registry key; the doubled braces in the format string
            // produce literal braces around the GUID.
            string regKey = string.Format(
                "HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Register(regKey);
        }

        /// <summary>
        /// Required method for ArcGIS Component Category unregistration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            string regKey = string.Format(
                "HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Unregister(regKey);
        }

        #endregion
        #endregion


        public CreateDQYCommand()
            : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = Properties.Resources.NauticalCategory;
            m_caption = Properties.Resources.CreateDQYCmdName;
            m_message = Properties.Resources.CreateDQYCmdMessage;
            m_toolTip = Properties.Resources.CreateDQYCmdName;
            m_name = "NauticalDNC_CreateDQYArea";

            m_bitmap = Properties.Resources.CreateDQYImage2;

            m_helpFile = Properties.Resources.HelpFile;
            m_helpID = 99950001;

            // Created once per command and used by Enabled to ask whether the Nautical extension
            // is turned on for this application.
            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
        }

        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);

            if (Application == null)
                return;

            UID uid = new UIDClass();
            // The editor extension is looked up by this ProgID string rather than by a CLSID.
            uid.Value = "esriEditor.Editor";
            m_ipEditor = Application.FindExtensionByCLSID(uid) as IEditor;
        }

        public override void OnClick()
        {
            // A new dialog is built whenever the previous one is missing or hidden, so a closed
            // dialog is never reshown; the ArcMap main window becomes its owner.
            if (m_dlgDQY == null || !m_dlgDQY.Visible)
            {
                m_dlgDQY = new CreateDQYDialog();
                m_dlgDQY.Application = this.Application;
                m_dlgDQY.Editor = m_ipEditor;
                m_dlgDQY.Show(NativeWindow.FromHandle(new IntPtr(Application.hWnd)));
            }
        }

        public override bool Enabled
        {
            get
            {
                try
                {
                    // Checks run in order: extension state, then edit state, then the current
                    // target layer; the first one that fails returns false.
                    if (!base.Enabled || m_ipPltsDesktopUtils == null ||
                        !m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, (AppRef)Application))
                        return false;

                    if (m_ipEditor == null || m_ipEditor.EditState == esriEditState.esriStateNotEditing)
                        return false;

                    IEditLayers ipEditor = m_ipEditor as IEditLayers;
                    if (ipEditor == null || ipEditor.CurrentLayer == null)
                        return false;

                    // For example, a polygon feature class being edited returns true, while a
                    // polygon annotation class or a line layer falls through to false.
                    if (ipEditor.CurrentLayer.FeatureClass.ShapeType == esriGeometryType.esriGeometryPolygon &&
                        ipEditor.CurrentLayer.FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation)
                        return true;
                }
                catch
                { }

                // Also reached when any check throws, such as a current layer whose FeatureClass
                // is null, because the catch swallows the exception and the command reports itself
                // disabled.
                return false;
            }
        }
    }
}
