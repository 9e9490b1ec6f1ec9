/*
 * Drives a single batch of airport annotation. CreateNextBatch hands the stored feature source to
 * a caller-supplied annotation creator and wraps the result in batch statistics. It then
 * post-processes each new annotation feature inside an edit session: it marks the feature placed,
 * converts it to aero signage text and stores it. Initialize must run first to set the chart list,
 * feature source, display and Python settings; the parameterized constructor calls it.
 * Post-processing stops at the first failed conversion.
 */
using System;

using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.AeroSignage;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
	/// <summary>
	/// Creates annotation for selected features.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("0569B360-31B9-4D86-BF05-638CC307D87B")]
	[ComVisible(true)]
	public sealed class CreateAnnotationForAirportFeatures : ICreateAnnotationForSelectedFeaturesInBatch
	{
        private IGetCartoFeaturesToAnnotate m_ipGetCartoFeaturesToAnnotate;
        private IPythonSitePackageSetting m_ipPythonSitePackageSettings;
        private object[] m_arrMapID;
        private IPCatInstanceList m_ipChartsToAnnotate;
        private IMap m_ipMap;
        private IDisplay m_ipDisplay;
        private string m_strMapIdFieldName;
        private bool m_bIsPython;
        /// <summary>
        /// Counts CreateNextBatch calls. It is incremented in a finally block, so a call that
        /// throws still uses up the batch.
        /// </summary>
        private int m_iPosition = 0;

        // IMPLEMENTATION

		/// <summary>
		/// Constructor.
		/// </summary>
		public CreateAnnotationForAirportFeatures()
		{
		}

        public CreateAnnotationForAirportFeatures(IPCatInstanceList ipChartsToAnnotate, IGetCartoFeaturesToAnnotate ipGetCartoFeaturesToAnnotate,
            string strMapIdFieldName, IDisplay ipDisplay, IPythonSitePackageSetting ipPythonSitePackageSettings)
		{
            Initialize(ipChartsToAnnotate, ipGetCartoFeaturesToAnnotate, strMapIdFieldName, ipDisplay, ipPythonSitePackageSettings);
		}

		public void Initialize(IPCatInstanceList ipChartsToAnnotate, IGetCartoFeaturesToAnnotate ipGetCartoFeaturesToAnnotate, 
            string strMapIdFieldName, IDisplay ipDisplay, IPythonSitePackageSetting ipPythonSitePackageSettings)
		{
            m_ipChartsToAnnotate = ipChartsToAnnotate;
            m_ipPythonSitePackageSettings = ipPythonSitePackageSettings;
			m_ipGetCartoFeaturesToAnnotate = ipGetCartoFeaturesToAnnotate;
			m_strMapIdFieldName = strMapIdFieldName;
            m_ipDisplay = ipDisplay;

            // Only the keys of the geometry property set are kept. A keys object that is not an
            // object[] leaves m_arrMapID null.
            if (m_ipPythonSitePackageSettings != null)
            {
                object keys;
                object vals;
                m_ipPythonSitePackageSettings.GeometryPropertySet.GetAllProperties(out keys, out vals);
                m_arrMapID = keys as object [];
            }

            // Python mode means Python settings were given without a chart list. If both are
            // given, the instance is not in Python mode.
            if (m_ipChartsToAnnotate == null && m_ipPythonSitePackageSettings != null)
            {
                m_bIsPython = true;
            }
            else
            {
                m_bIsPython = false;
            }

		}

		public bool HaveBatchesToCreate
		{
			get
			{
                // Exactly one batch is offered: true while m_iPosition is 0, and false after the
                // first CreateNextBatch, whether that call succeeded or threw.
                return (m_iPosition < 1);
			}
		}

		public IMap Map
		{
			get
			{
				return m_ipMap;
			}
            set
            {
                m_ipMap = value;
            }
		}

        public IAnnotateMapBatchStatistics CreateNextBatch(ICreateAnnotationForSelectedFeatures ipCreateAnnotationForSelectedFeatures, ITrackCancel ipTrackCancel)
		{
			try
			{
                string strFailureReason = "";
                // The feature source is cast to IGetFeaturesToAnnotate, so it must implement that
                // interface or the cast throws. The failure reason passed in is empty and the
                // property set is new.
                IAnnotateMapBatchStatistics ipAnnotateMapBatchStats = new AnnotateMapBatchStatistics(ipCreateAnnotationForSelectedFeatures.CreateAnnotation((IGetFeaturesToAnnotate)m_ipGetCartoFeaturesToAnnotate), new PropertySetClass(), strFailureReason);
                try
                {                  
                    // The empty catch swallows post-processing errors, so the statistics are
                    // returned even when post-processing throws before its own handler is reached.
                    PostProcessAnnotation(ipAnnotateMapBatchStats.AnnotateMapFeatureStatisticsCollection, ipTrackCancel);
                }
                catch
                {

                }
                finally
                {
                }

				return ipAnnotateMapBatchStats;
			}
			finally
			{
                m_iPosition++;
			}
		}

        private void PostProcessAnnotation(IAnnotateMapFeatureStatisticsCollection ipAnnotateMapFeatureStatisticsCollection,ITrackCancel ipTrackCancel)
        {
            // The edit workspace comes from the first item's source layer. An empty collection
            // therefore throws here, before the edit session exists, and CreateNextBatch's empty
            // catch absorbs it.
            IFeatureClass ipAirportFC = ipAnnotateMapFeatureStatisticsCollection.GetItem(0).SourceFeatureLayer.FeatureClass;
            IDataset ipAirportDS = ipAirportFC as IDataset;

            EditSessionHelper editSession = new EditSessionHelper(ipAirportDS.Workspace as IWorkspaceEdit);

            bool bShouldRedo = false;

            try
            {
                // The loop ends at the end of the collection, or as soon as a conversion fails,
                // because bShouldRedo is part of the loop condition.
                for (int i = 0, count = ipAnnotateMapFeatureStatisticsCollection.Count; i < count && !bShouldRedo; i++)
                {
                    bShouldRedo = false;

                    IAnnotateMapFeatureStatistics ipAnnotateMapFeatureStatistics = ipAnnotateMapFeatureStatisticsCollection.GetItem(i);

                    // An item is processed when there is no cancel tracker or the tracker has a
                    // progressor; a tracker without a progressor skips every item. Continue is not
                    // called here, so cancelling does not end the loop.
                    if ((ipTrackCancel == null) || (ipTrackCancel != null && ipTrackCancel.Progressor != null))
                    {
                        if (ipAnnotateMapFeatureStatistics.AllAnnotation.Count > 0)
                        {
                            // StartEditing is called for each item that has annotation, while
                            // StopEditing runs only once, in the finally block.
                            editSession.StartEditing(false);

                            ICursor pCursor = null;
                            // A null filter returns every row in AllAnnotation.
                            ipAnnotateMapFeatureStatistics.AllAnnotation.Search(null, false, out pCursor);

                            IFeature anno = pCursor.NextRow() as IFeature;

                            while (anno != null)
                            {
                                // mark the anno as placed
                                IAnnotationFeature2 annoFeature = anno as IAnnotationFeature2;
                                annoFeature.Status = ESRI.ArcGIS.Carto.esriAnnotationStatus.esriAnnoStatusPlaced;
                                
                                // Status is set before conversion. A feature whose conversion
                                // fails is not stored, and the break leaves the rest of this
                                // item's features untouched.
                                bool bConverted = ConvertToAeroSignageText.ConvertAnnotationElement(annoFeature, m_ipDisplay);
                                if (!bConverted)
                                {
                                    bShouldRedo = true;
                                    break;
                                }

                                anno.Store();

                                anno = pCursor.NextRow() as IFeature;                                
                            }                                                      
                        }
                    }
                }                            
            }
            catch (Exception ex)
            {
				ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                // Runs once whatever happened. It passes false after a failed conversion and true
                // otherwise, including when an exception was caught.
                editSession.StopEditing(!bShouldRedo);
                
            }
        }
	}
}
