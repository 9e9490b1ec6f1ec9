/*
 * Declares a COM-visible helper that resolves AeroPDTableNames and AeroPDFieldNames values to
 * tables, feature classes, field indexes and names.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;

namespace ESRI.Production.Aeronautical.Engine.DataAccess
{
    /// <summary>
    /// Looks up production database tables and fields through the MasterList mapping.
    /// </summary>
    [ComVisible(true)]
    [Guid("59F54557-01FB-4355-BDC9-8124DE73EB82")]
    public interface IAeroMLHelper
    {
        /// <summary>
        /// The GetAeroPD methods take only the table value, while GetFeatureClass and GetTable also
        /// take an owner and a workspace.
        /// </summary>
        IFeatureClass GetAeroPDFeatureClass(AeroPDTableNames enumAeroGDBTableName);
        ITable GetAeroPDTable(AeroPDTableNames enumAeroGDBTableName);
        IFeatureClass GetFeatureClass(AeroPDTableNames enumAeroGDBTableName, string strOwner, IWorkspace ipWorkspace);
        ITable GetTable(AeroPDTableNames enumAeroGDBTableName, string strOwner, IWorkspace ipWorkspace);
        /// <summary>
        /// A field index is found from an AeroPDFieldNames value within a feature class or table
        /// that the caller passes in.
        /// </summary>
        int GetFeatureClassFieldIndex(AeroPDFieldNames enumAeroGDBFieldName, IFeatureClass ipFeatureClass);
        int GetTableFieldIndex(AeroPDFieldNames enumAeroGDBFieldName, ITable ipTable);
        string GetFieldName(AeroPDFieldNames enumAeroGDBFieldName);
        string GetTableName(AeroPDTableNames enumAeroGDBTableName);
        /// <summary>
        /// Editability and the presence of a CDR table are each asked per table value.
        /// </summary>
        bool IsEditable(AeroPDTableNames enumAeroPDTableName);
        bool DoesCDRTableExist(AeroPDTableNames enumAeroPDTableName);
    }
}

