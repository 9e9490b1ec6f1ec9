/*
 * Keeps combined "MultiAirBoundaryAreas" features in step with edits to the feature class this
 * extension is attached to. Init opens the combined class by name in the source's workspace and
 * wires a MabaFeatureClassAdapter to both classes. The object events then route each edited
 * feature through that adapter, using the chart that modUtilities finds for the feature. Every
 * handler needs Init to have set m_pMabaFCAdapter first. Each method catches its own exceptions
 * and hands them to ExceptionHandler, so none of them propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using System.Runtime.InteropServices;


namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    #region Class AirBoundaryAreaCE
    [ComVisible(true), Guid("E613E987-627E-4EB1-9B18-2C8FC7824E8E"), ClassInterface(ClassInterfaceType.None)]
    public class AirBoundaryAreaCE : IClassExtension, IFeatureClassExtension, IObjectClassExtension, IObjectClassEvents, IMultiFeatureClassConfig
    {
        /// <summary>
        /// Helper passed in by Init; its Class is cast to IDataset to reach the workspace and to
        /// serve as the source feature class.
        /// </summary>
        IClassHelper m_pClassHelper;
        /// <summary>
        /// Backing field for AutoCreateMultiFeatures; nothing else in this class reads it.
        /// </summary>
        bool m_bAutoCreateMultiFeatures;
        /// <summary>
        /// Adapter shared by all event handlers and the private lookup; it stays null before Init,
        /// after Shutdown, or if Init threw before creating it.
        /// </summary>
        IMultiFeatureClassAdapter m_pMabaFCAdapter;

        public void Init(IClassHelper pClassHelper, IPropertySet pExtensionProperties)
        {
            IDataset pSourceDataset = null;
            IFeatureClass pMultiFeatureClass = null;

            try
            {
                m_pClassHelper = pClassHelper;
                pSourceDataset = (IDataset)m_pClassHelper.Class;
                // The combined class is found by fixed name in the source's own workspace, so both
                // classes must live in the same geodatabase.
                pMultiFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(pSourceDataset.Workspace, "MultiAirBoundaryAreas");

                m_pMabaFCAdapter = new MabaFeatureClassAdapter();
                // The source class is set first: setting the combined class counts its slots by the source's OID field.
                m_pMabaFCAdapter.SourceFeatureClass = (IFeatureClass)pSourceDataset;
                m_pMabaFCAdapter.MultiFeatureClass = pMultiFeatureClass;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AirBoundaryAreaCE).Namespace, ex);
            }
        }

        public void Shutdown()
        {
            try
            {
                // Shutdown only drops references; any later event fails on the null adapter and is
                // caught by the handler.
                m_pClassHelper = null;
                m_pMabaFCAdapter = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AirBoundaryAreaCE).Namespace, ex);
            }
        }

        #region IObjectClassEvents Members
        public void OnCreate(IObject obj)
        {
            IPCatInstance pChart = default(IPCatInstance);
            try
            {
                if (obj.get_Value(obj.Fields.FindField("Name")).ToString().Contains("Johannesburg ACC*"))
                {
                    bool t = true;
                }
                // The chart is resolved from the feature itself, and the adapter builds the
                // combined feature for that chart.
                pChart = modUtilities.GetChartForFeature(obj as IFeature);
                m_pMabaFCAdapter.Create(obj as IFeature, pChart);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AirBoundaryAreaCE).Namespace, ex);
            }
        }

        public void OnDelete(IObject obj)
        {
            IPCatInstance pChart = default(IPCatInstance);
            IMultiFeatureAdapter pMFeatureAdap = default(IMultiFeatureAdapter);
            IFeature pMultiFeature = null;
            try
            {
                pChart = modUtilities.GetChartForFeature(obj as IFeature);

                // A null result means no combined feature in this chart relates to the deleted
                // feature, so the delete changes nothing else.
                pMFeatureAdap = GetMultiFeatureForFeature(obj as IFeature, pChart);
                if (pMFeatureAdap != null)
                {
                    // The feature's slot is removed by its position, then the combined feature's
                    // LastUpdate is stamped before it is stored.
                    pMFeatureAdap.Remove(pMFeatureAdap.GetFeaturePosition(obj as IFeature));
                    pMultiFeature = pMFeatureAdap.MultiFeature;
                    pMFeatureAdap.MultiFeature.set_Value(pMFeatureAdap.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);

                    // The store runs inside its own edit session on the combined feature's class,
                    // and StopEditing(true) saves it.
                    EditSessionHelper pSessionHelper = new EditSessionHelper(pMultiFeature.Class as IFeatureClass);
                    pSessionHelper.StartEditing(false);
                    pMFeatureAdap.MultiFeature.Store();
                    pSessionHelper.StopEditing(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AirBoundaryAreaCE).Namespace, ex);
            }
            finally
            {
                // pMultiFeature is only set once the removal has run, so the release happens only
                // in that case.
                if (pMultiFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pMultiFeature);
                    pMultiFeature = null;
                }
            }
        }

        public void OnChange(IObject obj)
        {
            IPCatInstance pChart = default(IPCatInstance);
            IMultiFeatureAdapter pMFeatureAdapter = default(IMultiFeatureAdapter);
            try
            {
                pChart = modUtilities.GetChartForFeature(obj as IFeature);

                pMFeatureAdapter = GetMultiFeatureForFeature(obj as IFeature, pChart);
                if (pMFeatureAdapter != null)
                {
                    // The cast needs the feature adapter to implement IFeatureChangesListener;
                    // otherwise it throws and the handler catches it.
                    IFeatureChangesListener pLstner = (IFeatureChangesListener)pMFeatureAdapter;
                    pLstner.FeatureChanged(obj as IFeature);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AirBoundaryAreaCE).Namespace, ex);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Queries through the class adapter's IMultiFCQuery for combined features in the chart
        /// related to the feature. It wraps only the first match in a feature adapter. It returns
        /// null when there is no match or a lookup fails.
        /// </summary>
        private IMultiFeatureAdapter GetMultiFeatureForFeature(IFeature pFeature, IPCatInstance pChart)
        {
            IFeatureCursor pFeatCursor = null;
            ICursor pCursor = null;
            IFeature pMultiFeature = null;
            ISelectionSet pSelectionSet = null;

            try
            {
                IMultiFCQuery pMultiFCQuery = (IMultiFCQuery)m_pMabaFCAdapter;
                pSelectionSet = pMultiFCQuery.GetMultiFeaturesInChartRelatedTo(pFeature, pChart);
                pSelectionSet.Search(null, false, out pCursor);
                pFeatCursor = (IFeatureCursor)pCursor;
                // Only the first related combined feature is used; any further matches are
                // ignored.
                pMultiFeature = (IFeature)pFeatCursor.NextFeature();

                if (pMultiFeature == null)
                    return null;
                else
                    return m_pMabaFCAdapter.GetMultiFeature(pMultiFeature);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AirBoundaryAreaCE).Namespace, ex);
            }
            finally
            {
                // The finally block runs on every return path, including the early null return.
                if (pFeatCursor != null)
                {
                    Marshal.ReleaseComObject(pFeatCursor);
                    pFeatCursor = null;
                }
                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
            }

            return null;
        }
        #endregion
        #region IMultiFeatureClassConfig Members

        public bool AutoCreateMultiFeatures
        {
            get
            {
                return m_bAutoCreateMultiFeatures;

            }
            set
            {
                m_bAutoCreateMultiFeatures = value;
            }
        }
        #endregion
    }
    #endregion
}
