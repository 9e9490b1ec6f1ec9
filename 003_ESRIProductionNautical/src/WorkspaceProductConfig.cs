/*
 * Holds the per-workspace objects the Relationship Manager needs. SetupProductConfiguration fills
 * them: it creates a RelationshipManager, which also serves as the collections and master/slave
 * manager. It then loads the product configuration, initializes the manager and copies the
 * display-field settings. Errors are reported through ExceptionHandler rather than thrown, so some
 * properties may be left unset. Clear resets most values, and Dispose releases the manager objects
 * before calling Clear.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine.Interop;
using ESRI.Production.Nautical.Common.Utilities;

namespace ESRI.Production.Nautical
{
    [Guid("9C98C7F8-EAA7-4F5A-AEFC-039CAA903481")]
    public sealed class WorkspaceProductConfig : IDisposable 
    {
        public IWorkspace Workspace
        {
            get;
            private set;
        }

        public IFeatureWorkspace FeatureWorkspace
        {
            get;
            private set;
        }

        public string WorkspaceKey
        {
            get;
            private set;
        }

        public IProductConfigurationManager ProductConfigurationManager
        {
            get;
            private set;
        }

        public IProductConfiguration ProdConfig
        {
            get;
            private set;
        }

        public IRelationshipConfiguration RelationshipConfig
        {
            get;
            private set;
        }

        public IProductWorkspace ProdWorkspace
        {
            get;
            private set;
        }

        public IRelationshipManager RelationshipManager
        {
            get;
            private set;
        }

        public string CollectionsTableName
        {
            get;
			private set;
		}

		public ICollectionsManager CollectionsManager
		{
			get;
			private set;
		}

		public IMasterSlaveManager MasterSlaveManager
		{
			get;
			private set;
		}

		public string PrimaryDisplayField
        {
            get;
            private set;
        }

        public string SecondaryDisplayField
        {
            get;
            private set;
        }

        public int SecondaryFieldLength
        {
            get;
            private set;
        }

        public void SetupProductConfiguration(ESRI.ArcGIS.Geodatabase.IWorkspace pWorkspace)
        {
            try
            {
                Workspace = pWorkspace;
                
				// A null workspace leaves every property other than Workspace unchanged.
				if (Workspace != null)
				{
					FeatureWorkspace = Workspace as IFeatureWorkspace;
					WorkspaceKey = RelationManagerUtility.GetKey(Workspace);
					RelationshipManager = new RelationshipManager();
					// Both interfaces are casts of the same RelationshipManager object and are
					// null if it does not implement them.
					CollectionsManager = RelationshipManager as ICollectionsManager;
					MasterSlaveManager = RelationshipManager as IMasterSlaveManager;

					ProductConfigurationManager = new ProductConfigurationManager();
					ProdConfig = ProductConfigurationManager.LoadProductFromWorkspace(Workspace);
					RelationshipConfig = ProdConfig as IRelationshipConfiguration;
					ProdWorkspace = ProdConfig as IProductWorkspace;

					// initialize the relationship manager
					RelationshipManager.InitializeManager(Workspace, ProdConfig);
					PrimaryDisplayField = RelationshipConfig.PrimaryDisplayField;
					SecondaryDisplayField = RelationshipConfig.SecondaryDisplayField;
					// These display settings are copied from the relationship configuration, so
					// they keep their values even after RelationshipConfig is cleared.
					SecondaryFieldLength = RelationshipConfig.SecondaryFieldLength;
					CollectionsTableName = ProdConfig.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Properties.Resources.RelationshipManagerProjectName, ex);
			}
		}

		/// <summary>
		/// Workspace, ProductConfigurationManager, CollectionsManager and MasterSlaveManager keep
		/// their values after Clear.
		/// </summary>
		public void Clear()
		{
			WorkspaceKey = string.Empty;
			FeatureWorkspace = null;
			ProdConfig = null;
			RelationshipConfig = null;
			ProdWorkspace = null;
			RelationshipManager = null;
			PrimaryDisplayField = string.Empty;
			SecondaryDisplayField = string.Empty;
			SecondaryFieldLength = 0;
			CollectionsTableName = string.Empty;
		}

		public void Dispose()
        {
			// The managers are released while the properties still hold them; Clear then drops
			// most of the references.
			DotNETUtility.Release(RelationshipManager);
			DotNETUtility.Release(ProductConfigurationManager);
			DotNETUtility.Release(CollectionsManager);
			DotNETUtility.Release(MasterSlaveManager);

			Clear();
        }
    }
}
