/*
 * A COM-visible record for one annotation batch: its per-feature statistics collection, a property
 * set of custom statistics and the batch name, all fixed when it is constructed. The batch loop in
 * BatchAnnotateSelectedFeatures collects these objects and reads their feature statistics during
 * post-processing.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("36EB622C-1938-4912-A060-62008CE6E48D")]
    [ProgId("ESRI.Production.Aeronautical.Engine.AnnotateMapBatchStatistics")]
    public class AnnotateMapBatchStatistics : IAnnotateMapBatchStatistics
    { 
        private string                             m_strBatchName;
        private IAnnotateMapFeatureStatisticsCollection m_ipAnnotateMapFeatureStatisticsCollection;
        private IPropertySet                       m_ipPropertySet;
        
        public AnnotateMapBatchStatistics(IAnnotateMapFeatureStatisticsCollection ipAnnotateMapFeatureStatisticsCollection, 
                                                  IPropertySet                    ipPropertySet,
                                                  string                          strBatchName)
        {
            // The arguments are stored as references, with no null checks, so a null collection or
            // property set is returned as null by the getters.
            try
            {
                m_ipAnnotateMapFeatureStatisticsCollection = ipAnnotateMapFeatureStatisticsCollection;
                m_ipPropertySet               = ipPropertySet;
                m_strBatchName                = strBatchName;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns the same collection instance that was passed in. Changes made through it, such
        /// as a Failure text set during post-processing, are therefore seen by every holder of this
        /// batch.
        /// </summary>
        public IAnnotateMapFeatureStatisticsCollection AnnotateMapFeatureStatisticsCollection
        {
            get
            {
                return m_ipAnnotateMapFeatureStatisticsCollection;
            }
        }

        // public property
        public IPropertySet CustomStatistics
        {
            get
            {
                return m_ipPropertySet;
            }
        }

        // public property
        public string BatchName
        {
            get
            {
                return m_strBatchName;
            }
        }
    }
}
