using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Workspace and geodatabase helpers of the aeronautical engine, on the workspace's own
    /// calls. A table or class that can't be opened gives null.
    /// </summary>
    [ComVisible(true)]
    [Guid("320EB5FE-0630-4532-BEC6-272165A5B5AD")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class AeroUtilitiesClass : IAeroUtilities
    {
        public ITable Workspace_OpenTable(IWorkspace ipWorkspace, string sTableName)
        {
            try
            {
                return ((IFeatureWorkspace)ipWorkspace).OpenTable(sTableName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public IFeatureClass Workspace_OpenFeatureClass(IWorkspace ipWorkspace, string sFeatureClassName)
        {
            try
            {
                return ((IFeatureWorkspace)ipWorkspace).OpenFeatureClass(sFeatureClassName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool Workspace_FeatureClassExists(IFeatureWorkspace ipFeatureWorkspace, string sClassName)
        {
            return ((IWorkspace2)ipFeatureWorkspace).get_NameExists(esriDatasetType.esriDTFeatureClass, sClassName);
        }

        public bool Workspace_TableExists(IFeatureWorkspace ipFeatureWorkspace, string sTableName)
        {
            return ((IWorkspace2)ipFeatureWorkspace).get_NameExists(esriDatasetType.esriDTTable, sTableName);
        }

        /// <summary>
        /// The dataset names of the workspace's tables and feature classes (those in feature
        /// datasets too), keyed by name.
        /// </summary>
        public IPropertySet Workspace_GetDatasets(IWorkspace ipWorkspace)
        {
            IPropertySet ipDatasets = new PropertySetClass();
            AddDatasetNames(ipDatasets, ipWorkspace.get_DatasetNames(esriDatasetType.esriDTAny));
            return ipDatasets;
        }

        private static void AddDatasetNames(IPropertySet ipDatasets, IEnumDatasetName ipNames)
        {
            for (IDatasetName ipName = ipNames.Next(); ipName != null; ipName = ipNames.Next())
            {
                if (ipName.Type == esriDatasetType.esriDTFeatureDataset)
                {
                    AddDatasetNames(ipDatasets, ipName.SubsetNames);
                }
                else if (ipName.Type == esriDatasetType.esriDTFeatureClass || ipName.Type == esriDatasetType.esriDTTable)
                {
                    ipDatasets.SetProperty(ipName.Name, ipName);
                }
            }
        }

        /// <summary>
        /// Creates an empty feature class of the same fields in the target workspace.
        /// </summary>
        public IFeatureClass Geodatabase_CloneFeatureClass(IFeatureClass ipFeatureClass, IWorkspace ipTargetWorkspace, string sName)
        {
            IFields ipFields = (IFields)((IClone)ipFeatureClass.Fields).Clone();
            return ((IFeatureWorkspace)ipTargetWorkspace).CreateFeatureClass(sName, ipFields, null, null, esriFeatureType.esriFTSimple, ipFeatureClass.ShapeFieldName, "");
        }

        public ISelectionSet Geodatabase_SelectionSetUtilities_GetEmptySelectionSet(IFeatureClass ipFeatureClass)
        {
            IQueryFilter ipFilter = new QueryFilterClass();
            ipFilter.WhereClause = "1 = 0";
            return ipFeatureClass.Select(ipFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionEmpty, null);
        }

        /// <summary>
        /// Readies the session's reviewer workspace for the aeronautical results: it must hold the
        /// reviewer tables the results are written to.
        /// </summary>
        public void Reviewer_InitializeReviewerWorkspace(ESRI.Reviewer.Public.Engine.IRevSession ipRevSession)
        {
            if (!new ESRI.Reviewer.Public.Engine.RevSessionManagerClass().WorkspaceContainsRevTables(ipRevSession.ReviewerTableWorkspace, false))
                throw new ArgumentException("The reviewer session's workspace holds no reviewer tables.");
        }
    }
}
