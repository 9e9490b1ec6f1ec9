using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.PostProcess;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation {
  /// <summary>
  /// Create Annotation for PCat charts taking a PCatInstanceList to be processed.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None), ComVisible(true),
  Guid("98A19B6F-46FE-4487-9A3B-9825AD46437D"),
  ProgId("ESRI.Production.Aeronautical.Engine.Annotation.CreateAnnotationForCartoFeatures")]
  public sealed class CreateAnnotationForCartoFeatures :
    ESRI.Production.Aeronautical.Engine.Annotation.ICreateAnnotationForSelectedFeaturesInBatch {
    IGetCartoFeaturesToAnnotate m_ipGetCartoFeaturesToAnnotate;
    IPCatInstanceList m_ipChartsToAnnotate;
    IPythonSitePackageSetting m_ipPythonSitePackageSettings;
    object[] m_arrMapID;
    IMap m_ipMap;
    IDisplay m_ipDisplay;
    string m_strMapIdFieldName;
    /// <summary>
    /// Index of the next chart or Python map to process; advanced once per CreateNextBatch call.
    /// </summary>
    int m_iPosition = 0;
    bool m_bIsPython = false;

    public CreateAnnotationForCartoFeatures() {
    }

    /// <summary>
    ///  This is the constructor.
    /// </summary>
    /// <param name="ipChartsToAnnotate">This is the list of charts to Annotate.</param>
    /// <param name="ipGetCartoFeaturesToAnnotate">This will be used to iterate through each of the charts in the PCatInstancesList and obtain the AnnotationSubLayers and associate the appropriate set of cartographic features.</param>
    /// <param name="strMapIdFieldName">The mapping field name.</param>
    /// <param name="ipDisplay">The display</param>
    public CreateAnnotationForCartoFeatures(IPCatInstanceList ipChartsToAnnotate, IGetCartoFeaturesToAnnotate ipGetCartoFeaturesToAnnotate, string strMapIdFieldName, IDisplay ipDisplay, IPythonSitePackageSetting ipPythonSitePackageSettings) {
      Initialize(ipChartsToAnnotate, ipGetCartoFeaturesToAnnotate, strMapIdFieldName, ipDisplay, ipPythonSitePackageSettings);
    }

    /// <summary>
    /// Initializes the CreateAnnotationForCartoFeatures instance.
    /// </summary>
    /// <param name="ipChartsToAnnotate">This is the list of charts to Annotate.</param>
    /// <param name="ipGetCartoFeaturesToAnnotate">This will be used to iterate through each of the charts in the PCatInstancesList and obtain the AnnotationSubLayers and associate the appropriate set of cartographic features.</param>
    /// <param name="strMapIdFieldName">The mapping field name.</param>
    /// <param name="ipDisplay">The display</param>
    public void Initialize(IPCatInstanceList ipChartsToAnnotate, IGetCartoFeaturesToAnnotate ipGetCartoFeaturesToAnnotate, string strMapIdFieldName, IDisplay ipDisplay, IPythonSitePackageSetting ipPythonSitePackageSettings) {
      // this is to deal when python uses the same CreateAnnotation function
      m_ipChartsToAnnotate = ipChartsToAnnotate;
      m_ipPythonSitePackageSettings = ipPythonSitePackageSettings;

      m_ipGetCartoFeaturesToAnnotate = ipGetCartoFeaturesToAnnotate;
      m_strMapIdFieldName = strMapIdFieldName;
      m_ipDisplay = ipDisplay;

      if(m_ipPythonSitePackageSettings != null) {
        object vProps, vVals;
        m_ipPythonSitePackageSettings.GeometryPropertySet.GetAllProperties(out vProps, out vVals);
        // The property names of the geometry set are used as map ids, indexed by m_iPosition.
        m_arrMapID = vProps as object[];
      }

      // check to treat this as PCAt or Python
      if(m_ipChartsToAnnotate == null && m_ipPythonSitePackageSettings != null) {
        // Python mode applies only when no chart list is given, so a chart list always takes
        // precedence.
        m_bIsPython = true;
      } else {
        m_bIsPython = false;
      }
    }

    #region ICreateAnnotationForSelectedFeaturesInBatch Members

    /// <summary>
    /// Indicates whether there are remaining batches of data to be processed.
    /// </summary>
    public bool HaveBatchesToCreate {
      get {

        if(!m_bIsPython) {
          return m_iPosition < m_ipChartsToAnnotate.Count;
        } else {
          IPropertySet vPropSet = m_ipPythonSitePackageSettings.ReferenceScalePropertySet;
          // In Python mode the batch count comes from the reference scale set, so it must have one
          // entry per map id in m_arrMapID.
          return m_iPosition < vPropSet.Count;
        }

      }
    }

    /// <summary>
    /// The map
    /// </summary>
    public IMap Map {
      get {
        return m_ipMap;
      }
      set {
        m_ipMap = value;
      }
    }

    /// <summary>
    /// Create the next batch of annotation.
    /// </summary>
    /// <param name="ipCreateAnnotationForSelectedFeatures">This is the default CreateAnnotation.</param>
    /// <param name="ipTrackCancel">The TrackCancel feature.</param>
    /// <returns></returns>
    public IAnnotateMapBatchStatistics CreateNextBatch(ICreateAnnotationForSelectedFeatures ipCreateAnnotationForSelectedFeatures, ITrackCancel ipTrackCancel) {
      try {

        string strMapID = null;

        if(!m_bIsPython) {
          m_ipGetCartoFeaturesToAnnotate.Instance = m_ipChartsToAnnotate.Item(m_iPosition);
          strMapID = m_ipChartsToAnnotate.Item(m_iPosition).PCatID.Path;
        } else {
          strMapID = m_arrMapID[m_iPosition] as string;
          // Drops the trailing "::" suffix, e.g. "A::B::1" becomes "A::B"; an id without "::"
          // makes Remove throw.
          strMapID = strMapID.Remove(strMapID.LastIndexOf("::"));
          m_ipGetCartoFeaturesToAnnotate.InstancePath = strMapID;
        }

        // now annotate the data
        IAnnotateMapBatchStatistics result =
            new AnnotateMapBatchStatistics(
                ipCreateAnnotationForSelectedFeatures.CreateAnnotation((IGetFeaturesToAnnotate)m_ipGetCartoFeaturesToAnnotate),
                new PropertySetClass(), strMapID);

        // here lets post process
        try {
          // Post-processing errors are swallowed so the created annotation's statistics are still
          // returned.
          PostProcessAnnotation(result.AnnotateMapFeatureStatisticsCollection, ipTrackCancel);
        } catch {
        }

        return result;
      } finally {
        // increment my position
        m_iPosition++;
      }
    }

    #endregion

    void PostProcessAnnotation(IAnnotateMapFeatureStatisticsCollection ipAnnotateMapFeatureStatisticsCollection, ITrackCancel ipTrackCancel) {
      // Assumes at least one statistics item; an empty collection throws, which the caller
      // swallows.
      IFeatureClass ipFCDataset = ipAnnotateMapFeatureStatisticsCollection.GetItem(0).SourceFeatureLayer.FeatureClass;
      IDataset ipDataset = (IDataset)ipFCDataset;
      string strSizeFieldName = "AnnoSizeChange";
      // The visibility field name follows the map id field: "MAPID_TXT" in any case pairs with
      // ISVISIBLE, anything else with SHOWIT.
      string strShowFieldName = (m_strMapIdFieldName.ToUpper()==("MAPID_TXT").ToUpper()) ? "ISVISIBLE" : "SHOWIT";
      string strMapIDTXT="",strMapIDHandle="";
      if(!m_bIsPython) {
        strMapIDTXT = m_ipChartsToAnnotate.Item(m_iPosition).PCatID.Path;
        strMapIDHandle = strMapIDTXT;
      } else {
        strMapIDTXT = m_arrMapID[m_iPosition] as string;
        // The full Python id stays in strMapIDTXT as the key for the reference scale lookup, while
        // the trimmed handle is written to features.
        strMapIDHandle = strMapIDTXT.Remove(strMapIDTXT.LastIndexOf("::"));
      }

      EditSessionHelper vEditSessionHelper = new EditSessionHelper((IWorkspaceEdit)ipDataset.Workspace);
      bool vHasPostProcessingChanges = false;

      IAnnoMapScaleHelper vAnnoMapScaleHelper = new AnnoMapScaleHelper();

      // refresh anno for map scale (needs to happen first)
      IAnnoUpdateHelper vUpdateHelper = new AnnoUpdateHelper();

      try {
        // iterate through each AnnotateMapFeatureStatistics;
        // each instance contains all the inforamtion for
        // all the annotation features that were created for the associated carto feature
        // for the chart
        for(int i = 0, j = ipAnnotateMapFeatureStatisticsCollection.Count; i < j; i++) {
          vHasPostProcessingChanges = false; // reset

          IAnnotateMapFeatureStatistics vAnnoFeatures = ipAnnotateMapFeatureStatisticsCollection.GetItem(i);

          // Annotation is post-processed only when a cancel tracker is supplied and the set has
          // features.
          if((ipTrackCancel != null || (ipTrackCancel != null && ipTrackCancel.Progressor != null))
            && vAnnoFeatures.AllAnnotation.Count > 0) {
            vEditSessionHelper.StartEditing(false);

            IFeatureLayer vOriginalFeatureLayer = vAnnoFeatures.AnnotationSublayer.Parent as IFeatureLayer;
            ILayer vOriginalAnnoLayer = (ILayer)vAnnoFeatures.AnnotationSublayer;

            // set the mapid_txt field
            IStepProgressor vStepProgressor = null;
            if(ipTrackCancel != null && !m_bIsPython) {
              vStepProgressor = (IStepProgressor)ipTrackCancel.Progressor;
              vStepProgressor.MinRange =  0;
              vStepProgressor.MaxRange =  vAnnoFeatures.AllAnnotation.Count;
              vStepProgressor.Position = 0;
              vStepProgressor.StepValue = 1;
              vStepProgressor.Message = string.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, FoundationEngine.SettingMapIds,
                new object[] { vOriginalFeatureLayer.Name, vOriginalAnnoLayer.Name });
              }

            //even though it has we get reports that A.stats updated the mapids for some annotations and some
            //annotations are missing updates for field index....
            ICursor vCursor = null;
            vAnnoFeatures.AllAnnotation.Search(null, false, out vCursor);

	          // update the anno to having the mapid_txt/mapid field set and the SHOWIT/IsVisible field set.
	          int iPosMapId = vAnnoFeatures.AllAnnotation.Target.Fields.FindField(m_strMapIdFieldName);
	          int iPosSizeChange = vAnnoFeatures.AllAnnotation.Target.Fields.FindField(strSizeFieldName);
	          int iPosShowItOrIsVisible = vAnnoFeatures.AllAnnotation.Target.Fields.FindField(strShowFieldName);

            IFeature ipFeature = (IFeature)vCursor.NextRow();
            try {
              while(ipFeature != null) {
                if(ipTrackCancel != null) {
                  ipTrackCancel.Continue();
                }

                // FindField returns -1 for a missing field, so each of these three fields must
                // exist on the annotation class.
                ipFeature.set_Value(iPosMapId, strMapIDHandle);
                ipFeature.set_Value(iPosShowItOrIsVisible, 1);
                ipFeature.set_Value(iPosSizeChange, 0);// false
                ((IAnnotationFeature2)ipFeature).Status = esriAnnotationStatus.esriAnnoStatusPlaced;
                ipFeature.Store();

                ipFeature = (IFeature)vCursor.NextRow();
              }
            } catch {
              vAnnoFeatures.Failure = AeronauticalEngine.SettingMapIds;
            } finally {
              // Edits are saved even if the loop failed, so features updated before the error keep
              // their values.
              vEditSessionHelper.StopEditing(true);
            }

            // -1 marks no scale yet; the chart path leaves it unset and the AOI lookup below fills
            // it.
            double dMapScale = -1;

            try {
              vEditSessionHelper.StartEditing(false);
              // update the annotation
              if(!m_bIsPython) {
                vUpdateHelper.UpdateAnnotation(vAnnoFeatures.AllAnnotation, ipTrackCancel, m_ipDisplay, m_ipChartsToAnnotate.Item(m_iPosition), dMapScale);
              } else {
                // Python maps look up the scale by the full, untrimmed id.
                object vMapScale = m_ipPythonSitePackageSettings.ReferenceScalePropertySet.GetProperty(strMapIDTXT);
                if(vMapScale is System.IConvertible) {
                  dMapScale = ((System.IConvertible)vMapScale).ToDouble(null);
                }
                vUpdateHelper.UpdateAnnotation(vAnnoFeatures.AllAnnotation, ipTrackCancel, m_ipDisplay, null, dMapScale);
              }

            } catch {
              vAnnoFeatures.Failure = AeronauticalEngine.UpdatingAnnotation;
            } finally {
              vEditSessionHelper.StopEditing(true);
            }

            //this needs to occur after the execution of the command above, otherwise one will have a locking issue.
            {
              // Must run after the update's edit session is closed, as the original comment notes,
              // to avoid a lock.
              ConvertToMultipleTextElementPostProcess vConvertToMultipleTextElementPostProcess = new ConvertToMultipleTextElementPostProcess();
              if(vConvertToMultipleTextElementPostProcess.IsApplicable(vAnnoFeatures.AnnotationSublayer)) {
                vEditSessionHelper.StartEditing(false);
                vHasPostProcessingChanges = vConvertToMultipleTextElementPostProcess.ProcessAnno(vAnnoFeatures.AllAnnotation, m_ipDisplay);
                if(vHasPostProcessingChanges) {
                  vAnnoFeatures.Failure = AeronauticalEngine.ConvertingMultipart;
                }
                vEditSessionHelper.StopEditing(true); // save edits
              }
            }

            // Left open for the map scale step and closed in its finally block.
            vEditSessionHelper.StartEditing(false);

            // refresh anno for map scale
            if(vStepProgressor != null) {
              vStepProgressor.Position = 0;
              vStepProgressor.Message = string.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, FoundationEngine.UpdatingAnno,
                new object[] { vOriginalFeatureLayer.Name, vOriginalAnnoLayer.Name });
            }

            // Only the chart path reaches here with a negative scale; in Python mode a missing
            // scale would index a null chart list.
            if(dMapScale < 0) {
              IPCatAOI ipPCatAOI = PCatUtilities.GetPCatAOIFromInstance(m_ipChartsToAnnotate.Item(m_iPosition));
              if(ipPCatAOI != null) {
                // The scale is rounded to a whole number, e.g. 250000.6 becomes 250001.
                dMapScale = Convert.ToInt32(ipPCatAOI.MapScale);
              }
            }

            try {
              vAnnoFeatures.AllAnnotation.Search(null, false, out vCursor);
              ipFeature = (IFeature)vCursor.NextRow();
              while(ipFeature != null) {
                vAnnoMapScaleHelper.UpdateAnnoForMapScale((IAnnotationFeature2)ipFeature, (int)dMapScale, m_ipDisplay, null, strShowFieldName);

                ipFeature.Store();

                ipFeature = (IFeature)vCursor.NextRow();
              }
            } catch {
              vAnnoFeatures.Failure = AeronauticalEngine.UpdatingMapscale;
            } finally {
              vEditSessionHelper.StopEditing(true);
            }

            // Releases only the last cursor; the first search's cursor was overwritten by the
            // second.
            Marshal.FinalReleaseComObject(vCursor);
          }
        }
      } finally {
        // Saves and closes any session left open if an exception escaped the loop.
        vEditSessionHelper.StopEditing(true); // save edits
      }
    }
  }
}
