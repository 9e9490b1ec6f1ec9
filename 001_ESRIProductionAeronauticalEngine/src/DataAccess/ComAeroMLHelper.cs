/*
 * Exposes AeroMLHelper's static lookups to COM clients through the IAeroMLHelper instance
 * interface. Each method forwards its arguments unchanged and returns AeroMLHelper's result as is.
 * The class keeps no state, so calls can come in any order.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;


namespace ESRI.Production.Aeronautical.Engine.DataAccess
{
    [ComVisible(true)]
    [Guid("16059534-8552-4334-AA25-AA7579E2F627")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ComAeroMLHelper : IAeroMLHelper
    {

        #region Constructor
        /// <summary>
        /// COM needs a public parameterless constructor to create an instance.
        /// </summary>
        public ComAeroMLHelper()
        {
           
        }
        #endregion

        #region "Implementation"

        public IFeatureClass GetAeroPDFeatureClass(AeroPDTableNames enumAeroGDBTableName)
        {
            return AeroMLHelper.GetAeroPDFeatureClass(enumAeroGDBTableName);
        }

        public ITable GetAeroPDTable(AeroPDTableNames enumAeroGDBTableName)
        {
            return AeroMLHelper.GetAeroPDTable(enumAeroGDBTableName);
        }

        /// <summary>
        /// Unlike GetAeroPDFeatureClass, this takes the owner and workspace from the caller and
        /// passes them through as given.
        /// </summary>
        public IFeatureClass GetFeatureClass(AeroPDTableNames enumAeroGDBTableName, string strOwner, IWorkspace ipWorkspace)
        {
            return AeroMLHelper.GetFeatureClass(enumAeroGDBTableName, strOwner, ipWorkspace);
        }

        public ITable GetTable(AeroPDTableNames enumAeroGDBTableName, string strOwner, IWorkspace ipWorkspace)
        {
            return AeroMLHelper.GetTable(enumAeroGDBTableName, strOwner, ipWorkspace);
        }

        /// <summary>
        /// The result comes straight from AeroMLHelper, so any not-found value it returns reaches
        /// the COM caller unchanged.
        /// </summary>
        public int GetFeatureClassFieldIndex(AeroPDFieldNames enumAeroGDBFieldName, IFeatureClass ipFeatureClass)
        {
            return AeroMLHelper.GetFeatureClassFieldIndex(enumAeroGDBFieldName, ipFeatureClass);
        }

        public int GetTableFieldIndex(AeroPDFieldNames enumAeroGDBFieldName, ITable ipTable)
        {
            return AeroMLHelper.GetTableFieldIndex(enumAeroGDBFieldName, ipTable);
        }

        public string GetFieldName(AeroPDFieldNames enumAeroGDBFieldName)
        {
            return AeroMLHelper.GetFieldName(enumAeroGDBFieldName);
        }

        public string GetTableName(AeroPDTableNames enumAeroGDBTableName)
        {
            return AeroMLHelper.GetTableName(enumAeroGDBTableName);
        }

        public bool IsEditable(AeroPDTableNames enumAeroPDTableName)
        {
            return AeroMLHelper.IsEditable(enumAeroPDTableName);
        }

        public bool DoesCDRTableExist(AeroPDTableNames enumAeroPDTableName)
        {
            return AeroMLHelper.DoesCDRTableExist(enumAeroPDTableName);
        }

        #endregion
    }
}
