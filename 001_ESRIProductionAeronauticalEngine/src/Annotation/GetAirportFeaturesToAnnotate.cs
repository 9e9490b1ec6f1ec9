/*
 * Chooses which source features still need annotation in one annotation class.
 * GetFeaturesToAnnotate builds one where clause that joins the carto filter with an OBJECTID NOT
 * IN subquery over the annotation table. It then selects from either the whole feature class or
 * the layer's current selection, depending on the flag set in Initialize. When setting the current
 * version fails, it falls back to GetFeaturesToAnnotate_Deprecated, which selects first and then
 * removes annotated features by walking an annotation cursor in RemoveFeaturesWithAnno. Exceptions
 * in either path yield an empty selection set instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
	/// <summary>
	/// GetAirportFeaturesToAnnotate returns the airport features that still need annotation.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("413968CE-447E-4816-B313-2AEC0A3B56C4")]
	[ComVisible(true)]
	public sealed class GetAirportFeaturesToAnnotate : IGetCartoFeaturesToAnnotate, IGetFeaturesToAnnotate
	{
        /// <summary>
        /// Set only through Initialize. False selects from the whole feature class; true limits
        /// candidates to the layer's current selection.
        /// </summary>
        private bool m_blnUseSelected;
        private string m_strMapIdFieldName;
        private IPCatInstance m_ipPCatInstance;
        private string m_strInstancePath;

        // IMPLEMENTATION
        /// <summary>
        /// Constructor.
        /// </summary>
        public GetAirportFeaturesToAnnotate()
        {
        }

        /// <summary>
        /// The instance argument is not stored, so Instance stays null until its setter is used.
        /// </summary>
        public GetAirportFeaturesToAnnotate(string strMapIdFieldName, IPCatInstance ipPCatInstance, bool blnUseSelected)
        {
            Initialize(strMapIdFieldName, null, blnUseSelected);
        }

        #region IPCatOperation Implementation

        /// <summary>
        /// Fallback path. It selects with the carto filter alone, then drops already annotated
        /// features in memory through RemoveFeaturesWithAnno, which runs one source query per
        /// linked annotation feature.
        /// </summary>
        public ESRI.ArcGIS.Geodatabase.ISelectionSet GetFeaturesToAnnotate_Deprecated(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSubLayer)
        {
             IAeroUtilities ipAeroUtilities = new AeroUtilitiesClass();
            IComAnnotationUtilities ipComAnnoUtils = new ComAnnotationUtilitiesClass();
            IAnnotateLayerProperties ipAnnProp = ipComAnnoUtils.GetAnnotateLayerPropertiesForSublayer(ipAnnotationSubLayer);

            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.SubFields = "*";

            try
            {
                string strMapIdValue = "";
                // The map ID value passed to the filter builder is always an empty string.
                ipQueryFilter.WhereClause = GetCartoFeaturesWithinAnnoClassWhereClause.GetMapIdAndAnnoClassFilter(ipSourceFeatureLayer.FeatureClass, strMapIdValue, ipAnnotationSubLayer, "");

                // If there are no selections, run select by attribute
                if (m_blnUseSelected == false)
                {
                    ISelectionSet ipSelectedSet = ipSourceFeatureLayer.FeatureClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
                    return RemoveFeaturesWithAnno(ipSelectedSet, ipAnnotationSubLayer);
                }
                    // Just grab the currently selected chart points
                else
                {
                    // With the flag set, an empty current selection returns an empty set without
                    // running the query.
                    ISelectionSet ipSelections = (ipSourceFeatureLayer as IFeatureSelection).SelectionSet;
                    if (ipSelections.Count > 0)
                    {
                        ISelectionSet ipSelectedSet = ipSelections.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
                        return RemoveFeaturesWithAnno(ipSelectedSet, ipAnnotationSubLayer);
                    }
                    else
                    {
                        return ipAeroUtilities.Geodatabase_SelectionSetUtilities_GetEmptySelectionSet(ipSourceFeatureLayer.FeatureClass);
                    }
                }
            }
            catch
            {
                // Any exception, including one from RemoveFeaturesWithAnno, returns an empty set,
                // so the caller sees no features rather than an error.
                return ipAeroUtilities.Geodatabase_SelectionSetUtilities_GetEmptySelectionSet(ipSourceFeatureLayer.FeatureClass);
            }
        }

        /// <summary>
        /// Preferred path. A single query excludes features already linked to annotation of this
        /// class, so the database does the filtering instead of a per-feature loop.
        /// </summary>
        public ISelectionSet GetFeaturesToAnnotate(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSubLayer)
        {
            IAeroUtilities ipAeroUtilities = new AeroUtilitiesClass();
            IComAnnotationUtilities ipComAnnoUtils = new ComAnnotationUtilitiesClass();
            IAnnotateLayerProperties ipAnnProp = ipComAnnoUtils.GetAnnotateLayerPropertiesForSublayer(ipAnnotationSubLayer);

            IQueryFilter ipQueryFilter = new QueryFilterClass();
            ipQueryFilter.SubFields = "*";

            try
            {
                string strMapIdValue = "";
                string SQLfromCartoLayer = GetCartoFeaturesWithinAnnoClassWhereClause.GetMapIdAndAnnoClassFilter(ipSourceFeatureLayer.FeatureClass, strMapIdValue, ipAnnotationSubLayer, "");
                IAnnotationClassExtension ipAnnoClassExtension = ipComAnnoUtils.GetAnnotationClassExtensionFromSublayer(ipAnnotationSubLayer);
                IFeatureClass pAnnoFC = (ipAnnotationSubLayer.Parent as IFeatureLayer).FeatureClass;
                // This table name goes into the subquery. It is replaced by the versioned view
                // name when the class has one, so the subquery reads through that view.
                string sAnnoClassFeatureClassName = (pAnnoFC as IDataset).Name;

                // Starts true and is never set false in this block, so the version call below
                // always runs, whether or not the class has a versioned view.
                bool bHaveVersionedView = true;
                IVersionedView versionedView = pAnnoFC as IVersionedView;
                if (versionedView != null)
                {
                    if (versionedView.HasVersionedView)
                    {
                        bHaveVersionedView = true;
                        sAnnoClassFeatureClassName = versionedView.VersionedViewName;
                    }
                }


                // Field positions come from the annotation class extension, so the real link and
                // class ID field names are used in the WHERE part of the subquery.
                IField ipAnnotationFeatureIDField = pAnnoFC.Fields.get_Field(ipAnnoClassExtension.FeatureIDFieldIndex);
                IField ipAnnoClassIDField = pAnnoFC.Fields.get_Field(ipAnnoClassExtension.AnnotationClassIDFieldIndex);
                // create the sql clause to select the annotated features
                string sSelectClause = string.Format("Select FEATUREID FROM {3} WHERE NOT ({0} IS NULL) AND {1} = {2}",
                    ipAnnotationFeatureIDField.Name, ipAnnoClassIDField.Name, ipAnnotationSubLayer.AnnotationClassID.ToString(),
                    sAnnoClassFeatureClassName);

                // Example: carto filter 'TYPE = 1' gives '(TYPE = 1) AND (OBJECTID NOT IN (Select
                // FEATUREID FROM ...))'. The source key is written as OBJECTID and is not read
                // from the class's OID field name.
                string whereClause = string.Format("({0}) AND ({1} NOT IN ({2}))", SQLfromCartoLayer, "OBJECTID", sSelectClause);
                // With an empty or null carto filter the combined form would contain '()', so only
                // the NOT IN test is kept.
                if (string.IsNullOrEmpty(SQLfromCartoLayer))
                {
                    whereClause = string.Format("({0} NOT IN ({1}))", "OBJECTID", sSelectClause);
                }


                if (bHaveVersionedView)
                {
                    // Set the current version before the query runs
                    bHaveVersionedView = ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.ExecuteSetCurrentVersion(ipSourceFeatureLayer.FeatureClass as IDataset);
                }

                // A false result from setting the version sends the call to the fallback path,
                // which never uses the subquery.
                if (!bHaveVersionedView)
                {
                    return GetFeaturesToAnnotate_Deprecated(
                        ipSourceFeatureLayer, ipAnnotationSubLayer);
                }


                // The clause is set only after the version check, so the fallback path builds its
                // own filter from scratch.
                ipQueryFilter.WhereClause = whereClause;

                // If there are no selections, run select by attribute
                if (m_blnUseSelected == false)
                {
                    return ipSourceFeatureLayer.FeatureClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
                }
                // Just grab the currently selected chart points
                else
                {
                    ISelectionSet ipSelections = (ipSourceFeatureLayer as IFeatureSelection).SelectionSet;
                    // An empty current selection falls through, like any caught exception, to the
                    // empty set returned at the end.
                    if (ipSelections.Count > 0)
                    {
                        return ipSelections.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
                    }
                }
            }
            catch
            {
            }

            // return an empty selection set
            return ipAeroUtilities.Geodatabase_SelectionSetUtilities_GetEmptySelectionSet(ipSourceFeatureLayer.FeatureClass);

        }

        /// <summary>
        /// Accepts every annotation class without inspecting it.
        /// </summary>
        public bool ValidateAnnotationFeatureClass(IAnnotationSublayer ipAnnotationSubLayer)
        {
            return true;
        }

        /// <summary>
        /// Only the map ID field name and the selection flag are kept; ipPCatInstance is not stored
        /// here.
        /// </summary>
        public void Initialize(string strMapIdFieldName, IPCatInstance ipPCatInstance, bool blnUseSelected)
        {
            try
            {
                m_strMapIdFieldName = strMapIdFieldName;
                m_blnUseSelected = blnUseSelected;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public IPCatInstance Instance
        {
            get { return m_ipPCatInstance; }
            set
            {
                try
                {

                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }

                m_ipPCatInstance = value;
            }
        }

        public string InstancePath
        {
            get { return m_strInstancePath; }
            set { m_strInstancePath = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Removes from ipSourceFeatures the IDs of source features that have annotation in this
        /// class and still exist. It returns the same set object, changed in place.
        /// </summary>
        private ISelectionSet RemoveFeaturesWithAnno(ISelectionSet ipSourceFeatures, IAnnotationSublayer ipAnnotationSubLayer)
        {
            IComAnnotationUtilities ipComAnnoUtils = new ComAnnotationUtilitiesClass();
            IAnnotationClassExtension ipAnnoClassExtension = ipComAnnoUtils.GetAnnotationClassExtensionFromSublayer(ipAnnotationSubLayer);
            IFeatureClass ipAnnoFeatureClass = (ipAnnotationSubLayer.Parent as IFeatureLayer).FeatureClass;
            IDataset pAnnoDS = ipAnnoFeatureClass as IDataset;
            IAeroUtilities ipAeroUtilities = new AeroUtilitiesClass();

            IField ipAnnotationFeatureIDField = ipAnnoFeatureClass.Fields.get_Field(ipAnnoClassExtension.FeatureIDFieldIndex);
            IField ipAnnoClassIDField = ipAnnoFeatureClass.Fields.get_Field(ipAnnoClassExtension.AnnotationClassIDFieldIndex);

            // create the query filter
            IQueryFilter ipQueryFilter = new QueryFilterClass();
            // Fetches only the link field, the class ID field and the OID from the annotation
            // table.
            ipQueryFilter.SubFields = ipAnnotationFeatureIDField.Name + "," + ipAnnoClassIDField.Name + "," +
                ipAnnoFeatureClass.OIDFieldName;
            // Example: for annotation class 0, the clause is 'NOT (<feature ID field> IS NULL) AND
            // <class ID field> = 0', so unlinked annotation and annotation in other classes is
            // skipped.
            ipQueryFilter.WhereClause = string.Format("NOT ({0} IS NULL) AND {1} = {2}", ipAnnotationFeatureIDField.Name,
                ipAnnoClassIDField.Name, ipAnnotationSubLayer.AnnotationClassID.ToString());

            // Target is cast directly, so a selection set whose target is not a feature class
            // throws here.
            IFeatureClass ipSourceFC = (IFeatureClass)ipSourceFeatures.Target;
            // get the anno cursor, the search parameters will be the query filter.
            IFeatureCursor ipAnnoCursor = ipAnnoFeatureClass.Search(ipQueryFilter, false);

            // create a selection set to test if the source feature related to the current anno feature exists.
            ISelectionSet ipTestSelSet = ipSourceFC.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);

            // Create a query filter to query from the feature class for the source features of the selection set.
            IQueryFilter ipSourceQueryFilter = new QueryFilterClass();
            // Only whether a matching source row exists is used, not its field values.
            ipSourceQueryFilter.SubFields = "";

            IAnnotationFeature ipCurrentAnnoFeature = ipAnnoCursor.NextFeature() as IAnnotationFeature;
            IList<int> annotatedFeatureIdList = new List<int>();

            // Runs one source query per linked annotation feature, so the cost grows with the
            // number of annotation features, not with the size of the selection.
            while (ipCurrentAnnoFeature != null)
            {
                // Set the query filter where clause to query for the linked feature of the current anno feature.
                ipSourceQueryFilter.WhereClause = string.Format("{0} = {1}", ipSourceFeatures.Target.OIDFieldName,
                    ipCurrentAnnoFeature.LinkedFeatureID.ToString());

                // Search returns a feature cursor of features that match our query filter parameters.
                IFeatureCursor ipFinalFeatureCursor = ipSourceFC.Search(ipSourceQueryFilter, true);

                // The NextFeature method returns a single feature at a time. The default index for the first feature in the cursor is 0.
                // Therefore, when you use the NextFeature method the first time, you get the feature at index 0 of the cursor. The NextFeature method moves the cursor forward one index in the list.

                if (ipFinalFeatureCursor.NextFeature() == null)
                {
                    // An annotation feature whose linked OID has no source row is logged as
                    // orphaned. Its ID is not collected, so nothing is removed for it.
                    ExceptionHandler.WriteMessage(AeronauticalEngine.Annotation,
                        string.Format("The {0} feature {1} is orphaned", (ipAnnoFeatureClass as IDataset).Name,
                        (ipCurrentAnnoFeature as IFeature).OID.ToString()));
                }
                else
                {
                    // Several annotation features can point to one source feature; the Contains
                    // check keeps each linked ID only once.
                    if (!annotatedFeatureIdList.Contains(ipCurrentAnnoFeature.LinkedFeatureID))
                    {
                        annotatedFeatureIdList.Add(ipCurrentAnnoFeature.LinkedFeatureID);
                    }
                }

                // Clean up based on the implementation of FeatureCursor requires us to call Marshal.FinalReleaseComObject.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipFinalFeatureCursor);
                ipFinalFeatureCursor = null;
                ipCurrentAnnoFeature = ipAnnoCursor.NextFeature() as IAnnotationFeature;
            }

            // The list is copied to an array because RemoveList takes a count and a reference to
            // the first element.
            int[] featureIdArray = new int[annotatedFeatureIdList.Count];
            annotatedFeatureIdList.CopyTo(featureIdArray, 0);

            // Guarded because an empty array has no element 0 to pass by reference.
            if (annotatedFeatureIdList.Count > 0)
                ipSourceFeatures.RemoveList(annotatedFeatureIdList.Count, ref featureIdArray[0]);

            // Clean up based on the implementation of FeatureCursor requires us to call Marshal.FinalReleaseComObject.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipAnnoCursor);
            ipAnnoCursor = null;

            return ipSourceFeatures;
        }

        /// <summary>
        /// Returns the row value cast to T. Null or DBNull yields oDefault cast to T, or default(T)
        /// when oDefault is null. A failed cast, such as a boxed Int16 read as int, is swallowed,
        /// and default(T) is returned.
        /// </summary>
        private T GetValue<T>(IRow ipRow, int iIndex, object oDefault = null)
        {
            object oVal = ipRow.get_Value(iIndex);
            try
            {
                T val = (oVal != null && oVal != DBNull.Value) ? (T)oVal : (oDefault != null) ? (T)oDefault : default(T);
                return val;
            }
            catch { }

            return default(T);
        }
        #endregion

    }
}
