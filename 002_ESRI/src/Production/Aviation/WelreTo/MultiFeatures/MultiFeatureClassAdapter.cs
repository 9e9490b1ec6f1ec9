using System;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aeronautical.Engine;



namespace ESRI.Production.Aviation.WelreTo.MultiFeatures
{
    [ClassInterface(ClassInterfaceType.None), ComVisible(true), Guid("01857A66-8AAB-41F0-82AF-23D19D01EE08"), ProgId("MultiFeatureClassAdapter_NET.MultiFeatureClassAdapter")]
    public class MultiFeatureClassAdapter : IMultiFCQuery, IMultiFeatureClassAdapter
    {
        private IFeatureClass m_pMultiFeatureClass = null;
        /// <summary>
        /// Builds the "N_{slot}_{field}" slot field names used in every query below.
        /// </summary>
        private IMultiFields m_pMultiFields = null; //Dependence on preexisting MultiFields to create generic array handler.
        private IFeatureWorkspace m_pMultiFeatureClassWorkspace = null;
        /// <summary>
        /// Number of source slots on a combined record, found by DetermineCapacity; stays 0 until a
        /// multi feature class is assigned.
        /// </summary>
        private int m_pMultiFeatureCapacity = 0;
        private IFeatureClass m_pSourceFC = null;
        private ITraceDebugger m_pDebugger = null;

        public MultiFeatureClassAdapter()
        {
            try
            {
                //Init class level vars:
                m_pMultiFields = new MultiFields();

                m_pDebugger = new TraceDebuggerClass();
                modUtilities.InitDebugger(m_pDebugger);
                // The debugger is set up and then switched off at once, so PrintDebug calls write
                // nothing unless tracing is turned back on.
                m_pDebugger.TurnOff();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
            }
        }

        #region IMultiFCQuery Members

        public void CombineElegibleMultiFeatures(ISelectionSet pMultiFeatures, IPCatInstance pPCatInstance, ITrackCancel pTrackCancel)
        {
            //Stub/Not Called
        }
        #endregion

        #region IMultiFeatureClassAdapter Members

        public IMultiFeatureAdapter Create(IFeature pSourceFeature, IPCatInstance pPCatInstance)
        {//Stub/Not Called
            return null;
        }

        /// <summary>
        /// The multi feature class that this adapter will create.
        /// </summary>
        public IFeatureClass MultiFeatureClass
        {
            get 
            {
                return m_pMultiFeatureClass;
            }
            set
            {
                try
                {
                    // Capacity depends on the source class's OID field name, so SourceFeatureClass
                    // should be set before this property; otherwise DetermineCapacity fails and
                    // the capacity keeps its old value.
                    m_pMultiFeatureClass = value;
                    // A null value throws on the cast to workspace, but the field has already been
                    // stored.
                    IDataset pDataset = (IDataset)m_pMultiFeatureClass;
                    m_pMultiFeatureClassWorkspace = (IFeatureWorkspace)pDataset.Workspace;
                    if ((m_pMultiFeatureClass != null) || (m_pSourceFC != null))
                    {
                        DetermineCapacity();
                    }
                }
                catch (System.Exception ex) 
                { 
                    ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex); 
                }
            } 
        }

        /// <summary>
        /// The maximum number of sources that can make up this type of multi feature.
        /// </summary>
        public int MultiFeatureCapacity
        {
            get { return m_pMultiFeatureCapacity; }
        }

        /// <summary>
        /// The set of fields being dealt with.
        /// </summary>
        public IMultiFields MultiFields
        {
            get { return m_pMultiFields; }
        }

        /// <summary>
        /// The class for the features that will be stored in multi features.
        /// </summary>
        public IFeatureClass SourceFeatureClass
        {
            // Setting the source class does not recompute capacity; only assigning
            // MultiFeatureClass does.
            get { return m_pSourceFC; } 
            set
            {
                try
                {
                    m_pSourceFC = value;
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
                }
            }
        }

        #endregion
        
        #region IMultiFeatureClassManager Members

        public IMultiFeatureAdapter GetMultiFeature(IFeature pMultiFeature)
        {//Stub/Not Called
            return null;
        }

        public bool CanFeatureBeInMultiFeature(IFeature pFeature, IMultiFeatureAdapter pMultiFeature)
        {//Stub/Not Called
            return false;
        }

        /// <summary>
        /// Return a selection set of all features in the multi feature class that are assigned to at least one of the given source features.
        /// </summary>
        public ISelectionSet GetMultiFeaturesRelatedTo(IFeature pSourceFeature)
        {
            IQueryFilter pQFilter = null;
            int iFIndex = 0;
            try
            {
                pQFilter = new QueryFilterClass();
                pQFilter.SubFields = "*";
                // With capacity 0 no multi feature can hold the source feature, so the selection is empty.
                if (m_pMultiFeatureCapacity > 0)
                {
                    pQFilter.WhereClause = string.Format("{0} = {1}", m_pMultiFields.GetFieldName(1, pSourceFeature.Class.OIDFieldName), pSourceFeature.OID.ToString());
                }
                else
                {
                    return m_pMultiFeatureClass.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);
                }
                // OR-chains every slot, e.g. capacity 3 and OID 42 gives "N_1_OID = 42 OR N_2_OID
                // = 42 OR N_3_OID = 42".
                for (iFIndex = 2; iFIndex <= m_pMultiFeatureCapacity; iFIndex++)
                {
                    pQFilter.WhereClause = string.Format("{0} OR {1} = {2}", pQFilter.WhereClause, m_pMultiFields.GetFieldName(iFIndex, pSourceFeature.Class.OIDFieldName), pSourceFeature.OID.ToString());

                }

                return m_pMultiFeatureClass.Select(pQFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Returns a selection set of all multi features related to the given selection set of source features.
        /// </summary>
        public ISelectionSet GetMultiFeaturesInChartRelatedToSet(ISelectionSet pSourceFeatureSet, IPCatInstance pPCatInstance)
        {
            IFeatureCursor pFCursor = null;
            ICursor pCursor = null;
            IFeature pTestFeature = null;
            ISelectionSet pSSet = null;
            try
            {
                //Initiation of the method.
                m_pDebugger.PrintDebug(Properties.Resources.IMultiFCGetFeatInChartEnter);//"Entering GetMultiFeaturesInChartRelatedToSet");
                m_pDebugger.AddIndent();

                //Iterate through the incoming features, for each using a where clause to check for related MFs/ to"chart" for the data:
                IEnumIDs pSourceFIDs = pSourceFeatureSet.IDs;
                // Searches the source set with recycling on, so each feature is released before
                // the next one is fetched.
                pSourceFeatureSet.Search(null, true, out pCursor);
                pFCursor = (IFeatureCursor)pCursor;
                pTestFeature = pFCursor.NextFeature();
                if (pTestFeature == null)
                {
                    //return an empty selection set
                    return m_pMultiFeatureClass.Select(null, ESRI.ArcGIS.Geodatabase.esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);
                }

                //Combine all the selections!
                pSSet = GetMultiFeaturesInChartRelatedTo(pTestFeature, pPCatInstance);
                Marshal.ReleaseComObject(pTestFeature); pTestFeature = null;

                pTestFeature = pFCursor.NextFeature();
                while (pTestFeature != null)
                {
                    // Union of the per-feature results. A null from a failed inner query throws
                    // here, and the method then returns null.
                    pSSet.Combine(GetMultiFeaturesInChartRelatedTo(pTestFeature, pPCatInstance), esriSetOperation.esriSetOperationUnion, out pSSet);

                    Marshal.ReleaseComObject(pTestFeature); pTestFeature = null;
                    pTestFeature = pFCursor.NextFeature();
                }

                // The indent is removed only on success; an exception leaves the trace indent one
                // level deeper.
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Properties.Resources.IMultiFCGetFeatInChartLeave);//"Leaving GetMultiFeaturesInChartRelatedToSet");
                return pSSet;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
            }
            finally
            {
                if (pTestFeature != null)
                {
                    Marshal.ReleaseComObject(pTestFeature); pTestFeature = null;
                }
                if (pFCursor != null)
                {
                    Marshal.ReleaseComObject(pFCursor); pFCursor = null;
                }
                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor); pCursor = null;
                }
            }
            return null;
        }

        /// <summary>
        /// Return a selection set of all multi features belong to the same multi feature-chart as the one that the source feature is in,
        /// and which the source feature can be combined with.
        /// </summary>
        public ISelectionSet GetMultiFeaturesInChartRelatedTo(IFeature pSourceFeature, IPCatInstance pPCatInstance)
        {
            IQueryFilter pQFilter = null;
            int iFIndex = 0;
            try
            {
                pQFilter = new QueryFilterClass();
                pQFilter.SubFields = "*";
                // Limits the query to the chart's MAPID. Single quotes in the path are doubled for
                // SQL, and a null path becomes an empty string.
                pQFilter.WhereClause = string.Format("{0} = '{1}' AND (", "MAPID", (pPCatInstance.PCatID.Path ?? string.Empty).Replace("'", "''"));
                if (m_pMultiFeatureCapacity > 0)
                {
                    // The MAPID filter and the slot OR-chain are joined by AND inside the
                    // parentheses, so the MAPID test applies to every slot. Example: "MAPID = 'X'
                    // AND (N_1_OID = 42 OR N_2_OID = 42)".
                    pQFilter.WhereClause = string.Format("{0}{1} = {2}", pQFilter.WhereClause, m_pMultiFields.GetFieldName(1, pSourceFeature.Class.OIDFieldName), pSourceFeature.OID.ToString());
                }
                for (iFIndex = 2; iFIndex <= m_pMultiFeatureCapacity; iFIndex++)
                {
                    pQFilter.WhereClause = string.Format("{0} OR {1} = {2}", pQFilter.WhereClause, m_pMultiFields.GetFieldName(iFIndex, pSourceFeature.Class.OIDFieldName), pSourceFeature.OID.ToString());
                }
                // With capacity 0 this closes an empty "AND ()", which is not valid SQL, so the
                // select fails and null is returned.
                pQFilter.WhereClause = pQFilter.WhereClause + ")";
                return m_pMultiFeatureClass.Select(pQFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Return a selection set of all multi features belong to the chart, but which have no features, and can be targetted for receiving feature assignments.
        /// </summary>
        public ISelectionSet GetEmptyMultiFeatures(IPCatInstance pPCatInstance)
        {
            IQueryFilter pQFilter = null;
            int iFIndex = 0;
            try
            {
                pQFilter = new QueryFilterClass();
                pQFilter.SubFields = "*";
                // Uses the source class's OID field name, so SourceFeatureClass must be set.
                pQFilter.WhereClause = string.Format("{0} = '{1}' AND (", "MAPID", (pPCatInstance.PCatID.Path ?? string.Empty).Replace("'", "''"));
                // A slot counts as empty when its OID is -9999 or NULL.
                if (m_pMultiFeatureCapacity > 0) pQFilter.WhereClause = string.Format("{0}({1} = {2} OR {3} IS NULL)", pQFilter.WhereClause, m_pMultiFields.GetFieldName(1,m_pSourceFC.OIDFieldName),(-9999).ToString(),m_pMultiFields.GetFieldName(1,m_pSourceFC.OIDFieldName));
                for (iFIndex = 2; iFIndex <= m_pMultiFeatureCapacity; iFIndex++)
                {
                    // Slots are joined with AND, so a record is returned only if every slot is
                    // empty. For capacity 2: "MAPID='X' AND ((N_1_OID = -9999 OR N_1_OID IS NULL)
                    // AND (N_2_OID = -9999 OR N_2_OID IS NULL))".
                    pQFilter.WhereClause = string.Format("{0} AND ({1} = {2} OR {3} IS NULL)", pQFilter.WhereClause, m_pMultiFields.GetFieldName(iFIndex, m_pSourceFC.OIDFieldName), (-9999).ToString(), m_pMultiFields.GetFieldName(iFIndex, m_pSourceFC.OIDFieldName));

                }
                pQFilter.WhereClause = pQFilter.WhereClause + ")";
                return m_pMultiFeatureClass.Select(pQFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
            }
            return null;
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// Determines the capacity of the multi feature class by counting the fields that use the captured nomenclature,
        /// which is currently as follows: 
        /// "N_%_OID", where "%" is an number with the implied range [1-n], and "OID" is FID or OID of a source feature
        /// </summary>
        private void DetermineCapacity()
        {
            try
            {
                // Probes N_1, N_2 and so on until one is missing. The count stops at the first
                // gap, so slots 1, 2 and 4 give a capacity of 2.
                int iIndex = 1;
                IFields pFields = m_pMultiFeatureClass.Fields;
                while (m_pMultiFeatureClass.Fields.FindField(m_pMultiFields.GetFieldName(iIndex, m_pSourceFC.OIDFieldName)) != -1)
                {
                    iIndex++;
                }
                // The loop stops one past the last slot found, so 3 slots found gives iIndex 4 and
                // a capacity of 3.
                m_pMultiFeatureCapacity = iIndex - 1;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MultiFeatureClassAdapter).Namespace, ex);
            }
        }

        #endregion
    }
}
