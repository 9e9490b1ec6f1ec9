/*
 * Reads a product library from a geodatabase: its solution, product class, series, product,
 * instance and AOI entries, plus the tables that attach SQL queries to datasets. It then does one
 * of three things: resolves requested map IDs into per-ID property sets, copies the library into a
 * destination AOI feature class and extraction-query table, or returns AOI geometries keyed by map
 * ID. Each public method loads the shared tables into typed lists through GetInfoList or
 * GetInfoListFeature, which depend on GetFieldIndices and GetCursor. It then walks the hierarchy
 * by matching each child's ParentID to its parent's GFID. Per-class series, product, instance and
 * AOI tables are read on demand, and the lookup paths cache them by class name within one call.
 * Exceptions are caught in each public method, passed to ExceptionHandler, and the method still
 * returns a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// COM-visible implementation of IProductLibraryInfoUtility. The fixed GUID gives COM clients a
    /// stable class identifier. The class holds only constants and no instance fields, so every
    /// method works on its arguments and locals, and one instance can serve repeated calls.
    /// </summary>
    [Guid("90B86FBC-E111-43A8-8119-32FDCB1596F6")]
    [ComVisible(true)]
    public class ProductLibraryInfoUtility : IProductLibraryInfoUtility
    {
        #region Constants
        /// <summary>
        /// Names of the product library tables fetched through the qualified-name helper. The
        /// public methods treat a null result for any required table as an invalid product library
        /// workspace and stop before reading rows.
        /// </summary>
        public const string                 c_str_TABLE_PLCLASSVERSIONQUERY = "PL_ClassVersionQuery";
        public const string                 c_str_TABLE_PLEXTRACTIONQUERY = "PL_ExtractionQuery";
        public const string                 c_str_TABLE_PLEXTRACTIONEXCLUSION = "PL_ExtractionExclusion";
        public const string                 c_str_TABLE_PLDATAMODELVERSION = "PL_DataModelVersion";
        public const string                 c_str_TABLE_PLDATAMODEL = "PL_DataModel";
        public const string                 c_str_TABLE_PLDATASET = "PL_DataSet";
        public const string                 c_str_TABLE_PLRELATIONSHIP = "PL_Relationship";
        public const string                 c_str_TABLE_PLPRODUCTCLASS = "PL_ProductClass";
        public const string                 c_str_TABLE_PLSOLUTION = "PL_Solution";
        public const string                 c_str_TABLE_PLSPATIALREFERENCE = "PL_SpatialReference";
        public const string                 c_str_Table_PLENTRYTYPE = "PL_EntryType";
        /// <summary>
        /// Pieces for the per-class table names. The migration builds names as prefix + class Name
        /// + suffix, so a class named "Enroute" gives "PL_Enroute_SERIES" and "PL_Enroute_AOI". The
        /// lookup methods append the suffixes to PL_MapID.Class_FCName instead.
        /// </summary>
        public const string                 c_str_TABLE_PREFIX_PL = "PL_";
        public const string                 c_str_TABLE_SUFFIX_AOI = "_AOI";
        public const string                 c_str_TABLE_SUFFIX_INSTANCE = "_INSTANCE";
        public const string                 c_str_TABLE_SUFFIX_PRODUCT = "_PRODUCT";
        public const string                 c_str_TABLE_SUFFIX_SERIES = "_SERIES";

        /// <summary>
        /// Column names passed to GetFieldIndices in arrays. A table that lacks any name listed for
        /// it makes GetFieldIndices throw MissingFieldException before a single row is read.
        /// </summary>
        public const string                 c_str_FIELD_GFID = "GFID";
        public const string                 c_str_FIELD_QUERY = "QUERY";
        public const string                 c_str_FIELD_NAME = "NAME";
        public const string                 c_str_FIELD_PARENTID = "PARENTID";
        public const string                 c_str_FIELD_PRODUCTID = "PRODUCTID";
        public const string                 c_str_FIELD_SERIESID = "SERIESID";
        public const string                 c_str_FIELD_ROTATIONANGLE = "ROTATIONANGLE";
        public const string                 c_str_FIELD_REFERENCESCALE = "REFERENCESCALE";
        public const string                 c_str_FIELD_ENTRYPATH = "ENTRYPATH";
        public const string                 c_str_FIELD_MODELID = "MODELID";
        public const string                 c_str_FIELD_SUFFIX_AOI = " AOI";
        public const string                 c_str_FIELD_CLASSVERSIONDATASETID = "CLASSVERSIONDATASETID";
        public const string                 c_str_FIELD_DESTINATIONID = "DESTINATIONID";
        public const string                 c_str_FIELD_ORIGINID = "ORIGINID";
        public const string                 c_str_FIELD_TOOLID = "TOOLID";
        public const string                 c_str_FIELD_MODELVERSIONID = "MODELVERSIONID";
        public const string                 c_str_FIELD_MAJOR = "MAJOR";
        public const string                 c_str_FIELD_MINOR = "MINOR";
        public const string                 c_str_FIELD_EDITION = "EDITION";
        public const string                 c_str_FIELD_REVISION = "REVISION";
        public const string                 c_str_FIELD_DEFAULTDMVID = "DEFAULTDMVID";
        public const string                 c_str_FIELD_DEFAULTPCVID = "DEFAULTPCVID";
        public const string                 c_str_FIELD_GEOGRAPHICEXTENT = "GEOGRAPHICEXTENT";
        public const string                 c_str_FIELD_SERIESTYPEID = "SERIESTYPEID";
        public const string                 c_str_FIELD_PRODUCTTYPEID = "PRODUCTTYPEID";
        public const string                 c_str_FIELD_INSTANCETYPEID = "INSTANCETYPEID";
        public const string                 c_str_FIELD_AOITYPEID = "AOITYPEID";
        public const string                 c_str_FIELD_ENTRYTYPEID = "ENTRYTYPEID";
        public const string                 c_str_FIELD_DATASETTYPE = "DATASETTYPE";
        public const string                 c_str_FIELD_SPATIALREFERENCE = "SPATIALREFERENCE";
        public const string                 c_str_FIELD_SPATIALREFERENCEID = "SPATIALREFERENCEID";
        public const string                 c_str_FIELD_ALIAS = "ALIAS";
        public const string                 c_str_FIELD_ENTRYLEVEL = "ENTRYLEVEL";

        public const string                 c_str_AERO_FIELD_MAPID_TXT = "MAPID_TXT";


        public const string                 c_str_NullGFID = "{00000000-0000-0000-0000-000000000000}";
        /// <summary>
        /// Keys of the inner property set that CreatePropertySet builds for each requested map ID.
        /// Error holds "" when the ID resolved and a message otherwise, so callers can test it
        /// before reading the other keys.
        /// </summary>
        public const string                 c_str_PropertyError = "Error";
        public const string                 c_str_PropertyMapID = "MapID";
        public const string                 c_str_PropertyReferenceScale = "ReferenceScale";
        public const string                 c_str_PropertyRotation = "Rotation";
        public const string                 c_str_PropertyAOIGeometry = "AOIGeometry";
        public const string                 c_str_PropertyExtractionQuery = "ExtractionQuery";
        public const string                 c_str_PropertyUseGeographicExtent = "UseGeographicExtent";
        public const string                 c_str_PropertySpatialReference = "SpatialReference";

        /// <summary>
        /// Destination AOI field that receives the instance's spatial reference as a JSON string
        /// during migration.
        /// </summary>
        public const string                 c_str_FieldSpatialRef = "SpatialRef";

        // Queries Table based API
        public const string                 c_str_AOI_FeatureClassName = "AIS_AOI";
        /// <summary>
        /// Passed as the second PL_MapID argument when PopulateProductLibraryGeometryInfo builds
        /// its map IDs.
        /// </summary>
        public const string                 c_str_AOI_FeatureClassName_OLD = "AOI";
        public const string                 c_str_TABLE_EXTRACTIONQUERY = "AIS_ExtractionQuery";
        public const string                 c_str_TABLE_EXTRACTIONQUERY_OLD = "ExtractionQuery";
        /// <summary>
        /// Destination extraction-query fields. Tag holds ";"-joined entry names, TableName holds a
        /// dataset name or "ALL", and FromClause holds the statement's tables joined by commas.
        /// </summary>
        public const string                 c_str_Field_Tag = "Tag";
        public const string                 c_str_Field_FromClause = "FromClause";
        public const string                 c_str_Field_WhereClause = "WhereClause";
        public const string                 c_str_Field_TableName = "TableName";
        public const string                 c_str_Field_Description = "Description";
        #endregion

        #region Public methods

        /// <summary>
        /// A public parameterless constructor lets COM clients create the class. Nothing is set up
        /// here because all work happens per call.
        /// </summary>
        public ProductLibraryInfoUtility()
        { }

        /// <summary>
        /// Resolves each requested map ID against the library at the given connection string. It
        /// loads the shared tables once and resolves solution, class, series, product, instance and
        /// AOI in that order. It builds a ProductLibraryInfo with scale, rotation, geometry,
        /// spatial reference and per-dataset queries. Finally CreatePropertySet turns the results
        /// into one inner property set per requested ID. IDs that cannot be resolved end up with
        /// "Invalid MapID". A missing workspace or any missing shared table gives every ID "Invalid
        /// Product Library Workspace".
        /// </summary>
        public IPropertySet PopulateProductLibraryInfo(string strProductLibraryWorkspace, IBSTRArray ipMapIDs)
        {
            // Starts as an empty property set. It is returned as-is if an exception escapes before
            // CreatePropertySet replaces it.
            IPropertySet retVal = new PropertySetClass();
            try
            {
                var listSolutionInfo = new List<PL_SolutionInfo>();
                var listClassInfo = new List<PL_ClassInfo>();
                var listClassVersionQueryInfo = new List<PL_ClassVersionQueryInfo>();
                var listDatasetInfo = new List<PL_DatasetInfo>();
                var listExtractionQueryInfo = new List<PL_ExtractionQueryInfo>();
                var listRelationShipInfo = new List<PL_RelationShipInfo>();
                var listExclusionInfo = new List<PL_ExclusionInfo>();
                var listSpatialReferenceInfo = new List<PL_SpatialReferenceInfo>();
                DateTime startTime = DateTime.Now;

                #region Get InputWorkspace
                // OpenFromString turns the path or connection string into a dataset object. The
                // "as" casts yield null when the result is not a workspace, and that null sends
                // control to the else branch, which marks every ID as invalid.
                IGPUtilities4 gpUtilities4 = Activator.CreateInstance<GPUtilitiesClass>() as IGPUtilities4;
                IWorkspace workspace = gpUtilities4.OpenFromString(strProductLibraryWorkspace) as IWorkspace;

                #endregion Get InputWorkspace

                // Read all the values that are needed from each of the feature classes
                Dictionary<string, ProductLibraryInfo> dicProductLibraryInfo = new Dictionary<string, ProductLibraryInfo>();

                if (workspace != null)
                {
                    #region Workspace query
                    // Every library table in this method is fetched by name through this helper,
                    // and per-class tables are fetched through it later inside the loop.
                    IAeroQualifiedName w = new AeroQualifiedName(workspace, false);

                    ITable tableClassVersionQueryTable = w.GetTable(c_str_TABLE_PLCLASSVERSIONQUERY);
                    ITable tableDatasetTable = w.GetTable(c_str_TABLE_PLDATASET);
                    ITable tableExclusionTable = w.GetTable(c_str_TABLE_PLEXTRACTIONEXCLUSION);
                    ITable tableExtractionQueryTable = w.GetTable(c_str_TABLE_PLEXTRACTIONQUERY);
                    ITable tableProductClassTable = w.GetTable(c_str_TABLE_PLPRODUCTCLASS);
                    ITable tableQueryTable = w.GetTable(c_str_TABLE_PLCLASSVERSIONQUERY);
                    ITable tableRelationShipTable = w.GetTable(c_str_TABLE_PLRELATIONSHIP);
                    ITable tableSolutionTable = w.GetTable(c_str_TABLE_PLSOLUTION);
                    ITable tableSpatialReferenceTable = w.GetTable(c_str_TABLE_PLSPATIALREFERENCE);

                    // All nine shared tables must exist. If any is absent, each requested ID is
                    // keyed to an inner set holding only the workspace error, and the method
                    // returns at once without reading rows.
                    if (tableClassVersionQueryTable == null || tableDatasetTable == null || tableExclusionTable == null || tableExtractionQueryTable == null ||
                        tableProductClassTable == null || tableQueryTable == null || tableRelationShipTable == null || tableSolutionTable == null || tableSpatialReferenceTable == null)
                    {
                        for (int i = 0; i < ipMapIDs.Count; i++)
                        {
                            var strMapID = ipMapIDs.GetString(i);
                            IPropertySet pLocalSet = new PropertySetClass();
                            pLocalSet.SetProperty(c_str_PropertyError, ("Invalid Product Library Workspace"));
                            retVal.SetProperty(strMapID, pLocalSet);
                        }
                        return retVal;
                    }

                    // Each GetInfoList call reads every row, because an empty where clause means
                    // no filter. It hands each row with its field-index map to the type's Create
                    // factory. The GFID, CLASSVERSIONDATASETID, ENTRYPATH and QUERY columns here
                    // feed the later match on entry path and relationship.
                    var tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_CLASSVERSIONDATASETID, c_str_FIELD_ENTRYPATH, c_str_FIELD_QUERY };
                    listExtractionQueryInfo = GetInfoList<PL_ExtractionQueryInfo>(tableExtractionQueryTable, tableName, "",
                        PL_ExtractionQueryInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_CLASSVERSIONDATASETID };
                    listExclusionInfo = GetInfoList<PL_ExclusionInfo>(tableExclusionTable, tableName, "",
                        PL_ExclusionInfo.Create);

                    // Class-version query rows carry optional type IDs for each hierarchy level.
                    // An empty type ID is treated later as matching any entry type.
                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_CLASSVERSIONDATASETID, c_str_FIELD_SERIESTYPEID, c_str_FIELD_PRODUCTTYPEID,
                                                             c_str_FIELD_INSTANCETYPEID, c_str_FIELD_AOITYPEID, c_str_FIELD_QUERY};
                    listClassVersionQueryInfo = GetInfoList<PL_ClassVersionQueryInfo>(tableClassVersionQueryTable, tableName, "",
                        PL_ClassVersionQueryInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_DATASETTYPE, c_str_FIELD_MODELVERSIONID };
                    listDatasetInfo = GetInfoList<PL_DatasetInfo>(tableDatasetTable, tableName, "",
                        PL_DatasetInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_ORIGINID, c_str_FIELD_DESTINATIONID, c_str_FIELD_TOOLID };
                    listRelationShipInfo = GetInfoList<PL_RelationShipInfo>(tableRelationShipTable, tableName, "",
                        PL_RelationShipInfo.Create);

                    // DEFAULTDMVID and DEFAULTPCVID become the class's DMVID and PCVID, which pick
                    // its datasets and relationship rows when queries are gathered.
                    tableName = new string[] {c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_DEFAULTDMVID, 
                                                              c_str_FIELD_DEFAULTPCVID, c_str_FIELD_GEOGRAPHICEXTENT, c_str_FIELD_PARENTID};
                    listClassInfo = GetInfoList<PL_ClassInfo>(tableProductClassTable, tableName, "",
                        PL_ClassInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME };
                    listSolutionInfo = GetInfoList<PL_SolutionInfo>(tableSolutionTable, tableName, "",
                        PL_SolutionInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_SPATIALREFERENCE };
                    listSpatialReferenceInfo = GetInfoList<PL_SpatialReferenceInfo>(tableSpatialReferenceTable, tableName, "",
                        PL_SpatialReferenceInfo.Create);

                    // Caches keyed by class name, so each class's four per-class tables are read
                    // once per call even when many IDs share the class. All four entries are added
                    // together, so a key present in dicSeries is present in the other three.
                    var dicSeries = new Dictionary<string, List<PL_SeriesInfo>>();
                    var dicProduct = new Dictionary<string, List<PL_ProductInfo>>();
                    var dicInstance = new Dictionary<string, List<PL_InstanceInfo>>();
                    var dicAOI = new Dictionary<string, List<PL_AOIInfo>>();

                    #endregion Workspace query

                    // Column lists for the per-class tables. Instances also need rotation, series
                    // and spatial reference IDs, and AOIs need reference scale and their series
                    // and product IDs.
                    string[] seriesTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID };
                    string[] productTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID };
                    string[] instanceTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID, c_str_FIELD_ROTATIONANGLE, c_str_FIELD_SERIESID, c_str_FIELD_SPATIALREFERENCEID };
                    string[] aoiTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID, c_str_FIELD_REFERENCESCALE, c_str_FIELD_SERIESID, c_str_FIELD_PRODUCTID };

                    for (int iMapIDIndex = 0; iMapIDIndex < ipMapIDs.Count; ++iMapIDIndex)
                    {
                        string strMapID = ipMapIDs.GetString(iMapIDIndex);

                        // The requested string is wrapped in PL_MapID. When Valid is false the ID
                        // gets no entry in dicProductLibraryInfo, and CreatePropertySet later
                        // reports it as "Invalid MapID".
                        var oMapID = new PL_MapID(strMapID);
                        if (oMapID.Valid)
                        {
                            #region Get Repeat entries
                            // Names are compared with ==, which is exact and case-sensitive, and
                            // the first matching row wins. Each continue below leaves the ID
                            // unresolved in the same way.
                            var oSolutionInfo = listSolutionInfo.FirstOrDefault(o => o.Name == oMapID.Solution);
                            if (oSolutionInfo == null) continue;
                            // A class counts only if its ParentID equals the solution's GFID. The
                            // same parent check links each later level, so equal names under
                            // different parents never mix.
                            var oClassInfo = listClassInfo.FirstOrDefault(o => o.Name == oMapID.Class && o.ParentID == oSolutionInfo.GFID);
                            if (oClassInfo == null) continue;

                            List<PL_SeriesInfo> listSeriesInfo = null;
                            List<PL_ProductInfo> listProductInfo = null;
                            List<PL_InstanceInfo> listInstanceInfo = null;
                            List<PL_AOIInfo> listAOIInfo = null;
                            if (dicSeries.ContainsKey(oMapID.Class))
                            {
                                listSeriesInfo = dicSeries[oMapID.Class];
                                listProductInfo = dicProduct[oMapID.Class];
                                listInstanceInfo = dicInstance[oMapID.Class];
                                listAOIInfo = dicAOI[oMapID.Class];
                            }
                            else
                            {
                                // Table names are the map ID's Class_FCName plus a suffix. If any
                                // of the four is absent, the ID is skipped without caching, so a
                                // later ID with the same class tries the lookup again.
                                var tableSeriesTable = w.GetTable(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_SERIES));
                                var tableProductTable = w.GetTable(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_PRODUCT));
                                var tableInstanceTable = w.GetTable(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_INSTANCE));
                                var featureclassAOIFeatureClass = w.GetFeatureClass(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_AOI));
                                if (tableSeriesTable == null || tableProductTable == null || tableInstanceTable == null || featureclassAOIFeatureClass == null) continue;
                                listSeriesInfo = GetInfoList<PL_SeriesInfo>(tableSeriesTable, seriesTableName, "", PL_SeriesInfo.Create);
                                listProductInfo = GetInfoList<PL_ProductInfo>(tableProductTable, productTableName, "", PL_ProductInfo.Create);
                                listInstanceInfo = GetInfoList<PL_InstanceInfo>(tableInstanceTable, instanceTableName, "", PL_InstanceInfo.Create);
                                // AOIs come from a feature class rather than a table, so each AOI
                                // info can carry its geometry.
                                listAOIInfo = GetInfoListFeature<PL_AOIInfo>(featureclassAOIFeatureClass, aoiTableName, "", PL_AOIInfo.Create);

                                dicSeries.Add(oMapID.Class, listSeriesInfo);
                                dicProduct.Add(oMapID.Class, listProductInfo);
                                dicInstance.Add(oMapID.Class, listInstanceInfo);
                                dicAOI.Add(oMapID.Class, listAOIInfo);
                            }
                            var oSeriesInfo = listSeriesInfo.FirstOrDefault(o => o.Name == oMapID.Series && o.ParentID == oClassInfo.GFID);
                            if (oSeriesInfo == null) continue;
                            var oProductInfo = listProductInfo.FirstOrDefault(o => o.Name == oMapID.Product && o.ParentID == oSeriesInfo.GFID);
                            if (oProductInfo == null) continue;
                            var oInstanceInfo = listInstanceInfo.FirstOrDefault(o => o.Name == oMapID.Instance && o.ParentID == oProductInfo.GFID);
                            if (oInstanceInfo == null) continue;
                            // The AOI is matched by name under the instance first. If no name
                            // matches, the first AOI under the instance is taken, so an ID whose
                            // AOI part matches no AOI name still resolves when the instance has
                            // any AOI.
                            var oAOIInfo = listAOIInfo.FirstOrDefault(o => o.Name == oMapID.AOI && o.ParentID == oInstanceInfo.GFID);
                            if (oAOIInfo == null)
                            {
                                oAOIInfo = listAOIInfo.FirstOrDefault(o => o.ParentID == oInstanceInfo.GFID);
                            }
                            if (oAOIInfo == null) continue;
                            #endregion

                            #region Get entry parameters
                            // Collects the per-ID values that CreatePropertySet copies into the
                            // inner property set.
                            var productLibraryInfo = new ProductLibraryInfo();
                            productLibraryInfo.UseGeographicExtent = oClassInfo.GeographicExtent;
                            productLibraryInfo.Rotation = oInstanceInfo.RotationAngle;
                            productLibraryInfo.ReferenceScale = oAOIInfo.MapScale;
                            // Argument {0} is the "::" separator, so the stored MapID has six
                            // parts built from OriginalName values, for example
                            // "Sol::Cls::Ser::Prd::Ins::Aoi". When the AOI fallback above was
                            // used, the last part is the name of the AOI actually chosen.
                            productLibraryInfo.MapID = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}", "::", oSolutionInfo.OriginalName, oClassInfo.OriginalName, oSeriesInfo.OriginalName,
                                                                     oProductInfo.OriginalName, oInstanceInfo.OriginalName, oAOIInfo.OriginalName);
                            productLibraryInfo.AOIGeometry = oAOIInfo.AOIGeometry;

                            // The instance's SpatialReferenceID selects the spatial reference.
                            // With no match the property is set to null rather than skipped.
                            PL_SpatialReferenceInfo oSpatialReferenceInfo = listSpatialReferenceInfo.FirstOrDefault(o => o.GFID == oInstanceInfo.SpatialReferenceID);
                            productLibraryInfo.SpatialReference = oSpatialReferenceInfo == null ? null : oSpatialReferenceInfo.SpatialReference;
                            #endregion

                            #region Get Extraction queries

                            // Datasets of the class's data model version that are feature classes.
                            // Only these can receive a query in oDictionary, because every later
                            // lookup goes through listClassDatasets.
                            var listClassDatasets = listDatasetInfo.Where(o => o.DatasetType == (int)esriDatasetType.esriDTFeatureClass && o.ModelVersionID == oClassInfo.DMVID).ToList();
                            var ipClassDatasetsGFIDList = listClassDatasets.Select(o => o.GFID).ToList();
                            // Adding c_str_NullGFID keeps relationship rows with that destination
                            // in the next filter. Those rows carry the class-level queries handled
                            // below.
                            ipClassDatasetsGFIDList.Add(c_str_NullGFID);
                            // Relationship rows run from the class's PCVID, compared without case
                            // through ToUpper, to one of the datasets above. Their GFIDs are the
                            // class-version-dataset IDs that query, exclusion and extraction rows
                            // point to.
                            var listClassVersionRelationship = listRelationShipInfo.Where(
                                o => o.OriginID.ToUpper() == oClassInfo.PCVID.ToUpper() && ipClassDatasetsGFIDList.Contains(o.DestinationID)).ToList();
                            var oClassVersionDatasetIDList = listClassVersionRelationship.Select(o => o.GFID).ToList();

                            // Extraction queries whose EntryPath is contained by the map ID and
                            // whose relationship belongs to this class version. They are sorted
                            // shortest path first, so when two target the same dataset, the longer
                            // path is written later and wins.
                            var listClassVersionExtractionQueryInfo = listExtractionQueryInfo.Where(
                                o => oMapID.Contains(o.EntryPath) && oClassVersionDatasetIDList.Contains(o.ClassVersionDatasetID))
                                .OrderBy(o => o.EntryPath.Length)
                                .ToList();
                            // Class-version queries whose type IDs are empty or equal the resolved
                            // entries' EntryTypeIDs. They are ordered by ObjectID from high to
                            // low, so FirstOrDefault below takes the highest. In the loop further
                            // down, the lowest ObjectID is written last for a given dataset.
                            var listClassVersionQueries = listClassVersionQueryInfo.Where(
                                o => (o.SeriesTypeID == "" || o.SeriesTypeID == oSeriesInfo.EntryTypeID)
                                    && (o.ProductTypeID == "" || o.ProductTypeID == oProductInfo.EntryTypeID)
                                    && (o.InstanceTypeID == "" || o.InstanceTypeID == oInstanceInfo.EntryTypeID)
                                    && (o.AOITypeID == "" || o.AOITypeID == oAOIInfo.EntryTypeID)
                                    && oClassVersionDatasetIDList.Contains(o.ClassVersionDatasetID))
                                .OrderByDescending(o => o.ObjectID).ToList();
                            // Maps dataset name to SQL statement. It is filled in three passes:
                            // class-level query, then class-version queries, then extraction
                            // queries. Each write uses the indexer, so a later pass replaces an
                            // earlier one for the same dataset name.
                            var oDictionary = new Dictionary<string, IPLTSSQLStatement>();

                            #region Update oDictionary with extraction query
                            // Relationship rows pointing at c_str_NullGFID rather than a dataset.
                            // A matching class-version query applies to every dataset of the class
                            // that is not excluded.
                            var ipNullClassVersionDatasetIDList = listClassVersionRelationship.Where(o => o.DestinationID == c_str_NullGFID).Select(o => o.GFID).ToList();
                            var oClassQuery = listClassVersionQueries.FirstOrDefault(o => ipNullClassVersionDatasetIDList.Contains(o.ClassVersionDatasetID));
                            if (oClassQuery != null)
                            {
                                // Datasets whose relationship GFID appears in the exclusion table
                                // do not get the class-level query. The null-destination rows pass
                                // the filter, but they find no dataset and are skipped inside the
                                // loop.
                                var ipExclusionRelationshipList = listExclusionInfo.Select(o => o.ClassVersionDatasetID).ToList();
                                var listClassDS = listClassVersionRelationship.Where(o => !ipExclusionRelationshipList.Contains(o.GFID) || o.DestinationID == c_str_NullGFID).ToList();
                                foreach (PL_RelationShipInfo oRelInfo in listClassDS)
                                {
                                    PL_DatasetInfo oDataset = listClassDatasets.FirstOrDefault(o => o.GFID == oRelInfo.DestinationID);
                                    if (oDataset != null)
                                    {
                                        oDictionary[oDataset.Name] = oClassQuery.Query;
                                    }
                                }
                            }
                            // Class-level queries are removed here so the next loop handles only
                            // queries tied to a single dataset.
                            listClassVersionQueries.RemoveAll(o => ipNullClassVersionDatasetIDList.Contains(o.ClassVersionDatasetID));

                            // Update oDictionary with ClassVersion queries
                            foreach (var oClassVersionQuery in listClassVersionQueries)
                            {
                                // Each query reaches its dataset name through relationship GFID
                                // and then destination ID. A query without a relationship or
                                // dataset in this class version is dropped.
                                var oRelInfo = listClassVersionRelationship.FirstOrDefault(o => o.GFID == oClassVersionQuery.ClassVersionDatasetID);
                                if (oRelInfo != null)
                                {
                                    var oDataset = listClassDatasets.FirstOrDefault(o => o.GFID == oRelInfo.DestinationID);
                                    if (oDataset != null)
                                    {
                                        oDictionary[oDataset.Name] = oClassVersionQuery.Query;
                                    }
                                }
                            }

                            // Extraction queries go last and in order of path length, so a query
                            // for a specific entry replaces class-version queries for the same
                            // dataset.
                            foreach (var oClassVersionExtractionQuery in listClassVersionExtractionQueryInfo)
                            {
                                var oRelInfo = listClassVersionRelationship.FirstOrDefault(o => o.GFID == oClassVersionExtractionQuery.ClassVersionDatasetID);
                                if (oRelInfo != null)
                                {
                                    var oDataset = listClassDatasets.FirstOrDefault(o => o.GFID == oRelInfo.DestinationID);
                                    if (oDataset != null)
                                    {
                                        oDictionary[oDataset.Name] = oClassVersionExtractionQuery.Query;
                                    }
                                }
                            }
                            #endregion
                            productLibraryInfo.ExtractionQueryDictionary = oDictionary;
                            #endregion

                            // Keyed by the requested string rather than the rebuilt MapID, so
                            // CreatePropertySet can find it. A repeated ID in the input overwrites
                            // its own earlier result.
                            dicProductLibraryInfo[strMapID] = productLibraryInfo;
                        }
                    }

                    DateTime endTime = DateTime.Now;
                    TimeSpan timeSpan = endTime - startTime;

                    #region Write to output property set
                    // CreatePropertySet walks ipMapIDs again, so the result has one entry for each
                    // requested ID, whether or not it resolved.
                    retVal = CreatePropertySet(dicProductLibraryInfo, ipMapIDs);
                    #endregion Write to output property set

                    w = null;
                }
                else
                {
                    // A null workspace gives the same per-ID workspace error as missing tables.
                    for (int i = 0; i < ipMapIDs.Count; i++)
                    {
                        var strMapID = ipMapIDs.GetString(i);
                        IPropertySet pLocalSet = new PropertySetClass();
                        pLocalSet.SetProperty(c_str_PropertyError, ("Invalid Product Library Workspace"));
                        retVal.SetProperty(strMapID, pLocalSet);
                    }
                }
            }
            catch (Exception ex)
            {
                // After a handled exception the caller receives retVal as it stood, usually the
                // empty property set created at the start.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Copies the whole library into the destination workspace inside one edit operation. One
        /// AIS_AOI feature is written for each AOI whose instance, product and series resolve. One
        /// AIS_ExtractionQuery row is written for each extraction query that matches an entry and
        /// dataset. Tagged rows are written for each class-version query that has at least one type
        /// ID. It returns an error text for invalid workspaces, and "" when it finishes or when an
        /// exception is handled.
        /// </summary>
        public string MigrateProductLibraryInfo(IWorkspace ipProductLibraryWorkspace, IWorkspace ipDestinationWorkspace)
        {
            IPropertySet retVal = new PropertySetClass();
            //Activate Edit Session
            IWorkspaceEdit pWorkspaceEdit = null;
            // Records whether this call opened the edit session, so that only then does it stop
            // the session, saving on success and discarding on failure.
            bool blnStartEditing = false;
            try
            {
                #region Read ProductLibrary table info
                var listSolutionInfo = new List<PL_SolutionInfo>();
                var listClassInfo = new List<PL_ClassInfo>();
                var listClassVersionQueryInfo = new List<PL_ClassVersionQueryInfo>();
                var listDatasetInfo = new List<PL_DatasetInfo>();
                var listExtractionQueryInfo = new List<PL_ExtractionQueryInfo>();
                var listRelationShipInfo = new List<PL_RelationShipInfo>();
                var listExclusionInfo = new List<PL_ExclusionInfo>();
                var listSpatialReferenceInfo = new List<PL_SpatialReferenceInfo>();
                var listSeriesInfo = new List<PL_SeriesInfo>();
                var listProductInfo = new List<PL_ProductInfo>();
                var listInstanceInfo = new List<PL_InstanceInfo>();
                var listAOIInfo = new List<PL_AOIInfo>();
                DateTime startTime = DateTime.Now;

                IGPUtilities4 gpUtilities4 = Activator.CreateInstance<GPUtilitiesClass>() as IGPUtilities4;

                // Read all the values that are needed from each of the feature classes
                Dictionary<string, ProductLibraryInfo> dicProductLibraryInfo = new Dictionary<string, ProductLibraryInfo>();

                // Both workspaces are required. Otherwise the method returns the workspace error
                // without reading or writing anything.
                if (ipProductLibraryWorkspace != null && ipDestinationWorkspace != null)
                {
                    IAeroQualifiedName w = new AeroQualifiedName(ipProductLibraryWorkspace, false);
                    IAeroQualifiedName wDestination = new AeroQualifiedName(ipDestinationWorkspace, false);

                    // Fields the destination AOI feature class must have. GetFieldIndices throws
                    // if any is absent, before the edit session starts, so the catch block finds
                    // no edit to undo.
                    string[] destinationTableFieldNames = new[] {                        
                        c_str_PropertyMapID,
                        c_str_PropertyRotation,
                        c_str_PropertyReferenceScale,
                        c_str_FieldSpatialRef,
                        c_str_PropertyUseGeographicExtent,
                        c_str_Field_Tag
                    };

                    string[] extractionQueryTableFieldNames = new[] {
                        c_str_Field_Tag,
                        c_str_Field_WhereClause,
                        c_str_Field_TableName,
                        c_str_Field_FromClause
                    };

                    // The destination must already contain the AIS_AOI feature class and the
                    // AIS_ExtractionQuery table. Nothing is created when they are absent.
                    IFeatureClass aoiFeatureClass = wDestination.GetFeatureClass(c_str_AOI_FeatureClassName);
                    ITable extractionTable = wDestination.GetTable(c_str_TABLE_EXTRACTIONQUERY);

                    if (aoiFeatureClass == null || extractionTable == null)
                    {
                        return "Invalid Destination Workspace.";
                    }

                    // Field indices are resolved once and reused for every feature and row created
                    // below.
                    Dictionary<string, int> fieldIndexDictionary = GetFieldIndices(aoiFeatureClass.Fields, destinationTableFieldNames);
                    Dictionary<string, int> extractionQueryTableFields = GetFieldIndices(extractionTable.Fields, extractionQueryTableFieldNames);

                    #region Workspace query
                    ITable tableClassVersionQueryTable = w.GetTable(c_str_TABLE_PLCLASSVERSIONQUERY);
                    ITable tableDatasetTable = w.GetTable(c_str_TABLE_PLDATASET);
                    ITable tableExclusionTable = w.GetTable(c_str_TABLE_PLEXTRACTIONEXCLUSION);
                    ITable tableExtractionQueryTable = w.GetTable(c_str_TABLE_PLEXTRACTIONQUERY);
                    ITable tableProductClassTable = w.GetTable(c_str_TABLE_PLPRODUCTCLASS);
                    ITable tableQueryTable = w.GetTable(c_str_TABLE_PLCLASSVERSIONQUERY);
                    ITable tableRelationShipTable = w.GetTable(c_str_TABLE_PLRELATIONSHIP);
                    ITable tableSolutionTable = w.GetTable(c_str_TABLE_PLSOLUTION);
                    ITable tableSpatialReferenceTable = w.GetTable(c_str_TABLE_PLSPATIALREFERENCE);

                    // Same nine-table check as in PopulateProductLibraryInfo, returned here as a
                    // message string.
                    if (tableClassVersionQueryTable == null || tableDatasetTable == null || tableExclusionTable == null || tableExtractionQueryTable == null ||
                        tableProductClassTable == null || tableQueryTable == null || tableRelationShipTable == null || tableSolutionTable == null || tableSpatialReferenceTable == null)
                    {
                        return "Invalid Product Library Workspace";
                    }

                    var xmlSerializer = new XMLSerializerClass();
                    var jsonConverter = new JSONConverterGeometryClass();
                    var jsonWriter = new JSONWriterClass();

                    //Edit Session
                    pWorkspaceEdit = ipDestinationWorkspace as IWorkspaceEdit;
                    // If the destination is already being edited, the method joins that session
                    // and only wraps its writes in an edit operation. Stopping and saving the
                    // session is then left to whoever started it.
                    if (!pWorkspaceEdit.IsBeingEdited())
                    {
                        pWorkspaceEdit.StartEditing(false);
                        blnStartEditing = true;
                    }
                    // All features and rows below are created inside this single edit operation,
                    // so AbortEditOperation in the catch block undoes every write of the run at
                    // once.
                    pWorkspaceEdit.StartEditOperation();

                    // Shared tables are read only after editing starts, so a missing field in them
                    // also goes through the abort path in the catch block.
                    var tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_CLASSVERSIONDATASETID, c_str_FIELD_ENTRYPATH, c_str_FIELD_QUERY };
                    listExtractionQueryInfo = GetInfoList<PL_ExtractionQueryInfo>(tableExtractionQueryTable, tableName, "",
                        PL_ExtractionQueryInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_CLASSVERSIONDATASETID };
                    listExclusionInfo = GetInfoList<PL_ExclusionInfo>(tableExclusionTable, tableName, "",
                        PL_ExclusionInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_CLASSVERSIONDATASETID, c_str_FIELD_SERIESTYPEID, c_str_FIELD_PRODUCTTYPEID,
                                                             c_str_FIELD_INSTANCETYPEID, c_str_FIELD_AOITYPEID, c_str_FIELD_QUERY};
                    listClassVersionQueryInfo = GetInfoList<PL_ClassVersionQueryInfo>(tableClassVersionQueryTable, tableName, "",
                        PL_ClassVersionQueryInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_DATASETTYPE, c_str_FIELD_MODELVERSIONID };
                    listDatasetInfo = GetInfoList<PL_DatasetInfo>(tableDatasetTable, tableName, "",
                        PL_DatasetInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_ORIGINID, c_str_FIELD_DESTINATIONID, c_str_FIELD_TOOLID };
                    listRelationShipInfo = GetInfoList<PL_RelationShipInfo>(tableRelationShipTable, tableName, "",
                        PL_RelationShipInfo.Create);

                    tableName = new string[] {c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_DEFAULTDMVID, 
                                                              c_str_FIELD_DEFAULTPCVID, c_str_FIELD_GEOGRAPHICEXTENT, c_str_FIELD_PARENTID};
                    listClassInfo = GetInfoList<PL_ClassInfo>(tableProductClassTable, tableName, "",
                        PL_ClassInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME };
                    listSolutionInfo = GetInfoList<PL_SolutionInfo>(tableSolutionTable, tableName, "",
                        PL_SolutionInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_SPATIALREFERENCE };
                    listSpatialReferenceInfo = GetInfoList<PL_SpatialReferenceInfo>(tableSpatialReferenceTable, tableName, "",
                        PL_SpatialReferenceInfo.Create);

                    var dicSeries = new Dictionary<string, List<PL_SeriesInfo>>();
                    var dicProduct = new Dictionary<string, List<PL_ProductInfo>>();
                    var dicInstance = new Dictionary<string, List<PL_InstanceInfo>>();
                    var dicAOI = new Dictionary<string, List<PL_AOIInfo>>();

                    
                    #endregion Workspace query

                    string[] seriesTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID };
                    string[] productTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID };
                    string[] instanceTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID, c_str_FIELD_ROTATIONANGLE, c_str_FIELD_SERIESID, c_str_FIELD_SPATIALREFERENCEID };
                    string[] aoiTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID, c_str_FIELD_REFERENCESCALE, c_str_FIELD_SERIESID, c_str_FIELD_PRODUCTID };
                    
                    // basicEntryList holds classes and all lower entries so extraction queries can
                    // be matched by entry path. entryList holds only series, product, instance and
                    // AOI entries for the type-ID filtering of class-version queries.
                    List<PL_BasicEntryInfo> basicEntryList = new List<PL_BasicEntryInfo>();
                    List<PL_EntryInfo> entryList = new List<PL_EntryInfo>();
                    // Classes are visited only under a solution whose GFID equals their ParentID.
                    // A class whose parent matches no solution is neither migrated nor added to
                    // the entry lists.
                    foreach (var oSolutionInfo in listSolutionInfo)
                    {
                        foreach (var oClassInfo in listClassInfo.Where(o => o.ParentID == oSolutionInfo.GFID))
                        {
                            // The class gets its EntryPath from its solution, and the loops below
                            // then set paths for series, products, instances and AOIs.
                            oClassInfo.SetEntryPath(oSolutionInfo);
                            basicEntryList.Add(oClassInfo);
                            // Each listed class must have all four per-class tables. A null table
                            // reaches GetInfoList, and its exception lands in the catch block,
                            // which aborts the edit operation.
                            var tableSeriesTable = w.GetTable(string.Format("{0}{1}{2}", c_str_TABLE_PREFIX_PL, oClassInfo.Name, c_str_TABLE_SUFFIX_SERIES));
                            var tableProductTable = w.GetTable(string.Format("{0}{1}{2}", c_str_TABLE_PREFIX_PL, oClassInfo.Name, c_str_TABLE_SUFFIX_PRODUCT));
                            var tableInstanceTable = w.GetTable(string.Format("{0}{1}{2}", c_str_TABLE_PREFIX_PL, oClassInfo.Name, c_str_TABLE_SUFFIX_INSTANCE));
                            var featureclassAOIFeatureClass = w.GetFeatureClass(string.Format("{0}{1}{2}", c_str_TABLE_PREFIX_PL, oClassInfo.Name, c_str_TABLE_SUFFIX_AOI));
                            var classSeriesInfo = GetInfoList<PL_SeriesInfo>(tableSeriesTable, seriesTableName, "", PL_SeriesInfo.Create);
                            var classProductInfo = GetInfoList<PL_ProductInfo>(tableProductTable, productTableName, "", PL_ProductInfo.Create);
                            var classInstanceInfo = GetInfoList<PL_InstanceInfo>(tableInstanceTable, instanceTableName, "", PL_InstanceInfo.Create);
                            var classAOIInfo = GetInfoListFeature<PL_AOIInfo>(featureclassAOIFeatureClass, aoiTableName, "", PL_AOIInfo.Create);

                            // Series paths are set from the class. Each later level gets the list
                            // of the level processed just before it, whose paths the previous loop
                            // has already set, so these four loops must stay in this order.
                            foreach (PL_EntryInfo oSeriesInfo in classSeriesInfo)
                            {
                                oSeriesInfo.SetEntryPath(oClassInfo);
                                basicEntryList.Add(oSeriesInfo);
                                entryList.Add(oSeriesInfo);
                            }
                            foreach (PL_EntryInfo oProductInfo in classProductInfo)
                            {
                                oProductInfo.SetEntryPath(classSeriesInfo.Select<PL_SeriesInfo, PL_EntryInfo>(o => o).ToList());
                                basicEntryList.Add(oProductInfo);
                                entryList.Add(oProductInfo);
                            }
                            foreach (PL_EntryInfo oInstanceInfo in classInstanceInfo)
                            {
                                oInstanceInfo.SetEntryPath(classProductInfo.Select<PL_ProductInfo, PL_EntryInfo>(o => o).ToList());
                                basicEntryList.Add(oInstanceInfo);
                                entryList.Add(oInstanceInfo);
                            }
                            foreach (PL_EntryInfo oAOIInfo in classAOIInfo)
                            {
                                oAOIInfo.SetEntryPath(classInstanceInfo.Select<PL_InstanceInfo, PL_EntryInfo>(o => o).ToList());
                                basicEntryList.Add(oAOIInfo);
                                entryList.Add(oAOIInfo);
                            }
                            listAOIInfo.AddRange(classAOIInfo);
                            listInstanceInfo.AddRange(classInstanceInfo);
                            listProductInfo.AddRange(classProductInfo);
                            listSeriesInfo.AddRange(classSeriesInfo);

                            // One destination feature per AOI. The AOI's instance, product and
                            // series are looked up by GFID within this class's lists, and an AOI
                            // with a broken chain is skipped.
                            foreach (var oAOIInfo in classAOIInfo)
                            {
                                #region Read implicit values
                                PL_InstanceInfo oInstanceInfo = classInstanceInfo.FirstOrDefault(o => o.GFID == oAOIInfo.ParentID);
                                if (oInstanceInfo == null)
                                    continue;
                                PL_ProductInfo oProductInfo = classProductInfo.FirstOrDefault(o => o.GFID == oInstanceInfo.ParentID);
                                if (oProductInfo == null)
                                    continue;
                                PL_SeriesInfo oSeriesInfo = classSeriesInfo.FirstOrDefault(o => o.GFID == oProductInfo.ParentID);
                                if (oSeriesInfo == null)
                                    continue;
                                // The spatial reference is looked up by the instance's
                                // SpatialReferenceID. When none matches, the SpatialRef field is
                                // left unset on the new feature.
                                PL_SpatialReferenceInfo oSpatialReferenceInfo = listSpatialReferenceInfo.FirstOrDefault(o => o.GFID == oInstanceInfo.SpatialReferenceID);
                                var aoiRow = aoiFeatureClass.CreateFeature();
                                // Five parts joined by "::" without the AOI, for example
                                // "Sol::Cls::Ser::Prd::Ins". It is built from Name values, whereas
                                // PopulateProductLibraryInfo uses OriginalName. All AOIs of one
                                // instance get the same MapID.
                                string mapIDValue = string.Join("::", new string[] { oSolutionInfo.Name, oClassInfo.Name, oSeriesInfo.Name, oProductInfo.Name, oInstanceInfo.Name });
                                aoiRow.set_Value(fieldIndexDictionary[c_str_PropertyMapID],mapIDValue );
                                aoiRow.set_Value(fieldIndexDictionary[c_str_PropertyRotation],oInstanceInfo.RotationAngle );
                                aoiRow.set_Value(fieldIndexDictionary[c_str_PropertyReferenceScale],oAOIInfo.MapScale );
                                // The boolean is stored as 1 or 0.
                                aoiRow.set_Value(fieldIndexDictionary[c_str_PropertyUseGeographicExtent], oClassInfo.GeographicExtent ? 1 : 0);
                                // Tag holds class and series names joined by ";", for example
                                // "Cls;Ser".
                                aoiRow.set_Value(fieldIndexDictionary[c_str_Field_Tag], string.Format("{0};{1}", oClassInfo.Name, oSeriesInfo.Name));
                                if (oSpatialReferenceInfo != null && oSpatialReferenceInfo.SpatialReference != null)
                                {
                                    string strXML = xmlSerializer.SaveToString(oSpatialReferenceInfo.SpatialReference, null, null);
                                    IJSONObject output = new JSONObjectClass();
                                    // The JSON converter fills output with the spatial reference
                                    // in JSON form, and ToJSONString turns that into the text
                                    // stored in SpatialRef.
                                    jsonConverter.QueryJSONSpatialReference(oSpatialReferenceInfo.SpatialReference, output);
                                    var strJSON = output.ToJSONString(null);
                                    strXML = strXML.Replace("&quot;", "\"");
                                    strXML = strXML.Replace("10.5", "2.5.0");
                                    aoiRow.set_Value(fieldIndexDictionary[c_str_FieldSpatialRef], strJSON);
                                }

                                // Shape takes the AOI geometry and Store writes the feature.
                                // Releasing the COM object right away keeps large libraries from
                                // holding many rows until garbage collection.
                                aoiRow.Shape = oAOIInfo.AOIGeometry;
                                aoiRow.Store();
                                Marshal.ReleaseComObject(aoiRow);
                                aoiRow = null;
                                #endregion
                            }
                        }
                    }

                    // Each extraction query is matched to an entry whose EntryPath equals its own,
                    // ignoring case. Queries that match no entry write no row.
                    foreach (var oExtractionQueryInfo in listExtractionQueryInfo)
                    {
                        string strTag = "";
                        var oBasicEntryInfo = basicEntryList.FirstOrDefault(o => o.EntryPath.ToUpper() == oExtractionQueryInfo.EntryPath.ToUpper());
                        if(oBasicEntryInfo != null)
                        {
                            // Tags come from the entry path's parts after the solution, skipping
                            // empty ones. A product entry gives "Cls;Ser;Prd" and a class entry
                            // gives just "Cls".
                            var oMapID = new PL_MapID(oBasicEntryInfo.EntryPath);
                            var listTags = new List<string>();
                            if (!string.IsNullOrEmpty(oMapID.Class)) listTags.Add(oMapID.Class);
                            if (!string.IsNullOrEmpty(oMapID.Series)) listTags.Add(oMapID.Series);
                            if (!string.IsNullOrEmpty(oMapID.Product)) listTags.Add(oMapID.Product);
                            if (!string.IsNullOrEmpty(oMapID.Instance)) listTags.Add(oMapID.Instance);
                            if (!string.IsNullOrEmpty(oMapID.AOI)) listTags.Add(oMapID.AOI);
                            strTag = string.Join(";", listTags.ToArray());

                            // The relationship GFID leads to the dataset. Unlike the class-version
                            // pass below, a query without a dataset writes nothing here and is not
                            // stored under "ALL".
                            PL_RelationShipInfo oRelInfo = listRelationShipInfo.FirstOrDefault(o => o.GFID == oExtractionQueryInfo.ClassVersionDatasetID);
                            if (oRelInfo != null)
                            {
                                PL_DatasetInfo oDataset = listDatasetInfo.FirstOrDefault(o => o.GFID == oRelInfo.DestinationID);
                                if (oDataset != null)
                                {
                                    string strTableName = oDataset.Name;
                                    string strWhereClause = oExtractionQueryInfo.Query.WhereClause;
                                    var listTables = new List<string>();
                                    // FromClause lists every table of the statement joined by
                                    // commas, so a statement over tables A and B gives "A,B".
                                    for (int iIndex = 0; iIndex < oExtractionQueryInfo.Query.TableCount; ++iIndex)
                                    {
                                        listTables.Add(oExtractionQueryInfo.Query.get_Table(iIndex));
                                    }
                                    string fromClause = string.Join(",", listTables.ToArray());
                                    var newRow = extractionTable.CreateRow();
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_TableName], strTableName);
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_WhereClause], strWhereClause);
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_FromClause], fromClause);
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_Tag], strTag);
                                    newRow.Store();
                                    Marshal.ReleaseComObject(newRow);
                                    newRow = null;
                                }
                            }
                        }
                    }
                    // Class-version queries become tagged rows for every entry of their class that
                    // passes the type filters.
                    foreach (var oQueryInfo in listClassVersionQueryInfo)
                    {
                        PL_RelationShipInfo oRelInfo = listRelationShipInfo.FirstOrDefault(o => o.GFID == oQueryInfo.ClassVersionDatasetID);
                        if (oRelInfo == null) continue;
                        // The class is found by comparing its PCVID with the relationship's
                        // OriginID exactly, with no case folding.
                        var oClassInfo = listClassInfo.FirstOrDefault(o => o.PCVID == oRelInfo.OriginID);
                        if (oClassInfo == null) continue;
                        // Filtering works on a copy, so each RemoveAll below narrows the copy
                        // while the Any lookups still search the full entryList.
                        var oEntryInfoList = entryList.ToList();
                        bool hasAOITypeID = false;
                        bool hasInstanceTypeID = false;
                        bool hasProductTypeID = false;
                        bool hasSeriesTypeID = false;
                        // Each non-empty type ID keeps only the entries of that entry type and the
                        // entries below one of them, so several type IDs keep, for example, the
                        // products of the product type in a series of the series type. Empty
                        // type IDs filter nothing.
                        if (!string.IsNullOrEmpty(oQueryInfo.AOITypeID))
                        {
                            hasAOITypeID = true;
                            // Appending "::" to both paths stops partial-name matches. For an
                            // entry "S::C::Ser1::P1" and a typed entry "S::C::Ser1",
                            // "S::C::Ser1::P1::" starts with "S::C::Ser1::" and is kept. A typed
                            // entry "S::C::Ser10" would not match "S::C::Ser1::".
                            oEntryInfoList.RemoveAll(o => !entryList.Any(e => e.EntryTypeID == oQueryInfo.AOITypeID && (o.EntryPath + "::").StartsWith(e.EntryPath + "::")));
                        }
                        if (!string.IsNullOrEmpty(oQueryInfo.InstanceTypeID))
                        {
                            hasInstanceTypeID = true;
                            oEntryInfoList.RemoveAll(o => !entryList.Any(e => e.EntryTypeID == oQueryInfo.InstanceTypeID && (o.EntryPath + "::").StartsWith(e.EntryPath + "::")));
                        }
                        if (!string.IsNullOrEmpty(oQueryInfo.ProductTypeID))
                        {
                            hasProductTypeID = true;
                            oEntryInfoList.RemoveAll(o => !entryList.Any(e => e.EntryTypeID == oQueryInfo.ProductTypeID && (o.EntryPath + "::").StartsWith(e.EntryPath + "::")));
                        }
                        if (!string.IsNullOrEmpty(oQueryInfo.SeriesTypeID))
                        {
                            hasSeriesTypeID = true;
                            oEntryInfoList.RemoveAll(o => !entryList.Any(e => e.EntryTypeID == oQueryInfo.SeriesTypeID && (o.EntryPath + "::").StartsWith(e.EntryPath + "::")));
                        }
                        // A query with every type ID empty passes none of the flags and writes no
                        // rows in this pass.
                        if (hasSeriesTypeID || hasProductTypeID || hasInstanceTypeID || hasAOITypeID)
                        {
                            var listTags = new List<string>();
                            foreach (var oEntryInfo in oEntryInfoList)
                            {
                                var oMapID = new PL_MapID(oEntryInfo.EntryPath);
                                var listTag = new List<string>();
                                // Entries of other classes are skipped. The class name is compared
                                // ignoring case.
                                if (!string.IsNullOrEmpty(oMapID.Class))
                                {
                                    if (string.Equals(oMapID.Class, oClassInfo.Name, StringComparison.InvariantCultureIgnoreCase))
                                        listTag.Add(oMapID.Class);
                                    else
                                        continue;
                                }
                                    
                                // Only levels whose type ID is set add a name. With just
                                // ProductTypeID set, a product "S::C::Ser1::P1" and its instance
                                // "S::C::Ser1::P1::I1" both give "C;P1", and the Distinct below
                                // writes that tag only once.
                                if (!string.IsNullOrEmpty(oMapID.Series) & hasSeriesTypeID) listTag.Add(oMapID.Series);
                                if (!string.IsNullOrEmpty(oMapID.Product) & hasProductTypeID) listTag.Add(oMapID.Product);
                                if (!string.IsNullOrEmpty(oMapID.Instance) & hasInstanceTypeID) listTag.Add(oMapID.Instance);
                                if (!string.IsNullOrEmpty(oMapID.AOI) & hasAOITypeID) listTag.Add(oMapID.AOI);
                                // Distinct inside the tag drops repeated names, so a series named
                                // like its class gives "C" instead of "C;C".
                                listTags.Add(string.Join(";", listTag.Distinct().ToArray()));
                            }

                            if (oRelInfo != null)
                            {
                                var oDataset = listDatasetInfo.FirstOrDefault(o => o.GFID == oRelInfo.DestinationID);
                                // "ALL" is written when the relationship's destination is no
                                // dataset, as with relationship rows that point at c_str_NullGFID.
                                string strTableName = "ALL";
                                if (oDataset != null)
                                {
                                    strTableName = oDataset.Name;
                                }
                                string strWhereClause = oQueryInfo.Query.WhereClause;
                                var listTables = new List<string>();
                                for (int iIndex = 0; iIndex < oQueryInfo.Query.TableCount; ++iIndex)
                                {
                                    listTables.Add(oQueryInfo.Query.get_Table(iIndex));
                                }
                                string fromClause = string.Join(",", listTables.ToArray());
                                // One row per distinct tag, all sharing the same table name, where
                                // clause and from clause.
                                foreach (var strTag in listTags.Distinct())
                                {
                                    var newRow = extractionTable.CreateRow();
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_TableName], strTableName);
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_WhereClause], strWhereClause);
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_FromClause], fromClause);
                                    newRow.set_Value(extractionQueryTableFields[c_str_Field_Tag], strTag);
                                    newRow.Store();
                                    Marshal.ReleaseComObject(newRow);
                                    newRow = null;
                                }
                            }
                        }
                    }

                    DateTime endTime = DateTime.Now;
                    TimeSpan timeSpan = endTime - startTime;
                    w = null;
                    wDestination = null;
                    // StopEditOperation commits this run's writes. StopEditing(true) saves the
                    // session only when this call opened it.
                    if (pWorkspaceEdit != null)
                    {
                        pWorkspaceEdit.StopEditOperation();
                        if (blnStartEditing)
                        {
                            pWorkspaceEdit.StopEditing(true);
                        }
                    }
                }
                else
                {
                    // Reached when either workspace argument is null.
                    return "Invalid Product Library Workspace";
                }
                #endregion Read ProductLibrary table info
            }
            catch (Exception ex)
            {
                // AbortEditOperation undoes every row and feature created in this run. A session
                // opened by this call is then closed without saving. The method then falls through
                // to return "", the same value as a completed run.
                if (pWorkspaceEdit != null)
                {
                    pWorkspaceEdit.AbortEditOperation();

                    if (blnStartEditing)
                    {
                        pWorkspaceEdit.StopEditing(false);
                    }
                }
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return "";
        }

        /// <summary>
        /// Returns AOI geometries keyed by "::"-joined entry names for the requested map IDs. It
        /// needs only the solution and product class tables plus each class's per-class tables. IDs
        /// that do not resolve are simply absent from the result, with no Error entry. A null
        /// workspace gives an empty property set.
        /// </summary>
        public IPropertySet PopulateProductLibraryGeometryInfo(IWorkspace ipProductLibraryWorkspace, IStringArray ipMapIDs)
        {
            IPropertySet retVal = new PropertySetClass();
            try
            {
                if (ipProductLibraryWorkspace != null)
                {
                    #region Workspace query
                    var listSolutionInfo = new List<PL_SolutionInfo>();
                    var listClassInfo = new List<PL_ClassInfo>();

                    IAeroQualifiedName w = new AeroQualifiedName(ipProductLibraryWorkspace, false);

                    ITable tableSolutionTable = w.GetTable(c_str_TABLE_PLSOLUTION);
                    ITable tableProductClassTable = w.GetTable(c_str_TABLE_PLPRODUCTCLASS);

                    // With either table absent, every requested ID gets an inner set holding only
                    // the workspace error, and the method returns.
                    if (tableProductClassTable == null || tableSolutionTable == null)
                    {
                        for (int i = 0; i < ipMapIDs.Count; i++)
                        {
                            string strMapID = ipMapIDs.get_Element(i);
                            IPropertySet pLocalSet = new PropertySetClass();
                            pLocalSet.SetProperty(c_str_PropertyError, ("Invalid Product Library Workspace"));
                            retVal.SetProperty(strMapID, pLocalSet);
                        }
                        return retVal;
                    }

                    var tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_DEFAULTDMVID,
                                                              c_str_FIELD_DEFAULTPCVID, c_str_FIELD_GEOGRAPHICEXTENT, c_str_FIELD_PARENTID };
                    listClassInfo = GetInfoList<PL_ClassInfo>(tableProductClassTable, tableName, "",
                        PL_ClassInfo.Create);

                    tableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME };
                    listSolutionInfo = GetInfoList<PL_SolutionInfo>(tableSolutionTable, tableName, "",
                        PL_SolutionInfo.Create);

                    var dicSeries = new Dictionary<string, List<PL_SeriesInfo>>();
                    var dicProduct = new Dictionary<string, List<PL_ProductInfo>>();
                    var dicInstance = new Dictionary<string, List<PL_InstanceInfo>>();
                    var dicAOI = new Dictionary<string, List<PL_AOIInfo>>();

                    
                    #endregion Workspace query

                    string[] seriesTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID };
                    string[] productTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID };
                    string[] instanceTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID, c_str_FIELD_ROTATIONANGLE, c_str_FIELD_SERIESID, c_str_FIELD_SPATIALREFERENCEID };
                    string[] aoiTableName = new string[] { c_str_FIELD_GFID, c_str_FIELD_NAME, c_str_FIELD_PARENTID, c_str_FIELD_ENTRYTYPEID, c_str_FIELD_REFERENCESCALE, c_str_FIELD_SERIESID, c_str_FIELD_PRODUCTID };

                    for (int iMapIDIndex = 0; iMapIDIndex < ipMapIDs.Count; ++iMapIDIndex)
                    {
                        string strMapID = ipMapIDs.get_Element(iMapIDIndex);

                        // The map ID is built with c_str_AOI_FeatureClassName_OLD as its second
                        // argument, whereas PopulateProductLibraryInfo uses the one-argument form.
                        var oMapID = new PL_MapID(strMapID, c_str_AOI_FeatureClassName_OLD);
                        if (oMapID.Valid)
                        {
                            #region Get Repeat entries
                            var oSolutionInfo = listSolutionInfo.FirstOrDefault(o => o.Name == oMapID.Solution);
                            if (oSolutionInfo == null) continue;
                            var oClassInfo = listClassInfo.FirstOrDefault(o => o.Name == oMapID.Class && o.ParentID == oSolutionInfo.GFID);
                            if (oClassInfo == null) continue;

                            List<PL_SeriesInfo> listSeriesInfo = null;
                            List<PL_ProductInfo> listProductInfo = null;
                            List<PL_InstanceInfo> listInstanceInfo = null;
                            List<PL_AOIInfo> listAOIInfo = null;
                            // Same per-class cache as in PopulateProductLibraryInfo. A class is
                            // cached only after all four of its tables were found.
                            if (dicSeries.ContainsKey(oMapID.Class))
                            {
                                listSeriesInfo = dicSeries[oMapID.Class];
                                listProductInfo = dicProduct[oMapID.Class];
                                listInstanceInfo = dicInstance[oMapID.Class];
                                listAOIInfo = dicAOI[oMapID.Class];
                            }
                            else
                            {
                                var tableSeriesTable = w.GetTable(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_SERIES));
                                var tableProductTable = w.GetTable(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_PRODUCT));
                                var tableInstanceTable = w.GetTable(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_INSTANCE));
                                var featureclassAOIFeatureClass = w.GetFeatureClass(string.Format("{0}{1}", oMapID.Class_FCName, c_str_TABLE_SUFFIX_AOI));
                                if (tableSeriesTable == null || tableProductTable == null || tableInstanceTable == null || featureclassAOIFeatureClass == null) continue;
                                listSeriesInfo = GetInfoList<PL_SeriesInfo>(tableSeriesTable, seriesTableName, "", PL_SeriesInfo.Create);
                                listProductInfo = GetInfoList<PL_ProductInfo>(tableProductTable, productTableName, "", PL_ProductInfo.Create);
                                listInstanceInfo = GetInfoList<PL_InstanceInfo>(tableInstanceTable, instanceTableName, "", PL_InstanceInfo.Create);
                                listAOIInfo = GetInfoListFeature<PL_AOIInfo>(featureclassAOIFeatureClass, aoiTableName, "", PL_AOIInfo.Create);

                                dicSeries.Add(oMapID.Class, listSeriesInfo);
                                dicProduct.Add(oMapID.Class, listProductInfo);
                                dicInstance.Add(oMapID.Class, listInstanceInfo);
                                dicAOI.Add(oMapID.Class, listAOIInfo);
                            }
                            var oSeriesInfo = listSeriesInfo.FirstOrDefault(o => o.Name == oMapID.Series && o.ParentID == oClassInfo.GFID);
                            if (oSeriesInfo == null) continue;
                            var oProductInfo = listProductInfo.FirstOrDefault(o => o.Name == oMapID.Product && o.ParentID == oSeriesInfo.GFID);
                            if (oProductInfo == null) continue;
                            var oInstanceInfo = listInstanceInfo.FirstOrDefault(o => o.Name == oMapID.Instance && o.ParentID == oProductInfo.GFID);
                            if (oInstanceInfo == null) continue;
                            // The AOI is not matched by name. The first AOI under the instance is
                            // always taken.
                            var oAOIInfo = listAOIInfo.FirstOrDefault(o => o.ParentID == oInstanceInfo.GFID);
                            if (oAOIInfo == null) continue;
                            #endregion

                            // Argument {0} is the "::" separator, so the key has the five parts
                            // of the requested ID, for example "Sol::Cls::Ser::Prd::Ins". When two
                            // IDs resolve to the same entries, the second SetProperty replaces the first.
                            string strGUID = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}", "::", oSolutionInfo.OriginalName, oClassInfo.OriginalName, oSeriesInfo.OriginalName,
                                                                                oProductInfo.OriginalName, oInstanceInfo.OriginalName, oAOIInfo.OriginalName);
                            // The value is the AOI geometry object itself, not a nested property
                            // set.
                            retVal.SetProperty(strGUID, oAOIInfo.AOIGeometry);
                        }
                    }
                    w = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return retVal;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Convert the Dictionary to IPropertySet
        /// </summary>
        /// <param name="ipReturnDictionary"></param>
        /// <param name="ipMapIDs"></param>
        /// <returns></returns>
        private IPropertySet CreatePropertySet(Dictionary<string, ProductLibraryInfo> ipReturnDictionary, IBSTRArray ipMapIDs)
        {
            // Builds one inner property set for each requested ID, in input order. IDs absent from
            // the dictionary get only an Error entry.
            IPropertySet retVal = new PropertySetClass();
            try
            {
                for (int i = 0; i < ipMapIDs.Count; i++)
                {
                    IPropertySet pLocalSet = new PropertySetClass();
                    var strMapID = ipMapIDs.GetString(i);

                    // Lookup uses the exact requested string, the same key
                    // PopulateProductLibraryInfo stored under.
                    if (ipReturnDictionary.ContainsKey(strMapID))
                    {
                        var productLibraryInfo = ipReturnDictionary[strMapID];
                        pLocalSet.SetProperty(c_str_PropertyMapID, productLibraryInfo.MapID);
                        pLocalSet.SetProperty(c_str_PropertyReferenceScale, productLibraryInfo.ReferenceScale);
                        pLocalSet.SetProperty(c_str_PropertyRotation, productLibraryInfo.Rotation);
                        pLocalSet.SetProperty(c_str_PropertyUseGeographicExtent, productLibraryInfo.UseGeographicExtent);
                        pLocalSet.SetProperty(c_str_PropertyAOIGeometry, productLibraryInfo.AOIGeometry);
                        // Extraction queries become a nested property set keyed by dataset name,
                        // each holding its SQL statement object.
                        IPropertySet extractionQueryPropertySet = GetExtractionQueryPropertySet(productLibraryInfo.ExtractionQueryDictionary);
                        pLocalSet.SetProperty(c_str_PropertyExtractionQuery, extractionQueryPropertySet);
                        pLocalSet.SetProperty(c_str_PropertySpatialReference, productLibraryInfo.SpatialReference);
                        pLocalSet.SetProperty(c_str_PropertyError, "");
                    }
                    else
                    {
                        // Covers every ID that failed validation or hierarchy resolution in
                        // PopulateProductLibraryInfo.
                        pLocalSet.SetProperty(c_str_PropertyError, ("Invalid MapID"));
                    }
                    retVal.SetProperty(strMapID, pLocalSet);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Copies each dataset-name and statement pair into a new property set. An empty dictionary
        /// gives an empty set.
        /// </summary>
        private IPropertySet GetExtractionQueryPropertySet(Dictionary<string, IPLTSSQLStatement> dictionary)
        {
            IPropertySet retVal = new PropertySetClass();
            try
            {
                foreach (var entry in dictionary)
                {
                    retVal.SetProperty(entry.Key, entry.Value);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Get a row cursor of a table. Get list of info based on the table and where clause.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ipTable"></param>
        /// <returns></returns>
        public List<T> GetInfoList<T>(ITable ipTable, string[] arrTableFieldNames, string strWhereClause, Func<IRow, Dictionary<string, int>, T> construct)
        {
            // Field indices are resolved before the cursor opens, so a missing field throws before
            // any row is read. Each row is passed with the name-to-index map to construct, which
            // builds one info object per row in cursor order.
            var retVal = new List<T>();
            Dictionary<string, int> fieldIndices = GetFieldIndices(ipTable.Fields, arrTableFieldNames);
            ICursor oCursor = GetCursor(ipTable, strWhereClause);
            // GetCursor asks for a recycling cursor, on which ArcObjects may reuse one row object
            // for each NextRow. construct therefore has to copy the values it needs rather than
            // keep the row. If GetCursor returned null after an error, NextRow throws and the
            // caller's catch handles it.
            IRow oRow = oCursor.NextRow();
            while (oRow != null)
            {
                retVal.Add(construct(oRow, fieldIndices));
                oRow = oCursor.NextRow();
            }
            return retVal;
        }

        /// <summary>
        /// Get a feature cursor of a feature class. Get list of info based on the feature class and where clause.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ipFeatureClass"></param>
        /// <returns></returns>
        private List<T> GetInfoListFeature<T>(IFeatureClass ipFeatureClass, string[] arrTableFieldNames, string strWhereClause, Func<IFeature, Dictionary<string, int>, T> construct)
        {
            // Feature-class counterpart of GetInfoList, used for AOIs so the factory receives
            // IFeature and can read geometry. The same recycling-cursor rule applies to each
            // feature passed to construct.
            var retVal = new List<T>();
            Dictionary<string, int> fieldIndices = GetFieldIndices(ipFeatureClass.Fields, arrTableFieldNames);
            IFeatureCursor oCursor = GetCursor(ipFeatureClass, strWhereClause);
            IFeature oFeature = oCursor.NextFeature();
            while (oFeature != null)
            {
                retVal.Add(construct(oFeature, fieldIndices));
                oFeature = oCursor.NextFeature();
            }
            return retVal;
        }

        /// <summary>
        /// Create a Field Name, FieldIndex dictionary
        /// </summary>
        /// <param name="ipFields"></param>
        /// <param name="sFieldNames"></param>
        /// <returns></returns>
        private Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames)
        {
            // FindField returns -1 for an absent field. Every name is looked up first, so the
            // exception lists all absent fields at once, for example "QUERY,NAME" when both are
            // missing. A duplicate name in the array overwrites its own entry.
            Dictionary<string, int> fieldIndexDictionary = new Dictionary<string, int>();
            foreach (var sFieldName in sFieldNames)
            {
                fieldIndexDictionary[sFieldName] = ipFields.FindField(sFieldName);
            }

            if (fieldIndexDictionary.Count(kv => kv.Value < 0) > 0)
            {
                var nonExistantFields = fieldIndexDictionary.Where(kv => kv.Value < 0).Select(kv => kv.Key);

                // The message comes from the engine's resource format string, filled with the
                // comma-joined missing names.
                throw new MissingFieldException(
                    String.Format(AeronauticalEngine.FixMakeupMissingFieldList, String.Join(",", nonExistantFields.ToArray())));
            }
            return fieldIndexDictionary;
        }

        /// <summary>
        /// Get a cursor from the table.
        /// </summary>
        /// <param name="ipTable"></param>
        /// <param name="strWhereClause"></param>
        /// <returns></returns>
        private ICursor GetCursor(ITable ipTable, string strWhereClause, bool blnRecycling = true)
        {
            // A null or empty where clause searches with no filter and returns every row.
            // Otherwise a query filter carries the clause. Recycling defaults to true for the
            // read-only loops in GetInfoList.
            try
            {
                if (string.IsNullOrEmpty(strWhereClause))
                {
                    return ipTable.Search(null, blnRecycling);
                }
                else
                {
                    IQueryFilter oQueryFilter = new QueryFilterClass();
                    oQueryFilter.WhereClause = strWhereClause;
                    return ipTable.Search(oQueryFilter, blnRecycling);
                }
            }
            catch (Exception ex)
            {
                // Search errors, such as an invalid where clause, are handled here, and null is
                // returned in place of a cursor.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Get a feature cursor from the feature class.
        /// </summary>
        /// <param name="ipFeatureClass"></param>
        /// <param name="strWhereClause"></param>
        /// <returns></returns>
        private IFeatureCursor GetCursor(IFeatureClass ipFeatureClass, string strWhereClause, bool blnRecycling = true)
        {
            // Same rules as the table overload, returning a feature cursor so GetInfoListFeature
            // can read features with their geometry.
            try
            {
                if (string.IsNullOrEmpty(strWhereClause))
                {
                    return ipFeatureClass.Search(null, blnRecycling);
                }
                else
                {
                    IQueryFilter oQueryFilter = new QueryFilterClass();
                    oQueryFilter.WhereClause = strWhereClause;
                    return ipFeatureClass.Search(oQueryFilter, blnRecycling);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return null;
        }

        #endregion
    }
}
