/*
 * Declares the COM-visible workspace and geodatabase helpers that AeroUtilitiesClass implements.
 * They open and check tables and feature classes, list datasets, clone a feature class schema,
 * give an empty selection set and check a reviewer workspace.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Workspace and geodatabase helpers of the aeronautical engine.
    /// </summary>
    [ComVisible(true)]
    [Guid("AA40A831-C9F7-4E0D-8D04-1805B0B12269")]
    public interface IAeroUtilities
    {
        /// <summary>
        /// In AeroUtilitiesClass, both open calls return null instead of throwing when the name
        /// cannot be opened.
        /// </summary>
        ITable Workspace_OpenTable(IWorkspace ipWorkspace, string sTableName);
        IFeatureClass Workspace_OpenFeatureClass(IWorkspace ipWorkspace, string sFeatureClassName);
        bool Workspace_FeatureClassExists(IFeatureWorkspace ipFeatureWorkspace, string sClassName);
        bool Workspace_TableExists(IFeatureWorkspace ipFeatureWorkspace, string sTableName);
        IPropertySet Workspace_GetDatasets(IWorkspace ipWorkspace);
        /// <summary>
        /// In AeroUtilitiesClass, the new feature class gets a copy of the source's fields but none
        /// of its rows.
        /// </summary>
        IFeatureClass Geodatabase_CloneFeatureClass(IFeatureClass ipFeatureClass, IWorkspace ipTargetWorkspace, string sName);
        ISelectionSet Geodatabase_SelectionSetUtilities_GetEmptySelectionSet(IFeatureClass ipFeatureClass);
        void Reviewer_InitializeReviewerWorkspace(ESRI.Reviewer.Public.Engine.IRevSession ipRevSession);
    }
}
