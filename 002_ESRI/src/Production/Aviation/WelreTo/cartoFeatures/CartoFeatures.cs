using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aviation.WelreTo.cartoFeatures
{
    /// <summary>
    /// Helpers for checking whether a carto feature already exists for a map, and for listing
    /// related annotation classes.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C48596D4-57CD-4291-8E2B-EECAB210A8FF")]
    [ComVisible(true)]
    public class CartoFeatures
    {
        private const int COLUMN_WIDTH = 60;

        /// <summary>
        /// This function checks whether the given carto feature exists in a table with given mapid
        /// </summary>
        /// <param name="pFeature"></param>
        /// <param name="strMapId"></param>
        /// <returns></returns>
        public bool CartoFeatureExists(IFeature pFeature, string strMapId)
        {
            // The search runs against the feature's own class and always matches MAPID. The second
            // key depends on the dataset name, compared case-insensitively. ORTCAPoint uses
            // DegreeSpacing and ortca_ident. LandBoundaryLine uses MasterOID = OID even if it has
            // client_key. Any other class uses client_key when that field exists, and otherwise
            // MasterOID = OID.
            IFeatureClass pFCFeature = null;

            try
            {
                // get the feautre class from the feature
                pFCFeature = (IFeatureClass)pFeature.Class;

                // open the query filter instance
                IQueryFilter pQueryFilter = new QueryFilterClass();
                // search only MAPID field
                pQueryFilter.SubFields = "MAPID";
                // get the dataset name
                string sDatasetName = WorkspaceUtilities.GetDatasetLessUser(pFCFeature as IDataset);
                // get the ortca fieldindex
                int controlPointIndex = pFeature.Fields.FindField("ortca_ident");
                // get the Degreespacing field
                int degreeSpacingIndex = pFeature.Fields.FindField("DegreeSpacing");
                // get the client_key field
                int clientKeyIndex = pFeature.Fields.FindField("client_key");

                // if the Source Feature class is ORTCAPoint , Use DegreeSpacing, ortca_ident, mapid
                if (sDatasetName.ToUpper() == "ORTCAPoint".ToUpper())
                {
                    // construct the where clause
                    pQueryFilter.WhereClause = "MAPID = '" + EscapeSqlValue(strMapId) + "' AND DegreeSpacing = " + 
                        pFeature.get_Value(degreeSpacingIndex) + " AND ortca_ident = '" + 
                        EscapeSqlValue(pFeature.get_Value(controlPointIndex)) + "'";
                }
                // if the Source Feature class is Land_Boundary_Line, Use FeatureMasterOID and mapid
                else if (sDatasetName.ToUpper() == "LandBoundaryLine".ToUpper())
                {
                    // construct the where query
                    pQueryFilter.WhereClause = "MAPID" + " = '" + EscapeSqlValue(strMapId) + "' AND " + "MasterOID" + " = " + pFeature.OID;
                }
                // if the destination feature contains the field client_key
                else if (clientKeyIndex != -1)
                {
                    // construct the where query
                    pQueryFilter.WhereClause = "MAPID" + "='" + EscapeSqlValue(strMapId) + "' AND " + "client_key" + "='" + 
                        EscapeSqlValue(pFeature.get_Value(clientKeyIndex)) + "'";
                }
                else
                {
                    // construct the where query
                    pQueryFilter.WhereClause = "MAPID" + " = '" + EscapeSqlValue(strMapId) + "' AND " + "MasterOID" + " = " + pFeature.OID;
                }
                // execute the query on the destination class
                if (pFCFeature.FeatureCount(pQueryFilter) > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Errors are reported and the method returns false, so a failure reads the same as
                // "no matching feature".
                ExceptionHandler.HandleException(typeof(CartoFeatures).Namespace, ex);
            }
            finally
            {
                // The class reference is released in finally, so this happens on the true, false
                // and exception paths alike.
                if (pFCFeature != null)
                {
                    Marshal.ReleaseComObject(pFCFeature);
                    pFCFeature = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks only the relationships where this class is the origin, and keeps the destinations
        /// that are annotation feature classes. Returns an empty list when there are none and null
        /// on error, so callers must handle both.
        /// </summary>
        public List<IFeatureClass> GetAnnoClasses(IFeatureClass pFeatureClass)
        {
            try
            {
                List<IFeatureClass> listAnnoFeatures = new List<IFeatureClass>();
                IEnumRelationshipClass pEnumRel = pFeatureClass.RelationshipClasses[
                    esriRelRole.esriRelRoleOrigin];
                // Reset makes the enumeration start from the first relationship class.
                pEnumRel.Reset();
                IRelationshipClass pRelClass = pEnumRel.Next();
                while (pRelClass != null)
                {
                    IObjectClass pDestCls = pRelClass.DestinationClass;
                    if (pDestCls is IFeatureClass)
                    {
                        IFeatureClass pFC = (IFeatureClass)pDestCls;
                        if (pFC.FeatureType == esriFeatureType.esriFTAnnotation)
                        {
                            listAnnoFeatures.Add(pFC);
                        }
                    }
                    pRelClass = pEnumRel.Next();
                }
                return listAnnoFeatures;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CartoFeatures).Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Makes the cartographic copy of a master feature for one chart: a new feature of the same
        /// class with the master's shape and attributes, the chart's MAPID and, where the class has
        /// the field, the master's ObjectID in MasterOID.
        /// </summary>
        public IFeature MakeCartoFeature(IFeature pFeature, string strMapId, string strClassName, IFeatureWorkspace pFeatureWorkspace, ITraceDebugger pTrace, ESRI.ArcGIS.esriSystem.ITrackCancel pCancelTracker)
        {
            try
            {
                IFeatureClass pFeatureClass = (IFeatureClass)pFeature.Class;
                IFeature pCartoFeature = pFeatureClass.CreateFeature();
                IFields pFields = pFeatureClass.Fields;
                for (int i = 0; i < pFields.FieldCount; i++)
                {
                    IField pField = pFields.get_Field(i);
                    if (!pField.Editable || pField.Type == esriFieldType.esriFieldTypeOID || pField.Type == esriFieldType.esriFieldTypeGeometry)
                    {
                        continue;
                    }
                    pCartoFeature.set_Value(i, pFeature.get_Value(i));
                }
                if (pFeature.Shape != null)
                {
                    pCartoFeature.Shape = pFeature.ShapeCopy;
                }
                pCartoFeature.set_Value(pFields.FindField("MAPID"), strMapId);
                int iMasterOIDIndex = pFields.FindField("MasterOID");
                if (iMasterOIDIndex != -1)
                {
                    pCartoFeature.set_Value(iMasterOIDIndex, pFeature.OID);
                }
                pCartoFeature.Store();
                if (pTrace != null)
                {
                    pTrace.PrintDebug(string.Format("{0} {1}: {2} -> {3} ({4})", ((IDataset)pFeatureClass).Name, strMapId, pFeature.OID, pCartoFeature.OID, strClassName));
                }
                return pCartoFeature;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CartoFeatures).Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Records in CartoFeatureCreateLUT that the cartographic features of a class were made for
        /// a chart.
        /// </summary>
        public void WriteLutRecord(IFeatureWorkspace pFeatureWorkspace, string strMapId, string strFCName)
        {
            try
            {
                ITable pLUT = pFeatureWorkspace.OpenTable("CartoFeatureCreateLUT");
                IRow pRow = pLUT.CreateRow();
                pRow.set_Value(pLUT.FindField("MapID"), strMapId);
                pRow.set_Value(pLUT.FindField("FeatureClassName"), strFCName);
                pRow.Store();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(CartoFeatures).Namespace, ex);
            }
        }

        // doubles single quotes so that a value can be placed inside a quoted SQL literal
        private static string EscapeSqlValue(object value)
        {
            // A null value becomes an empty literal. Other values go through ToString first, so
            // "O'Hare" becomes "O''Hare".
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
}
