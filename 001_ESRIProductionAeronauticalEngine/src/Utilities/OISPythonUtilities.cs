using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Generates OIS profile JSON for runways, OIS multipatches, a DEM and optional obstacles.
    /// </summary>
    [System.Runtime.InteropServices.Guid("9E1A057F-77AF-4E46-9EED-DC761421D013")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OISPythonUtilities : IOISPythonUtilities
    {
        #region Local variables

        //JSON version number stored
        public const string c_s_JSONVersion = "10.4";
        /// <summary>
        /// Number of decimals passed to AddDoubleEx for every coordinate, elevation, distance and
        /// sampling value written to the JSON, and also handed to each ObstaclePoint.
        /// </summary>
        public const int c_i_precision = 4;

        /// <summary>
        /// Path feature class shared between calls. GenerateOISProfileJSON sets it only when a path
        /// argument is given, and GetProfileJSON reads features from it by a multipatch's PathID. A
        /// null path argument leaves whatever an earlier call stored here in place.
        /// </summary>
        public IFeatureClass m_ipPathFeatureClass = null;


        #endregion

        #region IOISPythonUtilities Interface

        /// <summary>
        /// Generates the profile json.
        /// </summary>
        /// <param name="oRunway">The o runway.</param>
        /// <param name="oOISMultipatch">The o ois multipatch.</param>
        /// <param name="oDEM">The o DEM.</param>
        /// <param name="oObstacle">The o obstacle.</param>
        /// <param name="dblIncrements">The increments.</param>
        /// <param name="blnProfile_OIS">if set to <c>true</c> [OIS].</param>
        /// <param name="blnProfile_Runway">if set to <c>true</c> [runway].</param>
        /// <param name="oCurved_Path">The path to extend along.</param>
        /// <returns></returns>
        public string GenerateOISProfileJSON(object oRunway, object oOISMultipatch, object oDEM, object oObstacle, double dblIncrements, bool blnProfile_OIS, bool blnProfile_Runway, object oCurved_Path)
        {
            // Stays empty on success. The profiles are written to the multipatch features, and
            // only validation or processing messages come back as text. An exception caught below
            // also leaves it empty.
            string S_Return = "";
            try
            {
                IFeatureClass ipRunwayFC = null;
                IFeatureClass ipOISFC = null;
                IFeatureClass ipObstacleFC = null;
                IRaster ipDEM = null;

                // Definition expressions stay empty for plain feature classes, so no where clause
                // is applied later for them.
                string sRunwayQuery = "";
                string sOISQuery = "";
                string sObstacleQuery = "";
                ISelectionSet pRunwaySelectionSet = null;
                ISelectionSet pMultipatchSelectionSet = null;


                // Each input may be a feature class (or raster) or a layer. Any other object type
                // leaves its variable null, which the checks below then report as a missing
                // parameter.
                if (oRunway != null)
                {
                    if (oRunway is IFeatureClass)
                    {
                        ipRunwayFC = oRunway as IFeatureClass;
                    }
                    else if (oRunway is IFeatureLayer)
                    {
                        ipRunwayFC = (oRunway as IFeatureLayer).FeatureClass;
                        // For a layer, the definition expression and current selection are carried
                        // along, so only the features the layer shows, and of those the selected
                        // ones, are processed.
                        sRunwayQuery = (oRunway as IFeatureLayerDefinition).DefinitionExpression;
                        pRunwaySelectionSet = (oRunway as IFeatureSelection).SelectionSet;
                    }
                }

                if (oOISMultipatch != null)
                {
                    if (oOISMultipatch is IFeatureClass)
                    {
                        ipOISFC = oOISMultipatch as IFeatureClass;
                    }
                    else if (oOISMultipatch is IFeatureLayer)
                    {
                        ipOISFC = (oOISMultipatch as IFeatureLayer).FeatureClass;
                        sOISQuery = (oOISMultipatch as IFeatureLayerDefinition).DefinitionExpression;
                        pMultipatchSelectionSet = (oOISMultipatch as IFeatureSelection).SelectionSet;
                    }
                }

                if (oDEM != null)
                {
                    if (oDEM is IRaster)
                    {
                        ipDEM = oDEM as IRaster;
                    }
                    else if (oDEM is IRasterLayer)
                    {
                        ipDEM = (oDEM as IRasterLayer).Raster;
                    }
                }

                if (oObstacle != null)
                {
                    if (oObstacle is IFeatureClass)
                    {
                        ipObstacleFC = oObstacle as IFeatureClass;
                    }
                    else if (oObstacle is IFeatureLayer)
                    {
                        ipObstacleFC = (oObstacle as IFeatureLayer).FeatureClass;
                        // Obstacle layers pass their definition query but not their selection, so
                        // every obstacle that meets the query and intersects a surface is
                        // reported.
                        sObstacleQuery = (oObstacle as IFeatureLayerDefinition).DefinitionExpression;
                    }
                }


                // The path input is not checked here. A path that cannot be used only shows up
                // later, as an invalid PathID for a multipatch.
                if (oCurved_Path != null)
                {
                    if (oCurved_Path is IFeatureClass)
                    {
                        this.m_ipPathFeatureClass = oCurved_Path as IFeatureClass;
                    }
                    else if (oCurved_Path is IFeatureLayer)
                    {
                        this.m_ipPathFeatureClass = (oCurved_Path as IFeatureLayer).FeatureClass;
                    }
                }

                //Check for missing or invalid parameters.
                List<string> inputMessageList = new List<string>();
                // Missing inputs and wrong geometry types are collected separately so each group
                // becomes one message line. Missing names go into the PSP_OIS_MissingParameters
                // template, and type errors are joined with commas.
                List<string> systemMessageList = new List<string>();
                if (ipRunwayFC == null)
                {
                    inputMessageList.Add(AeronauticalEngine.PSP_OIS_Runway);
                }
                else if (ipRunwayFC.ShapeType != esriGeometryType.esriGeometryPolyline)
                {
                    systemMessageList.Add(AeronauticalEngine.PSP_OIS_Runway_Not_Polyline);
                }
                if (ipOISFC == null)
                {
                    inputMessageList.Add(AeronauticalEngine.PSP_OIS_OIS);
                }
                else if (ipOISFC.ShapeType != esriGeometryType.esriGeometryMultiPatch)
                {
                    systemMessageList.Add(AeronauticalEngine.PSP_OIS_OIS_Not_multipatch);
                }
                // The DEM is only checked for presence; its spatial reference and bands are not
                // examined here.
                if (ipDEM == null)
                {
                    inputMessageList.Add(AeronauticalEngine.PSP_OIS_Raster);
                }
                // Obstacles are optional, so only a non-null class that is not of point geometry
                // counts as an error.
                if (ipObstacleFC != null && ipObstacleFC.ShapeType != esriGeometryType.esriGeometryPoint)
                {
                    systemMessageList.Add(AeronauticalEngine.PSP_OIS_ObstacleNotPoint);
                }


                List<string> returnMessageList = new List<string>();

                if (inputMessageList.Count > 0)
                {
                    returnMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_MissingParameters, string.Join(",", inputMessageList.ToArray())));
                }
                if (systemMessageList.Count > 0)
                {
                    returnMessageList.Add(string.Join(",", systemMessageList.ToArray()));
                }

                // Nothing is processed if any check fails. For example, no DEM together with a
                // polygon runway class gives two lines: the missing-parameters line first, then
                // the not-polyline line.
                if (returnMessageList.Count > 0)
                {
                    return string.Join(System.Environment.NewLine, returnMessageList.ToArray());
                }
                else
                {
                    // Only reached with all required inputs valid. The layer queries and selection
                    // sets go on together with the resolved classes.
                    S_Return = GenerateOISProfileJSON2(ipRunwayFC, ipOISFC, ipDEM, ipObstacleFC, dblIncrements, sRunwayQuery, sOISQuery, sObstacleQuery, blnProfile_OIS, blnProfile_Runway, pRunwaySelectionSet, pMultipatchSelectionSet);
                }
            }

            catch (Exception ex)
            {
                // Exceptions are passed to ExceptionHandler and not rethrown, so the caller then
                // receives an empty string, the same as for success.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return S_Return;
        }


        /// <summary>
        /// Gets the missing fields list.
        /// </summary>
        /// <param name="ipFields">The ip fields.</param>
        /// <param name="sFieldNames">The s field names.</param>
        /// <returns></returns>
        private List<string> GetMissingFieldsList(IFields ipFields, string[] sFieldNames)
        {
            // Two-step helper: it maps each name to its FindField index, which is -1 when the
            // field is absent, then keeps the names with negative indices.
            Dictionary<string, int> fieldIndices = GetFieldIndices(ipFields, sFieldNames);

            //Look up the fields we can't find.
            return GetMissingFieldsList(fieldIndices);
        }

        /// <summary>
        /// Gets the missing fields list.
        /// </summary>
        /// <param name="oDicReturnIndices">The o dic return indices.</param>
        /// <returns></returns>
        private List<string> GetMissingFieldsList(Dictionary<string, int> oDicReturnIndices)
        {
            List<string> returnMessageList = new List<string>();

            //Look up the fields we can't find.
            string[] allFields = oDicReturnIndices.Keys.ToArray();
            // Only entries with a negative index, meaning fields FindField did not locate, are
            // returned; an empty dictionary gives an empty list.
            foreach (string field in allFields)
            {
                if (oDicReturnIndices[field] < 0)
                {
                    returnMessageList.Add(field);
                }
            }
            return returnMessageList;
        }


        /// <summary>
        /// Gets the field indices.
        /// </summary>
        /// <param name="ipFields">The ip fields.</param>
        /// <param name="sFieldNames">The s field names.</param>
        /// <returns></returns>
        private static Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames)
        {
            // A duplicate name in sFieldNames simply overwrites its entry, so each name appears
            // once in the result.
            Dictionary<string, int> dictFieldIndices = new Dictionary<string, int>();

            foreach (string sFieldName in sFieldNames)
            {
                dictFieldIndices[sFieldName] = ipFields.FindField(sFieldName);
            }
            return dictFieldIndices;
        }


        #endregion


        #region Private methods

        /// <summary>
        /// Generates the OIS profile JSON2.
        /// </summary>
        /// <param name="ipRunwayFeatureClass">The runway feature class.</param>
        /// <param name="ipOISMultipatchFeatureClass">The OIS multipatch feature class.</param>
        /// <param name="ipDEMRaster">The DEM raster.</param>
        /// <param name="ipObstacleFeatureClass">The obstacle feature class.</param>
        /// <param name="dblIncrements">The increments.</param>
        /// <param name="sRunwayQuery">The runway query.</param>
        /// <param name="sOISMultipatchQuery">The OIS multipatch query.</param>
        /// <param name="sObstacleQuery">The obstacle query.</param>
        /// <param name="blnProfile_OIS">if set to <c>true</c> [OIS].</param>
        /// <param name="blnProfile_Runway">if set to <c>true</c> [runway].</param>
        /// <param name="ipRunwaySelectionSet">The runway selection set.</param>
        /// <param name="ipMultipatchSelectionSet">The multipatch selection set.</param>
        /// <returns></returns>
        private string GenerateOISProfileJSON2(IFeatureClass ipRunwayFeatureClass,
                                                     IFeatureClass ipOISMultipatchFeatureClass,
                                                     IRaster ipDEMRaster, IFeatureClass ipObstacleFeatureClass,
                                                     double dblIncrements, string sRunwayQuery,
                                                     string sOISMultipatchQuery, string sObstacleQuery,
                                                     bool blnProfile_OIS,
                                                     bool blnProfile_Runway,
                                                     ISelectionSet ipRunwaySelectionSet,
                                                     ISelectionSet ipMultipatchSelectionSet)
        {
            string S_Return = "";
            try
            {
                List<ISpatialReference> ipSpatialReferences = new List<ISpatialReference>();

                ipSpatialReferences.Add((ipOISMultipatchFeatureClass as IGeoDataset).SpatialReference);
                ipSpatialReferences.Add((ipRunwayFeatureClass as IGeoDataset).SpatialReference);
                ipSpatialReferences.Add((ipDEMRaster as IGeoDataset).SpatialReference);

                if (ipObstacleFeatureClass != null)
                {
                    ipSpatialReferences.Add((ipObstacleFeatureClass as IGeoDataset).SpatialReference);
                }

                //Need a spatial reference to project geometries to WGS84.
                ISpatialReferenceFactory ipSpatialReferenceFactory = new SpatialReferenceEnvironmentClass();
                // All output coordinates are projected to WGS 1984 geographic coordinates. The
                // JSON form of that spatial reference is built once here and attached to every
                // path object GenerateJSON produces.
                ISpatialReference ipWGS84SpatialReference = ipSpatialReferenceFactory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
                IJSONConverterGeometry ipJSONGeometryConverter = new JSONConverterGeometry();
                IJSONObject ipJSONObject = new JSONObject();
                // ipJSONObject is filled with the spatial reference JSON and reused as the
                // spatialReference member of each generated path; sSpatialReferenceJSON is only a
                // string form of it.
                ipJSONGeometryConverter.QueryJSONSpatialReference(ipWGS84SpatialReference, ipJSONObject);
                string sSpatialReferenceJSON = ipJSONObject.ToJSONString(null);

                //Verify that all the necessary fields exist.  Accepts alternative field names.
                string sRunwayDesignatorFieldName = "RWYDESG";
                // The runway designator field is searched under three names in turn. The name
                // variable ends at the last candidate tried, and it is only used when a field was
                // found.
                int iRunwayDesignatorFieldIndex = ipRunwayFeatureClass.FindField(sRunwayDesignatorFieldName);

                if (iRunwayDesignatorFieldIndex < 0)
                {
                    iRunwayDesignatorFieldIndex = ipRunwayFeatureClass.FindField("DESIGNATOR_TXT");
                    sRunwayDesignatorFieldName = "DESIGNATOR_TXT";
                }
                if (iRunwayDesignatorFieldIndex < 0)
                {
                    iRunwayDesignatorFieldIndex = ipRunwayFeatureClass.FindField("RUNWAYDESIGNATORIDENTIFIER");
                    sRunwayDesignatorFieldName = "RUNWAYDESIGNATORIDENTIFIER";
                }

                // All seven obstacle fields are required whenever an obstacle class is given;
                // their indices reach ObstaclePoint through dicObstacleFieldIndices.
                string[] sObstacleFieldNames = { "HORIZACC_VAL", "HORIZACC_UOM", "VERTACC_VAL", "VERTACC_UOM", "HEIGHT_VAL", "DISTVERT_UOM", "ELEV_VAL" };

                List<string> missingFields = new List<string>();
                string sOISRunwayDesignatorFieldName = "RWYDESG";
                // The multipatch designator and description fields each accept one alternative
                // name. The variable keeps the name actually found because it is written into the
                // where clause that finds each runway's surfaces.
                int iOISRWYDESGFieldIndex = ipOISMultipatchFeatureClass.FindField(sOISRunwayDesignatorFieldName);
                if (iOISRWYDESGFieldIndex < 0)
                {
                    iOISRWYDESGFieldIndex = ipOISMultipatchFeatureClass.FindField("LANDINGSTRIPDESIGNATORIDENTIFIER");
                    if (iOISRWYDESGFieldIndex < 0)
                    {
                        missingFields.Add(sOISRunwayDesignatorFieldName);
                    }
                    else
                    {
                        sOISRunwayDesignatorFieldName = "LANDINGSTRIPDESIGNATORIDENTIFIER";
                    }
                }
                string sOISUserDescriptionFieldName = "DESCRIP";
                int iOISUserDescriptionFieldIndex = ipOISMultipatchFeatureClass.FindField("DESCRIP");
                if (iOISUserDescriptionFieldIndex < 0)
                {
                    iOISUserDescriptionFieldIndex = ipOISMultipatchFeatureClass.FindField("USERNOTETEXT");
                    if (iOISUserDescriptionFieldIndex >= 0)
                    {
                        sOISUserDescriptionFieldName = "USERNOTETEXT";
                    }
                    else
                    {
                        missingFields.Add("DESCRIP");
                    }
                }

                // PathID is optional: an index of -1 here means every multipatch follows its
                // extended runway line.
                int iPathIDFieldIndex = ipOISMultipatchFeatureClass.FindField("PathID");

                // ProfileJSON and ObstacleJSON are also looked for under the ten-character forms
                // ProfileJSO and ObstacleJS.
                int iProfileJSONFieldIndex = ipOISMultipatchFeatureClass.FindField("ProfileJSON");
                if (iProfileJSONFieldIndex < 0)
                {
                    iProfileJSONFieldIndex = ipOISMultipatchFeatureClass.FindField("ProfileJSO");
                }
                int iObstacleJSONFieldIndex = ipOISMultipatchFeatureClass.FindField("ObstacleJSON");
                if (iObstacleJSONFieldIndex < 0)
                {
                    iObstacleJSONFieldIndex = ipOISMultipatchFeatureClass.FindField("ObstacleJS");
                }


                if (iProfileJSONFieldIndex < 0)
                {
                    missingFields.Add("ProfileJSON");
                }


                if (iObstacleJSONFieldIndex < 0)
                {
                    missingFields.Add("ObstacleJSON");
                }


                // The runway error lists all three accepted names joined with "or", since any one
                // of them would do.
                List<string> sMissingFields = new List<string>();

                if (iRunwayDesignatorFieldIndex < 0)
                {
                    sMissingFields.Add("RWYDESG");
                    sMissingFields.Add("DESIGNATOR_TXT");
                    sMissingFields.Add("RUNWAYDESIGNATORIDENTIFIER");
                }

                List<string> returnMessageList = new List<string>();
                if (sMissingFields.Count > 0)
                {
                    returnMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_Runway_MissingField, string.Join(" or ", sMissingFields.ToArray())));
                }
                if (missingFields.Count > 0)
                {
                    returnMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_Multipatch_MissingField, string.Join(",", missingFields.ToArray())));
                }



                // Both dictionaries stay empty when no obstacle class is given. They are still
                // passed to GetProfileJSON, which only reads them inside its obstacle branch.
                Dictionary<string, int> dicObstacleFieldIndices = new Dictionary<string, int>();

                Dictionary<string, string> dicObstacleTypeValues = new Dictionary<string, string>();

                if (ipObstacleFeatureClass != null)
                {
                    int iTypeCodeFieldIndex = ipObstacleFeatureClass.FindField("OBSTACLETYPE_CODE");
                    if (iTypeCodeFieldIndex < 0)
                    {
                        iTypeCodeFieldIndex = ipObstacleFeatureClass.FindField("TYPE_CODE");
                    }

                    // The type code index is added only after missing fields are computed. It is
                    // stored under the key TYPE_CODE whichever name matched, so its absence is
                    // reported once, through the PSP_OIS_orFields message.
                    dicObstacleFieldIndices = GetFieldIndices(ipObstacleFeatureClass.Fields, sObstacleFieldNames);
                    List<string> missingObstacleFields = GetMissingFieldsList(dicObstacleFieldIndices);

                    dicObstacleFieldIndices.Add("TYPE_CODE", iTypeCodeFieldIndex);

                    if (iTypeCodeFieldIndex < 0)
                    {
                        missingObstacleFields.Add(string.Format(AeronauticalEngine.PSP_OIS_orFields, "OBSTACLETYPE_CODE", "TYPE_CODE"));
                    }

                    if (missingObstacleFields.Count > 0)
                    {
                        returnMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_Obstacle_MissingField, string.Join(",", missingObstacleFields.ToArray())));
                    }
                    else
                    {
                        // Reached only when every obstacle field was found, so iTypeCodeFieldIndex
                        // is valid here.
                        IField ipTypeCodeField = ipObstacleFeatureClass.Fields.Field[iTypeCodeFieldIndex];

                        ICodedValueDomain ipCodedValueDomain = ipTypeCodeField.Domain as ICodedValueDomain;
                        // A type field without a coded value domain ends the run immediately with
                        // its own message, leaving out the other missing-field messages gathered
                        // so far.
                        if (ipCodedValueDomain == null)
                        {
                            return string.Format(AeronauticalEngine.PSP_OIS_ObstacleFieldNotUsingCVDomain, ipTypeCodeField.Name);
                        }

                        // Builds a code-to-description lookup. Each code is cast to string, so a
                        // domain with non-string codes throws, and the outer catch then returns an
                        // empty string.
                        for (int cvIndex = 0; cvIndex < ipCodedValueDomain.CodeCount; cvIndex++)
                        {
                            dicObstacleTypeValues.Add((string)ipCodedValueDomain.Value[cvIndex], ipCodedValueDomain.Name[cvIndex]);
                        }
                    }
                }


                // All field problems from the runway, multipatch and obstacle classes are reported
                // together before any editing starts.
                if (returnMessageList.Count > 0)
                {
                    return string.Format(AeronauticalEngine.PSP_OIS_FieldsMissing, string.Join(",", returnMessageList.ToArray()));
                }


                // The declared length of the ProfileJSON field caps the profile JSON written per
                // feature. Longer strings are counted and reported rather than stored.
                IField ipField = ipOISMultipatchFeatureClass.Fields.Field[iProfileJSONFieldIndex];
                int iProfileJSONFieldLength = ipField.Length;

                //Build up the runway query filter and return a collection of runways
                IQueryFilter ipRunwayQueryFilter = null;
                // An empty runway query leaves the filter null, which searches every runway, or
                // every selected one.
                if (!string.IsNullOrEmpty(sRunwayQuery))
                {
                    ipRunwayQueryFilter = new QueryFilterClass();
                    ipRunwayQueryFilter.WhereClause = sRunwayQuery;
                }

                IFeatureCursor ipRunwayFeatureCursor = null;

                //Use the previous selection if there is one
                if (ipRunwaySelectionSet != null && ipRunwaySelectionSet.Count > 0)
                {
                    ICursor ipCursor = null;
                    ipRunwaySelectionSet.Search(ipRunwayQueryFilter, true, out ipCursor);
                    ipRunwayFeatureCursor = ipCursor as IFeatureCursor;
                }
                else
                {
                    // This is a recycling cursor, where each NextFeature may reuse the same
                    // feature object, so the loop works on ShapeCopy rather than Shape.
                    ipRunwayFeatureCursor = ipRunwayFeatureClass.Search(ipRunwayQueryFilter, true);
                }


                // The first runway is fetched before the edit session opens. An empty cursor means
                // the loop body never runs and the no-features message is added.
                IFeature ipRunwayFeature = ipRunwayFeatureCursor.NextFeature();
                IQueryFilter ipOISMultipatchQueryFilter = new QueryFilterClass();

                // Edits go through the workspace of the multipatch class. A new edit session is
                // started only when none is open, and only that session is stopped below; a
                // session the caller already had open stays open, and saving is left to the
                // caller.
                IWorkspace ipWorkspace = (ipOISMultipatchFeatureClass as IDataset).Workspace;
                IWorkspaceEdit ipWorkspaceEdit = ipWorkspace as IWorkspaceEdit;
                bool wasEditing = ipWorkspaceEdit.IsBeingEdited();
                if (!wasEditing)
                {
                    ipWorkspaceEdit.StartEditing(false);
                }

                // Set to false only when the runway loop throws, so a session started here then
                // stops without saving this run's changes.
                bool saveEdits = true;
                ipWorkspaceEdit.StartEditOperation();

                // get the list of all it's multipatches
                List<int> profileJSONTooLongOIDs = new List<int>();
                // Holds the PathID values whose path feature could not be used.
                List<int> profileWriteErrorOIDs = new List<int>();
                int intEmptyRunwayDesignatorCount = 0;
                List<string> processingMessageList = new List<string>();
                bool hasAtleastOneRunway = false;//for detecting the error on no features to process
                // Designators of runways for which the where clause found no multipatch at all.
                List<string> runwayWithoutMultipatch = new List<string>();

                try
                {
                    // Features are saved through IFeatureClassWrite.WriteFeature instead of
                    // through the cursor.
                    IFeatureClassWrite writeCursor = ipOISMultipatchFeatureClass as IFeatureClassWrite;
                    while (ipRunwayFeature != null)//there is atleast one runway in the runway featureclass
                    {
                        hasAtleastOneRunway = true;
                        // The geometry copy outlives the recycled runway feature and is released
                        // at the end of each pass.
                        IGeometry ipRunwayGeometry = ipRunwayFeature.ShapeCopy;

                        string strRunwayDesignatorValue;

                        // A null or empty designator skips surface matching and only increments
                        // intEmptyRunwayDesignatorCount.
                        strRunwayDesignatorValue = WorkspaceUtilities.GetValue<string>(ipRunwayFeature, iRunwayDesignatorFieldIndex, "");


                        if (!String.IsNullOrEmpty(strRunwayDesignatorValue))
                        {
                            // Selects this runway's Approach or Area 2B surfaces by their
                            // description text, with any single quote in the designator doubled.
                            // For example, designator 09L with the default names gives RWYDESG =
                            // '09L' AND (DESCRIP Like '%Approach%' OR DESCRIP Like '%Area 2B%'). A
                            // layer definition query then wraps this as (that) AND (query).
                            ipOISMultipatchQueryFilter.WhereClause = string.Format("{0} = '{1}' AND ({2} Like '%Approach%' OR {2} Like '%Area 2B%')", sOISRunwayDesignatorFieldName, strRunwayDesignatorValue.Replace("'", "''"), sOISUserDescriptionFieldName);
                            if (!string.IsNullOrEmpty(sOISMultipatchQuery))
                                ipOISMultipatchQueryFilter.WhereClause = string.Format("({0}) AND ({1})", ipOISMultipatchQueryFilter.WhereClause, sOISMultipatchQuery);

                            IFeatureCursor ipOISMultipatchFeatureCursor = null;
                            // A non-empty multipatch selection is searched with an update cursor,
                            // so only selected surfaces get profiles; otherwise the whole class is
                            // searched. Both cursors are non-recycling, so each feature object can
                            // be changed, written and released on its own.
                            if (ipMultipatchSelectionSet != null && ipMultipatchSelectionSet.Count > 0)
                            {
                                ICursor ipCursor = null;
                                (ipMultipatchSelectionSet as ISelectionSet2).Update(ipOISMultipatchQueryFilter, false, out ipCursor);
                                ipOISMultipatchFeatureCursor = ipCursor as IFeatureCursor;
                            }
                            else
                            {
                                ipOISMultipatchFeatureCursor = ipOISMultipatchFeatureClass.Search(ipOISMultipatchQueryFilter, false);
                            }

                            IFeature ipMultipatchFeature = ipOISMultipatchFeatureCursor.NextFeature();
                            bool multipatchExists = false;
                            while (ipMultipatchFeature != null)
                            {
                                multipatchExists = true;
                                // The surface description becomes SurfaceDescription in the
                                // profile JSON.
                                string sMultipatchType = ipMultipatchFeature.get_Value(iOISUserDescriptionFieldIndex) as string;

                                int iPathID = -1;
                                // PathID values that are null, DBNull or blank mean no path. Other
                                // values go through Convert.ToInt32 of their text, so non-numeric
                                // text throws, and the loop's catch then ends the run without
                                // saving.
                                if (iPathIDFieldIndex >= 0)//Has Path ID FieldIndex
                                {
                                    object ipVar = ipMultipatchFeature.get_Value(iPathIDFieldIndex);
                                    if (ipVar != null && ipVar != DBNull.Value && !string.IsNullOrEmpty(ipVar.ToString()))
                                        iPathID = Convert.ToInt32(ipVar.ToString());
                                    else
                                        iPathID = -1;
                                }

                                string sErrorMessage;
                                int iInvalidPathID;
                                string sMultipatchJSON = GetProfileJSON(ipMultipatchFeature, ipRunwayGeometry, ipDEMRaster,
                                                                        ipObstacleFeatureClass, ipJSONObject,
                                                                        dblIncrements, sObstacleQuery, strRunwayDesignatorValue,
                                                                        sMultipatchType, dicObstacleFieldIndices, dicObstacleTypeValues,
                                                                        ipWGS84SpatialReference, blnProfile_OIS, blnProfile_Runway, iPathID, out sErrorMessage, out iInvalidPathID);
                                // An unusable path takes precedence: nothing is written, and the
                                // PathID is listed in the final message.
                                if (iInvalidPathID >= 0)//return non-existing path id
                                {
                                    profileWriteErrorOIDs.Add(iInvalidPathID);
                                }
                                else if (iProfileJSONFieldIndex >= 0 && !string.IsNullOrEmpty(sMultipatchJSON)
                                    && sMultipatchJSON.Length < iProfileJSONFieldLength)
                                {
                                    // The profile is stored only when it is non-empty and strictly
                                    // shorter than the field. A null result from GetProfileJSON,
                                    // which follows an exception, writes nothing.
                                    ipMultipatchFeature.set_Value(iProfileJSONFieldIndex, sMultipatchJSON);

                                    // The obstacle JSON goes into the ObstacleJSON field only when
                                    // an obstacle class was processed and produced text.
                                    if (!string.IsNullOrEmpty(sErrorMessage))
                                        ipMultipatchFeature.set_Value(iObstacleJSONFieldIndex, sErrorMessage);
                                    writeCursor.WriteFeature(ipMultipatchFeature);
                                }
                                else if (!string.IsNullOrEmpty(sMultipatchJSON)
                                    && sMultipatchJSON.Length > iProfileJSONFieldLength)
                                {
                                    // Only the length is kept, for the summary message.
                                    profileJSONTooLongOIDs.Add(sMultipatchJSON.Length);

                                }
                                // Each multipatch feature from the non-recycling cursor is
                                // released before the next is fetched, so COM references do not
                                // pile up over many surfaces.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(ipMultipatchFeature);
                                ipMultipatchFeature = null;
                                ipMultipatchFeature = ipOISMultipatchFeatureCursor.NextFeature();
                            }
                            // Checked per runway: a runway whose query matched no multipatch is
                            // named in the summary.
                            if (!multipatchExists)
                            {
                                runwayWithoutMultipatch.Add(strRunwayDesignatorValue);
                            }
                        }
                        else
                        {
                            intEmptyRunwayDesignatorCount = intEmptyRunwayDesignatorCount + 1;
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRunwayGeometry);
                        ipRunwayGeometry = null;
                        ipRunwayFeature = ipRunwayFeatureCursor.NextFeature();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the loop stops the remaining runways, marks the edits
                    // as not to be saved, and adds the exception message to the summary.
                    saveEdits = false;
                    processingMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_ErrorSavingEdits, ex.Message));
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }

                // The edit operation is closed in both outcomes. With saveEdits false and a
                // session started here, StopEditing discards the run's changes.
                ipWorkspaceEdit.StopEditOperation();
                if (!wasEditing)
                {
                    ipWorkspaceEdit.StopEditing(saveEdits);
                }


                if (intEmptyRunwayDesignatorCount > 0)
                {
                    processingMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_EmptyRunwayDesignator, intEmptyRunwayDesignatorCount));
                }

                if (!hasAtleastOneRunway)
                {
                    processingMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_NoFeaturesToProcess, (ipRunwayFeatureClass as IDataset).Name));
                }

                if (runwayWithoutMultipatch.Count > 0)
                {
                    // When a multipatch selection was used, "selected " is inserted so the message
                    // speaks of selected surfaces.
                    processingMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_NoFeaturesFound, string.Join(",", runwayWithoutMultipatch.ToArray()), ipMultipatchSelectionSet != null && ipMultipatchSelectionSet.Count > 0 ? "selected " : ""));
                }

                if (profileJSONTooLongOIDs.Count > 0)
                {
                    processingMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_UnableToSaveJSON, profileJSONTooLongOIDs.Count, profileJSONTooLongOIDs.Max()));
                }

                if (profileWriteErrorOIDs.Count > 0)
                {
                    processingMessageList.Add(string.Format(AeronauticalEngine.PSP_OIS_UnableToSaveJSONForPath, string.Join(",", profileWriteErrorOIDs.ToArray())));
                }


                // Processing messages are joined by newlines and formatted with a newline as the
                // second argument; with no messages, the method returns an empty string.
                if (processingMessageList.Count > 0)
                {
                    return string.Format(AeronauticalEngine.PSP_OIS_ErrorsOccured, string.Join(System.Environment.NewLine, processingMessageList.ToArray()), Environment.NewLine);
                }
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return S_Return;
        }

        /// <summary>
        /// Validates the spatial reference.
        /// </summary>
        /// <param name="ipSpatialReferenceList"></param>
        /// <returns></returns>
        private bool ValidateSpatialReference(List<ISpatialReference> ipSpatialReferenceList)
        {
            // Accepts the list when every spatial reference shares either the first one's factory
            // code or its Z unit; only an entry that differs in both rejects it. Z units are
            // compared as object references. An empty list returns false, and an exception is
            // logged and leaves the result true.
            bool b_Return = true;

            try
            {
                if (ipSpatialReferenceList.Count == 0)
                    return false;

                int iFactoryCode = ipSpatialReferenceList[0].FactoryCode;
                ILinearUnit ipLinearUnit = ipSpatialReferenceList[0].ZCoordinateUnit;

                if (ipSpatialReferenceList.Count(oSR => oSR.FactoryCode != iFactoryCode && oSR.ZCoordinateUnit != ipLinearUnit) > 0)
                    return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return b_Return;
        }

        /// <summary>
        /// Gets the profile JSON.
        /// </summary>
        /// <param name="ipMultipatchFeature">The ip multipatch feature.</param>
        /// <param name="ipRunwayGeometry">The ip runway geometry.</param>
        /// <param name="ipDEMRaster">The ip DEM raster.</param>
        /// <param name="ipObstacleFeatureClass">The ip obstacle feature class.</param>
        /// <param name="ipSpatialReferenceJSONObject">The ip spatial reference JSON object.</param>
        /// <param name="dblSampling_Distance">The BLL sampling_ distance.</param>
        /// <param name="sObstacleQuery">The s obstacle query.</param>
        /// <param name="sRunwayDesignatorValue">The s runway designator value.</param>
        /// <param name="sSurfaceDescription">The s surface description.</param>
        /// <param name="ipObstacleFieldIndices">The ip obstacle field indices.</param>
        /// <param name="ipObstacleTypeDictionary">The ip obstacle type dictionary.</param>
        /// <param name="ipWGS84SpatialReference">The ip WG s84 spatial reference.</param>
        /// <param name="blnProfile_OIS">if set to <c>true</c> [OIS].</param>
        /// <param name="blnProfile_Runway">if set to <c>true</c> [runway].</param>
        /// <param name="iPathID">The id of the path feature to extend along, or -1.</param>
        /// <param name="sObstacleJSON">The s obstacle JSON.</param>
        /// <param name="iInvalidPathID">The path id that could not be used, or -1.</param>
        /// <returns></returns>
        private string GetProfileJSON(IFeature ipMultipatchFeature,
                                                        IGeometry ipRunwayGeometry,
                                                        IRaster ipDEMRaster,
                                                        IFeatureClass ipObstacleFeatureClass,
                                                        IJSONObject ipSpatialReferenceJSONObject,
                                                        double dblSampling_Distance,
                                                        string sObstacleQuery,
                                                        string sRunwayDesignatorValue,
                                                        string sSurfaceDescription,
                                                        Dictionary<string, int> ipObstacleFieldIndices,
                                                        Dictionary<string, string> ipObstacleTypeDictionary,
                                                        ISpatialReference ipWGS84SpatialReference,
                                                        bool blnProfile_OIS, bool blnProfile_Runway, int iPathID, out string sObstacleJSON, out int iInvalidPathID)
        {
            sObstacleJSON = "";
            iInvalidPathID = -1;

            try
            {
                // Five point lists: sampled surface points (OIS), the highest and lowest DEM
                // heights across each cross section (Max, Min), and where each section meets the
                // surface boundary on either side (RightEdge, LeftEdge).
                List<OISJSONPoint> ois_OISProfilePointsList = new List<OISJSONPoint>();
                List<OISJSONPoint> ois_OISProfileMaxPointsList = new List<OISJSONPoint>();
                List<OISJSONPoint> ois_OISProfileMinPointsList = new List<OISJSONPoint>();
                List<OISJSONPoint> ois_OISProfilePolyEdgeMaxPointsList = new List<OISJSONPoint>();
                List<OISJSONPoint> ois_OISProfilePolyEdgeMinPointsList = new List<OISJSONPoint>();

                // The surface is projected into the runway's spatial reference so distances,
                // offsets and ray tests share the runway's XY units; its boundary lines are used
                // by GetEdgePoint.
                IGeometry ipMultipatchGeometry = ipMultipatchFeature.ShapeCopy;
                ipMultipatchGeometry.Project(ipRunwayGeometry.SpatialReference);


                ITopologicalOperator ipTopologicalOperator = ipMultipatchGeometry as ITopologicalOperator;
                IGeometry ipMultipatchBoundaryGeometry = ipTopologicalOperator.Boundary;


                #region Z Factors


                double dblMultipatchZFactor = 1;
                double dblMultipatchXYFactor = 1;
                // Meters-per-unit factors for each input: Z factors scale heights to meters, and
                // the runway XY factor converts distances between runway units and meters. The
                // multipatch factor is taken from a fresh ShapeCopy in its stored spatial
                // reference.
                GetXYZMetersPerUnit(ipMultipatchFeature.ShapeCopy.SpatialReference, out dblMultipatchZFactor, out dblMultipatchXYFactor);

                double dblRunwayZFactor = 1;
                double dblRunwayXYFactor = 1;
                GetXYZMetersPerUnit(ipRunwayGeometry.SpatialReference, out dblRunwayZFactor, out dblRunwayXYFactor);

                double dblDEMZFactor = 1;
                double dblDEMXYFactor = 1;
                GetXYZMetersPerUnit((ipDEMRaster as IGeoDataset).SpatialReference, out dblDEMZFactor, out dblDEMXYFactor);

                #endregion

                IPolyline ipRunwayExtendedPolyline = null;
                // This is the baseline for sampling: a line starting at the runway end nearer this
                // surface and running 25,000 m away from the runway.
                ipRunwayExtendedPolyline = GetRunwayExtendedPolyline(ipMultipatchFeature, ipRunwayGeometry, dblRunwayXYFactor);

                // Runway length is in runway units, not meters; GetRunwayJSONPoints compares it
                // with distances in the same units.
                double dblRunwayLength = (ipRunwayGeometry as IPolyline).Length;
                // The centreline profile is sampled on the extended line before any path
                // replacement, walking backwards from its start over the runway itself.
                List<OISJSONPoint> ois_RunwayProfilePointsList = GetRunwayJSONPoints(ipRunwayExtendedPolyline, ipDEMRaster, dblSampling_Distance, dblDEMZFactor, dblRunwayLength, ipWGS84SpatialReference);


                //If a path feature is specified, extend along the path instead.
                if (iPathID >= 0)
                {
                    try
                    {
                        // A PathID makes the profile walk and obstacle distances follow that path
                        // instead of the straight extension. Any exception while reading or using
                        // the path, including a null m_ipPathFeatureClass, marks the ID invalid,
                        // and the method returns null with no JSON for this surface.
                        IFeature ipPathFeature = this.m_ipPathFeatureClass.GetFeature(iPathID);

                        if (ipPathFeature != null)
                        {
                            IGeometry ipPathGeometry = ipPathFeature.ShapeCopy;
                            ipPathGeometry.Project(ipRunwayGeometry.SpatialReference);
                            // The runway centreline points were already sampled, so only the OIS
                            // walk and obstacle distances use the path line.
                            ipRunwayExtendedPolyline = this.GetPathExtendedPolyline(ipPathGeometry, ipRunwayExtendedPolyline, dblRunwayXYFactor);
                        }
                    }
                    catch (Exception)
                    {
                        iInvalidPathID = iPathID;
                    }

                    if (iInvalidPathID >= 0)
                    {
                        return null;
                    }


                }

                // dbl_distance stays in meters and advances the M value written with each point,
                // while dblSampling_Distance becomes runway units for geometric steps. For
                // example, 100 m with a foot-based runway spatial reference (0.3048 m per unit)
                // gives steps of about 328.08 units, while M grows by 100 per sample. The
                // converted value is also what Sampling_Distance reports in the JSON.
                double dbl_distance = dblSampling_Distance;//this is used in measuring elevation along the runway
                dblSampling_Distance = dblSampling_Distance / dblRunwayXYFactor;



                // Counts samples without a surface hit after the first hit. It is never reset, so
                // the tenth such miss in total ends the walk.
                int iInvalidElevationCount = 0;

                #region OIS Known Obstacles


                if (ipObstacleFeatureClass != null)
                {
                    // Obstacles are those whose points intersect the projected surface, further
                    // limited by the obstacle layer's definition query when one is present.
                    ISpatialFilter ipSpatialFilter = new SpatialFilterClass();
                    if (!string.IsNullOrEmpty(sObstacleQuery))
                        ipSpatialFilter.WhereClause = sObstacleQuery;
                    ipSpatialFilter.Geometry = ipMultipatchGeometry;
                    ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;


                    // Distances are measured against the sampling line (extended runway or path),
                    // then from that nearest point back to the runway line, so an obstacle's
                    // along-distance is how far its foot point lies from the runway.
                    IProximityOperator ipMultipatchProximityOperator = ipRunwayExtendedPolyline as IProximityOperator;
                    IProximityOperator ipRunwayProximityOperator = ipRunwayGeometry as IProximityOperator;

                    // This is a recycling cursor, so each obstacle's point is taken with ShapeCopy
                    // before it is projected.
                    IFeatureCursor ipOISKnownObstaclesFC = ipObstacleFeatureClass.Search(ipSpatialFilter, true);

                    List<ObstaclePoint> ipOISObstaclePointsList = new List<ObstaclePoint>();
                    IFeature ipOISKnownObstaclesFeature = ipOISKnownObstaclesFC.NextFeature();
                    while (ipOISKnownObstaclesFeature != null)
                    {
                        IPoint ipObstaclePoint = ipOISKnownObstaclesFeature.ShapeCopy as IPoint;
                        ipObstaclePoint.Project(ipRunwayExtendedPolyline.SpatialReference);

                        // esriNoExtension keeps the nearest point on the line itself; both
                        // distances are then converted to meters with the runway XY factor.
                        IPoint ipMultipatchPointOnPoint = ipMultipatchProximityOperator.ReturnNearestPoint(ipObstaclePoint, esriSegmentExtension.esriNoExtension);
                        double distanceToMultipatchExportLine = ipMultipatchProximityOperator.ReturnDistance(ipObstaclePoint);
                        double distanceAlongRunwayMultipatchExportLine = ipRunwayProximityOperator.ReturnDistance(ipMultipatchPointOnPoint);

                        // Ground and surface elevations at the obstacle are both in meters; the
                        // surface value is -999 where the vertical ray misses.
                        double zValue = GetRasterElevationInMAtPoint(ipObstaclePoint, ipDEMRaster as IRaster2, dblDEMZFactor);
                        double multipatchZValue = GetMultipatchElevationAtPoint(ipMultipatchGeometry, ipObstaclePoint, dblMultipatchZFactor);

                        distanceAlongRunwayMultipatchExportLine *= dblRunwayXYFactor;
                        distanceToMultipatchExportLine *= dblRunwayXYFactor;
                        ObstaclePoint ipOISObstaclePoint = new ObstaclePoint(ipOISKnownObstaclesFeature,
                                                                            ipObstacleFieldIndices,
                                                                            distanceAlongRunwayMultipatchExportLine,
                                                                            distanceToMultipatchExportLine,
                                                                            zValue,
                                                                            multipatchZValue,
                                                                            ipObstacleTypeDictionary,
                                                                            ipWGS84SpatialReference, c_i_precision);
                        ipOISObstaclePointsList.Add(ipOISObstaclePoint);

                        ipOISKnownObstaclesFeature = ipOISKnownObstaclesFC.NextFeature();
                    }

                    // The obstacle JSON has a Version and an Obstacles array holding one object
                    // per obstacle from ObstaclePoint.ToJSONObject. With an obstacle class but no
                    // intersecting obstacles, the array is empty but the string is still produced
                    // and written by the caller.
                    IJSONObject ipObstacleJSONObject = new JSONObject();
                    IJSONArray ipObstaclePointsJSONArray = new JSONArray();
                    foreach (ObstaclePoint opPR in ipOISObstaclePointsList)
                    {
                        ipObstaclePointsJSONArray.AddJSONObject(opPR.ToJSONObject());
                    }

                    ipObstacleJSONObject.AddString("Version", c_s_JSONVersion);
                    ipObstacleJSONObject.AddJSONArray("Obstacles", ipObstaclePointsJSONArray);
                    sObstacleJSON = ipObstacleJSONObject.ToJSONString(null);
                }



                #endregion


                //Building the profile for the ois (for INT)
                //When generating profile, do not return X's and Y's for the runway portion
                bool blnYValueFound = true;
                // blnYValueFound is never set to false, so the loop ends only through its break
                // statements.
                bool blnFirstHit = false;

                //	Imagine 2 circles with same center: Circle A with smaller perimeter and Circle B with bigger perimeter.
                //      For circle A, starting from the central point of circle A and going to the circumference along any radius wll give elevation of the point of intersection as constant
                //      For circle B, it will slightly vary. 
                //  So, we just want the biggest elevation value and this is what ELEV field is
                //In the below logic: Find the first point on the foot of the multipatch to get MULTIPATCH_ELEVATION
                //Contnue traversing along the foot and find the max and min elevation along the way.
                double dblCurDistanceAlongMultipatchFoot = 0;
                // Two running distances: the current one in runway units for building points, and
                // the offset one in meters stored as each point's M value.
                double dblOISOffsetDistanceAlongMultipatchFoot = 0;
                //iterate perpendiculars
                while (blnYValueFound)
                {
                    double dblOISMaxDistanceAlongMultipatchFoot = 0;
                    double dblOISMinDistanceAlongMultipatchFoot = 0;

                    // Each sample lies on the sampling line itself (offset 0), and
                    // esriExtendEmbeddedAtTo lets distances beyond the line's end fall on its
                    // extension.
                    IPoint ipCalculatedPoint = this.ConstructPointOffset(dblCurDistanceAlongMultipatchFoot, 0, ipRunwayExtendedPolyline, esriSegmentExtension.esriExtendEmbeddedAtTo, false);
                    IPoint ipCalculatedPoint_Projected = ((ipCalculatedPoint as IClone).Clone() as IPoint);
                    ipCalculatedPoint_Projected.Project(ipWGS84SpatialReference);

                    // A value of -999 means the vertical ray missed the surface at this sample.
                    double dblMultipatchElevationInMAtPoint = GetMultipatchElevationAtPoint(ipMultipatchGeometry, ipCalculatedPoint, dblMultipatchZFactor);

                    //on any perpendicular line, go till you find a hit
                    //if multipatch elevation does not exist at the ipCalculatedPoint, keep checking or exit the loop if an hit has been found earlier
                    if (dblMultipatchElevationInMAtPoint == -999)
                    {
                        // Samples before the surface is reached add DEM ground points to Max and
                        // Min only. Those paths therefore start at the runway end, while the OIS
                        // path starts at the first surface hit.
                        if (!blnFirstHit)
                        {
                            double dblElevationInMAtPoint = GetRasterElevationInMAtPoint(ipCalculatedPoint, ipDEMRaster as IRaster2, dblDEMZFactor);

                            ois_OISProfileMaxPointsList.Add(GetJSONPoint(ipCalculatedPoint_Projected.X, ipCalculatedPoint_Projected.Y, dblElevationInMAtPoint, dblOISOffsetDistanceAlongMultipatchFoot));
                            ois_OISProfileMinPointsList.Add(GetJSONPoint(ipCalculatedPoint_Projected.X, ipCalculatedPoint_Projected.Y, dblElevationInMAtPoint, dblOISOffsetDistanceAlongMultipatchFoot));

                            dblOISOffsetDistanceAlongMultipatchFoot = dblOISOffsetDistanceAlongMultipatchFoot + dbl_distance;
                            dblCurDistanceAlongMultipatchFoot = dblCurDistanceAlongMultipatchFoot + dblSampling_Distance;
                            // If the surface is never reached within the line's length, the walk
                            // stops with only ground points.
                            if (dblCurDistanceAlongMultipatchFoot > ipRunwayExtendedPolyline.Length)
                            {
                                break;
                            }
                        }
                        else
                        {
                            iInvalidElevationCount += 1;

                            // Once past the surface, misses add no points; samples keep advancing
                            // until the miss limit is reached.
                            if (iInvalidElevationCount >= 10)//This is to check if the point is out of foot print of the  multipatch
                            {
                                break;
                            }
                            dblOISOffsetDistanceAlongMultipatchFoot = dblOISOffsetDistanceAlongMultipatchFoot + dbl_distance;
                            dblCurDistanceAlongMultipatchFoot = dblCurDistanceAlongMultipatchFoot + dblSampling_Distance;
                        }
                    }
                    else
                    {
                        // when you find an hit for the first once, do not find it ever again
                        blnFirstHit = true;

                        //dblOISMaxDistanceAlongMultipatchFoot equals dblOISMinDistanceAlongMultipatchFoot, during first time when you found a hit on a point on the multipatch. --Start
                        double dblRasterElevationInMAtPoint = GetRasterElevationInMAtPoint(ipCalculatedPoint, ipDEMRaster as IRaster2, dblDEMZFactor);
                        // Max and Min start at the DEM height under the centre sample and are
                        // widened by the ground heights met while scanning sideways.
                        dblOISMaxDistanceAlongMultipatchFoot = dblRasterElevationInMAtPoint;
                        dblOISMinDistanceAlongMultipatchFoot = dblRasterElevationInMAtPoint;
                        //--End

                        //Logic to goto:
                        //At the foot go left some distance(in Meters). find a hit -left most point on the multipatch. note the elevation
                        //At the foot go right some distance(in Meters). find a hit -right most point on the multipatch. note the elevation
                        //Go to center of the foot. find a hit. note the elevation
                        //Send the max of the three as ELEV


                        //if multipatch elevation exists at the ipCalculatedPoint that was found during any perpendicular lines
                        if (blnFirstHit)
                        {
                            //finding elevation at the left, center and the right of the foot, till the multipatch elevation ends
                            //To find the max of all those three and use as max value
                            double dblOISLeftOffsetDistance = 0;
                            // Sideways scan: both offsets grow by one sampling step per round,
                            // right positive and left negative, until the right-hand point leaves
                            // the surface.
                            double dblOISRightOffsetDistance = 0;
                            double multipatchZValueAlone = dblMultipatchElevationInMAtPoint;

                            while (multipatchZValueAlone != -999)
                            {
                                dblOISRightOffsetDistance = dblOISRightOffsetDistance + dblSampling_Distance;
                                dblOISLeftOffsetDistance = dblOISLeftOffsetDistance - dblSampling_Distance;
                                //FIND THE RIGHT FOOT
                                IPoint ipOISRightOffsetPoint = this.ConstructPointOffset(dblCurDistanceAlongMultipatchFoot, dblOISRightOffsetDistance, ipRunwayExtendedPolyline, esriSegmentExtension.esriExtendEmbeddedAtTo, false);
                                //FIND THE LEFT FOOT
                                IPoint ipOISLeftOffsetPoint = this.ConstructPointOffset(dblCurDistanceAlongMultipatchFoot, dblOISLeftOffsetDistance, ipRunwayExtendedPolyline, esriSegmentExtension.esriExtendEmbeddedAtTo, false);



                                // Only the right point decides when the scan stops; the left point
                                // is sampled at the same offset whether or not it is still under
                                // the surface.
                                multipatchZValueAlone = GetMultipatchElevationAtPoint(ipMultipatchGeometry, ipOISRightOffsetPoint, dblMultipatchZFactor);

                                //if elevation is unknown at the right, then we are at the edge(rightmost edge) of the multipatch
                                if (multipatchZValueAlone == -999)
                                {
                                    //Find the left most foot, till the elevation ends
                                    double ipMultipatchZValueInLeft = GetMultipatchElevationAtPoint(ipMultipatchGeometry, ipOISLeftOffsetPoint, dblMultipatchZFactor);

                                    // Once the right side is out, the left offset keeps growing on
                                    // its own until it too misses the surface, so a lopsided
                                    // section is scanned to both edges.
                                    while (ipMultipatchZValueInLeft != -999)
                                    {
                                        dblOISLeftOffsetDistance = dblOISLeftOffsetDistance - dblSampling_Distance;
                                        Marshal.ReleaseComObject(ipOISLeftOffsetPoint);
                                        ipOISLeftOffsetPoint = null;
                                        ipOISLeftOffsetPoint = this.ConstructPointOffset(dblCurDistanceAlongMultipatchFoot, dblOISLeftOffsetDistance, ipRunwayExtendedPolyline, esriSegmentExtension.esriExtendEmbeddedAtTo, false);

                                        ipMultipatchZValueInLeft = GetMultipatchElevationAtPoint(ipMultipatchGeometry, ipOISLeftOffsetPoint, dblMultipatchZFactor);
                                    }

                                    // Edge points are where the segment from the centre sample to
                                    // each first outside point crosses the surface boundary. If
                                    // either one is not found, this section adds no edge points
                                    // and no edge ground heights.
                                    IPoint ipMultipatchRightEdgePointOnLine = GetEdgePoint(ipMultipatchBoundaryGeometry, ipCalculatedPoint, ipOISRightOffsetPoint);
                                    IPoint ipMultipatchLeftEdgePointOnLine = GetEdgePoint(ipMultipatchBoundaryGeometry, ipCalculatedPoint, ipOISLeftOffsetPoint);

                                    if (ipMultipatchRightEdgePointOnLine != null && ipMultipatchLeftEdgePointOnLine != null)
                                    {
                                        multipatchZValueAlone = GetMultipatchElevationAtPoint(ipMultipatchGeometry, ipMultipatchRightEdgePointOnLine, dblMultipatchZFactor);

                                        // Ground heights at both exact edge points are folded into
                                        // the running Max and Min. For example, a running max of
                                        // 120 and min of 110, with edge heights of 125 and 108,
                                        // gives 125 and 108.
                                        double dblRasterElevationInM_RightEdge = GetRasterElevationInMAtPoint(ipMultipatchRightEdgePointOnLine, ipDEMRaster as IRaster2, dblDEMZFactor);
                                        double dblRasterElevationInM_LeftEdge = GetRasterElevationInMAtPoint(ipMultipatchLeftEdgePointOnLine, ipDEMRaster as IRaster2, dblDEMZFactor);

                                        List<double> EdgeDoubleValuesArray = new List<double>();
                                        EdgeDoubleValuesArray.Add(dblOISMaxDistanceAlongMultipatchFoot);
                                        EdgeDoubleValuesArray.Add(dblOISMinDistanceAlongMultipatchFoot);
                                        EdgeDoubleValuesArray.Add(dblRasterElevationInM_RightEdge);
                                        EdgeDoubleValuesArray.Add(dblRasterElevationInM_LeftEdge);

                                        dblOISMaxDistanceAlongMultipatchFoot = EdgeDoubleValuesArray.Max();
                                        dblOISMinDistanceAlongMultipatchFoot = EdgeDoubleValuesArray.Min();

                                        IPoint ipOISTemp_Max = (ipMultipatchRightEdgePointOnLine as IClone).Clone() as IPoint;
                                        ipOISTemp_Max.Project(ipWGS84SpatialReference);

                                        IPoint ipOISTemp_Min = (ipMultipatchLeftEdgePointOnLine as IClone).Clone() as IPoint;
                                        ipOISTemp_Min.Project(ipWGS84SpatialReference);

                                        // Edge points carry the centre sample's surface elevation
                                        // as Z, not a height at the edge, and the same M in meters
                                        // as the centre point.
                                        ois_OISProfilePolyEdgeMaxPointsList.Add(GetJSONPoint(ipOISTemp_Max.X, ipOISTemp_Max.Y, dblMultipatchElevationInMAtPoint, dblOISOffsetDistanceAlongMultipatchFoot));
                                        ois_OISProfilePolyEdgeMinPointsList.Add(GetJSONPoint(ipOISTemp_Min.X, ipOISTemp_Min.Y, dblMultipatchElevationInMAtPoint, dblOISOffsetDistanceAlongMultipatchFoot));
                                    }

                                    Marshal.ReleaseComObject(ipOISRightOffsetPoint);
                                    ipOISRightOffsetPoint = null;
                                    Marshal.ReleaseComObject(ipOISLeftOffsetPoint);
                                    ipOISLeftOffsetPoint = null;
                                    // This break ends the sideways scan after the edges are
                                    // handled; the outer walk then records this section.
                                    break;
                                }

                                // The right point is still on the surface, so ground heights under
                                // both points are folded into Max and Min before the next step
                                // outward.
                                double dblRasterElevationInM_RightFoot = GetRasterElevationInMAtPoint(ipOISRightOffsetPoint, ipDEMRaster as IRaster2, dblDEMZFactor);
                                double dblRasterElevationInM_LeftFoot = GetRasterElevationInMAtPoint(ipOISLeftOffsetPoint, ipDEMRaster as IRaster2, dblDEMZFactor);

                                List<double> MaxDistinctDoubleValuesArray = new List<double>();
                                MaxDistinctDoubleValuesArray.Add(dblOISMaxDistanceAlongMultipatchFoot);
                                MaxDistinctDoubleValuesArray.Add(dblOISMinDistanceAlongMultipatchFoot);
                                MaxDistinctDoubleValuesArray.Add(dblRasterElevationInM_RightFoot);
                                MaxDistinctDoubleValuesArray.Add(dblRasterElevationInM_LeftFoot);

                                dblOISMaxDistanceAlongMultipatchFoot = MaxDistinctDoubleValuesArray.Max();
                                dblOISMinDistanceAlongMultipatchFoot = MaxDistinctDoubleValuesArray.Min();

                                Marshal.ReleaseComObject(ipOISRightOffsetPoint);
                                ipOISRightOffsetPoint = null;
                                Marshal.ReleaseComObject(ipOISLeftOffsetPoint);
                                ipOISLeftOffsetPoint = null;

                            }

                        }



                        // Each section adds one point each to OIS (surface height), Max and Min
                        // (ground extremes), all at the centre sample's WGS84 location and with
                        // the same M.
                        ois_OISProfilePointsList.Add(GetJSONPoint(ipCalculatedPoint_Projected.X, ipCalculatedPoint_Projected.Y, dblMultipatchElevationInMAtPoint, dblOISOffsetDistanceAlongMultipatchFoot));

                        ois_OISProfileMaxPointsList.Add(GetJSONPoint(ipCalculatedPoint_Projected.X, ipCalculatedPoint_Projected.Y, dblOISMaxDistanceAlongMultipatchFoot, dblOISOffsetDistanceAlongMultipatchFoot));
                        ois_OISProfileMinPointsList.Add(GetJSONPoint(ipCalculatedPoint_Projected.X, ipCalculatedPoint_Projected.Y, dblOISMinDistanceAlongMultipatchFoot, dblOISOffsetDistanceAlongMultipatchFoot));

                        dblOISOffsetDistanceAlongMultipatchFoot = dblOISOffsetDistanceAlongMultipatchFoot + dbl_distance;
                        dblCurDistanceAlongMultipatchFoot = dblCurDistanceAlongMultipatchFoot + dblSampling_Distance;
                        // Only a sample that hit the surface is released here.
                        Marshal.ReleaseComObject(ipCalculatedPoint);
                        ipCalculatedPoint = null;
                    }
                }

                // Without the full OIS profile, only the first and last points are kept; for
                // example, 12 points become points 0 and 11. Lists of two or fewer points are left
                // as they are.
                if (!blnProfile_OIS)
                {
                    if (ois_OISProfilePointsList.Count > 2)
                        ois_OISProfilePointsList.RemoveRange(1, ois_OISProfilePointsList.Count - 2);//remove polygon id from all points except first and last
                }

                // The runway centreline is trimmed the same way when its full profile is not
                // requested.
                if (!blnProfile_Runway)
                {
                    if (ois_RunwayProfilePointsList.Count > 2)
                        ois_RunwayProfilePointsList.RemoveRange(1, ois_RunwayProfilePointsList.Count - 2);//remove polygon id from all points except first and last
                }

                // Each list becomes an object with a single path, and all of them share the same
                // WGS84 spatial reference object.
                IJSONObject ipOISJSONObject = GenerateJSON(ois_OISProfilePointsList, dblSampling_Distance, ipSpatialReferenceJSONObject);
                IJSONObject ipOISMaxJSONObject = GenerateJSON(ois_OISProfileMaxPointsList, dblSampling_Distance, ipSpatialReferenceJSONObject);
                IJSONObject ipOISMinJSONObject = GenerateJSON(ois_OISProfileMinPointsList, dblSampling_Distance, ipSpatialReferenceJSONObject);
                IJSONObject ipOISRightEdgeJSONObject = GenerateJSON(ois_OISProfilePolyEdgeMaxPointsList, dblSampling_Distance, ipSpatialReferenceJSONObject);
                IJSONObject ipOISLeftEdgeJSONObject = GenerateJSON(ois_OISProfilePolyEdgeMinPointsList, dblSampling_Distance, ipSpatialReferenceJSONObject);
                IJSONObject ipOISRunwayJSONObject = GenerateJSON(ois_RunwayProfilePointsList, dblSampling_Distance, ipSpatialReferenceJSONObject);

                // The top-level JSON holds Version, RunwayDesignator, SurfaceDescription,
                // Sampling_Distance (in runway units) and the six path objects.
                IJSONObject ipJSONObject = new JSONObject();
                ipJSONObject.AddString("Version", c_s_JSONVersion);
                ipJSONObject.AddString("RunwayDesignator", sRunwayDesignatorValue);
                ipJSONObject.AddString("SurfaceDescription", sSurfaceDescription);
                ipJSONObject.AddDoubleEx("Sampling_Distance", dblSampling_Distance, c_i_precision);
                ipJSONObject.AddJSONObject("RunwayCenterline", ipOISRunwayJSONObject);
                ipJSONObject.AddJSONObject("OIS", ipOISJSONObject);
                ipJSONObject.AddJSONObject("Max", ipOISMaxJSONObject);
                ipJSONObject.AddJSONObject("Min", ipOISMinJSONObject);
                ipJSONObject.AddJSONObject("RightEdge", ipOISRightEdgeJSONObject);
                ipJSONObject.AddJSONObject("LeftEdge", ipOISLeftEdgeJSONObject);

                return ipJSONObject.ToJSONString(null);
            }
            catch (Exception ex)
            {
                // On any exception, the error is logged and null is returned, which the caller
                // treats as nothing to write.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }


            return null;
        }

        /// <summary>
        /// Adds the profile to curved path.
        /// </summary>
        /// <param name="ipPathGeometry">The ip path geometry.</param>
        /// <param name="ipRunwayExtendedPolyline">The ip runway extended polyline.</param>
        /// <param name="dblXYRunwayMetersPerUnit">The runway XY meters per unit.</param>
        /// <returns></returns>
        private IPolyline GetPathExtendedPolyline(IGeometry ipPathGeometry, IPolyline ipRunwayExtendedPolyline, double dblXYRunwayMetersPerUnit)
        {
            // Cloned so the changes below do not alter ipPathGeometry.
            IPolyline ipPathPolyline = ((ipPathGeometry as IClone).Clone() as IPolyline);

            //incorporate logic in case the curved path feature in is digitized in the map from the runway end since it
            //is possible for person to start drawing path at the runway end.
            IProximityOperator ipProximityOperator = ipRunwayExtendedPolyline as IProximityOperator;
            // If the path's start lies farther from the extended runway line than its end, the
            // path is reversed so that it runs away from the runway.
            double distFrom = ipProximityOperator.ReturnDistance(ipPathPolyline.FromPoint);
            double distTo = ipProximityOperator.ReturnDistance(ipPathPolyline.ToPoint);
            if (distFrom > distTo)
            {
                //reverse order of path points if runway end was digitized first to avoid an unexpected intersection
                ipPathPolyline.ReverseOrientation();
            }


            // The end is pushed 25,000 m (converted to runway units) past the path's end on its
            // embedded extension. The whole line is then densified into segments no longer than
            // one thousandth of its new length.
            IPoint ipPointToFinish = ConstructPointAlong(ipPathPolyline.Length + (25000 / dblXYRunwayMetersPerUnit), ipPathPolyline, esriSegmentExtension.esriExtendEmbedded, false);
            ipPathPolyline.ToPoint = ipPointToFinish;
            ipPathPolyline.Densify(ipPathPolyline.Length / 1000, 0); //so that lies(perpendicular) lengths can be retrieved at each vertex

            return ipPathPolyline;
        }

        /// <summary>
        /// Samples DEM heights along the runway by walking backwards from the start of the extended
        /// line, which is a runway end, in negative steps, until the runway length is passed; one
        /// final point is then added at exactly minus the length. For example, a length of 100
        /// units with a step of 30 gives distances 0, -30, -60 and -90; then -120 is clamped to
        /// -100, and that point ends the walk, for five points. M values are these distances in
        /// meters, so they are zero or negative.
        /// </summary>
        private List<OISJSONPoint> GetRunwayJSONPoints(IPolyline ipRunwayExtendedPolyline, IRaster ipDEMRaster, double dblSampling_Distance, double dblZRasterMetersPerUnit, double dblRunwayLength, ISpatialReference ipWGS84SpatialReference)
        {
            List<OISJSONPoint> returnPoints = new List<OISJSONPoint>();

            double dblZUnitsUnused;
            double dblXYMetersPerUnit;
            GetXYZMetersPerUnit(ipRunwayExtendedPolyline.SpatialReference, out dblZUnitsUnused, out dblXYMetersPerUnit);
            // The step is converted with the line's own XY factor, recomputed here from its
            // spatial reference.
            double dblStepInUnits = dblSampling_Distance / dblXYMetersPerUnit;

            double dblCurDistanceAlongRunway = 0;
            double dblOffset = 0;//No offset along runway
            //loop runway
            bool blnIterate = true;
            bool blnAddedLimitPoint = false;

            while (blnIterate)
            {
                // esriExtendEmbeddedAtFrom places negative distances on the backward extension of
                // the first segment, which, for a straight runway, lies over the runway itself.
                IPoint ipRunwayPolylineCalculatedPoint = this.ConstructPointOffset(dblCurDistanceAlongRunway, dblOffset, ipRunwayExtendedPolyline, esriSegmentExtension.esriExtendEmbeddedAtFrom, false);
                IPoint ipRunwayPolylineCalculatedPoint_Projected = ((ipRunwayPolylineCalculatedPoint as IClone).Clone() as IPoint);
                ipRunwayPolylineCalculatedPoint_Projected.Project(ipWGS84SpatialReference);

                // Heights come from the DEM only; the runway's own Z values are not used.
                double dblElevationInMAtPoint = GetRasterElevationInMAtPoint(ipRunwayPolylineCalculatedPoint, ipDEMRaster as IRaster2, dblZRasterMetersPerUnit);

                returnPoints.Add(GetJSONPoint(ipRunwayPolylineCalculatedPoint_Projected.X, ipRunwayPolylineCalculatedPoint_Projected.Y, dblElevationInMAtPoint, dblCurDistanceAlongRunway * dblXYMetersPerUnit));

                if (blnAddedLimitPoint)
                {
                    blnIterate = false;
                }

                dblCurDistanceAlongRunway = dblCurDistanceAlongRunway - dblStepInUnits;

                //check of the calculation is beyond the runway size
                if (Math.Abs(dblCurDistanceAlongRunway) > dblRunwayLength)
                {
                    dblCurDistanceAlongRunway = -1 * dblRunwayLength;
                    blnAddedLimitPoint = true;
                }
            }

            return returnPoints;
        }

        /// <summary>
        /// Gets the Z and XY meters per unit of a spatial reference.
        /// </summary>
        /// <param name="ipSpatialReference"></param>
        /// <param name="dblZMetersPerUnit"></param>
        /// <param name="dblXYMetersPerUnit"></param>
        private static void GetXYZMetersPerUnit(ISpatialReference ipSpatialReference, out double dblZMetersPerUnit,
                                                out double dblXYMetersPerUnit)
        {
            // A missing Z unit is treated as meters, with a factor of 1.
            dblZMetersPerUnit = ipSpatialReference.ZCoordinateUnit == null
                ? 1
                : ipSpatialReference.ZCoordinateUnit.MetersPerUnit;

            // Projected systems use their linear unit. Geographic or other systems fall back to
            // the meters that SystemUtilities reports for one decimal degree.
            IProjectedCoordinateSystem ipProjectedCoordinateSystem = ipSpatialReference as IProjectedCoordinateSystem;
            ILinearUnit ipLinearUnit = null;
            if (ipProjectedCoordinateSystem != null)
            {
                ipLinearUnit = ipProjectedCoordinateSystem.CoordinateUnit;
            }

            dblXYMetersPerUnit = ipLinearUnit == null
                ? SystemUtilities.Units_ConvertUnits(1, esriUnits.esriDecimalDegrees, esriUnits.esriMeters)
                : ipLinearUnit.MetersPerUnit;
        }

        /// <summary>
        /// Gets the edge point.
        /// </summary>
        /// <param name="ipMultipatchBoundaryGeometry">The ip multipatch boundary geometry.</param>
        /// <param name="ipPoint">The ip point.</param>
        /// <param name="ipOutPoint">The ip out point.</param>
        /// <returns></returns>
        private static IPoint GetEdgePoint(IGeometry ipMultipatchBoundaryGeometry, IPoint ipPoint, IPoint ipOutPoint)
        {
            try
            {
                // Builds a two-point segment from the inside point to the outside point and
                // intersects it with the surface boundary as points. It returns the first
                // intersection point, or null when there is none or an exception occurs.
                IPolyline ip = new PolylineClass();
                ip.FromPoint = ipPoint;
                ip.ToPoint = ipOutPoint;

                IMultipoint ipMultipoint = ((ITopologicalOperator)ip).Intersect(ipMultipatchBoundaryGeometry, esriGeometryDimension.esriGeometry0Dimension) as IMultipoint;
                IPointCollection ipPointCollection = ipMultipoint as IPointCollection;
                if (ipPointCollection.PointCount > 0)
                {
                    return ipPointCollection.get_Point(0);
                }
            }
            catch (Exception ex)
            {

                ExceptionHandler.HandleException("PythonUtilities", ex);
            }
            return null;
        }



        #region ReturnOISJSON


        /// <summary>
        /// Generates the JSON.
        /// </summary>
        /// <param name="ipOISPointList"></param>
        /// <param name="dblOffsetDistance"></param>
        /// <param name="ipSpatialReferenceJSONObject"></param>
        /// <returns></returns>
        private IJSONObject GenerateJSON(List<OISJSONPoint> ipOISPointList, double dblOffsetDistance, IJSONObject ipSpatialReferenceJSONObject)
        {
            // Output shape: {hasZ: true, hasM: true, paths: [[[x, y, z, m], ...]],
            // spatialReference: {...}}, with a single path; an empty point list gives one empty
            // path.
            IJSONObject ipJSONObject = new JSONObject();
            ipJSONObject.AddBoolean("hasZ", true);
            ipJSONObject.AddBoolean("hasM", true);


            IJSONArray ipPolygonsJSONArray = new JSONArray();
            foreach (OISJSONPoint OISJSONPoint in ipOISPointList)
            {
                // Each point becomes its own four-value array via GetOISPointJSONArray.
                ipPolygonsJSONArray.AddJSONArray(GetOISPointJSONArray(OISJSONPoint));
            }

            IJSONArray pJSONArray2 = new JSONArray();
            pJSONArray2.AddJSONArray(ipPolygonsJSONArray);

            ipJSONObject.AddJSONArray("paths", pJSONArray2);

            ipJSONObject.AddJSONObject("spatialReference", ipSpatialReferenceJSONObject);

            return ipJSONObject;
        }


        /// <summary>
        /// Gets the JSON array of a point.
        /// </summary>
        /// <param name="oPoint"></param>
        /// <returns></returns>
        private IJSONArray GetOISPointJSONArray(OISJSONPoint oPoint)
        {
            IJSONArray ipJSONArrayPoint = new JSONArray();

            // Values are written in the order X, Y, Z, then PolygonID as the fourth (M) value,
            // each with c_i_precision.
            ipJSONArrayPoint.AddDoubleEx(oPoint.X, c_i_precision);
            ipJSONArrayPoint.AddDoubleEx(oPoint.Y, c_i_precision);
            ipJSONArrayPoint.AddDoubleEx(oPoint.Z, c_i_precision);
            ipJSONArrayPoint.AddDoubleEx(oPoint.PolygonID, c_i_precision);

            return ipJSONArrayPoint;
        }

        #endregion

        /// <summary>
        /// Gets the JSON point.
        /// </summary>
        /// <param name="dblX">The BLL X.</param>
        /// <param name="dblY">The BLL Y.</param>
        /// <param name="dblZ">The BLL Z.</param>
        /// <param name="dPolygonID">The d polygon ID.</param>
        /// <returns></returns>
        private OISJSONPoint GetJSONPoint(double dblX, double dblY, double dblZ, double dPolygonID)
        {

            // PolygonID holds the distance value passed in, which callers use as the M coordinate
            // in meters.
            OISJSONPoint ipJSONPoint = new OISJSONPoint()
            {
                X = dblX,
                Y = dblY,
                Z = dblZ,
                PolygonID = dPolygonID
            };

            return ipJSONPoint;
        }

        /// <summary>
        /// Gets the raster elevation in m at point.
        /// </summary>
        /// <param name="ipPoint">The ip point.</param>
        /// <param name="ipRaster">The ip raster.</param>
        /// <param name="dblZMetersPerUnit">The dblZ meters per unit.</param>
        /// <returns></returns>
        private double GetRasterElevationInMAtPoint(IPoint ipPoint, IRaster2 ipRaster, double dblZMetersPerUnit)
        {
            try
            {
                // The point is cloned before being projected into the raster's spatial reference,
                // so the caller's point keeps its coordinates.
                IPoint ipPoint_Project = ((ipPoint as IClone).Clone() as IPoint);
                ipPoint_Project.Project((ipRaster as IGeoDataset).SpatialReference);

                int xCol = ipRaster.ToPixelColumn(ipPoint_Project.X);
                int yRow = ipRaster.ToPixelRow(ipPoint_Project.Y);

                // Reads the band 0 value at the pixel containing the point and scales it to meters
                // by the Z factor. A null pixel value converts to 0, and any exception is logged
                // and also gives 0.
                double dblElevationInZUnits = Convert.ToDouble(ipRaster.GetPixelValue(0, xCol, yRow));
                double dblElevationInM = dblElevationInZUnits * dblZMetersPerUnit;//direct multiplication can be done always as the next method always works on metetrs

                return dblElevationInM;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return 0;
        }



        /// <summary>
        /// Gets the vertical I ray.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private IRay GetVerticalIRay(IPoint point)
        {
            // The ray starts at the point's XY at Z 0 and points straight up, so only surface
            // parts above Z 0 can be hit.
            if (point == null)
                return null;
            IPoint point1 = (IPoint)new Point();
            this.MakeZAware((IGeometry)point1);
            point1.X = point.X;
            point1.Y = point.Y;
            point1.Z = 0.0;
            IRay ray = (IRay)new Ray();
            ray.Origin = point1;
            IVector3D vector3D = (IVector3D)new Vector3D();
            vector3D.XComponent = 0.0;
            vector3D.YComponent = 0.0;
            vector3D.ZComponent = 1.0;
            ray.Vector = (IVector)vector3D;
            return ray;
        }

        /// <summary>
        /// Makes the z aware.
        /// 
        /// </summary>
        /// <param name="geometry"></param>
        private void MakeZAware(IGeometry geometry)
        {
            ((IZAware)geometry).ZAware = true;
        }

        /// <summary>
        /// Gets the multipatch elevation at point.
        /// </summary>
        /// <param name="pGeom">The p geom.</param>
        /// <param name="pSelectedPoint">The p selected point.</param>
        /// <param name="dblZMetersPerUnit">The dblZ meters per unit.</param>
        /// <returns></returns>
        public double GetMultipatchElevationAtPoint(IGeometry pGeom, IPoint pSelectedPoint, double dblZMetersPerUnit)
        {
            // -999 is the no-hit value that callers test for. A non-multipatch geometry or a ray
            // that misses returns it, while an exception returns -1 instead.
            double dblReturnValue = -999;
            try
            {
                IPoint pPoint = ((IClone)pSelectedPoint as IClone).Clone() as IPoint;

                if (pGeom.GeometryType == esriGeometryType.esriGeometryMultiPatch)
                {
                    // The point is projected to the multipatch's spatial reference on a clone,
                    // leaving the caller's point unchanged.
                    pPoint.Project(pGeom.SpatialReference);
                    IRay ipReturnIRay = GetVerticalIRay(pPoint);
                    if (ipReturnIRay.Intersects(pGeom) == true)
                    {
                        IPoint point = (IPoint)new Point();
                        this.MakeZAware((IGeometry)point);
                        // Takes the first intersection along an upward ray from Z 0, that is, the
                        // lowest surface face above the point, and scales it to meters.
                        ipReturnIRay.QueryFirstIntersection(pGeom, point);
                        double dblZ = point.Z;

                        dblReturnValue = dblZ * dblZMetersPerUnit;

                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                dblReturnValue = -1;
            }
            return dblReturnValue;
        }

        /// <summary>
        /// Gets the runway polyline extended from the runway end closest to the multipatch.
        /// </summary>
        /// <param name="ipMultipatchFeature"></param>
        /// <param name="ipRunwayGeometry"></param>
        /// <param name="dblXYRunwayMetersPerUnit"></param>
        /// <returns></returns>
        private IPolyline GetRunwayExtendedPolyline(IFeature ipMultipatchFeature, IGeometry ipRunwayGeometry, double dblXYRunwayMetersPerUnit)
        {
            // The surface is read again and projected here to find which runway end it is closer
            // to.
            IGeometry ipMultipatchGeometry = ipMultipatchFeature.ShapeCopy;
            ipMultipatchGeometry.Project(ipRunwayGeometry.SpatialReference);

            IProximityOperator ipMultipatchProximityOperator = ipMultipatchGeometry as IProximityOperator;
            IPolyline ipRunwayPolyline = ((IPolyline)ipRunwayGeometry);

            double distFromRwyEnd = ipMultipatchProximityOperator.ReturnDistance(ipRunwayPolyline.FromPoint);
            double distToRwyEnd = ipMultipatchProximityOperator.ReturnDistance(ipRunwayPolyline.ToPoint);

            IPolyline ipFromPolyline = new PolylineClass();
            IPolyline ipToPolyline = new PolylineClass();

            // Both candidate extensions are 25,000 m converted to runway units, for example about
            // 82,021 units for a foot-based system (0.3048 m per unit). One runs backwards from
            // the runway start and one forwards from its end, both built on the runway's embedded
            // extension.
            IPoint ipPointFrom = this.ConstructPointAlong(-25000 / dblXYRunwayMetersPerUnit, ipRunwayPolyline, esriSegmentExtension.esriExtendEmbedded, false);
            IPoint ipPointTo = this.ConstructPointAlong(ipRunwayPolyline.Length + 25000 / dblXYRunwayMetersPerUnit, ipRunwayPolyline, esriSegmentExtension.esriExtendEmbedded, false);

            ipFromPolyline.FromPoint = ipRunwayPolyline.FromPoint;
            ipFromPolyline.ToPoint = ipPointFrom;

            ipToPolyline.FromPoint = ipRunwayPolyline.ToPoint;
            ipToPolyline.ToPoint = ipPointTo;

            ipFromPolyline.SpatialReference = ipRunwayGeometry.SpatialReference;
            ipToPolyline.SpatialReference = ipRunwayGeometry.SpatialReference;

            // The line from the nearer end is returned, so sampling starts at that runway end and
            // moves away from it; when the distances are equal, the To-end line is used.
            if (distFromRwyEnd < distToRwyEnd)
            {
                return ipFromPolyline;
            }
            return ipToPolyline;
        }

        /// <summary>
        /// Method to return a construction point along a curve using a specified distance.
        /// </summary>
        /// <param name="distance"> The distance along the input curve of the point to be constructed. This parameter can be a positive or negative value depending on whether the point is to be constructed 
        /// in the direction (positive) or opposite direction (negative) of the curve.</param>
        /// <param name="curve"> The input curve along which the point is constructed.</param>
        /// <param name="extension"> Option to specify the extension of the curve when the constructed point falls beyond the start or end of the curve. The default option finds points only along the curve.</param>
        /// <param name="asRatio"> Indicates whether the specified distance should be interpreted as a multiple of the length of the curve. The default is False.</param>
        /// <returns></returns>
        public IPoint ConstructPointAlong(double distance, ICurve curve, esriSegmentExtension extension, bool asRatio)
        {
            IConstructPoint constructPoint = new PointClass();
            // Distance is measured along the curve, and extension decides whether values outside 0
            // to the curve's length are placed on the curve's extension.
            constructPoint.ConstructAlong(curve, extension, distance, asRatio);
            return constructPoint as IPoint;
        }

        /// <summary>
        /// Method to return a construction point along a curve using a specified distance and offset.
        /// </summary>
        /// <param name="distance"> The distance along the input curve of the point to be constructed. This parameter can be positive or negative depending on whether the point is to be constructed in the
        /// direction or opposite direction of the curve.</param>
        /// <param name="dblOffset"> The distance that the constructed point is to be offset from the curve.</param>
        /// <param name="curve"> The input curve along which the point is constructed.</param>
        /// <param name="extension"> Option to specify the extension of the curve when the constructed point falls beyond the start or end of the curve. The default option finds points only along the curve.</param>
        /// <param name="asRatio"> Indicates whether the specified distance and offset are multiples of the length of the curve. The default is False.</param>
        /// <returns></returns>
        public IPoint ConstructPointOffset(double distance, double dblOffset, ICurve curve, esriSegmentExtension extension, bool asRatio)
        {
            IConstructPoint constructPoint = new PointClass();
            // The offset is measured perpendicular to the curve at the constructed point. Callers
            // use offset 0 for points on the line and signed offsets for the sideways scan.
            constructPoint.ConstructOffset(curve, extension, distance, asRatio, dblOffset);
            return constructPoint as IPoint;
        }

        #endregion
    }
}
