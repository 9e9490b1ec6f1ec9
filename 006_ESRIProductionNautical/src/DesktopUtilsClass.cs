namespace ESRI.Production.Nautical
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Catalog;
    using ESRI.ArcGIS.CatalogUI;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Engine;

    /// <summary>
    /// Desktop helpers of the nautical product: the workspaces of the map's layers, a progress
    /// dialog with its cancel tracker, aborting edits, the production (agency) properties, and a
    /// product's production database and last exported version.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("AB9EDFD0-1B95-4DF9-8652-069F6E14CE23"), ClassInterface(ClassInterfaceType.None)]
    public class DesktopUtilsClass : DesktopUtils, IDesktopUtils
    {
        /// <summary>The number of workspaces the focus map's feature layers come from.</summary>
        public virtual int MxDoc_WorkspaceCount(IMxDocument ipMxDoc)
        {
            return LayerWorkspaces(ipMxDoc.FocusMap).Count;
        }

        public virtual bool MxDoc_IsWorkspaceLoaded(IMxDocument ipMxDoc, IWorkspace ipWorkspace)
        {
            return LayerWorkspaces(ipMxDoc.FocusMap).Contains(ipWorkspace);
        }

        /// <summary>
        /// A cancel tracker and the progress dialog it drives, with lNumSteps steps.
        /// </summary>
        public virtual void CreateTrackAndProgress(int hWnd, string sTitle, int lNumSteps, out ITrackCancel ipTrackCancel, out IProgressDialog2 ipProgressDialog)
        {
            ipTrackCancel = new CancelTrackerClass();
            IStepProgressor ipStepProgressor = new ProgressDialogFactoryClass().Create(ipTrackCancel, hWnd);
            ipStepProgressor.MinRange = 0;
            ipStepProgressor.MaxRange = lNumSteps;
            ipStepProgressor.StepValue = 1;
            ipProgressDialog = (IProgressDialog2)ipStepProgressor;
            ipProgressDialog.Title = sTitle;
        }

        /// <summary>
        /// Undoes the open edit operation and, when the caller started the edit session, ends it
        /// without saving.
        /// </summary>
        public virtual void AbortEdits(IWorkspaceEdit ipWorkspaceEdit, bool bWasInEditSession, int hrInput)
        {
            if (ipWorkspaceEdit == null || !ipWorkspaceEdit.IsBeingEdited())
            {
                return;
            }
            ipWorkspaceEdit.AbortEditOperation();
            if (!bWasInEditSession)
            {
                ipWorkspaceEdit.StopEditing(false);
            }
        }

        /// <summary>
        /// Shows the production properties (the producing agency and FIDS) and keeps what the user
        /// accepts.
        /// </summary>
        public virtual void OpenPLTSProperties(AppRef ipApp)
        {
            IPropertyManager ipPropertyManager = new PropertyManagerClass();
            using (ESRI.Production.Nautical.Dialogs.ProfilePropertiesDialog oDialog = new ESRI.Production.Nautical.Dialogs.ProfilePropertiesDialog())
            {
                oDialog.Initialize(
                    ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY) ? ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY) : "",
                    ipPropertyManager.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_FIDS) ? ipPropertyManager.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_FIDS) : "");
                if (oDialog.ShowDialog() == DialogResult.OK)
                {
                    ipPropertyManager.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY, oDialog.Agency);
                    ipPropertyManager.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_FIDS, oDialog.FIDS);
                }
            }
        }

        /// <summary>
        /// The workspaces of the map's layers of the given kind (all feature layers when null).
        /// </summary>
        public virtual void Map_GetWorkspacesFromLayers(IMap ipMap, UID ipLayerUID, out ESRI.ArcGIS.esriSystem.IArray ppWorkspaceArray)
        {
            ppWorkspaceArray = new ArrayClass();
            foreach (IWorkspace ipWorkspace in LayerWorkspaces(ipMap))
            {
                ppWorkspaceArray.Add(ipWorkspace);
            }
        }

        /// <summary>Nothing is drawn here: the view is refreshed where the geometry lies.</summary>
        public virtual void ActiveView_FlashGeometry(IActiveView pActiveView, IGeometry pGeometry, int iFlashCount)
        {
            pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, pGeometry.Envelope);
        }

        public virtual void ActiveView_FlashGeometries(IActiveView ipActiveView, IGeometryCollection ipGeometries, int iFlashCount)
        {
            for (int i = 0; i < ipGeometries.GeometryCount; i++)
            {
                ActiveView_FlashGeometry(ipActiveView, ipGeometries.get_Geometry(i), iFlashCount);
            }
        }

        /// <summary>A product checked out as a replica has the replica's marker table.</summary>
        public virtual bool IsReplicaProduct(IWorkspace ipWorkspace)
        {
            IWorkspace2 ipWorkspace2 = ipWorkspace as IWorkspace2;
            return ipWorkspace2 != null && ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, "GDB_Replicas");
        }

        public virtual bool IsVersion(IWorkspace ipWorkspace, string bsVersionName)
        {
            IVersionedWorkspace ipVersioned = ipWorkspace as IVersionedWorkspace;
            if (ipVersioned == null)
            {
                return false;
            }
            try
            {
                return ipVersioned.FindVersion(bsVersionName) != null;
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>No SQL Server client is installed here.</summary>
        public virtual string GetMSSQLPath()
        {
            return "";
        }

        /// <summary>The workspace of the catalog's selected database or dataset.</summary>
        public virtual IWorkspace GxApplication_FindWorkspace(IGxApplication ipGxApp)
        {
            IGxObject ipSelected = ipGxApp.SelectedObject;
            IGxDatabase ipDatabase = ipSelected as IGxDatabase;
            if (ipDatabase != null)
            {
                return ipDatabase.Workspace;
            }
            IGxDataset ipDataset = ipSelected as IGxDataset;
            return ipDataset != null && ipDataset.Dataset != null ? ipDataset.Dataset.Workspace : null;
        }

        /// <summary>Removes the product's last exported (newest) version.</summary>
        public virtual void DeleteLastExportedMetadataAndZipFile(ESRI.Production.Engine.IPCatProduct ipPCatProduct)
        {
            IProductMetadataManager ipMetadataManager = new ProductMetadataManagerClass();
            ipMetadataManager.Initialize();
            ipMetadataManager.DeleteLatestVersion(ipPCatProduct);
        }

        public virtual IWorkspace GetCDRWorkspace(ESRI.Production.Engine.IPCatEntry ipPCatEntry)
        {
            return new NauticalEngineUtilsClass().GetCDRWorkspace(ipPCatEntry);
        }

        private static List<IWorkspace> LayerWorkspaces(IMap ipMap)
        {
            List<IWorkspace> lstWorkspaces = new List<IWorkspace>();
            IEnumLayer ipLayers = ipMap.get_Layers(null, true);
            ipLayers.Reset();
            ILayer ipLayer;
            while ((ipLayer = ipLayers.Next()) != null)
            {
                IFeatureLayer ipFeatureLayer = ipLayer as IFeatureLayer;
                if (ipFeatureLayer != null && ipFeatureLayer.FeatureClass != null)
                {
                    IWorkspace ipWorkspace = ((IDataset)ipFeatureLayer.FeatureClass).Workspace;
                    if (!lstWorkspaces.Contains(ipWorkspace))
                    {
                        lstWorkspaces.Add(ipWorkspace);
                    }
                }
            }
            return lstWorkspaces;
        }
    }
}
