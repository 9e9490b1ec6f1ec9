/*
 * Converts the labels of source feature layers into geodatabase annotation and returns per-layer
 * statistics about what was created. CreateAnnotation sets the display rotation to zero and checks
 * that each annotation class uses the map's label engine. It then runs passes: each pass copies
 * annotation properties onto the source layers, registers the selected mappings with a label
 * converter, converts, and restores visibility and labeling properties. After each pass,
 * BuildStatistics either records a mapping's final statistics or loads a fresh selection for it,
 * and sets the shared static flag that requests another pass. The statistics helpers query
 * annotation rows by annotation class ID and by the source feature IDs captured on the first pass.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
namespace ESRI.Production.Aeronautical.Engine.Annotation
{
	/// <summary>
	/// This class is used to create annotation for map features
	/// </summary>
	internal static class AnnotateMapFeatures
	{
		#region Private Members
		/// <summary>
		/// The map being annotated, set at the start of CreateAnnotation. LabelEnginesMatch reads
		/// its label engine and GetSourceFeatures reads its view extent, so it must be assigned
		/// before either runs. Being static, it is shared by every call.
		/// </summary>
		private static IMap m_ipMap;

		/// <summary>
		/// Loop flag for CreateAnnotation's passes. Each pass clears it, and BuildStatistics sets
		/// it back to true when any mapping receives a new non-empty selection to annotate.
		/// </summary>
		private static bool m_blnFeaturesToAnnotate = true;
		#endregion

		#region Internal Methods

		/// <summary>
		/// Creates annotation for selected areas.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <param name="ipAnnotationLayerMappingCollection"></param>
		/// <param name="eAnnoCreationOption"></param>
		/// <param name="eLabelWhichFeatures"></param>
		/// <param name="ipTrackCancel"></param>
		/// <param name="ipGetFeaturesToAnnotate"></param>
		/// <returns></returns>
		public static IAnnotateMapFeatureStatisticsCollection CreateAnnotation(IMap ipMap, IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, pltsAnnoCreationOption eAnnoCreationOption, esriLabelWhichFeatures eLabelWhichFeatures, ITrackCancel ipTrackCancel, IGetFeaturesToAnnotate ipGetFeaturesToAnnotate = null)
		{
			// Must be stored before LabelEnginesMatch, which reads the annotation engine from the
			// static field rather than from the parameter.
			m_ipMap = ipMap;
			// The current rotation is saved here and written back after the last pass. While
			// labels are converted, the rotation is held at zero.
			double existingRotation = ((IActiveView)m_ipMap).ScreenDisplay.DisplayTransformation.Rotation;
			((IActiveView)m_ipMap).ScreenDisplay.DisplayTransformation.Rotation = 0.0;
			// Runs before any pass, so a mismatch throws before anything is converted. The message
			// includes the name of the map's annotation engine.
			if (!LabelEnginesMatch(ipAnnotationLayerMappingCollection))
			{
				throw new InconsistentLabelEngineException(string.Format(AeronauticalEngine.DifferentLabelEngine1 + AeronauticalEngine.DifferentLabelEngine2, m_ipMap.AnnotationEngine.Name));
			}

			IAnnotateMapFeatureStatisticsCollection ipResult = new AnnotateMapFeatureStatisticsCollection(); ;
			// The flag is static and keeps its value between calls, so it is set again here;
			// otherwise the loop might not run even once.
			m_blnFeaturesToAnnotate = true;
			while (m_blnFeaturesToAnnotate)
			{
				// Cleared at the start of every pass, so only BuildStatistics decides whether
				// another pass follows.
				m_blnFeaturesToAnnotate = false;
				// Create an instance of AnnotationPropertiesToLabelingProperties
				AnnotationPropertiesToLabelingProperties ipAPToLP = new AnnotationPropertiesToLabelingProperties(ipAnnotationLayerMappingCollection);
				// Copy the properties from the annotation layers to the Production sublayers and make available layers visible
				ipAPToLP.CopyAnnotationPropertiesToSourceFeatureLayers();

				// Reset the labeling properties
				try
				{
					// One slot per mapping, passed on to BuildStatistics.
					ISelectionSet[] ipExistingAnnotation = new ISelectionSet[ipAnnotationLayerMappingCollection.Count];
					IList<int>[] ipExistingAnnotationList = new IList<int>[ipAnnotationLayerMappingCollection.Count];
					IList<int>[] ipInvalidAnnotationList = new IList<int>[ipAnnotationLayerMappingCollection.Count];
					// A new converter is created for each pass, so layers added in an earlier pass
					// are not converted again.
					IConvertLabelsToAnnotation ipConvertLabelsToAnnotation = new ConvertLabelsToAnnotationClass();
					ipConvertLabelsToAnnotation.Initialize(ipMap, esriAnnotationStorageType.esriDatabaseAnnotation, eLabelWhichFeatures, true, ipTrackCancel, null);
					bool blnLayersAdded = false;

					for (int i = 0; i < ipAnnotationLayerMappingCollection.Count; i++)
					{
						// Get the mapping object
						IAnnotationLayerMapping ipAnnoLayerMapping = ipAnnotationLayerMappingCollection.GetItem(i);

						// Get the feature layer, which has the annotation class
						IFeatureLayer ipAnnoFeatureLayer = (IFeatureLayer)ipAnnoLayerMapping.AnnoSubLayer.Parent;

						// Get the annotation class extension
						IAnnotationClassExtension ipAnnoExtension = (IAnnotationClassExtension)ipAnnoFeatureLayer.FeatureClass.Extension;
						// Get the Production source feature layer.  It has the selected features
						IFeatureSelection ipSourceFeatures = ipAnnoLayerMapping.SourceFeatureLayer as IFeatureSelection;
						// With esriSelectedFeatures, a mapping whose source selection is empty is
						// not added to the converter for this pass.
						if (eLabelWhichFeatures == esriLabelWhichFeatures.esriSelectedFeatures && ipSourceFeatures.SelectionSet.Count == 0)
						{
							//do nothing
						}
						else
						{
							// Records that at least one layer was added, so ConvertLabels is
							// called only when there is work to do.
							blnLayersAdded = true;

							// FeatureToCreateCount is still zero only on a mapping's first pass
							// with features. The source OIDs are captured then as a
							// comma-separated string, for example selection 4, 7, 9 gives "4,7,9".
							// Later passes keep that first list for the statistics.
							if (ipAnnoLayerMapping.FeatureToCreateCount == 0)
							{
								ipAnnoLayerMapping.OIDs = GetOIDListAsString(ipSourceFeatures.SelectionSet.IDs);
							}

							// Keep track of the total number of annotation features the algorithm creates
							ipAnnoLayerMapping.FeatureToCreateCount = ipAnnoLayerMapping.FeatureToCreateCount > 0 ? ipAnnoLayerMapping.FeatureToCreateCount : ipSourceFeatures.SelectionSet.Count;

							// Add the features to the Label Engine
							// The output feature class must have a name and a workspace or the function fails
							IDataset ipDataset = (IDataset)ipAnnoFeatureLayer.FeatureClass;
							String outputFCName = WorkspaceUtilities.GetDatasetLessUser(ipDataset);
							// The qualified name of the existing annotation class is passed as the
							// output name, so labels are written into that class inside its own
							// workspace and feature dataset.
							outputFCName = GeodatabaseUtilities.Table_GetQualifiedName(ipAnnoFeatureLayer.FeatureClass as ITable);
							// Change the layer visibility, if necessary
							ChangeLayerVisibility(ipAnnoLayerMapping);
							// The annotation extension's own settings are passed through, so the
							// converted features follow the target class's symbol ID, auto-create
							// and shape-update rules. FeatureLinked comes from the mapping.
							ipConvertLabelsToAnnotation.AddFeatureLayer((IFeatureLayer)ipAnnoLayerMapping.SourceFeatureLayer, outputFCName, 
															(IFeatureWorkspace)ipDataset.Workspace, ipAnnoFeatureLayer.FeatureClass.FeatureDataset,
															ipAnnoLayerMapping.FeatureLinked, true, ipAnnoExtension.RequireSymbolID, 
											                ipAnnoExtension.AutoCreate, ipAnnoExtension.UpdateOnShapeChange, "");
						}
					}
					// When no layer was added the conversion is skipped, but BuildStatistics below
					// still runs for every mapping.
					if (blnLayersAdded)
					{
						// Any conversion failure is rethrown as AnnotationCreationException. The
						// finally block still undoes the visibility changes made by
						// ChangeLayerVisibility.
						try
						{
							// Convert the labels
							ipConvertLabelsToAnnotation.ConvertLabels();
						}
						catch (Exception ex)
						{
							throw new AnnotationCreationException(AeronauticalEngine.AnUnexpectedErrorOccuredWhileCreatingAnnotation, ex);
						}
						finally
						{
							// Reset the layer visibility, if necessary
							ResetLayerVisibility(ipAnnotationLayerMappingCollection);
						}
					}

					// Adds entries to the shared result and may set m_blnFeaturesToAnnotate, which
					// decides whether the while loop runs again.
					ipResult = BuildStatistics(ipAnnotationLayerMappingCollection, ipExistingAnnotation, eLabelWhichFeatures, ipResult, ipGetFeaturesToAnnotate);
				}
				finally
				{
					// Runs after every pass, including one that threw, so the source layers get
					// their labeling properties back.
					ipAPToLP.RestoreFeatureLayerLabelingProperties();
				}
			}
			((IActiveView)m_ipMap).ScreenDisplay.DisplayTransformation.Rotation = existingRotation;
			// The collection has been built up across all passes, one entry per mapping as it
			// finished.
			return ipResult;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// For each mapping whose selection in ipExistingAnnotation is empty, fills it from the
		/// matching entry in ipExistingAnnotationList. Both arrays are indexed in step with the
		/// collection, so they must be at least as long as the collection. Errors are passed to
		/// ExceptionHandler and not rethrown.
		/// </summary>
		private static void UpdateExistingAnnotationList(IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, ISelectionSet[] ipExistingAnnotation, IList<int>[] ipExistingAnnotationList)
		{
			try
			{
				// Update the Existing Annotation list
				for (int iIndex = 0; iIndex < ipAnnotationLayerMappingCollection.Count; iIndex++)
				{
					if (ipExistingAnnotation[iIndex].Count == 0)
					{
						// AddList takes a count and a reference to the first array element, so the
						// list is first copied into an array.
						int[] ipOIDs = new int[ipExistingAnnotationList[iIndex].Count];
						ipExistingAnnotationList[iIndex].CopyTo(ipOIDs, 0);
						// Without this check, ipOIDs[0] would throw on an empty array.
						if (ipExistingAnnotationList[iIndex].Count > 0)
						{
							ipExistingAnnotation[iIndex].AddList(ipExistingAnnotationList[iIndex].Count, ref ipOIDs[0]);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
		}

		/// <summary>
		/// For each mapping, collects annotation rows whose class ID is -1 or null and drops any
		/// IDs listed for that index in ipInvalidAnnotationList. It deletes the remaining rows and
		/// stores the deleted count on the mapping.
		/// </summary>
		private static void RemoveInvalidAnnotation(IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, IList<int>[] ipInvalidAnnotationList)
		{
			try
			{
				// Remove those annotation which are not assigned proper map identifier
				for (int iIndex = 0; iIndex < ipAnnotationLayerMappingCollection.Count; iIndex++)
				{
					IAnnotationLayerMapping ipAnnoLayerMapping = ipAnnotationLayerMappingCollection.GetItem(iIndex);
					// GetInvalidAnnotation searches the whole annotation feature class, not only
					// rows of this sublayer's class.
					IList<int> ipAnnoIDs = GetInvalidAnnotation(ipAnnoLayerMapping.AnnoSubLayer);
					if (ipAnnoIDs.Count > 0)
					{
						if (ipInvalidAnnotationList[iIndex].Count > 0)
						{
							for (int iInnerIndex = 0; iInnerIndex < ipInvalidAnnotationList[iIndex].Count; iInnerIndex++)
							{
								ipAnnoIDs.Remove(ipInvalidAnnotationList[iIndex][iInnerIndex]);
							}
						}
						ipAnnoLayerMapping.InvalidAnnoFeatureCount = DeleteInvalidAnnotation(ipAnnoLayerMapping.AnnoSubLayer, ipAnnoIDs);
						// The mapping is written back to the collection after its count changes.
						ipAnnotationLayerMappingCollection.SetItem(ipAnnoLayerMapping, iIndex);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
		}

		/// <summary>
		/// Undoes only what ChangeLayerVisibility turned on, based on the two flags it set. Layers
		/// that were already visible or already showing annotation are left alone.
		/// </summary>
		private static void ResetLayerVisibility(IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection)
		{
			try
			{
				for (int iIndex = 0; iIndex < ipAnnotationLayerMappingCollection.Count; iIndex++)
				{
					IAnnotationLayerMapping ipAnnoLayerMapping = ipAnnotationLayerMappingCollection.GetItem(iIndex);
					if (ipAnnoLayerMapping.LayerVisibilityChanged)
					{
						ipAnnoLayerMapping.SourceFeatureLayer.Visible = false;
					}
					if (ipAnnoLayerMapping.DisplayAnnotationChanged)
					{
						ipAnnoLayerMapping.SourceFeatureLayer.DisplayAnnotation = false;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
		}

		/// <summary>
		/// The converter needs the source layer visible and showing annotation. Each property that
		/// had to be switched on is recorded on the mapping, so ResetLayerVisibility can switch it
		/// back off later.
		/// </summary>
		private static void ChangeLayerVisibility(IAnnotationLayerMapping ipAnnotationLayerMapping)
		{
			try
			{
				if (!ipAnnotationLayerMapping.SourceFeatureLayer.Visible)
				{
					ipAnnotationLayerMapping.SourceFeatureLayer.Visible = true;
					ipAnnotationLayerMapping.LayerVisibilityChanged = true;
				}
				if (!ipAnnotationLayerMapping.SourceFeatureLayer.DisplayAnnotation)
				{
					ipAnnotationLayerMapping.SourceFeatureLayer.DisplayAnnotation = true;
					ipAnnotationLayerMapping.DisplayAnnotationChanged = true;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
		}

		/// <summary>
		/// For a mapping whose source selection is empty, a statistics entry is added only if none
		/// exists yet for the same sublayer and source layer. For a mapping that had features this
		/// pass, the next selection is loaded. If that selection is empty, the final statistics are
		/// recorded; otherwise another pass is requested.
		/// </summary>
		private static IAnnotateMapFeatureStatisticsCollection BuildStatistics(IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, ISelectionSet[] ipExistingAnnotation, esriLabelWhichFeatures eLabelWhichFeatures, IAnnotateMapFeatureStatisticsCollection ipResult, IGetFeaturesToAnnotate ipGetFeaturesToAnnotate)
		{
			try
			{
				var ipIsResultEmpty = ipResult.Count > 0;
				int editedIndex = -1;
				for (int iIndex = 0; iIndex < ipAnnotationLayerMappingCollection.Count; iIndex++)
				{
					IAnnotationLayerMapping ipAnnoLayerMapping = ipAnnotationLayerMappingCollection.GetItem(iIndex);
					if ((ipAnnoLayerMapping.SourceFeatureLayer as IFeatureSelection).SelectionSet.Count == 0)
					{
						for (int iInnerIndex = 0; iInnerIndex < ipResult.Count; iInnerIndex++)
						{
							IAnnotateMapFeatureStatistics ipStatistics = ipResult.GetItem(iInnerIndex);
							if (ipStatistics.AnnotationSublayer == ipAnnoLayerMapping.AnnoSubLayer
								&& ipStatistics.SourceFeatureLayer == ipAnnoLayerMapping.SourceFeatureLayer)
							{
								editedIndex = iInnerIndex;
								break;
							}
						}
						if (editedIndex < 0)
						{
							// Selected-features mode with nothing selected records an entry with
							// all counts zero, built around the empty selection.
							if (eLabelWhichFeatures == esriLabelWhichFeatures.esriSelectedFeatures)
							{
								ipResult.Add(new AnnotateMapFeatureStatistics(ipAnnoLayerMapping.SourceFeatureLayer, ipAnnoLayerMapping.AnnoSubLayer, (ipAnnoLayerMapping.SourceFeatureLayer as IFeatureSelection).SelectionSet, 0, 0, 0, 0));
							}
							else
							{
								ipResult.Add(GetAnnotationLayerStatistics(ipAnnoLayerMapping));
							}
						}
					}
					else
					{
						// Because of short-circuit evaluation, DoneCreatingFeatures, which also
						// updates NullOIDCount, is called only when a callback was supplied. With
						// no callback, the selection is always emptied after one annotated pass.
						if (ipGetFeaturesToAnnotate == null || DoneCreatingFeatures(ipAnnoLayerMapping))
						{
							(ipAnnoLayerMapping.SourceFeatureLayer as IFeatureSelection).SelectionSet = ipAnnoLayerMapping.SourceFeatureLayer.FeatureClass.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);
						}
						else
						{
							(ipAnnoLayerMapping.SourceFeatureLayer as IFeatureSelection).SelectionSet = ipGetFeaturesToAnnotate.GetFeaturesToAnnotate(ipAnnoLayerMapping.SourceFeatureLayer, ipAnnoLayerMapping.AnnoSubLayer);
						}

						// An empty new selection means the mapping is finished, so its statistics
						// are computed now from the captured OIDs.
						if ((ipAnnoLayerMapping.SourceFeatureLayer as IFeatureSelection).SelectionSet.Count == 0)
						{
							ipResult.Add(GetAnnotationLayerStatistics(ipAnnoLayerMapping));
						}
						else
						{
							// A non-empty selection makes CreateAnnotation run another pass for
							// this mapping.
							m_blnFeaturesToAnnotate = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
			// If an exception was handled, the entries added before it are still returned.
			return ipResult;
		}

		/// <summary>
		/// Counts annotation rows whose map ID field is null and compares the count with the one
		/// stored on the mapping. Equal counts return true. Otherwise the new count is stored and
		/// false is returned. For example, a stored 0 and a count of 12 gives false and stores 12;
		/// a second call that again counts 12 gives true. Without a sublayer, a feature-layer
		/// parent or a map ID field name, it returns false.
		/// </summary>
		private static bool DoneCreatingFeatures(IAnnotationLayerMapping ipAnnoLayerMapping)
		{
			if (ipAnnoLayerMapping.AnnoSubLayer != null
				&& ipAnnoLayerMapping.AnnoSubLayer.Parent is IFeatureLayer
				&& !string.IsNullOrEmpty(ipAnnoLayerMapping.MapIDFieldName))
			{
				IQueryFilter ipQueryFilter = new QueryFilterClass();
				ipQueryFilter.WhereClause = string.Format("{0} IS NULL", ipAnnoLayerMapping.MapIDFieldName);
				var ipOIDCount = (ipAnnoLayerMapping.AnnoSubLayer.Parent as IFeatureLayer).FeatureClass.FeatureCount(ipQueryFilter);

				// If the counts are the same then feature creation must be down
				if (ipOIDCount == ipAnnoLayerMapping.NullOIDCount)
					return true;

				// Remember the count in case this function is run again
				ipAnnoLayerMapping.NullOIDCount = ipOIDCount;
				return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Builds a filter of the form "&lt;classIDField&gt; = &lt;classID&gt;" for the sublayer's
		/// annotation class. Returns null when the class has no annotation extension or when an
		/// error is handled.
		/// </summary>
		private static string GetAnnotationWhereClause(IAnnotationSublayer ipAnnotationSublayer)
		{
			try
			{
				// Get the feature layer, which has the annotation class
				IFeatureLayer ipAnnoFeatureLayer = (IFeatureLayer)ipAnnotationSublayer.Parent;

				// If the feature class extension is an annotation class extension and the sublayer annotation class is not the null class ...
				if (ipAnnoFeatureLayer.FeatureClass.Extension != null && ipAnnoFeatureLayer.FeatureClass.Extension is IAnnotationClassExtension)
				{
					// Get the annotation class extension
					IAnnotationClassExtension ipAnnoExtension = (IAnnotationClassExtension)ipAnnoFeatureLayer.FeatureClass.Extension;
					string sclassIDFieldName = ipAnnoFeatureLayer.FeatureClass.Fields.get_Field(ipAnnoExtension.AnnotationClassIDFieldIndex).Name;
					return "" + sclassIDFieldName + " = " + ipAnnotationSublayer.AnnotationClassID;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
			return null;
		}

		/// <summary>
		/// Selects this sublayer's annotation rows and counts the outcomes for the mapping. With a
		/// map ID field, the selection takes rows whose map ID is null. Otherwise, with feature ID
		/// field F, class ID field C, OIDs "4,7" and class 2, the filter is "((F IN (4,7)) AND C =
		/// 2)". OIDs listed in NullOIDs are removed from the selection before the rows are counted.
		/// </summary>
		private static IAnnotateMapFeatureStatistics GetAnnotationLayerStatistics(IAnnotationLayerMapping ipAnnoLayerMapping)
		{
			IComAnnotationUtilities ipAnnoUtilities = new ComAnnotationUtilitiesClass();
			IAnnotationClassExtension  ipAnnoExtension = ipAnnoUtilities.GetAnnotationClassExtensionFromSublayer(ipAnnoLayerMapping.AnnoSubLayer);
			IFeatureClass ipFClass = ((IFeatureLayer)ipAnnoLayerMapping.AnnoSubLayer.Parent).FeatureClass;
			IField ipFeatureIDField = ipFClass.Fields.get_Field(ipAnnoExtension.FeatureIDFieldIndex);
			IField ipAnnotationClassIDField = ipFClass.Fields.get_Field(ipAnnoExtension.AnnotationClassIDFieldIndex);

			string sWhereClause = string.Format("{0} = {1}", ipAnnotationClassIDField.Name, ipAnnoLayerMapping.AnnoSubLayer.AnnotationClassID);
			IGeoDatabaseBridge2 pGDBBridge = new GeoDatabaseHelperClass();
			// The captured OIDs are parsed back from the comma string; empty entries are skipped,
			// so "" gives an empty list.
			List<int> featureIDs = ipAnnoLayerMapping.OIDs.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList<int>();
			// With a map ID field, only rows whose map ID is still null are counted; otherwise
			// rows are limited to the captured feature IDs. An empty ID list selects no rows.
			string sDefinitionQuery = !string.IsNullOrEmpty(ipAnnoLayerMapping.MapIDFieldName)
				? string.Format("{0} IS NULL", ipAnnoLayerMapping.MapIDFieldName)
				: featureIDs.Count == 0
				? "1 = 0"
				: string.Format("({0} IN ({1}))", ipFeatureIDField.Name, string.Join(",", featureIDs.Select(o => o.ToString()).ToArray()));
			
			IQueryFilter ipQueryFilter = new QueryFilterClass();
			ipQueryFilter.WhereClause = string.IsNullOrEmpty(sDefinitionQuery)
				? sWhereClause
				: string.Format("({0} AND {1})", sDefinitionQuery, sWhereClause);
			ISelectionSet ipSelSet = ipFClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);

			int[] existingNullOIDs = ipAnnoLayerMapping.NullOIDs.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
			if (existingNullOIDs.Length != 0)
			{
				// RemoveList takes the array by reference, which is why it is held in a local
				// variable.
				pGDBBridge.RemoveList(ipSelSet, ref existingNullOIDs);
			}

			int iCreatedFeatures = 0;
			int iReplacedFeatures = 0;
			int iSymbolVeto = 0;
			List<int> unusedIDs = new List<int>();

			ICursor ipCursor = null;
			ipSelSet.Search(null, true, out ipCursor);
			if (ipCursor != null)
			{
				IRow ipRow = ipCursor.NextRow();
				while (ipRow != null)
				{
					// A null feature ID comes back as -1 through GetValue's default, which sends
					// the row to the replaced count below.
					int featureID = GetValue<int>(ipRow, ipAnnoExtension.FeatureIDFieldIndex, -1);
					// Check if the feautreID is in the list of our features in this sublayer.
					if (featureIDs.Contains(featureID))
					{
						// A status of 0 counts as created. Any other status counts as a symbol
						// veto.
						int iAnnoState = GetValue<short>(ipRow, ipAnnoExtension.StatusFieldIndex, 1);
						if (iAnnoState == 0)
						{
							iCreatedFeatures++;
						}
						else
						{
							iSymbolVeto++;
						}
					}
					else if (featureID >= 0)
					{
						// Rows tied to features outside the captured list can appear only through
						// the map-ID filter. Their feature ID values are collected and later
						// handed to RemoveList on the selection.
						unusedIDs.Add(featureID);
					}
					else
						iReplacedFeatures++;
					// Get the next row
					ipRow = ipCursor.NextRow();
				}
			}
			// Remove all the SelectionSet entries that we marked as unused.
			if (unusedIDs.Count > 0)
			{
				int[] unusedIDsArray = unusedIDs.ToArray();
				// The row cursor has already been read to the end, so the selection can be changed
				// at this point.
				pGDBBridge.RemoveList(ipSelSet, ref unusedIDsArray);
			}

			var intID = ipSelSet.Count;
			// Create and return the data object
			return new AnnotateMapFeatureStatistics(ipAnnoLayerMapping.SourceFeatureLayer,
													ipAnnoLayerMapping.AnnoSubLayer,
													ipSelSet,
													iCreatedFeatures, 
													iSymbolVeto,
													iReplacedFeatures, 
													ipAnnoLayerMapping.FeatureToCreateCount);
		}

		/// <summary>
		/// Returns the field value unboxed to T, or else the supplied default, or else default(T).
		/// Unboxing needs the exact stored type, so a boxed value of another type throws, and the
		/// catch then returns default(T).
		/// </summary>
		private static T GetValue<T>(IRow ipRow, int iIndex, object oDefault = null)
		{
			var ipAnyValue = ipRow.get_Value(iIndex);
			try
			{
				if (ipAnyValue != null && ipAnyValue != DBNull.Value)
					return (T)ipAnyValue;
				if (oDefault != null)
					return (T)oDefault;
				return default(T);
			}
			catch { }
			return default(T);
		}

		/// <summary>
		/// Returns a cursor over source features filtered by the sublayer's label where clause.
		/// Selected mode searches the current selection and returns null when it is empty. Visible
		/// mode adds an intersects filter on the view extent of m_ipMap. Any other enum value
		/// throws InvalidEnumValueException.
		/// </summary>
		private static ICursor GetSourceFeatures(IAnnotationLayerMapping ipAnnotationLayerMapping, ESRI.ArcGIS.Carto.esriLabelWhichFeatures eLabelWhichFeatures)
		{
			IComAnnotationUtilities ipAnnoUtilities = new ComAnnotationUtilitiesClass();
			IAnnotateLayerProperties ipAnnotationLayerSettings = ipAnnoUtilities.GetAnnotateLayerPropertiesForSublayer(ipAnnotationLayerMapping.AnnoSubLayer);
			IQueryFilter ipQueryFilter = new QueryFilterClass();
			ipQueryFilter.SubFields = "*";

			ipQueryFilter.WhereClause = ipAnnotationLayerSettings.WhereClause;


			if (eLabelWhichFeatures == esriLabelWhichFeatures.esriSelectedFeatures)
			{
				IFeatureSelection ipSourceFeatures = (IFeatureSelection)ipAnnotationLayerMapping.SourceFeatureLayer;
				if (ipSourceFeatures.SelectionSet.Count == 0)
				{
					return null;
				}
				ICursor ipSourceFeatureCursor = null;
				ipSourceFeatures.SelectionSet.Search(ipQueryFilter, false, out ipSourceFeatureCursor);
				return ipSourceFeatureCursor;
			}
			else if (eLabelWhichFeatures == esriLabelWhichFeatures.esriAllFeatures || eLabelWhichFeatures == esriLabelWhichFeatures.esriVisibleFeatures)
			{
				if (eLabelWhichFeatures == esriLabelWhichFeatures.esriVisibleFeatures)
				{
					IActiveView ipActiveView = (IActiveView)m_ipMap;

					ISpatialFilter ipSpatialFilter = new SpatialFilterClass();
					ipSpatialFilter.SubFields = "*";
					ipSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
					ipSpatialFilter.SearchOrder = ESRI.ArcGIS.Geodatabase.esriSearchOrder.esriSearchOrderSpatial;
					ipSpatialFilter.Geometry = (IGeometry)ipActiveView.Extent;
					ipSpatialFilter.WhereClause = ipQueryFilter.WhereClause;
					ipQueryFilter = ipSpatialFilter;
				}
				return (ICursor)ipAnnotationLayerMapping.SourceFeatureLayer.SearchDisplayFeatures(ipQueryFilter, false);
			}
			else
			{
				// Unknown enum for esriLabelWhichFeatures
				throw new InvalidEnumValueException(typeof(esriLabelWhichFeatures).Name, (int)eLabelWhichFeatures);
			}
		}

		/// <summary>
		/// Returns OIDs of annotation rows whose class ID is -1 or null. The list is empty when the
		/// class has no annotation extension or when an error is handled.
		/// </summary>
		private static IList<int> GetInvalidAnnotation(IAnnotationSublayer ipAnnotationSublayer)
		{
			IList<int> ipResult = new List<int>();
			try
			{
				// Get the feature layer, which has the annotation class
				IFeatureLayer ipAnnoFeatureLayer = (IFeatureLayer)ipAnnotationSublayer.Parent;

				// If the feature class extension is an annotation class extension and the sublayer annotation class is not the null class ...
				if (ipAnnoFeatureLayer.FeatureClass.Extension != null && ipAnnoFeatureLayer.FeatureClass.Extension is IAnnotationClassExtension)
				{
					// Get the annotation class extension
					IAnnotationClassExtension ipAnnoExtension = (IAnnotationClassExtension)ipAnnoFeatureLayer.FeatureClass.Extension;

					string sclassIDFieldName = ipAnnoFeatureLayer.FeatureClass.Fields.get_Field(ipAnnoExtension.AnnotationClassIDFieldIndex).Name;
					IQueryFilter ipQueryFilter = new QueryFilterClass();
					ipQueryFilter.SubFields = "*";
					ipQueryFilter.WhereClause = sclassIDFieldName + " = -1  OR " + sclassIDFieldName + " IS NULL";
					ISelectionSet ipSelSet = ipAnnoFeatureLayer.FeatureClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
					IEnumIDs ipEnumIDs = ipSelSet.IDs;
					ipResult = GetOIDListFromEnumID(ipEnumIDs);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
			return ipResult;
		}

		/// <summary>
		/// Reset rewinds the enumerator, and Next returns a negative value once the IDs run out,
		/// which ends the loop.
		/// </summary>
		private static IList<int> GetOIDListFromEnumID(IEnumIDs ipEnumIDs)
		{
			IList<int> ipResult = new List<int>();
			try
			{
				ipEnumIDs.Reset();
				int lOID = ipEnumIDs.Next();
				while (lOID >= 0)
				{
					ipResult.Add(lOID);
					lOID = ipEnumIDs.Next();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
			return ipResult;
		}
		/// <summary>
		/// Same walk as GetOIDListFromEnumID, joined with commas; for example IDs 3 and 8 give
		/// "3,8". The result is an empty string when there are no IDs or an error is handled.
		/// </summary>
		private static string GetOIDListAsString(IEnumIDs ipEnumIDs)
		{
			var result = new List<int>();
			string sResult = "";
			try
			{
				ipEnumIDs.Reset();
				int lOID = ipEnumIDs.Next();
				while (lOID >= 0)
				{
					result.Add(lOID);
					lOID = ipEnumIDs.Next();
				}
				sResult = string.Join(",", result.Select(o => o.ToString()).ToArray());
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
			return sResult;
		}
		/// <summary>
		/// Deletes the listed OIDs through an update cursor inside an edit session and returns how
		/// many rows were deleted. An empty list opens no edit session and returns 0.
		/// </summary>
		private static int DeleteInvalidAnnotation(IAnnotationSublayer ipAnnotationSublayer, IList<int> ipList)
		{
			int iResult = 0;
			try
			{
				// Get the feature layer, which has the annotation class
				IFeatureLayer ipAnnoFeatureLayer = (IFeatureLayer)ipAnnotationSublayer.Parent;

				IAeroUtilities ipAeroUtilities = new AeroUtilitiesClass();
				ISelectionSet ipMultiSelectionSet = ipAeroUtilities.Geodatabase_SelectionSetUtilities_GetEmptySelectionSet(ipAnnoFeatureLayer.FeatureClass);
				IFeatureCursor ipFeatCursor;
				IFeature ipFeature;
				IQueryFilter ipQueryFilter = new QueryFilterClass();
				String sWhereClause = "OBJECTID In ( ";
				int[] ipOIDs = new int[ipList.Count];
				ipList.CopyTo(ipOIDs, 0);
				if (ipList.Count > 0)
				{
					for (int iInnerIndex = 0; iInnerIndex < ipList.Count; iInnerIndex++)
					{
						sWhereClause = sWhereClause + ipList[iInnerIndex] + ", ";
					}
					// TrimEnd removes trailing commas and spaces, so "OBJECTID In ( 3, 8, "
					// becomes "OBJECTID In ( 3, 8" before the closing parenthesis is added.
					sWhereClause = sWhereClause.TrimEnd(", ".ToCharArray());
					sWhereClause = sWhereClause + ")";

					ipQueryFilter.WhereClause = sWhereClause;
					var ipDataset = (IDataset)ipAnnoFeatureLayer.FeatureClass;
					EditSessionHelper editHelper = new EditSessionHelper((IWorkspaceEdit)ipDataset.Workspace);
					// The deletes below require an open edit session on the annotation workspace.
					// StopEditing(true) then saves them.
					editHelper.StartEditing(false);

					ipFeatCursor = ipAnnoFeatureLayer.FeatureClass.Update(ipQueryFilter, false);

					ipFeature = ipFeatCursor.NextFeature();
					while (ipFeature != null)
					{
						iResult++;
						ipFeatCursor.DeleteFeature();
						ipFeature = ipFeatCursor.NextFeature();
					}
					editHelper.StopEditing(true);
					// Releases the update cursor's COM object once the deletes are saved.
					Marshal.FinalReleaseComObject(ipFeatCursor);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}
			return iResult;
		}

		/// <summary>
		/// Returns the rows of the sublayer's annotation class. The selection is empty when the
		/// class has no annotation extension, and the method returns null when an error is handled.
		/// </summary>
		private static ISelectionSet GetAnnotationInSublayer(IAnnotationSublayer ipAnnotationSublayer)
		{
			try
			{
				// Get the feature layer, which has the annotation class
				IFeatureLayer ipAnnoFeatureLayer = (IFeatureLayer)ipAnnotationSublayer.Parent;

				// If the feature class extension is an annotation class extension and the sublayer annotation class is not the null class ...
				if (ipAnnoFeatureLayer.FeatureClass.Extension != null && ipAnnoFeatureLayer.FeatureClass.Extension is IAnnotationClassExtension)
				{
					// Get the annotation class extension
					IAnnotationClassExtension ipAnnoExtension = (IAnnotationClassExtension)ipAnnoFeatureLayer.FeatureClass.Extension;

					string sclassIDFieldName = ipAnnoFeatureLayer.FeatureClass.Fields.get_Field(ipAnnoExtension.AnnotationClassIDFieldIndex).Name;
					IQueryFilter ipQueryFilter = new QueryFilterClass();
					ipQueryFilter.SubFields = "*";
					ipQueryFilter.WhereClause = sclassIDFieldName + " = " + ipAnnotationSublayer.AnnotationClassID.ToString();
					ISelectionSet ipSelSet = ipAnnoFeatureLayer.FeatureClass.Select(ipQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);
					return ipSelSet;
				}

				// If get to this point then return an empty selection set
				return ipAnnoFeatureLayer.FeatureClass.Select(null, ESRI.ArcGIS.Geodatabase.esriSelectionType.esriSelectionTypeHybrid, ESRI.ArcGIS.Geodatabase.esriSelectionOption.esriSelectionOptionEmpty, null);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
				return null;
			}
		}

		/// <summary>
		/// Parses both label engine IDs as GUIDs and compares each annotation class's engine with
		/// the map's engine. It returns false at the first mismatch or on any handled error. An
		/// empty collection returns true.
		/// </summary>
		private static bool LabelEnginesMatch(IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection)
		{
			try
			{
				// Get the UIID of the application's default label engine
				Guid ipApplicationDefaultLabelEngineUIID = new Guid((string)m_ipMap.AnnotationEngine.FeatureLayerPropertiesID.Value);

				// For each FClass/annotation class combination ...
				int iCount = ipAnnotationLayerMappingCollection.Count;
				for (int iIndex = 0; iIndex < iCount; iIndex++)
				{
					IAnnotationLayerMapping ipAnnoLayerMapping = ipAnnotationLayerMappingCollection.GetItem(iIndex);

					// Get the annotation class extensions
					IComAnnotationUtilities ipAnnoUtilities = new ComAnnotationUtilitiesClass();
					IAnnotationClassExtension ipAnnoExtension = ipAnnoUtilities.GetAnnotationClassExtensionFromSublayer(ipAnnoLayerMapping.AnnoSubLayer);

					// Get the annotation class extension's label engine UIID
					Guid ipAnnoExtensionLabelEngineUIID = new Guid((string)ipAnnoExtension.OverposterProperties.FeatureLayerPropertiesID.Value);

					// ... if any of the annotation class label engines do not match the application's default label engine, return false
					if (!ipApplicationDefaultLabelEngineUIID.Equals(ipAnnoExtensionLabelEngineUIID))
					{
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
				return false;
			}
		}
		#endregion
	}
}
