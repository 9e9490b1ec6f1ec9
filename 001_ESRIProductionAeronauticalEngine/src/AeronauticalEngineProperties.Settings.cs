/*
 * Loads the static aero settings from saved properties and binds the class to the production
 * environment. Initialize reads the log file directory, the hotkeys flag and the workspace owner
 * under PLTSAeroPropertiesProjectName, then opens two saved workspaces. It dereferences
 * m_ipPropertyManager, so that field must be set before it runs. SetPDEnvironment caches the
 * environment and the production database from AeroReferenceUtilities and subscribes
 * AeronauticalProperties_OnPDChange to workspace changes.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    internal partial class AeronauticalEngineProperties
    {
        /// <summary>
        /// Loads the saved aero properties through the property manager; a property never saved
        /// keeps its default.
        /// </summary>
        private static void Initialize()
        {
            if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, LogFileDirectoryProperty))
            {
                m_strLogFilePath = m_ipPropertyManager.GetStringProperty(PLTSAeroPropertiesProjectName, LogFileDirectoryProperty);
            }
            if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, "HOTKEYS_ENABLED"))
            {
                HotKeysEnabled = m_ipPropertyManager.GetBooleanProperty(PLTSAeroPropertiesProjectName, "HOTKEYS_ENABLED");
            }
            if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, "AeroPDWorkspaceOwner"))
            {
                m_strAeroPDOwner = m_ipPropertyManager.GetStringProperty(PLTSAeroPropertiesProjectName, "AeroPDWorkspaceOwner");
            }
            // Each workspace is null when its property was never saved or its blob does not open
            // to a workspace.
            m_ipAeroPDWorkspace = OpenSavedWorkspace("AeroPDWorkspace");
            CurrentTransSpecWorkspace = OpenSavedWorkspace("CURRENT_TRANSSPEC_WORKSPACE");
        }

        private static IWorkspace OpenSavedWorkspace(string sPropertyName)
        {
            if (!m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, sPropertyName))
                return null;

            IName ipName = m_ipPropertyManager.GetBlobProperty(PLTSAeroPropertiesProjectName, sPropertyName) as IName;
            // Both as-casts give null instead of throwing, so a blob that is not an IName, or a
            // name that opens to something other than a workspace, yields null.
            return ipName == null ? null : ipName.Open() as IWorkspace;
        }

        /// <summary>
        /// Takes the production environment and database of the aeronautical reference context,
        /// once, and follows its workspace changes.
        /// </summary>
        private static void SetPDEnvironment()
        {
            // Only a non-null environment stops later calls; if the reference context had none,
            // the next call reads it again.
            if (m_ipPDEnvironment != null)
                return;

            m_ipPDEnvironment = AeroReferenceUtilities.PDEnvironment;
            m_ipProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
            // Checking the handler field keeps the event from being subscribed again on a later
            // pass.
            if (m_ipPDEnvironment != null && m_oOnPDChangeEventHandler == null)
            {
                m_oOnPDChangeEventHandler = new IPDEvents_OnPDWorkspaceChangedEventHandler(AeronauticalProperties_OnPDChange);
                ((IPDEvents_Event)m_ipPDEnvironment).OnPDWorkspaceChanged += m_oOnPDChangeEventHandler;
            }
        }
    }
}
