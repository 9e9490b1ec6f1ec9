/*
 * Holds aeronautical engine settings and lazily built managers in static fields, so every caller
 * in the process shares them. The static constructor creates the property manager, subscribes to
 * the AeroReferenceUtilities workspace-changed event and calls Initialize, reporting any failure
 * to ExceptionHandler instead of throwing. Most getters build their object on first read, some
 * after SetPDEnvironment, and keep it until the workspace-changed handler or Save clears the
 * field. Save writes the log directory, hot-key flag, workspace name, owner and
 * transformation-spec workspace name under one property-manager project, and deletes stored
 * entries whose value is now absent.
 */
using System;

using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Cartographic;

namespace ESRI.Production.Aeronautical.Engine
{
    internal partial class AeronauticalEngineProperties
    {
        public AeronauticalEngineProperties()
        {
        }

        /// <summary>
        /// Runs once before the first static member is used. An exception here skips the remaining
        /// steps and leaves those fields at their defaults, but the type still loads because the
        /// exception is handled in this constructor.
        /// </summary>
        static AeronauticalEngineProperties()
        {
            try
            {
                m_ipPropertyManager = new PropertyManagerClass();
                m_strCachedAeroPDPath = "";

                // With this subscription, each workspace change reported by AeroReferenceUtilities
                // clears the cached environment, database and pair manager through the handler
                // below.
                m_oAeroWorkspaceChangedEventHandler = new EventHandler(AeroReferenceUtilities_OnAeroWokspaceChanged);
                AeroReferenceUtilities.OnAeroWokspaceChanged += m_oAeroWorkspaceChangedEventHandler;
                // Cleared by the MasterCartoFCPairManager setter when a manager is supplied from
                // outside.
                m_blnResetMCFCPairManager = true;
                Initialize();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, e);
            }
        }

        public static string LogFileDirectory
        { 
            get
            {
                // Both null and empty trigger the lookup, so assigning "" through the setter makes
                // the next read fall back to the production log directory.
                if (m_strLogFilePath == null || m_strLogFilePath.Length == 0)
                {
                    m_strLogFilePath = ResourceUtilities.GetDirectoryPath(ESRI.Production.Engine.productionDirectoryPath.productionDirectoryLog);
                }
                return m_strLogFilePath;
            }
            set
            {
                m_strLogFilePath = value;
            }
        }

        public static IWorkspace AeronauticalProductionWorkspace
        {
            get
            {
                // The cache is filled only while it is null, so later changes to
                // AeroReferenceUtilities.ProductionDatabase are not seen here. Assigning null
                // through the setter makes the next read fetch the workspace again.
                if (m_ipAeroPDWorkspace == null)
                {
                    if (AeroReferenceUtilities.ProductionDatabase != null && AeroReferenceUtilities.ProductionDatabase.Workspace != null)
                    {
                        m_ipAeroPDWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
                    }
                }

                return m_ipAeroPDWorkspace;
            }
            set
            {
                // The flag is set on every assignment, even an unchanged value, so the next Save
                // that finds a workspace resets the PD environment and pair manager.
                m_blnAeroWorkspaceChanged = true;
                m_ipAeroPDWorkspace = value;
            }
        }

        public static string AeronauticalProductionWorkspaceOwner
        {
            get
            {
                return m_strAeroPDOwner;
            }
            set
            {
                m_strAeroPDOwner = value;
            }
        }

        /// <summary>
        /// Save stores this workspace's name, or deletes the stored entry when it is null.
        /// </summary>
        public static IWorkspace CurrentTransSpecWorkspace { get; set; }

        public static bool HotKeysEnabled { get; set; }
        public static IAeroPDVersionInfo AeroPDVersionInfo
        {
            get
            {
                try
                {
                    // SetPDEnvironment runs on every read, before the cache check. The version
                    // info is created only once an environment exists, and it is then kept,
                    // because neither the workspace handler nor Save clears it.
                    SetPDEnvironment();
                    if (m_ipPDEnvironment != null && m_ipAeroPDVersionInfo == null)
                    {
                        m_ipAeroPDVersionInfo = new DataAccess.AeroPDVersionInfo();
                    }
                }
                catch (Exception e)
                {
                    // Errors are reported, and the getter still returns whatever is cached, which
                    // may be null.
                    ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, e);
                }
                return m_ipAeroPDVersionInfo;
            }
        }

        public static IMasterCartoFCPairManager MasterCartoFCPairManager
        {
            get
            {
                try
                {
                    SetPDEnvironment();
                    // The field is assigned only after Initialize succeeds, so if construction or
                    // Initialize throws, the field stays null and the next read tries again.
                    if (m_ipMasterCartoFCPairManager == null)
                    {
                        IMasterCartoFCPairManager ipPairManager = new MasterCartoFCPairManagerClass();
                        ipPairManager.Initialize(m_ipProductionDatabase.Workspace, false);
                        m_ipMasterCartoFCPairManager = ipPairManager;
                    }

                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, e);
                }

                return m_ipMasterCartoFCPairManager;
            }
            set
            {
                // A manager assigned here lasts only until the next workspace change or
                // workspace-changing Save, because both clear the field.
                m_ipMasterCartoFCPairManager = value;
                m_blnResetMCFCPairManager = false;
            }
        }
       

        public static ICartoExceptionManager CartoExceptionManager
        {
            get
            {
                try
                {
                    // Built once. It uses the production database workspace if one exists on the
                    // first read, and otherwise the parameterless constructor. Neither the handler
                    // nor Save rebuilds it.
                    if (m_ipCartoExceptionManager == null)
                    {
                        if (AeroReferenceUtilities.ProductionDatabase != null && AeroReferenceUtilities.ProductionDatabase.Workspace != null)
                        {
                            m_ipCartoExceptionManager = new CartoExceptionManager(AeroReferenceUtilities.ProductionDatabase.Workspace);
                        }
                        else
                        {
                            m_ipCartoExceptionManager = new CartoExceptionManager();
                        }
                        
                    }

                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, e);
                }

                return m_ipCartoExceptionManager;
            }
           
        }

        /// <summary>
        /// Drops the environment, database and pair manager so later getters rebuild them for the
        /// new workspace. The cached workspace, version info and exception manager are kept.
        /// </summary>
        private static void AeroReferenceUtilities_OnAeroWokspaceChanged(object sender, EventArgs e)
        {           
            m_ipPDEnvironment = null;
            m_ipProductionDatabase = null;
            m_ipMasterCartoFCPairManager = null;           
        }

        /// <summary>
        /// Saves out aero properties through the property manager.
        /// </summary>
        public static void Save()
        {
            try
            {                
                // Going through the LogFileDirectory getter means an unset path is resolved and
                // saved, rather than an empty one.
                m_ipPropertyManager.SetStringProperty(PLTSAeroPropertiesProjectName, LogFileDirectoryProperty, LogFileDirectory);
                m_ipPropertyManager.SetBooleanProperty(PLTSAeroPropertiesProjectName, "HOTKEYS_ENABLED", HotKeysEnabled);
                if (m_ipAeroPDWorkspace != null)
                {
                    // The workspace is persisted as its IWorkspaceName, taken from
                    // IDataset.FullName, and stored as a persistable blob next to the owner
                    // string.
                    IDataset ipWorkspaceDataset = m_ipAeroPDWorkspace as IDataset;
                    IWorkspaceName ipWorkspaceName = ipWorkspaceDataset.FullName as IWorkspaceName;
                    m_ipPropertyManager.SetBlobProperty(PLTSAeroPropertiesProjectName, "AeroPDWorkspace", ipWorkspaceName as ESRI.ArcGIS.esriSystem.IPersist);
                    m_ipPropertyManager.SetStringProperty(PLTSAeroPropertiesProjectName, "AeroPDWorkspaceOwner", m_strAeroPDOwner);

                    // After a newly assigned workspace is saved, the cached environment and pair
                    // manager are dropped and SetPDEnvironment runs again so they follow it. The
                    // flag is then cleared, so later saves skip this step.
                    if (m_blnAeroWorkspaceChanged)
                    {
                        m_ipPDEnvironment = null;
                        m_ipMasterCartoFCPairManager = null;

                        SetPDEnvironment();

                        m_blnAeroWorkspaceChanged = false;
                    }
                }               
                else
                {
                    // Each entry is deleted only if it exists, so a missing entry causes no error.
                    if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, "AeroPDWorkspace"))
                    {
                        m_ipPropertyManager.DeleteProperty(PLTSAeroPropertiesProjectName, "AeroPDWorkspace");
                    }
                    if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, "AeroPDWorkspaceOwner"))
                    {
                        m_ipPropertyManager.DeleteProperty(PLTSAeroPropertiesProjectName, "AeroPDWorkspaceOwner");
                    }
                }
                // Stored the same way as the production workspace. If the workspace is null, or
                // its FullName is not an IWorkspaceName, any stored entry is deleted.
                IDataset ipTransSpecDataset = CurrentTransSpecWorkspace as IDataset;

                if (ipTransSpecDataset != null)
                {
                    IWorkspaceName ipTransSpecWorkspaceName = ipTransSpecDataset.FullName as IWorkspaceName;

                    if (ipTransSpecWorkspaceName != null)
                    {
                        m_ipPropertyManager.SetBlobProperty(PLTSAeroPropertiesProjectName, "CURRENT_TRANSSPEC_WORKSPACE", ipTransSpecWorkspaceName as ESRI.ArcGIS.esriSystem.IPersist);
                    }
                    else
                    {
                        if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, "CURRENT_TRANSSPEC_WORKSPACE"))
                        {
                            m_ipPropertyManager.DeleteProperty(PLTSAeroPropertiesProjectName, "CURRENT_TRANSSPEC_WORKSPACE");
                        }
                    }
                }
                else
                {
                    if (m_ipPropertyManager.DoesPropertyExist(PLTSAeroPropertiesProjectName, "CURRENT_TRANSSPEC_WORKSPACE"))
                    {
                        m_ipPropertyManager.DeleteProperty(PLTSAeroPropertiesProjectName, "CURRENT_TRANSSPEC_WORKSPACE");
                    }
                }

            }
            catch (Exception e)
            {
                // An exception stops the remaining writes, but entries already written stay in the
                // property manager.
                ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, e);
            }
        }

        /// <summary>
        /// Runs Initialize again, reporting errors instead of throwing them.
        /// </summary>
        public static void AeronauticalProperties_OnPDChange()
        {
            try
            {
                Initialize();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, e);
            }
        }


        #region Private Members

        /// <summary>
        /// Project name under which Save reads and writes every property in this class.
        /// </summary>
        public const string PLTSAeroPropertiesProjectName = "PLTS AERO PROPERTIES";
        public const string LogFileDirectoryProperty      = "LOG FILE DIRECTORY";

        private const string c_strMaintainedInstanceTable = "CDR_MaintainedInstance";
        private const string c_strInstanceId = "InstanceId";


        private static string m_strLogFilePath;
        private static string m_strCachedAeroPDPath;
        private static IAeroPDVersionInfo m_ipAeroPDVersionInfo;
        private static IMasterCartoFCPairManager m_ipMasterCartoFCPairManager;
        private static ICartoExceptionManager m_ipCartoExceptionManager;
        private static AeroPDType m_oCDRTypeCache;

        /// <summary>
        /// Cleared by the workspace-changed handler and by Save after a workspace change. It is set
        /// again through SetPDEnvironment.
        /// </summary>
        private static IPDEnvironment m_ipPDEnvironment = null;
        private static IProductionDatabase m_ipProductionDatabase = null;
        private static bool m_blnResetMCFCPairManager;

        /// <summary>
        /// Created in the static constructor. Save depends on it for every read and write.
        /// </summary>
        private static IPropertyManager m_ipPropertyManager = null;
        private static IPDEvents_OnPDWorkspaceChangedEventHandler m_oOnPDChangeEventHandler = null;

        private static IWorkspace m_ipAeroPDWorkspace;
        /// <summary>
        /// Set by the AeronauticalProductionWorkspace setter and cleared by Save once the
        /// environment has been reset.
        /// </summary>
        private static bool m_blnAeroWorkspaceChanged;
        private static EventHandler m_oAeroWorkspaceChangedEventHandler = null;
        private static string m_strAeroPDOwner;
        #endregion

    }
}
