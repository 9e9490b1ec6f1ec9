/*
 * Bends or trims aeronautical line features around point symbols, or clears and resets those
 * edits, and writes the results back to the line feature class. ProcesLineFeatures drives one run
 * in a fixed order: it gets the selection set, loads the selected lines into LineBypassLine
 * objects with GetATSRouteList, and loads points with GetPointList for Bypass and Cutline. It then
 * builds every new geometry in memory in map coordinates, and only afterwards opens an edit
 * session and calls StoreUpdates to write the changed lines. The field-index dictionary is shared
 * state: GetATSRouteList adds SHAPE and BypassOptions entries to it, and StoreUpdates reads them.
 * Distances start as page-unit values and become ground distances through the reference scale, or
 * the current map scale when no reference scale is set. The AIS schema and the other schema use
 * different key field names throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
  /// <summary>
  /// Keeps no per-run fields; all run data moves through parameters and through the line and point
  /// lists passed between methods.
  /// </summary>
  public class LineByPassEngine
  {
    #region PublicMethods

    /// <summary>
    /// Used only by GetMasterFeatureClass to open the AIS master line class by name.
    /// </summary>
    private IAeroUtilities m_ipAeroUtilies = new AeroUtilitiesClass();

    /// <summary>
    /// Returns an empty string when the run finishes, or the newest error message when it ends
    /// early after a user cancel. The finally block always publishes the statistic to
    /// ipToolResults, even after a failure. Radius and offset arrive in eUnitsType page units and
    /// are turned into ground distances before any geometry work starts.
    /// </summary>
    public String ProcesLineFeatures(IMap ipMap, LineBypassFeatureLayerDefinition ipLineFeatureLayer, List<LineBypassFeatureLayerDefinition> ipPointLayers, Boolean blnUseSelection, LineByPassProcess eProcess, Boolean blnIsAIS, ITrackCancel ipTrackCancel, IGPMessages ipGPMessages, esriUnits eUnitsType, IToolResultStatisticCollection ipToolResults, Double dblBufferRadius = 3.0, Double dblOffsetDistance = 0.0)
    {
      // Created only just before the write-back, so an early return or an exception during
      // analysis never opens an edit session.
      EditSessionHelper sessionHelper = null;
      // Set from the result of StoreUpdates and handed to StopEditing, so a failed or cancelled
      // write is ended with false.
      var hasEdits = false;
      IToolResultStatistic tRStatistic = new ToolResultStatisticClass();
      tRStatistic.GroupKeyword = AeronauticalEngine.LineBypassGroupKeyword;
      IPropertySet tRProperties = new PropertySetClass();
      // Each process seeds zero for every counter it reports, so a run that stops early still
      // publishes each expected key, with a value of 0.
      tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesProcessed, 0);
      // Holds the counter key of the chosen process; each early return overwrites it with the
      // error text that it returns.
      String kTCount = "";

      switch (eProcess)
      {
        case LineByPassProcess.Bypass:
          tRStatistic.LayerName = AeronauticalEngine.LineBypassCreateBypasses;
          tRProperties.SetProperty(AeronauticalEngine.LineBypassPointsProcessed, 0);
          tRProperties.SetProperty(AeronauticalEngine.LineBypassBypassesCreated, 0);
          break;

        case LineByPassProcess.Cutline:
          tRStatistic.LayerName = AeronauticalEngine.LineBypassCutLines;
          tRProperties.SetProperty(AeronauticalEngine.LineBypassPointsProcessed, 0);
          tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesCut, 0);
          kTCount = AeronauticalEngine.LineBypassLinesCut;
          break;

        case LineByPassProcess.Clear:
          tRStatistic.LayerName = AeronauticalEngine.LineBypassClearLines;
          tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesCleared, 0);
          kTCount = AeronauticalEngine.LineBypassLinesCleared;
          break;

        case LineByPassProcess.Reset:
          tRStatistic.LayerName = AeronauticalEngine.LineBypassResetLines;
          tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesReset, 0);
          kTCount = AeronauticalEngine.LineBypassLinesReset;
          break;
      }

      try
      {
        String sProcess = "Line Bypass";
        // The localized process name only feeds the opening progress message; an unlisted enum
        // value keeps the literal fallback.
        switch (eProcess)
        {
          case LineByPassProcess.Bypass:
            sProcess = AeronauticalEngine.LB_LineBypass;
            break;

          case LineByPassProcess.Cutline:
            sProcess = AeronauticalEngine.LB_CutLine;
            break;

          case LineByPassProcess.Clear:
            sProcess = AeronauticalEngine.LB_ClearBypass;
            break;

          case LineByPassProcess.Reset:
            sProcess = AeronauticalEngine.LB_Reset;
            break;
        }

        ReportProgress(String.Format(AeronauticalEngine.LB_Process, sProcess), esriGPMessageType.esriGPMessageTypeInformative, ipGPMessages);

        //Get selection
        // Getting line feature ....
        ReportProgress(AeronauticalEngine.LB_GettingLineFeatures, esriGPMessageType.esriGPMessageTypeInformative, ipGPMessages);

        // With selection on, this is the layer's selection narrowed by the definition's where
        // clause. Without selection, it is every feature that matches the where clause.
        ISelectionSet ipSelectionSet = GetSelectionSet(ipLineFeatureLayer, blnUseSelection, ipGPMessages);
        // EndProcess is polled after each long step and inside each per-point loop; it ends the
        // run only on a user cancel.
        if (EndProcess(ipTrackCancel, ipGPMessages))
        {
          return kTCount = GetError(ipGPMessages);
        }

        //Records counts Track, Bypass, Point
        //Create List of Points based on Arc
        List<LineBypassLine> ipLineBypassLineList = new List<LineBypassLine>();

        //Get master LineBypass
        String[] sLineFields = blnIsAIS ? (new String[] { "OBJECTID", "MASTER_ID", "CARTOMODIFIED_CODE", ipLineFeatureLayer.FeatureLayer.FeatureClass.ShapeFieldName }) :
                                          (new String[] { "OBJECTID", "CLIENT_KEY", ipLineFeatureLayer.FeatureLayer.FeatureClass.ShapeFieldName });

        // Passing false keeps absent fields as -1 entries instead of throwing. GetATSRouteList
        // later adds SHAPE and BypassOptions to this same dictionary, and StoreUpdates reads them.
        Dictionary<String, Int32> lineFieldIndexDictionary = GetFieldIndices(ipLineFeatureLayer.FeatureLayer.FeatureClass.Fields, sLineFields, false);
        // Kept so StoreUpdates can project the map-space results back into the class's own
        // coordinate system.
        ISpatialReference ipFeatureClassSpatialRef = ((IGeoDataset)ipLineFeatureLayer.FeatureLayer.FeatureClass).SpatialReference;
        // For a Z-aware class, StoreUpdates gives every stored shape a constant Z of 0.
        Boolean blnIsZAware =
          GeodatabaseUtilities.FeatureClass_IsZAware(ipLineFeatureLayer.FeatureLayer.FeatureClass);

        //Convert units
        //Calculate variance based on number inputted. Dependant on screen size and map scale - get reference scale if possible
        double dbScreenScale = ((IActiveView)ipMap).ScreenDisplay.DisplayTransformation.ReferenceScale;
        // Example: a radius of 3 millimetres at a 1:250,000 reference scale becomes 0.003 × 250000
        // = 750 metres on the ground. A reference scale of 0 means none is set, so the current map
        // scale is used instead.
        double dbVariation = SystemUtilities.Units_ConvertUnits(dblBufferRadius, eUnitsType, esriUnits.esriMeters) * (dbScreenScale == 0 ? ipMap.MapScale : dbScreenScale);

        // Like the radius, the offset uses the reference scale, or the current map scale when no
        // reference scale is set.
        dblOffsetDistance = SystemUtilities.Units_ConvertUnits(dblOffsetDistance, eUnitsType, esriUnits.esriMeters) * (dbScreenScale == 0 ? ipMap.MapScale : dbScreenScale);

        // Getting line feature information...
        ReportProgress(AeronauticalEngine.LB_GettingLineFeatureInformation, esriGPMessageType.esriGPMessageTypeInformative, ipGPMessages);
        // Fills ipLineBypassLineList from the selection set. For Bypass and Reset it also adds
        // master data, and it drops any line left without a master ID.
        GetATSRouteList(ipLineFeatureLayer.FeatureLayer, ipMap.SpatialReference, ipSelectionSet, ipLineBypassLineList, blnIsAIS, sLineFields, lineFieldIndexDictionary, dbVariation, eProcess, ipTrackCancel, ipGPMessages);
        if (EndProcess(ipTrackCancel, ipGPMessages))
        {
          return kTCount = GetError(ipGPMessages);
        }

        int iLinesCut = 0;
        int iBypassCreated = 0;

        // Stays empty for Clear and Reset, so their points-processed counters are never set.
        List<LineByPassPoint> ipLBPointList = new List<LineByPassPoint>();

        if (eProcess == LineByPassProcess.Bypass ||
            eProcess == LineByPassProcess.Cutline)
        {
          //Get master points
          IDisplay ipDisplay = ((IActiveView)ipMap).ScreenDisplay;

          // Getting point features...
          ReportProgress(AeronauticalEngine.LB_GettingPointFeatures, esriGPMessageType.esriGPMessageTypeInformative, ipGPMessages);
          // Cutline points carry a halo radius measured from their rendered symbol, which needs
          // the screen display. Bypass points are sized by dbVariation alone.
          ipLBPointList = GetPointList(ipMap.SpatialReference, blnIsAIS, dbVariation, eProcess, ipPointLayers, ipTrackCancel, ipGPMessages, ipDisplay);

          if (eProcess == LineByPassProcess.Cutline)
          {
            // Cutting line features...
            ReportProgress(AeronauticalEngine.LB_CuttingLineFeatures, esriGPMessageType.esriGPMessageTypeInformative, ipGPMessages);
            // A fixed tolerance in map units, independent of the buffer radius and the map scale.
            // It decides which line ends count as touching the point and which neighbouring points
            // are compared with it.
            double dblVariation = 1000.0;

            foreach (LineByPassPoint lbp in ipLBPointList)
            {
              if (EndProcess(ipTrackCancel, ipGPMessages))
              {
                return kTCount = GetError(ipGPMessages);
              }

              IRelationalOperator ipRelop = (IRelationalOperator)lbp.BufferedGeometry;
              // Candidate lines are those whose bypass geometry is not disjoint from the point's
              // buffer.
              var lbLines = ipLineBypassLineList.Where(o => !ipRelop.Disjoint(o.ByPassGeometry)).ToList();

              if (lbLines.Count > 0)
              {
                // Sets each candidate's Distance, which is where the point projects onto the line,
                // measured from its start.
                UpdateLineDistances(lbp, lbLines);
                // Keeps only lines whose start or end lies near the point. Example with the 1000
                // tolerance: a 5000-long line with Distance 4500 is kept, because 5000 − 4500 =
                // 500 < 1000. With Distance 2000, neither 2000 nor 3000 is under 1000, so that
                // line is dropped.
                lbLines.RemoveAll(o => !(Math.Abs(o.Distance) < dblVariation) && !(Math.Abs(o.LineLength - o.Distance) < dblVariation));

                //Get Other close points
                IProximityOperator ipProximityOperator = (IProximityOperator)lbp.CartoGeometry;
                // The list includes lbp itself at distance 0, so it is never empty and Max below
                // always has a value.
                List<LineByPassPoint> lbps = ipLBPointList.Where(o => ipProximityOperator.ReturnDistance(o.CartoGeometry) <= dblVariation).ToList();

                //Get largest radius from list
                double dblHighestRadius = lbps.Max(o => o.SymbolWidth);
                // On a tie lbp itself is preferred; otherwise the first neighbour with the largest
                // symbol is used. Points that sit together therefore cut the line back to the
                // largest symbol's edge.
                LineByPassPoint ipHighestPoint = (lbp.SymbolWidth == dblHighestRadius ? lbp : lbps.FirstOrDefault(o => o.SymbolWidth == dblHighestRadius));

                foreach (LineBypassLine lbl in lbLines)
                {
                  // CutLineAtPoint replaces CutLineGeometry, so a line touched by several points
                  // is trimmed step by step.
                  if (CutLineAtPoint(lbl, ipHighestPoint))
                  {
                    iLinesCut += 1;
                  }
                }
              }
            }
          }//Cutline
          else if (eProcess == LineByPassProcess.Bypass)
          {
            // Creating line bypass...
            ReportProgress(AeronauticalEngine.LB_CreatingLineBypass, esriGPMessageType.esriGPMessageTypeInformative, ipGPMessages);

            foreach (LineByPassPoint lbp in ipLBPointList)
            {
              if (EndProcess(ipTrackCancel, ipGPMessages))
              {
                return kTCount = GetError(ipGPMessages);
              }

              // The point's buffer decides which lines this point bends.
              IRelationalOperator ipRelop = (IRelationalOperator)lbp.BufferedGeometry;
              List<LineBypassLine> lbLines = new List<LineBypassLine>();

              foreach (LineBypassLine lbl in ipLineBypassLineList)
              {
                try
                {
                  // Skips lines with no bypass geometry. It also skips lines whose start or end
                  // point ID matches this point's master ID, compared case-insensitively, so a
                  // line is never bent around one of its own endpoints.
                  if (lbl.ByPassGeometry != null && !lbl.ByPassGeometry.IsEmpty &&
                      !ipRelop.Disjoint(lbl.ByPassGeometry) && (lbl.EndPointID.ToLower() != lbp.MasterID.ToLower()) &&
                      (lbl.StartPointID.ToLower() != lbp.MasterID.ToLower()))
                  {
                    lbLines.Add(lbl);
                  }
                }
                catch (Exception ex)
                {
                  // A failure on one line is logged, that line is left out for this point, and the
                  // loop continues.
                  ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
              }

              if (lbLines.Count > 0)
              {
                // All lines near one point are handled in a single call, so offsets can be stacked
                // per side.
                iBypassCreated += CreateBypass(lbp, lbLines, dbVariation, dblOffsetDistance);
              }
            }
          }//Bypass

        }//Test IF LineByPass process needs points

        //Write back
        sessionHelper = new EditSessionHelper(ipLineFeatureLayer.FeatureLayer.FeatureClass);
        // Editing starts only after every geometry has been computed in memory.
        sessionHelper.StartEditing(false);

        int iFeaturesStored = 0;
        // Only Bypass records options. The radius stored is the caller's original value and unit,
        // not the converted ground distance.
        IJSONObject ipJSONOption = eProcess == LineByPassProcess.Bypass ? GetOptionJSONObject(eUnitsType, dblBufferRadius, false) : null;

        // Writes back only lines changed by this process. The stored-feature count becomes the
        // Clear and Reset counter.
        hasEdits = StoreUpdates(ipSelectionSet, ipMap.SpatialReference, ipLineBypassLineList, blnIsAIS, lineFieldIndexDictionary, ipFeatureClassSpatialRef, blnIsZAware, eProcess, ipTrackCancel, ipGPMessages, ipJSONOption, out iFeaturesStored);

        if (EndProcess(ipTrackCancel, ipGPMessages))
        {
          return kTCount = GetError(ipGPMessages);
        }

        // Counts the lines kept after master matching, not the lines changed.
        tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesProcessed, ipLineBypassLineList.Count);
        switch (eProcess)
        {
          case LineByPassProcess.Bypass:
            tRProperties.SetProperty(AeronauticalEngine.LineBypassPointsProcessed, ipLBPointList.Count);
            tRProperties.SetProperty(AeronauticalEngine.LineBypassBypassesCreated, iBypassCreated);
            kTCount = AeronauticalEngine.LineBypassBypassesCreated;
            break;

          case LineByPassProcess.Cutline:
            tRProperties.SetProperty(AeronauticalEngine.LineBypassPointsProcessed, ipLBPointList.Count);
            tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesCut, iLinesCut);
            kTCount = AeronauticalEngine.LineBypassLinesCut;
            break;

          case LineByPassProcess.Clear:
            tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesCleared, iFeaturesStored);
            kTCount = AeronauticalEngine.LineBypassLinesCleared;
            break;

          case LineByPassProcess.Reset:
            tRProperties.SetProperty(AeronauticalEngine.LineBypassLinesReset, iFeaturesStored);
            kTCount = AeronauticalEngine.LineBypassLinesReset;
            break;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged rather than rethrown, so the caller gets an empty string and
        // whatever counters were set.
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }
      finally
      {
        // Runs on every exit path, including the early returns, so an open edit session is always
        // stopped.
        if (sessionHelper != null)
        {
          sessionHelper.StopEditing(hasEdits);
        }

        if (tRStatistic != null && tRProperties != null)
        {
          // On a user cancel, the newest error message is attached to the statistic before it is
          // published.
          if (EndProcess(ipTrackCancel, ipGPMessages))
          {
            var sMessage = GetError(ipGPMessages);
            tRStatistic.AddError(sMessage);
          }

          tRStatistic.PropertySet = tRProperties;
          if (ipToolResults != null)
          {
            ipToolResults.Add(tRStatistic);
          }
        }
      }

      return "";
    }

    /// <summary>
    /// Builds the object that is later nested under "Option" in the BypassOptions field, shaped as
    /// {"Radius":3,"Unit":&lt;abbreviation&gt;,"Flip":false}.
    /// </summary>
    public IJSONObject GetOptionJSONObject(esriUnits eUnitsType, double dblBufferRadius, Boolean blnFlip)
    {
      IJSONObject ipJSONObject = new JSONObjectClass();

      //Save values
      ipJSONObject.AddDouble("Radius", dblBufferRadius);
      ipJSONObject.AddString("Unit", AeroEnumUtilities.GetAbbreviationTextFromUnits(eUnitsType));
      ipJSONObject.AddBoolean("Flip", blnFlip);

      return ipJSONObject;
    }

    /// <summary>
    /// Walks an update cursor over the selection set and matches each feature to its in-memory line
    /// by OID. It stores only lines whose Updated flag is true for this process. Returns true when
    /// the walk completes and false on a cancel or an exception; iFeaturesStored counts the stored
    /// features either way.
    /// </summary>
    private Boolean StoreUpdates(ISelectionSet ipSelectionSet, ISpatialReference ipMapSpatialReference, List<LineBypassLine> ipLineBypassLineList, Boolean blnIsAIS, Dictionary<String, Int32> ipATSCFieldIndexDictionary, ISpatialReference ipFeatureClassSpatialReference, Boolean blnIsZAware, LineByPassProcess eLBProcess, ITrackCancel ipTrackCancel, IGPMessages ipGPMessages, IJSONObject ipJSONOption, out int iFeaturesStored)
    {
      Boolean blnFceCreated = false;
      iFeaturesStored = 0;

      try
      {
        var ipSelectionSet2 = ipSelectionSet as ISelectionSet2;

        if (ipGPMessages != null)
        {
          ipGPMessages.AddMessage(AeronauticalEngine.LB_StoringChanges);
        }

        if (ipSelectionSet2 != null)
        {
          // The update cursor covers the same set the lines were read from, so each candidate
          // feature is visited once.
          ipSelectionSet2.Update(null, false, out ICursor ipCursor);

          var ipUpdateFeatureCursor = ipCursor as IFeatureCursor;
          if (ipUpdateFeatureCursor != null)
          {
            IFeature ipUpdateFeature = ipUpdateFeatureCursor.NextFeature();

            int iBypassFieldIndex = -1;
            esriFieldType eFieldType = esriFieldType.esriFieldTypeString;
            int iOptionLength = -1;

            // GetATSRouteList always puts a BypassOptions entry in the dictionary, with -1 when
            // the field is absent. The field type and length are read once, from the first
            // feature, and used for the whole loop.
            if (ipATSCFieldIndexDictionary.ContainsKey("BypassOptions") &&
                ipUpdateFeature != null)
            {
              iBypassFieldIndex = ipATSCFieldIndexDictionary["BypassOptions"];
              eFieldType = iBypassFieldIndex >= 0 ? ipUpdateFeature.Fields.get_Field(iBypassFieldIndex).Type : esriFieldType.esriFieldTypeString;
              iOptionLength = iBypassFieldIndex >= 0 ? (eFieldType == esriFieldType.esriFieldTypeString ? ipUpdateFeature.Fields.get_Field(iBypassFieldIndex).Length : -1) : -1;
            }

            while (ipUpdateFeature != null)
            {
              if (EndProcess(ipTrackCancel, ipGPMessages))
              {
                return false;
              }
              // Linear search for each feature. Features whose line was dropped for lacking a
              // master ID find no match and are left untouched.
              LineBypassLine ipLineBypassLine = ipLineBypassLineList.FirstOrDefault(o => o.ObjectId == ipUpdateFeature.OID);

              if (ipLineBypassLine != null && ipLineBypassLine.Updated(eLBProcess))
              {
                IPolyline ipUpdateGeom = ipLineBypassLine.ByPassGeometry;
                // Cutline stores the trimmed geometry and Reset the master geometry; Bypass and
                // Clear both store ByPassGeometry.
                switch (eLBProcess)
                {
                  case LineByPassProcess.Bypass:
                    ipUpdateGeom = ipLineBypassLine.ByPassGeometry;
                    break;
                  case LineByPassProcess.Cutline:
                    ipUpdateGeom = ipLineBypassLine.CutLineGeometry;
                    break;
                  case LineByPassProcess.Clear:
                    ipUpdateGeom = ipLineBypassLine.ByPassGeometry;
                    break;
                  case LineByPassProcess.Reset:
                    ipUpdateGeom = ipLineBypassLine.MasterGeometry;
                    break;
                }
                // Geometries were built in map coordinates, so the map reference is stamped on
                // them before they are projected into the class's reference.
                ipUpdateGeom.SpatialReference = ipMapSpatialReference; //Make sure copy spatial ref
                ipUpdateGeom.Project(ipFeatureClassSpatialReference);

                // Z values are flattened to 0, so a Z-aware class receives a valid Z for the 2D
                // result.
                if (blnIsZAware)
                {
                  ((IZAware)ipUpdateGeom).ZAware = true;
                  ((IZ)ipUpdateGeom).SetConstantZ(0);
                }

                ipUpdateFeature.Shape = ipUpdateGeom;

                // blnIsAIS is tested before the CARTOMODIFIED_CODE lookup, so non-AIS runs, whose
                // dictionary lacks that key, never index it. Bypassed or cut lines are flagged 1,
                // and Reset sets the flag back to 0.
                if (((ipLineBypassLine.BypassCreated) || eLBProcess == LineByPassProcess.Cutline) && blnIsAIS && !(ipATSCFieldIndexDictionary["CARTOMODIFIED_CODE"] < 0))
                {
                  ipUpdateFeature.Value[ipATSCFieldIndexDictionary["CARTOMODIFIED_CODE"]] = 1;
                }
                else if (blnIsAIS && (ipATSCFieldIndexDictionary["CARTOMODIFIED_CODE"] >= 0 && eLBProcess == LineByPassProcess.Reset))
                {
                  ipUpdateFeature.Value[ipATSCFieldIndexDictionary["CARTOMODIFIED_CODE"]] = 0;
                }

                if (ipATSCFieldIndexDictionary.ContainsKey("BypassOptions"))
                {
                  if (!(iBypassFieldIndex < 0))
                  {
                    if (eLBProcess == LineByPassProcess.Bypass && ipJSONOption != null)
                    {

                      // The stored text is {"LineID":<master ID>,"Option":{...}}, which ties the
                      // options to the master line they were made for.
                      IJSONObject ipJSONObject = new JSONObjectClass();
                      ipJSONObject.AddString("LineID", ipLineBypassLine.MasterID);
                      ipJSONObject.AddJSONObject("Option", ipJSONOption);

                      String sOption = ipJSONObject.ToJSONString(null);

                      if (eFieldType == esriFieldType.esriFieldTypeString)
                      {
                        // The text must be strictly shorter than the field length. Otherwise the
                        // old value stays, and a warning names a length one more than the text
                        // needs.
                        if ((sOption.Length) < iOptionLength)
                        {
                          ipUpdateFeature.Value[iBypassFieldIndex] = sOption;
                        }
                        else
                        {
                          ipGPMessages.AddWarning(String.Format("Unable to store the Bypass options. Increase the length to {0}", sOption.Length + 1));
                        }
                      }
                      else
                      {
                        // A field that is not a string receives the JSON inside a property set,
                        // persisted to an in-memory blob stream.
                        IPropertySet ipOptionPropSet = new PropertySetClass();
                        IPersistStreamHelper ipStreamHelper = new PersistStreamHelperClass();

                        ipOptionPropSet.SetProperty("BypassOptions", sOption);

                        IMemoryBlobStream ipMemStream = new MemoryBlobStreamClass();
                        IPersistStream ipPersistStream = (IPersistStream)ipOptionPropSet;
                        ipPersistStream.Save((IStream)ipMemStream, 0);

                        ipUpdateFeature.Value[iBypassFieldIndex] = ipMemStream;
                      }
                    }
                    else if (eLBProcess == LineByPassProcess.Clear || eLBProcess == LineByPassProcess.Reset) //Remove Options
                    {
                      // Clear and Reset remove stored options by writing a database null.
                      ipUpdateFeature.Value[iBypassFieldIndex] = DBNull.Value;
                    }
                  }
                }

                ipUpdateFeature.Store();
                iFeaturesStored = iFeaturesStored + 1;
              }

              // Each feature is released before the next fetch, so COM references do not pile up
              // over a large selection.
              Marshal.ReleaseComObject(ipUpdateFeature);
              ipUpdateFeature = null;
              ipUpdateFeature = ipUpdateFeatureCursor.NextFeature();
            }
          }
        }

        blnFceCreated = true;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return blnFceCreated;
    }

    /// <summary>
    /// Collects points from every layer definition, keyed by MASTER_ID for AIS or CLIENT_KEY
    /// otherwise. Only Bypass and Cutline produce points; any other process returns an empty list.
    /// Bypass points get a zero halo radius, and Cutline points get one measured from their symbol
    /// on ipDisplay.
    /// </summary>
    public List<LineByPassPoint> GetPointList(ISpatialReference ipMapSpatialReference, Boolean blnIsAIS, Double dblBufferDistance, LineByPassProcess eLBProcess, List<LineBypassFeatureLayerDefinition> oLineBypassFeatureLayerDefinitionList, ITrackCancel ipTrackCancel, IGPMessages ipGPMessages, IDisplay ipDisplay = null)
    {
      List<LineByPassPoint> ipPointList = new List<LineByPassPoint>();

      try
      {
        String[] sPointFields = blnIsAIS ? (new String[] { "MASTER_ID", "OBJECTID" }) :
                                           (new String[] { "CLIENT_KEY", "OBJECTID" });

        foreach (LineBypassFeatureLayerDefinition oLineBypassFeatureLayerDefinition in oLineBypassFeatureLayerDefinitionList)
        {
          if (eLBProcess == LineByPassProcess.Bypass)
          {
            List<LineByPassPoint> ipPoints = GetPointList(oLineBypassFeatureLayerDefinition.FeatureLayer, ipMapSpatialReference, oLineBypassFeatureLayerDefinition.WhereClause, blnIsAIS, sPointFields, dblBufferDistance);
            ipPointList.AddRange(ipPoints);
          }
          else if (eLBProcess == LineByPassProcess.Cutline)
          {
            List<LineByPassPoint> ipPoints = GetPointList(oLineBypassFeatureLayerDefinition.FeatureLayer, ipMapSpatialReference, oLineBypassFeatureLayerDefinition.WhereClause, blnIsAIS, sPointFields, dblBufferDistance, ipDisplay);
            ipPointList.AddRange(ipPoints);
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return ipPointList;
    }

    #endregion PublicMethods

    #region Processing

    /// <summary>
    /// Reads the points that match the where clause, fetching only the needed fields. The non-AIS
    /// schema also maps a name field under IDENT_TXT, preferring WPT_IDENT and falling back to
    /// NAV_IDENT.
    /// </summary>
    private List<LineByPassPoint> GetPointList(IFeatureLayer ipFeatureLayer, ISpatialReference ipMapSpatialReference, String sWhereClause, Boolean blnIsAIS, String[] ipPointFields, Double dblBufferDistance)
    {
      List<LineByPassPoint> ipPointList = new List<LineByPassPoint>();

      //Get Wpt_ident of optionals points
      try
      {
        IFeatureClass ipPointFeatureClass = ipFeatureLayer.FeatureClass;
        Int32 iShapeIndex = ipPointFeatureClass.FindField(ipPointFeatureClass.ShapeFieldName);
        String sNameField = "";
        Dictionary<String, Int32> ipPointFieldIndexDictionary = GetFieldIndices(ipPointFeatureClass.Fields, ipPointFields, false);

        if (!blnIsAIS)
        {
          Int32 iNameFieldIndex = ipPointFeatureClass.FindField("WPT_IDENT");
          if (iNameFieldIndex < 0)
          {
            iNameFieldIndex = ipPointFeatureClass.FindField("NAV_IDENT");
            if (!(iNameFieldIndex < 0))
            {
              sNameField = "NAV_IDENT";
            }
          }
          else
          {
            sNameField = "WPT_IDENT";
          }

          if (!(iNameFieldIndex < 0))
          {
            ipPointFieldIndexDictionary.Add("IDENT_TXT", iNameFieldIndex);
          }
        }

        // Adds the SHAPE alias key; Dictionary.Add would throw if the point field list already
        // held SHAPE.
        ipPointFieldIndexDictionary.Add("SHAPE", iShapeIndex);
        IQueryFilter ipQueryFilter = GetQueryFilter(ipPointFields, sWhereClause);
        // Shape and name are appended to the sub fields, so the query returns them along with the
        // key fields.
        ipQueryFilter.SubFields = String.Format("{0},{1}", ipQueryFilter.SubFields, ipPointFeatureClass.ShapeFieldName);

        if (!String.IsNullOrEmpty(sNameField))
        {
          ipQueryFilter.SubFields = String.Format("{0},{1}", ipQueryFilter.SubFields, sNameField);
        }

        // Recycling cursor: each NextRow call reuses the previous row object.
        ICursor pCursor = ipPointFeatureClass.Search(ipQueryFilter, true) as ICursor;
        IRow ipRow = pCursor.NextRow();

        while (ipRow != null)
        {
          // A halo radius of 0.0, because Bypass points are sized by the buffer distance only.
          ipPointList.Add(new LineByPassPoint(ipRow, ipPointFieldIndexDictionary, blnIsAIS, ipMapSpatialReference, dblBufferDistance, 0.0));

          ipRow = pCursor.NextRow();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return ipPointList;
    }

    /// <summary>
    /// Cutline overload: reads full rows and sizes each point by its rendered marker symbol.
    /// </summary>
    private List<LineByPassPoint> GetPointList(IFeatureLayer ipFeatureLayer, ISpatialReference ipMapSpatialReference, String sWhereClause, Boolean blnIsAIS, String[] ipPointFields, Double dblBufferDistance, IDisplay ipDisplay)
    {
      List<LineByPassPoint> ipPointList = new List<LineByPassPoint>();

      //Get Wpt_ident of optionals points
      try
      {
        IFeatureClass ipFeatureClass = ipFeatureLayer.FeatureClass;
        IFeatureRenderer ipFeatureRenderer = ((IGeoFeatureLayer)ipFeatureLayer).Renderer;
        Int32 iShapeIndex = ipFeatureClass.FindField(ipFeatureClass.ShapeFieldName);

        Dictionary<String, Int32> ipPointFieldIndexDictionary = GetFieldIndices(ipFeatureClass.Fields, ipPointFields, false);
        ipPointFieldIndexDictionary.Add("SHAPE", iShapeIndex);

        IQueryFilter ipQueryFilter = GetQueryFilter(null, sWhereClause);
        IFeatureCursor ipFeatureCursor = ipFeatureClass.Search(ipQueryFilter, true);
        IFeature ipFeature = ipFeatureCursor.NextFeature();

        while (ipFeature != null)
        {
          ISymbol ipFeatureSymbol = null;
          try
          {
            // Symbol lookup errors are ignored; such features are skipped just below.
            ipFeatureSymbol = ipFeatureRenderer.get_SymbolByFeature(ipFeature);
          }
          catch (Exception)
          {
          }

          if (ipFeatureSymbol == null)
          {
            ipFeature = ipFeatureCursor.NextFeature(); // if we cant obtain a symbol then we can't figure out the buffer for the point
            continue;
          }

          IMarkerSymbol ipMarkerSymbol = (IMarkerSymbol)ipFeatureSymbol;
          if (ipMarkerSymbol != null)
          {
            Double dSymbolSize = GetSymbolSize(ipMapSpatialReference, (IScreenDisplay)ipDisplay, ipFeature, ipFeatureSymbol);
            // Example: a symbol 2000 map units wide gives a radius of 1000, enlarged by 5 percent
            // to 1050.
            Double dRadius = dSymbolSize / 2.0;

            //Boundery is not going to be exact. Need to buffer outside
            dRadius *= 1.05;

            ipPointList.Add(new LineByPassPoint(ipFeature, ipPointFieldIndexDictionary, blnIsAIS, ipMapSpatialReference, dblBufferDistance, dRadius));

            ipFeature = ipFeatureCursor.NextFeature();
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return ipPointList;
    }

    /// <summary>
    /// Loads the selected lines as LineBypassLine objects in map space and, for Bypass and Reset,
    /// enriches them from the master line class. It changes the caller's field dictionary by adding
    /// SHAPE and BypassOptions entries. Error text is returned only when ipGPMessages is null or an
    /// exception occurs; otherwise errors go to the messages.
    /// </summary>
    public String GetATSRouteList(IFeatureLayer ipLineFeatureLayer, ISpatialReference ipMapSpatialReference, ISelectionSet ipSelectionSet, List<LineBypassLine> ipLineBypassLineList, Boolean blnIsAIS, String[] ipATSCFields, Dictionary<String, Int32> ipATSCFieldIndexDictionary, Double dblBufferDistance, LineByPassProcess eLBProcess, ITrackCancel ipTrackCancel, IGPMessages ipGPMessages)
    {
      String sMessage = "";

      try
      {
        // For AIS the master is a separate class; otherwise the line class is its own master.
        IFeatureClass ipMasterFceFeatureClass = GetMasterFeatureClass(ipLineFeatureLayer, blnIsAIS);

        if (ipMasterFceFeatureClass == null)
        {
          if (ipGPMessages != null)
          {
            ipGPMessages.AddError(0, AeronauticalEngine.MasterFeatureClassNotfound);
          }
          else
          {
            sMessage = AeronauticalEngine.MasterFeatureClassNotfound;
          }

          return sMessage;
        }

        //Get LineBypass Master, Start, End
        String[] sLineBypassFields = blnIsAIS ? (new String[] { "GFID", "STARTPOINT_ID", "ENDPOINT_ID", "DIRECTION_CODE", "IDENT_TXT", ipMasterFceFeatureClass.ShapeFieldName }) :
                                                (new String[] { "CLIENT_KEY", "WPT1_KEY", "WPT2_KEY", "DIRECTION", "ATS_IDENT", ipMasterFceFeatureClass.ShapeFieldName });

        Dictionary<String, Int32> ipATSFieldIndexDictionary = GetFieldIndices(ipMasterFceFeatureClass.Fields, sLineBypassFields, false);

        // Missing fields are the -1 entries of the index dictionary.
        String sMissingFieldList = String.Join(",", ipATSFieldIndexDictionary.Where(kv => kv.Value < 0).Select(kv => kv.Key).ToArray());
        if (!String.IsNullOrEmpty(sMissingFieldList))
        {
          // Bypass needs every master field and stops here; other processes query only the fields
          // that exist.
          if (eLBProcess == LineByPassProcess.Bypass)
          {
            String sName = WorkspaceUtilities.GetDatasetLessUser((IDataset)ipMasterFceFeatureClass);

            if (ipGPMessages != null)
            {
              ipGPMessages.AddError(0, String.Format(AeronauticalEngine.MissingFieldListFromFeatureClass, sMissingFieldList, Environment.NewLine, sName));
            }
            else
            {
              sMessage = String.Format(AeronauticalEngine.MissingFieldListFromFeatureClass, sMissingFieldList, Environment.NewLine, sName);
            }

            return sMessage;
          }
          else
          {
            sLineBypassFields = ipATSFieldIndexDictionary.Where(kv => kv.Value >= 0).Select(kv => kv.Key).ToArray();
          }
        }

        // The SHAPE alias points at the shape field's index, so later code can use one key
        // whatever the class names its shape field.
        if (!ipATSCFieldIndexDictionary.ContainsKey("SHAPE"))
        {
          ipATSCFieldIndexDictionary.Add("SHAPE", ipATSCFieldIndexDictionary[ipLineFeatureLayer.FeatureClass.ShapeFieldName]);
        }

        if (!ipATSFieldIndexDictionary.ContainsKey("SHAPE"))
        {
          ipATSFieldIndexDictionary.Add("SHAPE", ipATSFieldIndexDictionary[ipMasterFceFeatureClass.ShapeFieldName]);
        }

        List<String> LFields = ipATSCFields.ToList();
        //Check for the Options field
        Int32 iBypassFieldIndex = ipLineFeatureLayer.FeatureClass.FindField("BypassOptions");
        esriFieldType eFieldType = esriFieldType.esriFieldTypeString;
        // Always sets the key, with -1 when the field is absent; StoreUpdates reads this entry.
        ipATSCFieldIndexDictionary["BypassOptions"] = iBypassFieldIndex;
        if (!(iBypassFieldIndex < 0))
        {
          eFieldType = ipLineFeatureLayer.FeatureClass.Fields.get_Field(iBypassFieldIndex).Type;
          LFields.Add("BypassOptions");
        }

        ipATSCFields = LFields.ToArray();
        IQueryFilter lineQueryFilter = GetQueryFilter(LFields.ToArray(), "");

        IQueryFilter queryFilter = GetQueryFilter(sLineBypassFields, "");
        ICursor pCursor = null;
        // Only selected lines are read, with BypassOptions included when the field exists.
        ipSelectionSet.Search(lineQueryFilter, true, out pCursor);

        bool blnCreateBypass = (eLBProcess == LineByPassProcess.Bypass);
        IRow ipRow = pCursor.NextRow();
        while (ipRow != null)
        {
          LineBypassLine ipLineLine =
            new LineBypassLine(ipRow, ipATSCFieldIndexDictionary, blnIsAIS, ipMapSpatialReference, eFieldType);

          if (blnCreateBypass && !ipLineLine.IsGeometryStarightLine)
          {
            blnCreateBypass = false;
          }

          ipLineBypassLineList.Add(ipLineLine);

          ipRow = pCursor.NextRow();
        }

        //update other null columns for master
        if (eLBProcess == LineByPassProcess.Bypass || eLBProcess == LineByPassProcess.Reset)
        {
          // Example: 2500 lines split into batches of 999, 999 and 502, which keeps each IN list
          // under 1000 values.
          List<List<LineBypassLine>> iSplitList = Split(ipLineBypassLineList, 999);
          foreach (List<LineBypassLine> sLineBypassLineList in iSplitList)
          {
            UpdateLineList(ipMapSpatialReference, ipMasterFceFeatureClass, ipLineBypassLineList, sLineBypassLineList, blnIsAIS, sLineBypassFields, ipATSFieldIndexDictionary, dblBufferDistance);
          }
        }

        // Lines that got no master ID are dropped, so the point loops and StoreUpdates never see
        // them.
        ipLineBypassLineList.RemoveAll(o => String.IsNullOrEmpty(o.MasterID));
      }
      catch (Exception ex)
      {
        sMessage = ex.Message;
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return sMessage;
    }

    /// <summary>
    /// For AIS, opens the class in the same workspace whose name is this class's name with its last
    /// two characters removed; a 10-character name yields its first 8. Returns null when that open
    /// fails.
    /// </summary>
    public IFeatureClass GetMasterFeatureClass(IFeatureLayer ipFeatureLayer, Boolean blnIsAIS)
    {
      IFeatureClass ipMasterFeatureClass = (blnIsAIS ? null : ipFeatureLayer.FeatureClass);

      if (blnIsAIS)
      {
        //Get the Master Line class
        try
        {
          String sName = WorkspaceUtilities.GetDatasetLessUser((IDataset)ipFeatureLayer.FeatureClass);
          String sMasterName = sName.Remove((sName.Length - 2));

          ipMasterFeatureClass = m_ipAeroUtilies.Workspace_OpenFeatureClass(((IDataset)ipFeatureLayer.FeatureClass).Workspace, sMasterName);
        }
        catch (Exception)
        {
        }
      }

      return ipMasterFeatureClass;
    }

    #endregion Processing

    #region LineBypassPointMethods

    /// <summary>
    /// Builds bypasses for all lines near one point and returns how many were built. Lines where
    /// the point lies nearest an end are handled first and mid-line crossings last. Each further
    /// line on the same side gets a larger radius, so the arcs nest instead of overlapping.
    /// </summary>
    private Int32 CreateBypass(LineByPassPoint oLBPoint, List<LineBypassLine> ipPointLineList, Double dblBufferDistance, Double dblOffsetDistance)
    {
      Int32 iCount = 0;

      try
      {
        //update distances
        UpdateLineDistances(oLBPoint, ipPointLineList);

        //Drop random arcs already done.
        ipPointLineList.RemoveAll(o => o.DistanceRatio == 0 || o.DistanceRatio == 1);

        // Example: ratios 0.9, 0.4 and 0.6 give keys 0.4, 0.1 and 0.1, so the 0.9 line comes
        // first.
        ipPointLineList = ipPointLineList.OrderByDescending(o => Math.Abs(0.5 - o.DistanceRatio)).ToList();
        Int32 iLeftCount = 0, iRightCount = 0;

        foreach (LineBypassLine lbl in ipPointLineList)
        {
          // Example with buffer 750 and offset 200: the first line on a side gets 750, the second
          // 950 and the third 1150.
          Double dbRadius = dblBufferDistance;
          if (lbl.IsRightSide)
          {
            dbRadius += (dblOffsetDistance * iLeftCount);
            iLeftCount += 1;
          }
          else
          {
            dbRadius += (dblOffsetDistance * iRightCount);
            iRightCount += 1;
          }

          if (!ConstructBypass(lbl, oLBPoint, dbRadius, false))
          {
            // A failed line gives back its slot, so the next line on that side reuses the same
            // radius.
            if (lbl.IsRightSide) { iLeftCount -= 1; } else { iRightCount -= 1; }
          }
          else
          {
            iCount += 1;
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return iCount;
    }

    /// <summary>
    /// For each line it resets the line, then records its side, flipped when DirectionCode is "w".
    /// It also records the ratio along the line, the perpendicular distance, and Distance = ratio ×
    /// LineLength. Example: ratio 0.25 on a 10000-long line gives Distance 2500. The embedded
    /// extension keeps the projection on the line, so ratios stay between 0 and 1.
    /// </summary>
    private void UpdateLineDistances(LineByPassPoint oLBPoint, List<LineBypassLine> ipPointLineList)
    {
      //cut arc with from/to point - Only crosss over of arc at multiple points within range will fail.
      IPoint ipFromPoint = new PointClass();
      Double dblPointDistance = 0.0;
      Boolean blnIsRight = false;
      double dblRatio = -1;

      foreach (LineBypassLine lbl in ipPointLineList)
      {
        lbl.Reset();

        IPolyline ipPolyline = lbl.ByPassGeometry;

        Boolean blnIsArcRight = GetIsRightSide(ipPolyline, oLBPoint.CartoGeometry);

        if (!String.IsNullOrEmpty(lbl.DirectionCode) && lbl.DirectionCode.ToLower() == "w")
        {
          blnIsArcRight = !blnIsArcRight;
        }

        lbl.IsRightSide = blnIsArcRight;

        ((ICurve)ipPolyline).QueryPointAndDistance(esriSegmentExtension.esriExtendEmbedded, oLBPoint.CartoGeometry, true, ipFromPoint, ref dblRatio, ref dblPointDistance, ref blnIsRight);

        double dblLength = lbl.LineLength;

        lbl.DistanceRatio = dblRatio;
        lbl.PointDistance = dblPointDistance;
        lbl.Distance = dblRatio * dblLength;
      }
    }

    /// <summary>
    /// Shrinks the circle radius when the point is closer to a line end than the radius, so the
    /// circle stays within the line's extent. The start distance is straight-line from the first
    /// vertex, and the end distance is the length minus that. Example: length 5000, radius 750 and
    /// a point 400 from the start give 400. The shrink applies only when that distance exceeds 1
    /// and the line is longer than 100, since 1/length &lt; 0.01.
    /// </summary>
    private Double CalcRadius(IPolyline ipPolyLine, IPoint ipPoint, Double dRadius)
    {
      try
      {
        //Ensure we are no falling outside the arc - bring back within.
        IPoint ipQueryFromPoint;
        //Create From point of line
        ipQueryFromPoint = new PointClass();
        ipPolyLine.QueryFromPoint(ipQueryFromPoint);

        Double dDistanceFromStart = 0.0;
        Double dDistanceFromEnd = 0.0;
        Double dSpatial = 0.0;

        IProximityOperator ipProximity = (IProximityOperator)ipQueryFromPoint;

        dDistanceFromStart = ipProximity.ReturnDistance(ipPoint);
        dDistanceFromEnd = ipPolyLine.Length - dDistanceFromStart;

        if (dDistanceFromStart < dDistanceFromEnd)
          dSpatial = dDistanceFromStart;
        else
          dSpatial = dDistanceFromEnd;

        Double dbPercRadius = 0.0;

        if (ipPolyLine.Length > 0)
        {
          dbPercRadius = 1.0 / ipPolyLine.Length;
        }

        //Less than radius and not to small
        if (dSpatial < dRadius && dSpatial > 1.0 && dbPercRadius < 0.01)
        {
          return dSpatial;
        }
        else
        {
          return dRadius;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return 0.0;
    }

    /// <summary>
    /// Cuts a circle around the point with the line, and the line with the circle, then passes the
    /// resulting pieces to CreateBypassGeometry. Returns false for a zero radius, null inputs, or a
    /// line that does not leave pieces on both sides of the circle. blnFlipped selects the longer
    /// arc instead of the shorter one.
    /// </summary>
    public Boolean ConstructBypass(LineBypassLine oLBLine, LineByPassPoint oLBPoint, Double dRadius, Boolean blnFlipped)
    {
      Boolean blnReturn = false;

      if (dRadius == 0) return blnReturn;

      try
      {
        if (oLBLine != null && oLBPoint != null)
        {
          IPolyline ipPolyline = oLBLine.ByPassGeometry;
          ITopologicalOperator ipTopoMaster = (ITopologicalOperator)ipPolyline;
          // Cut needs simple geometries, so both the line and the circle are simplified first.
          ipTopoMaster.Simplify();

          IPoint ipPoint = oLBPoint.CartoGeometry;
          Double dRadiusTolerance = dRadius;

          dRadiusTolerance = CalcRadius(ipPolyline, ipPoint, dRadius);

          //Create circle around point
          ISegmentCollection ipSegCol = new PolylineClass(); //Get this from the Cartographic render. Only work on the same tolerances as the display
          ipSegCol.SetCircle(ipPoint, dRadiusTolerance);
          IPolyline ipRadiusArc = (IPolyline)ipSegCol;
          ipRadiusArc.SpatialReference = ipPolyline.SpatialReference;
          ITopologicalOperator ipTopoArc = (ITopologicalOperator)ipRadiusArc;
          ipTopoArc.Simplify();

          //Cut arc at circle
          IGeometry ipArcLeft = new PolylineClass();
          IGeometry ipArcRight = new PolylineClass();
          // The circle split by the line gives the two arcs, one on each side of the line.
          ipTopoArc.Cut(ipPolyline, out ipArcLeft, out ipArcRight);

          IPolyline ipLeftArcline = (IPolyline)ipArcLeft;
          IPolyline ipRightArcline = (IPolyline)ipArcRight;

          IGeometryCollection ipLeftArcCollection = (IGeometryCollection)ipArcLeft;
          IGeometryCollection ipRightArcCollection = (IGeometryCollection)ipArcRight;

          //Cut polyline circle
          IGeometry ipGeomLeft = new PolylineClass();
          IGeometry ipGeomRight = new PolylineClass();
          ITopologicalOperator ipTopoLine = (ITopologicalOperator)ipPolyline;
          ipTopoLine.Simplify();
          // The line split by the circle puts the pieces outside the circle and the piece inside
          // it on different sides.
          ipTopoLine.Cut(ipRadiusArc, out ipGeomLeft, out ipGeomRight);

          IPolyline ipLeftLine = (IPolyline)ipGeomLeft;
          IPolyline ipRightLine = (IPolyline)ipGeomRight;

          if (ipLeftLine.Length > 0 && ipRightLine.Length > 0)
          {
            //Create polyline
            blnReturn = CreateBypassGeometry(oLBLine, blnFlipped, ipLeftArcline, ipRightArcline, ipLeftArcCollection, ipRightArcCollection, ipLeftLine, ipRightLine);
          }
        }
      }
      catch (Exception ex)
      {
        // COM exceptions with this one error code are dropped without logging, and all others are
        // logged; the result stays false either way.
        if (ex is System.Runtime.InteropServices.COMException)
        {
          if (!((ex as System.Runtime.InteropServices.COMException).ErrorCode == -2147220935))
          {
            ExceptionHandler.HandleException(GetType().Namespace, ex);
          }
        }
        else
        {
          ExceptionHandler.HandleException(GetType().Namespace, ex);
        }
      }

      return blnReturn;
    }

    /// <summary>
    /// Takes whichever cut side holds at least two parts as the pieces before and after the circle.
    /// It joins the first piece, an arc and the second piece, using the shorter arc unless flipped.
    /// ByPassGeometry is replaced and BypassCreated is set only when the result has more than two
    /// parts.
    /// </summary>
    private Boolean CreateBypassGeometry(LineBypassLine oLBLine, Boolean blnFlipped, IPolyline ipLeftArcline, IPolyline ipRightArcline, IGeometryCollection ipLeftArcCollection, IGeometryCollection ipRightArcCollection, IPolyline ipLeftLine, IPolyline ipRightLine)
    {
      Boolean blnReturn = false;
      //Bypass line
      IGeometryCollection ipLineGeometryCollection = (IGeometryCollection)ipLeftLine;
      if (ipLineGeometryCollection.GeometryCount < 2)
      {
        ipLineGeometryCollection = (IGeometryCollection)ipRightLine;
      }

      IGeometryCollection ipTrackPoly = new PolylineClass();
      object before = Type.Missing;
      object after = Type.Missing;
      if (ipLineGeometryCollection.GeometryCount > 1 &&
          ipLeftArcline.Length > 0 && ipRightArcline.Length > 0 &&
          ipLeftLine.Length > 0 && ipRightLine.Length > 0)
      {
        ipTrackPoly.AddGeometry(ipLineGeometryCollection.get_Geometry(0), ref before, ref after);

        if (ipLeftArcline.Length < ipRightArcline.Length)
        {
          if (blnFlipped == true)
          {
            ipTrackPoly.AddGeometryCollection(ipRightArcCollection);
          }
          else
          {
            ipTrackPoly.AddGeometryCollection(ipLeftArcCollection);
          }
        }
        else
        {
          if (blnFlipped == true)
          {
            ipTrackPoly.AddGeometryCollection(ipLeftArcCollection);
          }
          else
          {
            ipTrackPoly.AddGeometryCollection(ipRightArcCollection);
          }
        }

        ipTrackPoly.AddGeometry(ipLineGeometryCollection.get_Geometry(1), ref before, ref after);

        //Assume geometry Length > 0
        if (ipTrackPoly.GeometryCount > 2)
        {
          IPolyline ipPolyline = (IPolyline)ipTrackPoly;
          // The new shape takes the reference of the line's carto geometry before it is
          // simplified.
          ipPolyline.SpatialReference = oLBLine.CartoGeometry.SpatialReference;
          ITopologicalOperator ipTopo = (ITopologicalOperator)ipPolyline;
          ipTopo.Simplify();

          blnReturn = true;

          oLBLine.ByPassGeometry = ipPolyline;
          oLBLine.BypassCreated = true;
        }
        else
        {
          blnReturn = false;
        }
      }
      else
      {
        blnReturn = false;
      }

      return blnReturn;
    }

    #endregion LineBypassPointMethods

    #region UtiltyMethods

    /// <summary>
    /// Uses the from point as the first end when it is not beyond the to point in both X and Y;
    /// otherwise it uses the to point. A point whose gradient from the first end is below the
    /// line's gradient counts as right. Example: for a line from (0,0) to (10,10) with gradient 1,
    /// the point (10,5) has gradient 0.5, so it is right.
    /// </summary>
    private Boolean GetIsRightSide(IPolyline ipPolyline, IPoint ipPoint)
    {
      Boolean blnIsRight = true;

      try
      {
        //Get From an To point
        IPoint ipFromPoint = new PointClass();
        ipPolyline.QueryFromPoint(ipFromPoint);
        IPoint ipToPoint = new PointClass();
        ipPolyline.QueryToPoint(ipToPoint);

        //Need to varify inputs. Arcline could be in both orders.
        IPoint ipFirst = ((ipFromPoint.X <= ipToPoint.X) && (ipFromPoint.Y <= ipToPoint.Y)) ? ipFromPoint : ipToPoint;
        IPoint ipLast = (ipFirst == ipFromPoint) ? ipToPoint : ipFromPoint;

        //Get the Gradient
        Double dblLineGradient = (ipFirst.Y - ipLast.Y) / (ipFirst.X - ipLast.X);
        // Rounding through "N3" text makes nearly equal gradients compare as equal, which counts
        // as left.
        dblLineGradient = LTKUtilities.ToDouble(dblLineGradient.ToString("N3"));
        Double dblPointGradient = (ipFirst.Y - ipPoint.Y) / (ipFirst.X - ipPoint.X);
        dblPointGradient = LTKUtilities.ToDouble(dblPointGradient.ToString("N3"));

        //Compare both gradients to see if left or right.
        blnIsRight = (dblPointGradient < dblLineGradient) ? true : false;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return blnIsRight;
    }

    /// <summary>
    /// Queries the symbol outline at the feature's position on the display with the rotation set to
    /// 0, so the envelope is unrotated. It then restores the rotation, projects the outline to the
    /// map reference and returns the envelope width; it returns 0 on error.
    /// </summary>
    private Double GetSymbolSize(ISpatialReference ipSpatialReference, IScreenDisplay ipScreenDisplay, IFeature ipPointFeature, ISymbol ipPointSymbol)
    {
      try
      {
        IPolygon ipSymbolBoundary = new PolygonClass();
        ipSymbolBoundary.SpatialReference = ipScreenDisplay.DisplayTransformation.SpatialReference;
        IGeometry ipGeometry = ipPointFeature.ShapeCopy;

        //Setting Rotaion to 0 while querying the symbol boundary.
        Double iRotationAngle = ipScreenDisplay.DisplayTransformation.Rotation;
        ipScreenDisplay.DisplayTransformation.Rotation = 0;

        // StartDrawing supplies the device context that QueryBoundary needs, and FinishDrawing
        // ends that drawing pass.
        ipScreenDisplay.StartDrawing(0, -1);
        ipPointSymbol.QueryBoundary(ipScreenDisplay.hDC, (ITransformation)ipScreenDisplay.DisplayTransformation, ipGeometry, ipSymbolBoundary);
        ipScreenDisplay.FinishDrawing();

        ipScreenDisplay.DisplayTransformation.Rotation = iRotationAngle;

        ipSymbolBoundary.Project(ipSpatialReference);

        return ipSymbolBoundary.Envelope.Width;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return 0.0;
    }

    /// <summary>
    /// Loads the master rows for one batch and hands each row to the matching line's UpdateMaster.
    /// Example: master IDs A1 and O'B give GFID IN ('A1','O''B'), with quotes doubled.
    /// </summary>
    private void UpdateLineList(ISpatialReference ipMapSpatialReference, IFeatureClass ipATSFeatureClass, List<LineBypassLine> ipLineBypassLineList, List<LineBypassLine> ipList, Boolean blnIsAIS, String[] ipFields, Dictionary<string, Int32> ipATSFieldIndexDictionary, double dblBufferDistance)
    {
      try
      {
        String sWhere = String.Format("{0} IN ({1})",
          blnIsAIS ? "GFID" : "CLIENT_KEY",
          String.Join(",", ipList.Select(o => String.Format("'{0}'", (o.MasterID ?? "").Replace("'", "''"))).ToArray()));

        if (!blnIsAIS)
        {
          // The non-AIS schema also limits rows to MAPID = 'MASTER' and FC_SUBTYPE <> 7.
          sWhere = String.Format("{0} AND {1} = '{2}' AND {3} <> {4}", sWhere, "MAPID", "MASTER", "FC_SUBTYPE","7");
        }

        IQueryFilter ipMasterFilter = GetQueryFilter(ipFields, sWhere);
        ICursor ipCursor = ipATSFeatureClass.Search(ipMasterFilter, true) as ICursor;
        IRow ipRow = ipCursor.NextRow();

        while (ipRow != null)
        {
          String sMasterID = WorkspaceUtilities.GetValue<String>(ipRow, ipATSFieldIndexDictionary[blnIsAIS ? "GFID" : "CLIENT_KEY"], "");
          // Matches on MasterID case-insensitively against the full list, not only this batch.
          LineBypassLine ipLBL = ipLineBypassLineList.FirstOrDefault(o => o.MasterID != null && o.MasterID.ToLower() == sMasterID.ToLower());
          ipLBL.UpdateMaster(ipRow, ipATSFieldIndexDictionary, blnIsAIS, dblBufferDistance, ipMapSpatialReference);

          ipRow = ipCursor.NextRow();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }
    }

    private List<List<LineBypassLine>> Split(List<LineBypassLine> source, Int32 iMaxCount)
    {
      // returns {[0,1,2], [3,4,5], [6]}
      return source
          .Select((x, i) => new { Index = i, Value = x })
          .GroupBy(x => x.Index / iMaxCount)
          .Select(x => x.Select(v => v.Value).ToList())
          .ToList();
    }

    /// <summary>
    /// An empty query leaves the where clause unset, so all rows match. A null or empty field list
    /// leaves the default sub fields.
    /// </summary>
    private IQueryFilter GetQueryFilter(String[] ipFieldNames, String sQuery)
    {
      IQueryFilter ipQueryFilter = new QueryFilterClass();

      try
      {
        if (!String.IsNullOrEmpty(sQuery))
        {
          ipQueryFilter.WhereClause = sQuery;
        }

        if (ipFieldNames != null && ipFieldNames.Length != 0)
        {
          ipQueryFilter.SubFields = String.Join(",", ipFieldNames);
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return ipQueryFilter;
    }

    /// <summary>
    /// Maps each name to its FindField index, which is -1 when absent; a repeated name keeps one
    /// entry. When asked, it throws MissingFieldException listing every missing name. Every caller
    /// in this class passes false.
    /// </summary>
    public Dictionary<String, Int32> GetFieldIndices(IFields ipFields, String[] sFieldNames, Boolean blnThrowException = true)
    {
      Dictionary<String, Int32> ipIndices = new Dictionary<String, Int32>();

      foreach (String name in sFieldNames)
      {
        ipIndices[name] = ipFields.FindField(name);
      }

      if (blnThrowException)
      {
        if (ipIndices.Count(kv => kv.Value < 0) > 0) // Not found
        {
          IEnumerable<String> sMissing = ipIndices.Where(kv => kv.Value < 0).Select(kv => kv.Key);

          throw new MissingFieldException(String.Format(AeronauticalEngine.FixMakeupMissingFieldList, String.Join(",", sMissing.ToArray())));
        }
      }

      return ipIndices;
    }
 
    #endregion UtilityMethods

    /// <summary>
    /// Cuts the line with a circle of radius SymbolWidth and keeps the piece farther from the
    /// centre, which trims the line back to the halo's edge. Returns false, leaving the geometry as
    /// it was, when the cut does not give two non-empty pieces.
    /// </summary>
    private Boolean CutLineAtPoint(LineBypassLine oLBLine, LineByPassPoint oLBPoint)
    {
      if (oLBLine == null && oLBPoint == null && 0.0 > oLBPoint.SymbolWidth)
      {
        return false;
      }

      try
      {
        IPolyline ipPolyline = oLBLine.CutLineGeometry;
        IPoint ipCenterPoint = oLBPoint.CartoGeometry;
        double dblHaloDistance = oLBPoint.SymbolWidth;

        //Create a circle around the point
        ISegmentCollection ipSegCol = new PolylineClass(); //Get this from the Cartographic render. Only work on the same tolerances as the display
        ((IPolyline)ipSegCol).SpatialReference = ipCenterPoint.SpatialReference;
        ipSegCol.SetCircle(ipCenterPoint, dblHaloDistance);
        IPolyline ipRadiusArc = (IPolyline)ipSegCol;

        ITopologicalOperator ipTopoLine = (ITopologicalOperator)ipPolyline;
        if (!ipTopoLine.IsSimple)
        {
          ipTopoLine.Simplify();
        }

        //Cut arc at circle
        IGeometry ipArcLeft = new GeometryBagClass();
        IGeometry ipArcRight = new GeometryBagClass();
        ipTopoLine.Cut(ipRadiusArc, out ipArcLeft, out ipArcRight);

        IPolyline ipLeftArcline = (IPolyline)ipArcLeft;
        IPolyline ipRightArcline = (IPolyline)ipArcRight;


        if (ipLeftArcline.Length > 0 && ipRightArcline.Length > 0)
        {
          IProximityOperator ipProximityLeft = (IProximityOperator)ipLeftArcline;
          IProximityOperator ipProximityRight = (IProximityOperator)ipRightArcline;
          double dblDistanceLeft = ipProximityLeft.ReturnDistance(ipCenterPoint);
          double dblDistanceRight = ipProximityRight.ReturnDistance(ipCenterPoint);

          // The piece farther from the centre is the part of the line that lies outside the halo.
          if (dblDistanceLeft > dblDistanceRight)
          {
            oLBLine.CutLineGeometry = ipLeftArcline;
          }
          else
          {
            oLBLine.CutLineGeometry = ipRightArcline;
          }
        }
        else
        {
          return false;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return true;
    }

    private bool CheckContinue(IGPMessages ipGPMessages)
    {
      // Returns false once an error is recorded, and true when there are no messages.
      return (ipGPMessages != null) ? !(ipGPMessages.MaxSeverity == esriGPMessageSeverity.esriGPMessageSeverityError) : true;
    }

    private String GetError(IGPMessages ipGPMessages)
    {
      if (ipGPMessages != null)
      {
        // Scans from the newest message backwards, so the latest error wins; returns empty when
        // there is none.
        for (int i = ipGPMessages.Count - 1; i >= 0; i--)
        {
          if (ipGPMessages.GetMessage(i).IsError())
          {
            return ipGPMessages.GetMessage(i).Description;
          }
        }
      }

      return "";
    }

    /// <summary>
    /// With selection on, an empty selection adds an error but the set is still returned. Without
    /// selection and without a where clause, an error is added and null is returned.
    /// </summary>
    public ISelectionSet GetSelectionSet(LineBypassFeatureLayerDefinition ipLineFeatureLayer, Boolean blnUseSelection, IGPMessages ipGPMessages)
    {
      ISelectionSet ipSelectionSet = null;
      try
      {
        if (blnUseSelection)
        {
          IFeatureSelection ipFeatureSelection = (IFeatureSelection)ipLineFeatureLayer.FeatureLayer;

          //Set selection to temporary variable
          ipSelectionSet = ipFeatureSelection.SelectionSet;

          //Restrict the selection to the definition query
          IQueryFilter queryFilter = new QueryFilterClass();
          String sWhereClause = ipLineFeatureLayer.WhereClause;

          if (!String.IsNullOrEmpty(sWhereClause))
          {
            queryFilter.WhereClause = sWhereClause;
            ipSelectionSet = ipSelectionSet.Select(queryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
          }

          if (ipSelectionSet.Count == 0)
          {
            if (ipGPMessages != null)
            {
              ipGPMessages.AddError(0, AeronauticalEngine.LB_Noselection);
            }
          }
        }
        else
        {
          String sWhereClause = ipLineFeatureLayer.WhereClause;

          if (!String.IsNullOrEmpty(sWhereClause))
          {
            IQueryFilter queryFilter = new QueryFilterClass();
            queryFilter.WhereClause = sWhereClause;

            ipSelectionSet = ipLineFeatureLayer.FeatureLayer.FeatureClass.Select(queryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
          }
          else
          {
            if (ipGPMessages != null)
            {
              ipGPMessages.AddError(0, AeronauticalEngine.NoDefinitionQuery);
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(GetType().Namespace, ex);
      }

      return ipSelectionSet;
    }

    /// <summary>
    /// Returns true only on a user cancel; recorded GP errors do not stop the run here. Without a
    /// tracker it never returns true.
    /// </summary>
    private Boolean EndProcess(ITrackCancel ipTrackCancel, IGPMessages ipGPMessages)
    {
      if (ipTrackCancel != null)
      {
        Boolean blnStatus = ipTrackCancel.Continue();
        Boolean blnGPStatus = CheckContinue(ipGPMessages);

        if (!blnStatus || !blnGPStatus)
        {
          if (!blnStatus)
          {
            // Process cancelled!
            ReportProgress(AeronauticalEngine.LB_ProcessCancelled, esriGPMessageType.esriGPMessageTypeError, ipGPMessages);
          }
        }

        return !blnStatus;
      }
      return false;
    }

    private void ReportProgress(String strMessage, esriGPMessageType eType, IGPMessages ipGPMessages)
    {
      // Does nothing without messages; message types other than the three listed are dropped.
      if (ipGPMessages != null)
      {
        switch (eType)
        {
          case esriGPMessageType.esriGPMessageTypeError:
            ipGPMessages.AddError(0, strMessage);
            break;

          case esriGPMessageType.esriGPMessageTypeInformative:
            ipGPMessages.AddMessage(strMessage);
            break;

          case esriGPMessageType.esriGPMessageTypeWarning:
            ipGPMessages.AddWarning(strMessage);
            break;
        }
      }
    }
  }
}
