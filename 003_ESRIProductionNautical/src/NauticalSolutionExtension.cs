using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The nautical solution's product extension: the tools bound to it work while it is enabled,
    /// which needs the product licence.
    /// </summary>
    [Guid("3229A4EB-164B-45DC-B121-898E3A4837A2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.NauticalSolutionExtension")]
    public class NauticalSolutionExtension : IExtension, IExtensionConfig
    {
        private esriExtensionState m_eState = esriExtensionState.esriESDisabled;

        [ComRegisterFunction, ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            MxExtension.Register(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        [ComUnregisterFunction, ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            MxExtension.Unregister(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        public string Name
        {
            get { return Constants.HC_NAUTICAL_EXTENSION_NAME; }
        }

        public string ProductName
        {
            get { return Constants.HC_NAUTICAL_EXTENSION_NAME; }
        }

        public string Description
        {
            get { return Properties.Resources.NauticalSolutionExtension_Name; }
        }

        private BSB.BSBManager m_oBSBManager;

        /// <summary>
        /// The BSB manager follows the application's documents for the life of the application:
        /// a chart note's links are deleted with the note.
        /// </summary>
        public void Startup(ref object initializationData)
        {
            if (initializationData is ESRI.ArcGIS.Framework.IApplication)
            {
                m_oBSBManager = new BSB.BSBManager((ESRI.ArcGIS.Framework.IApplication)initializationData);
            }
        }

        public void Shutdown()
        {
            if (m_oBSBManager != null)
            {
                m_oBSBManager.Dispose();
                m_oBSBManager = null;
            }
        }

        /// <summary>
        /// Enabling checks the product licence out; without it the extension is unavailable.
        /// </summary>
        public esriExtensionState State
        {
            get { return m_eState; }
            set
            {
                if (value == esriExtensionState.esriESEnabled && new AoInitializeClass().InitializedProduct() == 0)
                {
                    m_eState = esriExtensionState.esriESUnavailable;
                    return;
                }
                m_eState = value;
            }
        }
    }
}
