/*
 * Holds process-wide static references to the production framework's product library, the
 * aeronautical production database and components found in them, so other classes read them
 * through properties. The static constructor calls Initialize with the application's extension
 * manager. Initialize takes the data manager and product library from the framework extension and,
 * if stored properties name a workspace, opens it and assigns it through the
 * AeronauticalPDWorkspace setter. That setter swaps the registered production database, refreshes
 * model-version info, recomputes CanEditPreference and raises OnAeroWokspaceChanged. Each
 * component getter first calls CheckWorkspaceChanged, which drops cached components when the
 * library's or database's workspace or owner has changed, then looks them up again lazily.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    [Guid("860EC044-D16D-4D2E-9DF0-EC4581AD85D7")]
    [ClassInterface(ClassInterfaceType.None)]
    static class AeroReferenceUtilities
    {
        /// <summary>
        /// Runs once, before first use of any member. The fields are nulled first, and because
        /// Initialize is wrapped in a handler, a failure leaves the class usable with null
        /// references instead of failing type initialization.
        /// </summary>
        static AeroReferenceUtilities()
        {
            m_ipAeroPDEnvironment = null;
            m_ipAeroPLEnvironment = null;
            m_ipExtensionManager = null;
            m_ipMLMapper = null;
            m_ipMTMaskingRuleManager = null;
            m_ipPCatEnvironment = null;
            m_ipPDEnvironment = null;
            m_ipPLEnvironment = null;
            m_ipPNEnvironment = null;
            m_ipProductionDatabase = null;
            m_ipProductLibrary = null;

            try
            {
                Initialize(DotNetArcApplicationProperties.ExtensionManager);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
            }
        }

        #region static properties

        /// <summary>
        /// Not refreshed by CheckWorkspaceChanged; it changes only through the
        /// AeronauticalPDWorkspace setter.
        /// </summary>
        public static ESRI.Production.Engine.IProductionDatabase ProductionDatabase
        {
            get { return m_ipProductionDatabase; }
        }

        public static ESRI.Production.Engine.IProductLibrary ProductLibrary
        {
            get { return m_ipProductLibrary; }
        }

        /// <summary>
        /// Pattern shared by the environment getters: CheckWorkspaceChanged may null the cache,
        /// then the component is found by name in the product library; the result stays null while
        /// the library is null or the lookup fails.
        /// </summary>
        public static ESRI.Production.Engine.IPCatEnvironment PCatEnvironment
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipPCatEnvironment == null && m_ipProductLibrary != null)
                    {
                        m_ipPCatEnvironment = m_ipProductLibrary.FindComponentByName(ProductionMappingConstants.PCatEnvironmentName) as ESRI.Production.Engine.IPCatEnvironment;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }

                return m_ipPCatEnvironment;
            }
        }



        /// <summary>
        /// Creates the version info on first access and reinitializes it from the CKB model version
        /// manager only when the database's active model version differs, by Equals, from the last
        /// one seen here. The workspace setter initializes it without updating
        /// m_ipCurrentDataModelVersion, so the first read after setting a workspace initializes it
        /// once more.
        /// </summary>
        public static IAeroPDVersionInfo AeroPDVersionInfo
        {
            get
            {
                try
                {
                    if (m_ipAeroPDVersionInfo == null)
                    {
                        m_ipAeroPDVersionInfo = new DataAccess.AeroPDVersionInfo();
                    }

                    if (m_ipProductLibrary != null && m_ipProductionDatabase != null )
                    {
                        if (m_ipProductionDatabase.ActiveModelVersion != null)
                        {
                            if (!m_ipProductionDatabase.ActiveModelVersion.Equals(m_ipCurrentDataModelVersion))
                            {
                                // Recorded before the manager lookup, so if
                                // "CKBModelVersionManager" is not found the info keeps its
                                // previous values and is not retried until the active version
                                // changes again.
                                m_ipCurrentDataModelVersion = m_ipProductionDatabase.ActiveModelVersion;
                                var pManger = m_ipProductLibrary.ComponentManager.FindComponentByName("CKBModelVersionManager") as ICKBModelVersionManager;
                                if (pManger != null)
                                {
                                    var ipModelVersion = pManger.GetModelVersion(m_ipProductionDatabase.ActiveModelVersion.ModelVersionID);
                                    m_ipAeroPDVersionInfo.Initialize(ipModelVersion);

                                }

                            }
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }
                return m_ipAeroPDVersionInfo;
            }
        }

        /// <summary>
        /// Write-only; Initialize also fills it from stored properties. It must be set before
        /// AeronauticalPDWorkspace, because the setter registers the database under this owner.
        /// </summary>
        public static string AeronauticalPDWorkspaceOwner
        {
            set { m_strAeroPDOwner = value; }
        }

        /// <summary>
        /// Replaces the registered aeronautical production database: the old one is removed, then
        /// the new one is added, versioned and checked for edit rights. Assigning null just removes
        /// the current database and raises the event.
        /// </summary>
        public static IWorkspace AeronauticalPDWorkspace
        {
            set
            {
                var pDataManageAdmin = (m_ipProductionDataManager as IProductionDataManagerAdmin);

                // Reset first, so any failure later in the setter leaves editing preferences
                // disabled.
                CanEditPreference = false;

                //Remove and existing production database
                if (m_ipProductionDatabase != null && m_ipProductionDatabase.Workspace != null)
                {
                    // Removing before adding keeps only one aeronautical database registered
                    // through this class at a time.
                    ProductionDatabaseEngineUtilities.ProductionData_RemovePersistentProductionDatabase(m_ipProductionDataManager, m_ipProductionDatabase.Workspace, m_ipProductionDatabase.Owner);
                    m_ipProductionDatabase = null;
                }


                if (value != null)
                {
                    ProductionDatabaseEngineUtilities.ProductionData_AddPersistentProductionDatabase(m_ipProductionDataManager, value,
                                                                      m_strAeroPDOwner);

                    // May return null, in which case the model-version steps below are skipped and
                    // the environment getters that need the database return null.
                    m_ipProductionDatabase = m_ipProductionDataManager.GetProductionDatabaseByWorkspace(value);

                    //Update Data model version

                    if (m_ipProductLibrary != null && m_ipProductLibrary.Workspace != null)
                    {
                        if (m_ipProductionDatabase != null && m_ipProductionDatabase.Workspace != null)
                        {

                            // Order matters: version records are updated, the active version is
                            // initialized, and only then is it read back for the version info.
                            ProductionDatabaseEngineUtilities.ProductionDatabase_UpdateDataModelVersions(m_ipProductLibrary, m_ipProductionDatabase);
                            ProductionDatabaseEngineUtilities.ProductionDatabase_InitializeActiveModelVersion(m_ipProductLibrary, m_ipProductionDatabase);

                            // Set the aeronautical database version info
                            var pModelVesion = ProductionDatabaseEngineUtilities.ProductionDatabase_GetActiveModelVersion(m_ipProductionDatabase, m_ipProductLibrary);

                            if (m_ipAeroPDVersionInfo == null)
                            {
                                m_ipAeroPDVersionInfo = new DataAccess.AeroPDVersionInfo();
                            }

                            m_ipAeroPDVersionInfo.Initialize(pModelVesion);
                        }
                    }

                    var pAeroUties = new AeroUtilitiesClass();

                    try
                    {
                        // Editing preferences needs insert, delete and update rights on both
                        // PROPERTIES and PROPERTYFOLDERS; if either table fails to open, the
                        // exception is swallowed and CanEditPreference stays false.
                        var pTable = pAeroUties.Workspace_OpenTable(value, "PROPERTIES");
                        var blnCanPropertiesAddNew = DatasetName_HaveWriteAccess((pTable as IDataset).FullName);
                        var pPropertyTable = pAeroUties.Workspace_OpenTable(value, "PROPERTYFOLDERS");
                        var blnCanPropertyFoldersAddNew = DatasetName_HaveWriteAccess((pPropertyTable as IDataset).FullName);

                        CanEditPreference = blnCanPropertiesAddNew && blnCanPropertyFoldersAddNew;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Raised with a null sender after every assignment, including null and including
                // cases where registration failed.
                if (OnAeroWokspaceChanged != null)
                {
                    EventArgs e = new EventArgs();
                    OnAeroWokspaceChanged(null, e);
                }
            }
        }

        /// <summary>
        /// Same check-then-lookup pattern as PCatEnvironment, against the product library.
        /// </summary>
        public static ESRI.Production.Engine.IPLEnvironment PLEnvironment
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipPLEnvironment == null && m_ipProductLibrary != null)
                    {
                        m_ipPLEnvironment = m_ipProductLibrary.FindComponentByName(ProductionMappingConstants.PLEnvironmentName) as ESRI.Production.Engine.IPLEnvironment;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }
                return m_ipPLEnvironment;
            }
        }

        /// <summary>
        /// Same check-then-lookup pattern, against the product library.
        /// </summary>
        public static ESRI.Production.Engine.IPNEnvironment PNEnvironment
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipPNEnvironment == null && m_ipProductLibrary != null)
                    {
                        m_ipPNEnvironment = m_ipProductLibrary.FindComponentByName(ProductionMappingConstants.PNEnvironmentName) as ESRI.Production.Engine.IPNEnvironment;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }
                return m_ipPNEnvironment;
            }
        }

        /// <summary>
        /// Found in the production database rather than the product library, so it stays null until
        /// an aeronautical workspace has been set.
        /// </summary>
        public static ESRI.Production.Engine.IPDEnvironment PDEnvironment
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipPDEnvironment == null && m_ipProductionDatabase != null)
                    {
                        m_ipPDEnvironment = m_ipProductionDatabase.FindComponentByName(ProductionMappingConstants.PDEnvironmentName) as ESRI.Production.Engine.IPDEnvironment;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }
                return m_ipPDEnvironment;
            }
        }

        /// <summary>
        /// Also requires the database to have a workspace, so it stays null after a database whose
        /// workspace is gone.
        /// </summary>
        public static IAeronauticalPDEnvironment AeronauticalPDEnvironment
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipAeroPDEnvironment == null && m_ipProductionDatabase != null && m_ipProductionDatabase.Workspace != null)
                    {
                        m_ipAeroPDEnvironment = m_ipProductionDatabase.FindComponentByName(ProductionMappingConstants.AeronauticalPDEnvironmentName) as IAeronauticalPDEnvironment;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }

                return m_ipAeroPDEnvironment;
            }
        }

        /// <summary>
        /// Same check-then-lookup pattern, against the product library.
        /// </summary>
        public static IAeronauticalPLEnvironment AeronauticalPLEnvironment
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipAeroPLEnvironment == null && m_ipProductLibrary != null)
                    {
                        m_ipAeroPLEnvironment = m_ipProductLibrary.FindComponentByName(ProductionMappingConstants.AeronauticalPLEnvironmentName) as IAeronauticalPLEnvironment;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }
                return m_ipAeroPLEnvironment;
            }
        }

        /// <summary>
        /// Creates a new AeroMLMapper instead of looking one up, and needs only a non-null product
        /// library. Unlike the other getters it has no handler, so an exception from the
        /// constructor reaches the caller.
        /// </summary>
        public static IMLMapper MLMapper
        {
            get
            {
                CheckWorkspaceChanged();

                if (m_ipMLMapper == null && m_ipProductLibrary != null)
                {
                    m_ipMLMapper = new DataAccess.AeroMLMapper();
                }
                return m_ipMLMapper;
            }
        }

        /// <summary>
        /// Same check-then-lookup pattern, against the product library.
        /// </summary>
        public static IMTMaskingRuleManager MTMaskingRuleManager
        {
            get
            {
                try
                {
                    CheckWorkspaceChanged();

                    if (m_ipMTMaskingRuleManager == null && m_ipProductLibrary != null)
                    {
                        m_ipMTMaskingRuleManager = m_ipProductLibrary.FindComponentByName(ProductionMappingConstants.MTMaskingRuleManagerName) as IMTMaskingRuleManager;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                }
                return m_ipMTMaskingRuleManager;
            }
        }

        
        #endregion

        #region static public methods
        /// <summary>
        /// Only the first call with a non-null manager has any effect, since m_ipExtensionManager
        /// is then set and later calls skip everything; an existing data manager is kept.
        /// </summary>
        public static void Initialize(ESRI.ArcGIS.esriSystem.IExtensionManager ipExtManager)
        {
            try
            {
                if (m_ipExtensionManager == null && ipExtManager != null)
                {
                    m_ipExtensionManager = ipExtManager;

                    var pFrameWorkExtension =
                        m_ipExtensionManager.FindExtension(
                            ProductionMappingConstants.ProductionFrameworkExtensionName) as IFrameworkExtension;

                    if (pFrameWorkExtension != null)
                    {
                        try
                        {
                            if(m_ipProductionDataManager == null)
                            {
                                m_ipProductionDataManager = pFrameWorkExtension.ProductionDataManager;
                            }

                            m_ipProductLibrary = pFrameWorkExtension.ProductLibrary;
                            var ipPropertyTable = new PropertyManagerClass();

                            // The owner is read before the workspace so that the setter below
                            // registers the database under the stored owner.
                            if (ipPropertyTable.DoesPropertyExist("PLTS AERO PROPERTIES",
                                                                  "AeroPDWorkspaceOwner"))
                            {
                                m_strAeroPDOwner = ipPropertyTable.GetStringProperty("PLTS AERO PROPERTIES", "AeroPDWorkspaceOwner");    
                            }
                                                       

                            if (ipPropertyTable.DoesPropertyExist("PLTS AERO PROPERTIES",
                                                                  "AeroPDWorkspace"))
                            {
                                var pWSName =
                                    ipPropertyTable.GetBlobProperty("PLTS AERO PROPERTIES",
                                                                    "AeroPDWorkspace") as IWorkspaceName;

                                                               

                                if (pWSName != null)
                                {
                                    IWorkspace ipWorkspace = null;

                                    try
                                    {
                                        // Open failures are ignored on purpose here, so an
                                        // unreachable stored workspace simply leaves no database
                                        // assigned.
                                        ipWorkspace = (pWSName as IName).Open() as IWorkspace;
                                    }
                                    catch
                                    {

                                    }

                                    if (ipWorkspace != null)
                                    {
                                        AeronauticalPDWorkspace = ipWorkspace;


                                    }
                                }
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
                        }

                        // Snapshot used by CheckWorkspaceChanged, taken after the workspace is
                        // assigned so the first getter call compares against the current state. A
                        // null product library throws here into the outer handler.
                        m_ipWorkspace = m_ipProductLibrary.Workspace;
                        m_strOwner = m_ipProductLibrary.Owner;

                        if (m_ipProductionDatabase != null)
                        {
                            m_ipPDWorkspace = m_ipProductionDatabase.Workspace;
                            m_strPDOwner = m_ipProductionDatabase.Owner;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
            }
        }

        #endregion

        #region private static methods and properties
        private static IAeroPDVersionInfo m_ipAeroPDVersionInfo;
        /// <summary>
        /// Raised by the AeronauticalPDWorkspace setter with a null sender and empty arguments.
        /// </summary>
        public static event EventHandler OnAeroWokspaceChanged;

        #region private Methods
        /// <summary>
        /// Returns false only when the library's workspace and owner and the database's workspace
        /// and owner all match the snapshot; workspaces compare by reference and owners as strings.
        /// With no database it falls through, so every getter call clears and looks up its
        /// component again. If the product library is null the exception is handled, nothing is
        /// cleared, and true is returned.
        /// </summary>
        private static bool CheckWorkspaceChanged()
        {
            try
            {
                if (
                    m_ipProductLibrary.Workspace == m_ipWorkspace &&
                    m_ipProductLibrary.Owner == m_strOwner)
                {
                    if (m_ipProductionDatabase != null)
                    {
                        if (m_ipProductionDatabase.Workspace == m_ipPDWorkspace &&
                            m_ipProductionDatabase.Owner == m_strPDOwner)
                        {
                            return false;
                        }
                    }

                }
                m_ipWorkspace = m_ipProductLibrary.Workspace;
                m_strOwner = m_ipProductLibrary.Owner;

                if (m_ipProductionDatabase != null)
                {
                    m_ipPDWorkspace = m_ipProductionDatabase.Workspace;
                    m_strPDOwner = m_ipProductionDatabase.Owner;
                }

                // Every cached component is dropped so the next getter call finds it again in the
                // new library or database.
                m_ipPLEnvironment = null;
                m_ipPNEnvironment = null;
                m_ipPDEnvironment = null;
                m_ipPCatEnvironment = null;
                m_ipAeroPDEnvironment = null;
                m_ipAeroPLEnvironment = null;
                m_ipMLMapper = null;
                m_ipMTMaskingRuleManager = null;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroReferenceUtilities).Namespace, ex);
            }

            return true;
        }

        /// <summary>
        /// Names that do not implement ISQLPrivilege count as writable. Otherwise insert, delete
        /// and update bits must all be set: privileges with only insert and update give false.
        /// </summary>
        private static bool DatasetName_HaveWriteAccess(IName ipDatasetName)
        {
            var ipSqlPri = ipDatasetName as ISQLPrivilege;

            if (ipSqlPri == null) return true;
            else

                if (!((int)esriSQLPrivilege.esriInsertPrivilege == ((int)esriSQLPrivilege.esriInsertPrivilege & ipSqlPri.SQLPrivileges)))
                {
                    return false;
                }
                else
                    if (!((int)esriSQLPrivilege.esriDeletePrivilege == ((int)esriSQLPrivilege.esriDeletePrivilege & ipSqlPri.SQLPrivileges)))
                    {
                        return false;
                    }
                    else
                        if (!((int)esriSQLPrivilege.esriUpdatePrivilege == ((int)esriSQLPrivilege.esriUpdatePrivilege & ipSqlPri.SQLPrivileges)))
                        {
                            return false;
                        }
            return true;
        }
        #endregion
        #endregion

        #region static fields
        /// <summary>
        /// Product library owner at the last snapshot, compared in CheckWorkspaceChanged.
        /// </summary>
        private static string m_strOwner;
        /// <summary>
        /// Production database owner at the last snapshot.
        /// </summary>
        private static string m_strPDOwner;
         /// <summary>
         /// Owner passed when registering the aeronautical database; set by the owner property or
         /// from stored properties.
         /// </summary>
         private static string m_strAeroPDOwner;

        private static IAeronauticalPDEnvironment m_ipAeroPDEnvironment;
        private static IAeronauticalPLEnvironment m_ipAeroPLEnvironment;
        private static IExtensionManager m_ipExtensionManager;
        private static IMLMapper m_ipMLMapper;
        private static IMTMaskingRuleManager m_ipMTMaskingRuleManager;
        private static ESRI.Production.Engine.IPCatEnvironment m_ipPCatEnvironment;
        private static ESRI.Production.Engine.IPDEnvironment m_ipPDEnvironment;
        private static ESRI.Production.Engine.IPLEnvironment m_ipPLEnvironment;
        private static ESRI.Production.Engine.IPNEnvironment m_ipPNEnvironment;
        private static ESRI.Production.Engine.IProductionDatabase m_ipProductionDatabase;
        private static ESRI.Production.Engine.IProductLibrary m_ipProductLibrary;
        /// <summary>
        /// Production database workspace at the last snapshot.
        /// </summary>
        private static IWorkspace m_ipPDWorkspace;
        /// <summary>
        /// Product library workspace at the last snapshot.
        /// </summary>
        private static IWorkspace m_ipWorkspace;
        /// <summary>
        /// Obtained once from the framework extension and used to add, remove and find production
        /// databases.
        /// </summary>
        private static ESRI.Production.Engine.IProductionDataManager m_ipProductionDataManager;

        /// <summary>
        /// Active model version last applied by the AeroPDVersionInfo getter; compared with Equals
        /// to decide whether to reinitialize.
        /// </summary>
        private static ESRI.Production.Engine.ICDRModelVersion m_ipCurrentDataModelVersion;
        #endregion

        /// <summary>
        /// Stays false until the workspace setter confirms write access to both property tables.
        /// </summary>
        public static bool CanEditPreference { get; private set; }
    }
}
