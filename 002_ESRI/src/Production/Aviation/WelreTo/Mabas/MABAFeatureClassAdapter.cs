using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.Mabas;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aviation.WelreTo.MultiFeatures;
using ESRI.Production.Aviation.WelreTo.Properties;
using System;
using System.Linq;
using System.IO;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;


namespace ESRI.Production.Aviation.WelreTo.Mabas
{
	[System.Runtime.InteropServices.ComVisible(true),
	System.Runtime.InteropServices.Guid("0D10AE30-636D-4C91-96B4-C5DBCE5FED16"),
	System.Runtime.InteropServices.ProgId("MabaFeatureClassAdapter_NET.MabaFeatureClassAdapter"),
	System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class MabaFeatureClassAdapter
		: IMultiFCQuery, IMultiFeatureClassAdapter
	{

		/// <summary>
		/// Inner adapter that does the generic multi-feature work. The query methods cast it to
		/// IMultiFCQuery, so it must implement that interface as well as IMultiFeatureClassAdapter.
		/// </summary>
		private IMultiFeatureClassAdapter m_pMultiFeatureClassAdapter;
		private IFeatureClass m_pAirBoundaryAreasFC;
		/// <summary>
		/// Chart last given to Create or looked up in CanFeatureBeInMultiFeature.
		/// CanCombineDataBoxes takes its spatial reference and the map scale of its first related
		/// AOI from here, and GetMabaGeometry takes the AOI shape. Each of those calls overwrites
		/// it, so the helpers always see the most recent chart.
		/// </summary>
		private IPCatInstance m_pPCatInstance;
		private IFeature m_pChartForCreate;
		/// <summary>
		/// Trace logger that gets a file path and indent size in the constructor but is turned off
		/// straight after setup. Merging and the combine test send it PrintDebug lines.
		/// </summary>
		private ITraceDebugger m_pDebugger;
		/// <summary>
		/// Subtypes that never go into a group: Create returns null for them and
		/// CanFeatureBeInMultiFeature returns false. Only the keys are read; each value repeats its
		/// key.
		/// </summary>
		private Dictionary<aeroAirBoundaryAreasSubtype, aeroAirBoundaryAreasSubtype> m_pTypesNotToPutInMaba;
		/// <summary>
		/// Type suffixes that GetTrueName and TypeStringIsKnown search for, each preceded by a
		/// space, in list order; the first entry found wins.
		/// </summary>
		private List<string> m_pTypeStringCollection;

		public MabaFeatureClassAdapter()
		{
			// Any failure in this block leaves the later fields unset. For example, an exception
			// from SetDebugFile leaves the exclusion dictionary empty and m_pTypeStringCollection
			// null, so later suffix lookups throw into their handlers.
			try
			{
				m_pTypesNotToPutInMaba = new Dictionary<aeroAirBoundaryAreasSubtype, aeroAirBoundaryAreasSubtype>();

				m_pMultiFeatureClassAdapter = new MultiFeatureClassAdapter();
				m_pDebugger = new TraceDebuggerClass();
				// The log file path comes from formatting the MabasLogPath resource pattern with
				// the aero debug log directory.
				m_pDebugger.SetDebugFile(string.Format(Resources.MabasLogPath, AeroLogPaths.GetDebugLogPath()));
				m_pDebugger.TurnOff();
				m_pDebugger.SetIndentSize(4);

				m_pTypesNotToPutInMaba.Add(aeroAirBoundaryAreasSubtype.BufferZone, aeroAirBoundaryAreasSubtype.BufferZone);
				m_pTypesNotToPutInMaba.Add(aeroAirBoundaryAreasSubtype.ControlZone, aeroAirBoundaryAreasSubtype.ControlZone);
				m_pTypesNotToPutInMaba.Add(aeroAirBoundaryAreasSubtype.ADIZ, aeroAirBoundaryAreasSubtype.ADIZ);
				m_pTypesNotToPutInMaba.Add(aeroAirBoundaryAreasSubtype.RADAR, aeroAirBoundaryAreasSubtype.RADAR);
				m_pTypesNotToPutInMaba.Add(aeroAirBoundaryAreasSubtype.Altimeter, aeroAirBoundaryAreasSubtype.Altimeter);
				m_pTypesNotToPutInMaba.Add(aeroAirBoundaryAreasSubtype.ModeC, aeroAirBoundaryAreasSubtype.ModeC);

				// "SUB FIR" must come before "FIR": for "XYZ SUB FIR" the first entry matches at
				// index 3 and the true name is "XYZ". With "FIR" checked first, the name would
				// have been cut at " FIR" to "XYZ SUB".
				m_pTypeStringCollection = new List<string>();
				m_pTypeStringCollection.Add("SUB FIR");
				m_pTypeStringCollection.Add("FIR");
				m_pTypeStringCollection.Add("UIR");
				m_pTypeStringCollection.Add("MTCA");
				m_pTypeStringCollection.Add("ACC");
				m_pTypeStringCollection.Add("ARTCC");
				m_pTypeStringCollection.Add("TCA");
				m_pTypeStringCollection.Add("UTA");
				m_pTypeStringCollection.Add("MCTA");
				m_pTypeStringCollection.Add("CTA");
				m_pTypeStringCollection.Add("CORRIDOR");
				m_pTypeStringCollection.Add("OCA");
				m_pTypeStringCollection.Add("SRA");
				m_pTypeStringCollection.Add("LTA");
				m_pTypeStringCollection.Add("RVSM");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
		}
		~MabaFeatureClassAdapter()
		{
			// Only drops the managed references; no COM object is released here, and this runs on
			// the finalizer thread.
			try
			{
				m_pMultiFeatureClassAdapter = null;
				m_pAirBoundaryAreasFC = null;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
		}

		/// <summary>
		/// Gets a selection set of features in the specified chart relating to the given feature.
		/// </summary>
		/// <param name="pFeature">The feature for which a selection set is required.</param>
		/// <param name="pPCatInstance">The chart to get features from.</param>
		/// <returns>A selection set of features from the specified chart which relate to the specified feature.</returns>
		public ISelectionSet GetMultiFeaturesInChartRelatedTo(IFeature pFeature, IPCatInstance pPCatInstance)
		{
			try
			{
				// If the inner adapter does not implement IMultiFCQuery, the cast throws, the
				// handler logs it and null is returned. Callers such as Create then fail inside
				// their own handlers when they read Count or call Search on that null.
				IMultiFCQuery pMultiFCQuery = (IMultiFCQuery)m_pMultiFeatureClassAdapter;
				return pMultiFCQuery.GetMultiFeaturesInChartRelatedTo(pFeature, pPCatInstance);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			return null;
		}

		/// <summary>
		/// Gets a selection set of features in the specified chart relating to the given feature.
		/// </summary>
		/// <param name="pFeatureSet">The feature set for which a selection set is required.</param>
		/// <param name="pPCatInstance">The chart to get multi-feature candidates from.</param>
		/// <returns>A selection set of multi-features from the specified chart which relate to the specified feature.</returns>
		public ISelectionSet GetMultiFeaturesInChartRelatedToSet(ISelectionSet pFeatureSet, IPCatInstance pPCatInstance)
		{
			try
			{
				IMultiFCQuery pMultiFCQuery = (IMultiFCQuery)m_pMultiFeatureClassAdapter;
				return pMultiFCQuery.GetMultiFeaturesInChartRelatedToSet(pFeatureSet, pPCatInstance);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			return null;
		}

		/// <summary>
		/// Gets a selection set of all features relating to the given feature.
		/// </summary>
		/// <param name="pFeature">The feature for which a selection set is required.</param>
		/// <returns>A selection set of features which relate to the specified feature.</returns>
		public ISelectionSet GetMultiFeaturesRelatedTo(IFeature pFeature)
		{
			try
			{
				IMultiFCQuery pMultiFCQuery = (IMultiFCQuery)m_pMultiFeatureClassAdapter;
				return pMultiFCQuery.GetMultiFeaturesRelatedTo(pFeature);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			return null;
		}

		/// <summary>
		/// Gets a selection set of multi-features in the specified chart which contain zero composite features
		/// </summary>
		/// <param name="pPCatInstance">The chart to get empty multi-features from.</param>
		/// <returns>A selection set of multi-features from the specified chart which contain no composite features.</returns>
		public ISelectionSet GetEmptyMultiFeatures(IPCatInstance pPCatInstance)
		{
			try
			{
				IMultiFCQuery pMultiFCQuery = (IMultiFCQuery)m_pMultiFeatureClassAdapter;
				return pMultiFCQuery.GetEmptyMultiFeatures(pPCatInstance);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			return null;
		}

		/// <summary>
		/// Combines multi-features returned from the MabaFeatureClassAdapter.GetEmptyMultiFeatures method if they are eligable.
		/// </summary>
		/// <param name="pMultiFeatureSet">A selection set of multi-features to combine where applicable.</param>
		/// <param name="pPCatInstance">The chart containing the multi-features.</param>
		/// <param name="pTrackCancel">An ESRI.ArcGIS.esriSystem.ITrackCancel object used to update a progress dialog/bar.</param>
		public void CombineElegibleMultiFeatures(ISelectionSet pMultiFeatureSet, IPCatInstance pPCatInstance, ITrackCancel pTrackCancel)
		{
			IFeatureCursor pBoundariesCursor = null;
			ICursor pCursor = null;
			IFeature pFeature = null;
			List<IFeature> pMultiFeatureCandidateCollection = null;
			IFeature pMultiFeatureFromCollection = null;

			try
			{
				// Progress setup runs only when a progressor exists. A progress dialog gets a
				// title and is shown; a step progressor is set to range from 0 to the number of
				// multi-features, with a step of 1.
				if (pTrackCancel.Progressor != null)
				{
					if (pTrackCancel.Progressor is IProgressDialog2)
					{
						IProgressDialog2 pProgressDialog = (IProgressDialog2)pTrackCancel.Progressor;
						pProgressDialog.Title = Resources.MabaRecombTitle;
						pProgressDialog.ShowDialog();
					}

					if (pTrackCancel.Progressor is IStepProgressor)
					{
						IStepProgressor pStepProgressor = (IStepProgressor)pTrackCancel.Progressor;
						pStepProgressor.MinRange = 0;
						pStepProgressor.MaxRange = pMultiFeatureSet.Count;
						pStepProgressor.Position = 0;
						pStepProgressor.StepValue = 1;
						pStepProgressor.Message = string.Format(Resources.MabaRecombPath, pPCatInstance.Name);
						pStepProgressor.Show();
					}
				}

				// Clears any earlier cancel state, so that Continue() in the loop reflects only
				// cancellations made during this run.
				pTrackCancel.Reset();

				// A null filter walks every multi-feature in the set. With recycling off, each
				// NextFeature returns its own object, which is needed because pFeature is released
				// on every pass.
				pMultiFeatureSet.Search(null, false, out pCursor);
				pBoundariesCursor = (IFeatureCursor)pCursor;
				pFeature = pBoundariesCursor.NextFeature();

				// Stops at the end of the set or as soon as the user cancels.
				while (pFeature != null && pTrackCancel.Continue())
				{
					IMultiFeatureAdapter pMABA = GetMultiFeature(pFeature);

					//Determine the other MABAs that aren't full and contain ABAs compatable with this MABA
					pMultiFeatureCandidateCollection = GetMabaCandidates(pMABA, pPCatInstance);

					//Cycle through the ABAs in the MABA and try to find another location that has a maximum population of ABAs <= (MaxMABACapacity - this MABAs population)
					for (int i = 0; i < pMultiFeatureCandidateCollection.Count(); i++)
					{
						IMultiFeatureAdapter pCandidateMABA = GetMultiFeature(pMultiFeatureCandidateCollection[i]);

						// The candidate list can contain this multi-feature itself, because its
						// own members find each other by name, so equal OIDs are skipped.
						if (pCandidateMABA.MultiFeature.OID != pMABA.MultiFeature.OID)
						{
							// Merging must not exceed capacity. For example, a group of 2 and a
							// candidate of 3 give 5, which passes for a capacity of 5 and fails
							// for a capacity of 4.
							if ((pCandidateMABA.Count + pMABA.Count) <= MultiFeatureCapacity)
							{
								bool boolContainsAllMABAs = true;
								// Members are numbered from 1. Each member of this group is
								// checked against every member of the candidate, and one
								// incompatible pair rejects the candidate.
								for (int j = 1; j <= pMABA.Count; j++)
								{
									pMultiFeatureFromCollection = pMABA.GetFeature(j);

									if (!(SubtypeIsCompatibleWithAbasInMaba(pMultiFeatureFromCollection, pCandidateMABA)))
									{
										boolContainsAllMABAs = false;
										break;
									}
								}

								if (boolContainsAllMABAs)
								{
									m_pDebugger.PrintDebug(string.Format(Resources.MabaAddFromTo, pMABA.MultiFeature.OID, pCandidateMABA.MultiFeature.OID));

									// All members are copied into the candidate before any is
									// taken out, so the members stay listed in a record throughout
									// the copy.
									for (int j = 1; j <= pMABA.Count; j++)
									{
										pMultiFeatureFromCollection = pMABA.GetFeature(j);
										pCandidateMABA.Add(pMultiFeatureFromCollection);
									}

									// Removal runs from the last position down, so taking out a
									// member does not shift the positions still to be visited.
									// Each member's current position is looked up again before it
									// is removed.
									for (int j = pMABA.Count; j >= 1; j--)
									{
										pMultiFeatureFromCollection = pMABA.GetFeature(j);
										pMABA.Remove(pMABA.GetFeaturePosition(pMultiFeatureFromCollection));
									}

									// The emptied group record is deleted and the candidate loop
									// ends, so each multi-feature merges into at most one
									// candidate per run.
									pMABA.Delete();
									break;
								}
							}
						}
					}

					// The current feature is released before the cursor moves on, because the
					// non-recycling cursor created it.
					if (pFeature != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
						pFeature = null;
					}

					pFeature = pBoundariesCursor.NextFeature();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				// Releases whatever is still held when the loop ends or an exception leaves it,
				// including the last member read from a group.
				if (pBoundariesCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pBoundariesCursor);
					pBoundariesCursor = null;
				}

				if (pFeature != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
					pFeature = null;
				}

				if (pCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
					pCursor = null;
				}

				if (pMultiFeatureFromCollection != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pMultiFeatureFromCollection);
					pMultiFeatureFromCollection = null;
				}
			}
		}

		/// <summary>
		/// Creates a multi-feature adapter from the specified feature in the specified chart.
		/// </summary>
		/// <param name="pSourceFeature">The MABA source feature.</param>
		/// <param name="pPCatInstance">The chart containing the MABA source feature.</param>
		/// <returns>A multi-feature adapter containing the MABA source feature.</returns>
		public IMultiFeatureAdapter Create(IFeature pSourceFeature, IPCatInstance pPCatInstance)
		{
			List<IFeature> pFeatureCollection = null;
			IFeatureCursor pMultiFeatureCursor = null;
			ICursor pCursor = null;
			IFeature pMultiFeature = null;
			IFeature pTempFeature = null;
			IArea pArea = null;
			IFeature pMultiFeatureFromCollection = null;
			IPolygon pPolygon = null;
			IPoint pLabelPoint = null;
			IRing[] pRings;
			IArea pRing;

			try
			{
				// Starts as an empty array so the variable is never null.
				pRings = new IRing[0];

				//Test special exclusions.
				string strPCat = pPCatInstance.PCatID.ClassName;
				// FindField returns -1 when the class has no special_exclusion field, and the
				// whole exclusion test is then skipped.
				int lngSpecialExclusions = pSourceFeature.Fields.FindField("special_exclusion");

				if (lngSpecialExclusions > -1)
				{
					// The product class name is compared exactly. An ENROUTE chart drops features
					// marked Enroute, an AACDTD chart drops features marked AACDTD, and every
					// other class ignores the field.
					if (strPCat == "ENROUTE")
					{
						// A null value is checked before the enum cast, since casting a null field
						// value would throw.
						if (!(Utilities.GetValueIsNull(pSourceFeature.get_Value(lngSpecialExclusions))))
						{
							if (((aeroSpecialExclusions)pSourceFeature.get_Value(lngSpecialExclusions)) == aeroSpecialExclusions.Enroute)
							{
								return null;
							}
						}
					}
					else if (strPCat == "AACDTD")
					{
						if (!(Utilities.GetValueIsNull(pSourceFeature.get_Value(lngSpecialExclusions))))
						{
							if (((aeroSpecialExclusions)pSourceFeature.get_Value(lngSpecialExclusions)) == aeroSpecialExclusions.AACDTD)
							{
								return null;
							}
						}
					}
				}

				// Stored for the helpers called below, which read the chart's spatial reference,
				// scale and AOI from this field.
				m_pPCatInstance = pPCatInstance;

				int lngSubtypeFieldIndex = pSourceFeature.Fields.FindField("fc_subtype");
				ISpatialReference pSpatialReference = pPCatInstance.SpatialReference.SpatialReference;

				// Excluded subtypes end at the final else and return null.
				if (!(m_pTypesNotToPutInMaba.ContainsKey((aeroAirBoundaryAreasSubtype)pSourceFeature.get_Value(lngSubtypeFieldIndex))))
				{
					// Only a feature that has no group yet in this chart goes on; a feature
					// already grouped returns null from the else below.
					ISelectionSet pSet = GetMultiFeaturesInChartRelatedTo(pSourceFeature, pPCatInstance);

					if (pSet.Count == 0)
					{
						IFeatureClass pFC = (IFeatureClass)pSourceFeature.Class;
						// Selects other features of the same class whose names start with this
						// feature's base name, with the same icao and in the same chart, as
						// candidates to share a group with.
						IQueryFilter pFilter = GetTrueNameAndIcaoFilter(pSourceFeature, pPCatInstance);

						ISelectionSet pSelectionSet = pFC.Select(pFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);

						//Create a collection of AirBoundaryAreas that have the same name as the source feature
						pFeatureCollection = CollectionFromSet(pSelectionSet);

						// A second cursor walks the same selection one candidate at a time. The
						// list built above stays whole for the chain search inside
						// CanCombineDataBoxes.
						pSelectionSet.Search(null, false, out pCursor);
						pMultiFeatureCursor = (IFeatureCursor)pCursor;
						pMultiFeature = pMultiFeatureCursor.NextFeature();

						bool boolCreateNewFeature = false;

						// For each candidate that can combine with the source feature, the
						// candidate's group in this chart is fetched. If the source is
						// subtype-compatible with all of that group's members and Add succeeds,
						// the group is updated and returned. A candidate without a group, or a
						// rejected Add, moves the search to the next candidate.
						while (pMultiFeature != null && !(boolCreateNewFeature))
						{
							if (CanCombineDataBoxes(pSourceFeature, pMultiFeature, pFeatureCollection))
							{
								// The group feature from the previous candidate is released before
								// it is replaced.
								if (pTempFeature != null)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(pTempFeature);
									pTempFeature = null;
								}

								pTempFeature = GetMultiFeatureForFeature(pMultiFeature, pPCatInstance);

								if (pTempFeature != null)
								{
									IMultiFeatureAdapter pMultiFeatureAdapter = GetMultiFeature(pTempFeature);

									if ((SubtypeIsCompatibleWithAbasInMaba(pSourceFeature, pMultiFeatureAdapter)))
									{
										if (pMultiFeatureAdapter.Add(pSourceFeature))
										{
											// PRODUCT and LastUpdate are written before Store,
											// which runs between StartEditing and StopEditing of a
											// helper bound to the multi-feature's class.
											pMultiFeatureAdapter.MultiFeature.set_Value(pMultiFeatureAdapter.MultiFeature.Fields.FindField("PRODUCT"), strPCat);

											pMultiFeatureFromCollection = pMultiFeatureAdapter.MultiFeature;

											pMultiFeatureAdapter.MultiFeature.set_Value(pMultiFeatureAdapter.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);

											EditSessionHelper pe = new EditSessionHelper(pMultiFeatureFromCollection.Class as IFeatureClass);
											pe.StartEditing(false);
											pMultiFeatureAdapter.MultiFeature.Store();
											pe.StopEditing(true);

											// The return leaves the loop directly; the finally
											// block below still releases both cursors.
											boolCreateNewFeature = true;
											return pMultiFeatureAdapter;
										}
									}
								}
							}

							if (pMultiFeature != null)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(pMultiFeature);
								pMultiFeature = null;
							}

							pMultiFeature = pMultiFeatureCursor.NextFeature();
						}

						// Reached only when no existing group accepted the source feature, so a
						// new group record is made for it.
						if (!(boolCreateNewFeature))
						{
							//Create new MultiFeature and return the multi-feature adapter
							pTempFeature = m_pMultiFeatureClassAdapter.MultiFeatureClass.CreateFeature();

							IMultiFeatureAdapter pMultiFeatureAdapter = GetMultiFeature(pTempFeature);

							//Add the feature to the multi-feature adapter - this will also write the field values to the Multi-Feature
							bool boolIsArea = false;

							if (pMultiFeatureAdapter.Add(pSourceFeature))
							{
								// MAPID takes the chart's PCat path and PRODUCT its class name,
								// the same values the MAPID branch of GetTrueNameAndIcaoFilter
								// later matches on.
								pMultiFeatureAdapter.MultiFeature.set_Value(pMultiFeatureAdapter.MultiFeature.Fields.FindField("MAPID"), pPCatInstance.PCatID.Path);
								pMultiFeatureAdapter.MultiFeature.set_Value(pMultiFeatureAdapter.MultiFeature.Fields.FindField("PRODUCT"), strPCat);

								//Do not call the local GetMabaGeometry procedure as this iterated through the composite features and is very slow
								pArea = (IArea)GetABAGeometry(pPCatInstance, pSourceFeature, pSpatialReference);
								pPolygon = (IPolygon)pArea;

								// A polygon with more than one exterior ring, for example a
								// feature split into two parts by the chart edge, counts as
								// multi-part. Its label point then comes from the first ring
								// returned by QueryExteriorRings, while a single-ring polygon uses
								// its own label point.
								if (pPolygon != null)
								{
									if (pPolygon.ExteriorRingCount > 1)
									{
										boolIsArea = true;
									}
									else
									{
										boolIsArea = false;;
									}
								}

								// Any exception while choosing the label point falls back to the
								// area's centroid.
								try
								{
									if (boolIsArea)
									{
										pRings = new IRing[pPolygon.ExteriorRingCount];
										// QueryExteriorRings fills the array starting at the
										// element passed by reference, so the array is sized to
										// ExteriorRingCount first.
										pPolygon.QueryExteriorRings(ref pRings[0]);
										if (pRings[0] != null)
										{
											pRing = (IArea)pRings[0];
											pLabelPoint = pRing.LabelPoint;
										}
										else
										{
											pLabelPoint = pArea.Centroid;
										}
									}

									else
									{
										pLabelPoint = pArea.LabelPoint;
									}
								}
								catch
								{
									pLabelPoint = pArea.Centroid;
								}

								// The multi-feature's shape is a single point, placed at the
								// chosen label position.
								pMultiFeatureAdapter.MultiFeature.Shape = pLabelPoint;

								pMultiFeatureFromCollection = pMultiFeatureAdapter.MultiFeature;

								pMultiFeatureAdapter.MultiFeature.set_Value(pMultiFeatureAdapter.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);

								EditSessionHelper pEditSessionHelper = new EditSessionHelper(pMultiFeatureFromCollection.Class as IFeatureClass);
								pEditSessionHelper.StartEditing(false);
								pMultiFeatureAdapter.MultiFeature.Store();
								pEditSessionHelper.StopEditing(true);

								return pMultiFeatureAdapter;
							}
							else
							{
								// A new, empty record that still refuses the feature is treated as
								// an error; the handler below logs it and the method returns null.
								throw new Exception(string.Format(Resources.MabaCreateException, pSourceFeature.OID));
							}
						}
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				if (pMultiFeatureCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pMultiFeatureCursor);
					pMultiFeatureCursor = null;
				}

				if (pCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
					pCursor = null;
				}
			}

			// Reached after any handled exception, so callers must expect null as well as the
			// early null returns for excluded or already grouped features.
			return null;
		}

		/// <summary>
		/// Gets the multi-feature adapter for the specified multi-feature.
		/// </summary>
		/// <param name="pMultiFeature">The multi-feature for which a multi-feature adapter is required.</param>
		/// <returns>The multi-feature adapter.</returns>
		public IMultiFeatureAdapter GetMultiFeature(IFeature pMultiFeature)
		{
			try
			{
				// Every call builds a new wrapper bound to this class adapter. Two calls on the
				// same feature give two different wrappers, which is why the merge loop compares
				// MultiFeature.OID rather than the wrappers themselves.
				IMultiFeatureAdapter pMultiFeatureAdapter = new MabaFeatureAdapter();
				pMultiFeatureAdapter.MultiFeatureClassAdapter = (IMultiFeatureClassAdapter)this;
				pMultiFeatureAdapter.MultiFeature = pMultiFeature;

				return pMultiFeatureAdapter;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return null;
		}

		/// <summary>
		/// Multi-Feature capacity.
		/// </summary>
		public int MultiFeatureCapacity
		{
			get
			{
				// Read from the inner adapter; CombineElegibleMultiFeatures uses it as the upper
				// bound on a merged group's size.
				return m_pMultiFeatureClassAdapter.MultiFeatureCapacity;
			}
		}

		/// <summary>
		/// The Multi-Feature feature class.
		/// </summary>
		public IFeatureClass MultiFeatureClass
		{
			get
			{
				return m_pMultiFeatureClassAdapter.MultiFeatureClass;
			}
			set
			{
				m_pMultiFeatureClassAdapter.MultiFeatureClass = value;
			}
		}

		/// <summary>
		/// Multi-Field definitions.
		/// </summary>
		public IMultiFields MultiFields
		{
			get
			{
				return m_pMultiFeatureClassAdapter.MultiFields;
			}
		}

		/// <summary>
		/// The source feature class from which multi-features are created.
		/// </summary>
		public IFeatureClass SourceFeatureClass
		{
			get
			{
				return m_pMultiFeatureClassAdapter.SourceFeatureClass;
			}

			set
			{
				m_pMultiFeatureClassAdapter.SourceFeatureClass = value;
			}
		}

		/// <summary>
		/// Determines whether the specified feature can be in the specified multi-feature.
		/// </summary>
		/// <param name="pFeature">The feature being assessed whether it can be put into this multi-feature.</param>
		/// <param name="pMultiFeature">The multi-feature to put this feature into.</param>
		/// <returns><b>true</b> if this feature can be put into the multi-feature; otherwise <b>false</b>. 
		/// <b>false</b> is also returned if the specified feature does not relate to this multi-feature.</returns>
		public bool CanFeatureBeInMultiFeature(IFeature pFeature, IMultiFeatureAdapter pMultiFeature)
		{
			List<IFeature> pFeatureCollection = null;
			IFeature pFeatureFromCollection = null;

			try
			{
				// As in Create, a null special_exclusion value means no exclusion.
				if (m_pTypesNotToPutInMaba.ContainsKey((aeroAirBoundaryAreasSubtype)pFeature.get_Value(pFeature.Fields.FindField("fc_subtype"))))
				{
					return false;
				}

				// The MAPID field must exist: FindField returns -1 without it, get_Value then
				// throws, and the method returns false.
				int lngMAPIDFieldIndex = pFeature.Fields.FindField("MAPID");
				int lngSpecialExclusions = pFeature.Fields.FindField("special_exclusion");

				string pProductNumber = pFeature.get_Value(lngMAPIDFieldIndex).ToString();
				// Unlike Create, the chart is looked up from the feature itself and then stored
				// for the helpers.
				IPCatInstance pPCatInstance = modUtilities.GetChartForFeature(pFeature);
				string strPCat = pPCatInstance.PCatID.ClassName;
				m_pPCatInstance = pPCatInstance;

				// Same exclusion rule as in Create. The && evaluates the enum cast only after the
				// null test has passed.
				if (lngSpecialExclusions > -1)
				{
					if (strPCat == "ENROUTE")
					{
						if (!(Utilities.GetValueIsNull(pFeature.get_Value(lngSpecialExclusions))) && ((aeroSpecialExclusions)pFeature.get_Value(lngSpecialExclusions)) == aeroSpecialExclusions.Enroute)
						{
							return false;
						}
					}
					else if (strPCat == "AACDTD")
					{
						if (!(Utilities.GetValueIsNull(pFeature.get_Value(lngSpecialExclusions))) && ((aeroSpecialExclusions)pFeature.get_Value(lngSpecialExclusions)) == aeroSpecialExclusions.AACDTD)
						{
							return false;
						}
					}
				}

				// Positions are numbered from 1. A feature that is the group's only member is
				// accepted with no further checks.
				int lngPosition = pMultiFeature.GetFeaturePosition(pFeature);

				if (lngPosition == 1 && pMultiFeature.Count == 1)
				{
					return true;
				}
				else
				{
					IQueryFilter pQueryFilter = GetTrueNameAndIcaoFilter(pFeature, pPCatInstance);
					// Candidates come from the inner adapter's SourceFeatureClass here, whereas
					// Create selects from the feature's own class.
					ISelectionSet pSelectionSet = m_pMultiFeatureClassAdapter.SourceFeatureClass.Select(pQueryFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);

					pFeatureCollection = CollectionFromSet(pSelectionSet);

					// The feature is compared with one reference member: member 2 when it is
					// member 1, otherwise member 1. For example, a feature at position 3 of 3 is
					// compared with member 1.
					if (lngPosition == 1)
					{
						pFeatureFromCollection = pMultiFeature.GetFeature(2);
					}
					else
					{
						pFeatureFromCollection = pMultiFeature.GetFeature(1);
					}

					// All three checks must hold, and && skips the costlier ones once any check
					// fails.
					return ((CanCombineDataBoxes(pFeature, pFeatureFromCollection, pFeatureCollection)) && (SubtypeIsCompatibleWithAbasInMaba(pFeature, pMultiFeature)) && (TypeStringIsCompatibleWithAbasInMaba(pFeature, pMultiFeature)));
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// Decides whether two ABAs may share a group. Their true names must be equal, their icao
		/// equal or both empty, their subtypes and type-suffix use compatible, and their shapes
		/// must meet the spatial test directly, after buffering the first, or through a chain. In
		/// the chain, a feature from pFeatureCollection that is subtype-compatible with the first
		/// and near its buffer becomes the new first in a recursive call. For example, A and C lie
		/// apart but B touches A's buffer and reaches C, so A and C combine. Each level drops at
		/// least one feature from the list, so the recursion ends.
		/// </summary>
		private bool CanCombineDataBoxes(IFeature pAirBoundaryArea1, IFeature pAirBoundaryArea2, List<IFeature> pFeatureCollection)
		{
			IFeature pATemp = null;
			List<IFeature> pNewFeatureCollection = null;
			IFeature pFeature = null;
			
			try
			{
				string strABAOneName = string.Empty;
				string strABAOneICAO = string.Empty;
				string strABATwoName = string.Empty;
				string strABATwoICAO = string.Empty;

				strABAOneName = GetTrueName(pAirBoundaryArea1);
				strABAOneICAO = pAirBoundaryArea1.get_Value(pAirBoundaryArea1.Fields.FindField("icao")).ToString();
				strABATwoName = GetTrueName(pAirBoundaryArea2);
				strABATwoICAO = pAirBoundaryArea2.get_Value(pAirBoundaryArea2.Fields.FindField("icao")).ToString();

				ISpatialReference pSpatialReference = null;

				if (strABAOneName == strABATwoName)
				{
					// && binds tighter than ||, so the test is "icao equal, or both icao values
					// null-like".
					if (strABAOneICAO == strABATwoICAO || modUtilities.StringIsNull(strABAOneICAO) && modUtilities.StringIsNull(strABATwoICAO))
					{
						if (SubtypesAreCompatible(pAirBoundaryArea1, pAirBoundaryArea2))
						{
							if (TypeStringsAreCompatible(pAirBoundaryArea1, pAirBoundaryArea2))
							{
								// With no stored chart, the spatial reference stays null when it
								// is handed to Project.
								if (m_pPCatInstance != null)
								{
									pSpatialReference = m_pPCatInstance.SpatialReference.SpatialReference;
								}

								// ShapeCopy is used so that projecting does not change the
								// features' stored shapes.
								IGeometry pGeometryOnesCopy = pAirBoundaryArea1.ShapeCopy;
								pGeometryOnesCopy.Project(pSpatialReference);

								IGeometry pGeometryTwosCopy = pAirBoundaryArea2.ShapeCopy;
								pGeometryTwosCopy.Project(pSpatialReference);

								int lngA1SubtypeFieldIndex = pAirBoundaryArea1.Fields.FindField("fc_subtype");
								// Both subtypes are read at the first feature's fc_subtype index,
								// so the two features are expected to share one schema.
								if (BoundariesMeetSpatialCriteria((aeroAirBoundaryAreasSubtype)pAirBoundaryArea1.get_Value(lngA1SubtypeFieldIndex), pGeometryOnesCopy, (aeroAirBoundaryAreasSubtype)pAirBoundaryArea2.get_Value(lngA1SubtypeFieldIndex), pGeometryTwosCopy))
								{
									return true;
								}
								else
								{
									ITopologicalOperator pTopologicalOperator = null;
									double D;

									IGeometry pBufferedGeometry;

									try
									{
										pTopologicalOperator = (ITopologicalOperator)pGeometryOnesCopy;
										// The buffer distance is 1% of the first related AOI's map
										// scale, in the units of the projected geometry. For
										// example, a scale of 500000 gives a buffer of 5000.
										D = m_pPCatInstance.RelatedAOIs.Item(0).MapScale;
										pBufferedGeometry = pTopologicalOperator.Buffer(0.01 * D);
									}
									catch
									{
										pBufferedGeometry = (IGeometry)pTopologicalOperator;
									}

									Simplify(pBufferedGeometry as ITopologicalOperator);

									if (BoundariesMeetSpatialCriteria((aeroAirBoundaryAreasSubtype)pAirBoundaryArea1.get_Value(lngA1SubtypeFieldIndex), pBufferedGeometry, (aeroAirBoundaryAreasSubtype)pAirBoundaryArea2.get_Value(lngA1SubtypeFieldIndex), pGeometryTwosCopy))
									{
										return true;
									}
									else
									{
										IFeatureClass pFeatureClass = (IFeatureClass)pAirBoundaryArea1.Class;
										int lngIndex = 0;
										bool boolTest = false;

										// Runs until the list is used up or a chain is found. A
										// failure to project any candidate ends the whole test
										// with false and a debug line.
										while (!(lngIndex >= pFeatureCollection.Count()) && !(boolTest))
										{
											try
											{
												pFeature = pFeatureCollection[lngIndex];
												// The second shape's variable is reused for each
												// candidate, so later tests in the loop no longer
												// see the original second shape.
												pGeometryTwosCopy = pFeature.ShapeCopy;
												pGeometryTwosCopy.Project(pGeometryOnesCopy.SpatialReference);
											}
											catch
											{
												m_pDebugger.PrintDebug(string.Format(Resources.MabaCanCombineFeatException, pAirBoundaryArea1.OID, pAirBoundaryArea2.OID));
												return false;
											}

											if (SubtypesAreCompatible(pAirBoundaryArea1, pFeature))
											{
												if ((BoundariesMeetSpatialCriteria((aeroAirBoundaryAreasSubtype)pAirBoundaryArea1.get_Value(lngA1SubtypeFieldIndex), pBufferedGeometry, (aeroAirBoundaryAreasSubtype)pFeature.get_Value(lngA1SubtypeFieldIndex), pGeometryTwosCopy)))
												{
													//Set up new feature's collection and pass it into this same function
													pNewFeatureCollection = new List<IFeature>();
													for (int i = 0; i < pFeatureCollection.Count(); i++)
													{
														pATemp = pFeatureCollection[i];

														// The new list leaves out the current first feature
														// and the chain step by OID, so neither is tried
														// again deeper in the recursion.
														if (pATemp.OID != pAirBoundaryArea1.OID && pATemp.OID != pFeature.OID)
														{
															pNewFeatureCollection.Add(pATemp);
														}
													}

													// The chain step becomes the new first feature, and
													// the target second feature stays the same.
													boolTest = CanCombineDataBoxes(pFeature, pAirBoundaryArea2, pNewFeatureCollection);
												}
											}

											lngIndex++;
										}

										return boolTest;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				// The finally block releases the last loop features only when they are not also
				// held in the caller's list.
				if (pATemp != null && !ItemIsInCollection(pFeatureCollection, pATemp))
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pATemp);
					pATemp = null;
				}
				
				if (pFeature != null && !ItemIsInCollection(pFeatureCollection, pFeature))
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
					pFeature = null;
				}
			}

			return false;
		}

		/// <summary>
		/// A rule table keyed by the first feature's subtype, and it is not symmetric. CTA accepts
		/// TCA without conditions, while TCA accepts CTA only when the CTA has an empty
		/// bdry_sector. FIR accepts UTA without conditions, while UTA accepts FIR only when the
		/// altitudes allow it. Callers such as SubtypeIsCompatibleWithAbasInMaba always pass the
		/// candidate ABA first, so the order of arguments decides the result.
		/// </summary>
		private bool SubtypesAreCompatible(IFeature pAirBoundaryArea1, IFeature pAirBoundaryArea2)
		{
			try
			{
				//This function considers whether the subtypes of two ABAs are compatible for combining into a MABA
				//Features will be prevented from combining that could cause duplicate point ABAs on charts

				int lngUpperAltFieldIndex = pAirBoundaryArea1.Fields.FindField("upper_alt");
				// Both altitude indices come from the first feature and are used on the second as
				// well.
				int lngLowerAltFieldIndex = pAirBoundaryArea1.Fields.FindField("lower_alt");

				//ABA's are the same subtype
				if (GetTrueType(pAirBoundaryArea1) == GetTrueType(pAirBoundaryArea2))
				{
					return true;
				}
				else
				{
					//ABA's are different subtypes
					switch ((aeroAirBoundaryAreasSubtype)GetTrueType(pAirBoundaryArea1))
					{

						case aeroAirBoundaryAreasSubtype.ARTCC:
							return false;

						case aeroAirBoundaryAreasSubtype.Corridor:
							return false;

						case aeroAirBoundaryAreasSubtype.CTA:
							return ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.TCA) || (GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.CTASector) || GetTrueType(pAirBoundaryArea2) == ((int)aeroAirBoundaryAreasSubtype.TCASector));

						case aeroAirBoundaryAreasSubtype.CTASector:
							return ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.CTA));

						case aeroAirBoundaryAreasSubtype.FIR:
							// The FIR's upper limit must not be below the UIR's lower limit. For
							// example, FIR upper "FL245" gives 24500 and UIR lower "FL245" gives
							// 24500, which is compatible; a UIR lower of "FL250" gives 25000,
							// leaves a gap, and is incompatible.
							return (GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.UTA) || ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.UIR) && (!(FlightLevelInFeet(pAirBoundaryArea1.get_Value(lngUpperAltFieldIndex).ToString()) < FlightLevelInFeet(pAirBoundaryArea2.get_Value(lngLowerAltFieldIndex).ToString()))));

						case aeroAirBoundaryAreasSubtype.LTA:
							return false;

						case aeroAirBoundaryAreasSubtype.RVSM:
							return false;

						case aeroAirBoundaryAreasSubtype.SRA:
							return false;

						case aeroAirBoundaryAreasSubtype.TCA:
							// && binds tighter than ||: the test is "a CTA with an empty
							// bdry_sector" or "a TCASector".
							return ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.CTA) && (modUtilities.StringIsNull(pAirBoundaryArea2.get_Value(pAirBoundaryArea2.Fields.FindField("bdry_sector")).ToString())) || (GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.TCASector));

						case aeroAirBoundaryAreasSubtype.TCASector:
							return ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.TCA)) || ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.CTASector)) || ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.CTA));

						case aeroAirBoundaryAreasSubtype.UIR:
							return ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.FIR)) || ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.UIR));

						case aeroAirBoundaryAreasSubtype.UTA:
							// The UTA's lower limit must not be above the FIR's upper limit. For
							// example, UTA lower "FL245" against FIR upper "FL245" is compatible.
							return ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.UTA)) || ((GetTrueType(pAirBoundaryArea2)) == ((int)aeroAirBoundaryAreasSubtype.FIR) && (!(FlightLevelInFeet(pAirBoundaryArea1.get_Value(lngLowerAltFieldIndex).ToString()) > FlightLevelInFeet(pAirBoundaryArea2.get_Value(lngUpperAltFieldIndex).ToString()))));

						default:
							return false;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		private bool BoundariesMeetSpatialCriteria(aeroAirBoundaryAreasSubtype pAba1Subtype, IGeometry pAba1Shape, aeroAirBoundaryAreasSubtype pAba2Subtype, IGeometry pAba2Shape)
		{
			try
			{
				// Every relation is evaluated from the first shape, which must support
				// IRelationalOperator. A pair that is not disjoint returns true at once in every
				// branch except CTA with TCA.
				IRelationalOperator pRelationalOperator = (IRelationalOperator)pAba1Shape;

				if (pAba1Subtype == aeroAirBoundaryAreasSubtype.CTA)
				{
					if (pAba2Subtype == aeroAirBoundaryAreasSubtype.TCA)
					{
						// A CTA and a TCA must only touch. Touches holds when boundaries meet and
						// interiors do not, so an overlapping CTA and TCA fail this test.
						return (pRelationalOperator.Touches(pAba2Shape));
					}
					else
					{
						if (!pRelationalOperator.Disjoint(pAba2Shape))
						{
							return true;
						}
						else
						{
							if (pRelationalOperator.Within(pAba2Shape))
							{
								return true;
							}
							else
							{
								return pRelationalOperator.Contains(pAba2Shape);
							}
						}
					}
				}
				else if (pAba1Subtype == aeroAirBoundaryAreasSubtype.TCA)
				{
					if (pAba2Subtype == aeroAirBoundaryAreasSubtype.TCA)
					{
						if (!pRelationalOperator.Disjoint(pAba2Shape))
						{
							return true;
						}
						else
						{
							if (pRelationalOperator.Within(pAba2Shape))
							{
								return true;
							}
							else
							{
								return pRelationalOperator.Contains(pAba2Shape);
							}
						}
					}
					else
					{
						// The arguments are swapped, so that for example TCA with CTA is judged by
						// the CTA branch as a touch test.
						return BoundariesMeetSpatialCriteria(pAba2Subtype, pAba2Shape, pAba1Subtype, pAba1Shape);
					}
				}
				else if ((pAba1Subtype == aeroAirBoundaryAreasSubtype.FIR) || pAba1Subtype == aeroAirBoundaryAreasSubtype.UIR)
				{
					if (!pRelationalOperator.Disjoint(pAba2Shape))
					{
						return true;
					}
					else
					{
						if (pRelationalOperator.Within(pAba2Shape))
						{
							return true;
						}
						else
						{
							if (pRelationalOperator.Touches(pAba2Shape))
							{
								return true;
							}
							else
							{
								return pRelationalOperator.Contains(pAba2Shape);
							}
						}
					}
				}
				else if (pAba1Subtype == aeroAirBoundaryAreasSubtype.UTA)
				{
					if (pAba2Subtype == aeroAirBoundaryAreasSubtype.UTA)
					{
						if (!pRelationalOperator.Disjoint(pAba2Shape))
						{
							return true;
						}
						else
						{
							if (pRelationalOperator.Within(pAba2Shape))
							{
								return true;
							}
							else
							{
								return pRelationalOperator.Contains(pAba2Shape);
							}
						}
					}
					else
					{
						// The arguments are swapped, so that for example UTA with FIR is judged by
						// the FIR branch.
						return BoundariesMeetSpatialCriteria(pAba2Subtype, pAba2Shape, pAba1Subtype, pAba1Shape);
					}
				}
				else
				{
					if (!pRelationalOperator.Disjoint(pAba2Shape))
					{
						return true;
					}
					else
					{
						if (pRelationalOperator.Within(pAba2Shape))
						{
							return true;
						}
						else
						{
							return pRelationalOperator.Contains(pAba2Shape);
						}
					}
				}
				
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// Returns the Name field cut before the first listed type suffix that is found, trimmed.
		/// For example, "BOSTON ARTCC" matches " ARTCC" at index 6, Substring(0, 7) gives "BOSTON
		/// ", and trimming gives "BOSTON". The match is case-sensitive and may fall anywhere in the
		/// name, including inside a longer word that begins with a suffix.
		/// </summary>
		private string GetTrueName(IFeature pAirBoundaryArea)
		{
			try
			{
				string strABAName = pAirBoundaryArea.get_Value(pAirBoundaryArea.Fields.FindField("Name")).ToString();

				for (int i = 0; i < m_pTypeStringCollection.Count(); i++)
				{
					if (strABAName.IndexOf(" " + m_pTypeStringCollection[i]) + 1 > 0)
					{
						return (strABAName.Substring(0, (strABAName.IndexOf(" " + m_pTypeStringCollection[i])) + 1).Trim());
					}
				}

				//MABA - Else the type string is unknown so return the whole name string and return
				return strABAName.Trim();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return string.Empty;
		}

		/// <summary>
		/// Reads fc_subtype as an int with -1 as the default, and returns -1 when the feature is
		/// null, the field is absent or the read throws.
		/// </summary>
		private int GetTrueType(IFeature pAirBoundaryArea)
		{
			try
			{
				if (pAirBoundaryArea != null)
				{
					int lngSubtypeFieldIndex = pAirBoundaryArea.Fields.FindField("fc_subtype");

					if (lngSubtypeFieldIndex >= 0)
					{
						return SummaryTableUtilities.GetValue<int>(pAirBoundaryArea, lngSubtypeFieldIndex, -1);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return -1;
		}

		/// <summary>
		/// Builds a filter like "Name LIKE 'BOSTON&lt;wildcard&gt;' AND &lt;OID field&gt; &lt;&gt;
		/// 42", using the workspace's many-character wildcard, and then narrows it by icao and by
		/// chart. Because LIKE matches a prefix, longer names such as "BOSTONIA" are also selected;
		/// CanCombineDataBoxes drops them later with its exact true-name comparison.
		/// </summary>
		private IQueryFilter GetTrueNameAndIcaoFilter(IFeature pFeature, IPCatInstance pPCatInstance)
		{
			try
			{
				ISQLSyntax pSQLSyntax;
				IFeatureClass pFeatureClass;
				pSQLSyntax = (ISQLSyntax)modUtilities.GetWorkspace(pFeature.Class as IDataset);
				pFeatureClass = (IFeatureClass)pFeature.Class;

				//QueryFilter/SpatialFilter
				IQueryFilter pFilter;

				if (modUtilities.HasCartoFeatures(pFeatureClass))
				{
					pFilter = new QueryFilter();
				}
				else
				{
					pFilter = new SpatialFilter();
				}

				pFilter.SubFields = "*";
				pFilter.WhereClause = string.Format("{0} LIKE '{1}{2}' AND {3} <> {4}", "Name", modUtilities.PrepareDatabaseString(GetTrueName(pFeature)), pSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch), pFeatureClass.OIDFieldName, pFeature.OID);

				// An empty icao matches rows holding the literal strings 'NULL', '<NULL>' or
				// 'UNK', or a database null.
				if (modUtilities.StringIsNull(pFeature.get_Value(pFeature.Fields.FindField("icao")).ToString()))
				{
					pFilter.WhereClause = string.Format("{0} AND ({1} = 'NULL' OR {1} = '<NULL>' OR {1} IS NULL OR {1} = '{2}')", pFilter.WhereClause, "icao", "UNK");
				}
				else
				{
					pFilter.WhereClause = string.Format("{0} AND {1} = '{2}'", pFilter.WhereClause, "icao", modUtilities.PrepareDatabaseString(pFeature.get_Value(pFeature.Fields.FindField("icao")).ToString()));
				}

				// Classes with carto features are limited to the same MAPID by attribute. All
				// other classes are limited spatially to features that intersect the chart's first
				// related AOI.
				if (pFilter is ISpatialFilter)
				{
					ISpatialFilter pSpatialFilter = (ISpatialFilter)pFilter;
					pSpatialFilter.Geometry = pPCatInstance.RelatedAOIs.Item(0).Shape;
					pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
					pSpatialFilter.SearchOrder = esriSearchOrder.esriSearchOrderAttribute;
					pSpatialFilter.GeometryField = pFeatureClass.ShapeFieldName;
				}
				else
				{
					pFilter.WhereClause = string.Format("{0} AND {1} = '{2}'", pFilter.WhereClause, "MAPID", modUtilities.PrepareDatabaseString(pFeature.get_Value(pFeature.Fields.FindField("MAPID")).ToString()));
				}

				//ENROUTE & AACDTD - MABA - Add the special exclusion
				int lngSpecialExclusions = pFeature.Fields.FindField("special_exclusion");

				if (lngSpecialExclusions > -1 && !(Utilities.GetValueIsNull(pFeature.get_Value(lngSpecialExclusions))))
				{
					aeroSpecialExclusions specialExclusion = (aeroSpecialExclusions)pFeature.get_Value(pFeature.Fields.FindField("special_exclusion"));

					// When the class name test matches and the feature itself carries the matching
					// exclusion, the clause so far is wrapped in parentheses and a
					// special_exclusion term is appended.
					if (pPCatInstance.PCatID.ClassName.Contains("*ENROUTE*"))
					{
						if (specialExclusion == aeroSpecialExclusions.Enroute)
						{
							if (pFilter.WhereClause != string.Empty)
							{
								pFilter.WhereClause = string.Format("({0}) AND ", pFilter.WhereClause);
							}
							pFilter.WhereClause = string.Format("{0}({1} <> {2} OR {1} IS NULL", pFilter.WhereClause, "special_exclusion", aeroSpecialExclusions.Enroute);
						}
					}
					else if ((pPCatInstance.PCatID.ClassName.Contains("*AACDTD*")))
					{
						if (specialExclusion == aeroSpecialExclusions.AACDTD)
						{
							if (pFilter.WhereClause != string.Empty)
							{
								pFilter.WhereClause = string.Format("({0}) AND ", pFilter.WhereClause);
							}
							pFilter.WhereClause = string.Format("{0}({1} <> {2} OR {1} IS NULL", pFilter.WhereClause, "special_exclusion", aeroSpecialExclusions.AACDTD);
						}
					}
				}

				return pFilter;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return null;
		}

		/// <summary>
		/// Returns the first multi-feature in the chart that relates to the feature, or null when
		/// there is none or on error. The caller owns the returned feature.
		/// </summary>
		private IFeature GetMultiFeatureForFeature(IFeature pSourceFeature, IPCatInstance pPCatInstance)
		{
			ISelectionSet pMultiFeatureSet = null;
			IFeatureCursor pMultiFeaturesCursor = null;
			ICursor pCursor = null;

			try
			{
				pMultiFeatureSet = GetMultiFeaturesInChartRelatedTo(pSourceFeature, pPCatInstance);

				pMultiFeatureSet.Search(null, false, out pCursor);
				pMultiFeaturesCursor = (IFeatureCursor)pCursor;

				return pMultiFeaturesCursor.NextFeature(); ;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				// pMultiFeaturesCursor is the same COM object as pCursor seen through another
				// interface, so only pCursor is released here.
				if (pCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
					pCursor = null;
				}
			}

			return null;
		}

		/// <summary>
		/// Converts an altitude string to feet for comparison. For example, "FL245" gives 245 × 100
		/// = 24500, and "UNLTD" gives 1000000, above any flight level. Anything else is read as its
		/// digits: "12500" gives 12500.
		/// </summary>
		private int FlightLevelInFeet(string strFlightLevel)
		{
			try
			{
				if (HasFL(strFlightLevel))
				{
					return CNum(strFlightLevel) * 100;
				}
				else
				{
					if (strFlightLevel == "UNLTD")
					{
						return 1000000;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			// Also reached after a handled exception. A string with no digits, such as "SFC",
			// makes CNum throw inside, which yields 0.
			return CNum(strFlightLevel);
		}

		private bool HasFL(string strFlightLevel)
		{
			try
			{
				// True when "FL" appears anywhere in the string (case-sensitive); a null string
				// throws and gives false.
				return (strFlightLevel.IndexOf("FL", 0) + 1) > 0;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// Joins every decimal digit of the string in order, ignoring all other characters. For
		/// example, "FL 2-45" gives "245" and then 245. A null-like string gives 0 directly. No
		/// digits, or more digits than an int can hold, make Convert throw, and the handler returns
		/// 0.
		/// </summary>
		private int CNum(string strString)
		{
			try
			{
				if (modUtilities.StringIsNull(strString))
				{
					return 0;
				}

				string strCNum = string.Empty;
				string strThisChar = string.Empty;
				int lngDigit;
				int lngChar;

				for (lngChar = 1; lngChar <= strString.Length; lngChar++)
				{
					strThisChar = strString.Substring((lngChar - 1), 1);

					if (int.TryParse(strThisChar, out lngDigit))
					{
						strCNum = strCNum + strThisChar;
					}
				}

				return Convert.ToInt32(strCNum);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return 0;
		}

		/// <summary>
		/// Unions the group members' shapes projected to WGS 1984, clips the union to the chart's
		/// first AOI when the AOI does not contain it, and returns the label point of the result. A
		/// group with no members fails at GetFeature(1) and returns null.
		/// </summary>
		private IGeometry GetMabaGeometry(IMultiFeatureAdapter pMaba)
		{
			try
			{
				// Get centroid of contains any features and store load it to a the first feature value
				// as MABAs before this point have already qualified for containing 1 to 4 ABAs
				ITopologicalOperator2 pTopologicalOperator2 = (ITopologicalOperator2)pMaba.GetFeature(1).ShapeCopy;

				//Ensure the featureset has a valid chart spatial reference which is not the default of unknown
				ISpatialReference pSpatialReference = GeometryUtilities.SpatialReference_GetWGS1984();
				IGeometry pGeometry;

				//GetFeature is 1 based
				for (int i = 2; i <= pMaba.Count; i++)
				{
					pGeometry = pMaba.GetFeature(i).ShapeCopy;

					pGeometry.Project(pSpatialReference);

					ITopologicalOperator pTopologicalOperatorTemp = (ITopologicalOperator)pGeometry;

					//Simplify will not work on features created from ShapeCopy, but will work for features created from
					//IFeatureCursor.NextFeature or IFeatureSelection.SelectionSet by executing the ITopologicalOperator interface's
					//Simplify function surrounded by a try/catch block.
					if (!pTopologicalOperatorTemp.IsKnownSimple && !pTopologicalOperatorTemp.IsSimple)
					{
						pTopologicalOperatorTemp.Simplify();
					}

					pTopologicalOperator2 = (ITopologicalOperator2)(pTopologicalOperator2.Union(pTopologicalOperatorTemp as IGeometry));
				}

				// IsKnownSimple is cleared so that Simplify really reprocesses the geometry after
				// the unions.
				pTopologicalOperator2.IsKnownSimple = false;
				pTopologicalOperator2.Simplify();
				pGeometry = (IGeometry)pTopologicalOperator2;
				pGeometry.Project(pSpatialReference);

				ITopologicalOperator pChartOfInterestTopologicalOperator = (ITopologicalOperator)m_pPCatInstance.RelatedAOIs.Item(0).Shape;

				pChartOfInterestTopologicalOperator.Simplify();

				IPolygon3 pPolygon3 = (IPolygon3)pChartOfInterestTopologicalOperator;

				pPolygon3.SimplifySpaghetti();

				IGeometry pChartOfInterestGeometry = (IGeometry)pChartOfInterestTopologicalOperator;
				pChartOfInterestGeometry.Project(pSpatialReference);

				IRelationalOperator pRelationalOperator = (IRelationalOperator)pChartOfInterestTopologicalOperator;

				// The union is intersected with the AOI only when it extends beyond the AOI, which
				// keeps the label point inside the chart area.
				if (!pRelationalOperator.Contains(pTopologicalOperator2 as IGeometry))
				{
					pTopologicalOperator2 = (ITopologicalOperator2)pTopologicalOperator2.Intersect(pRelationalOperator as IGeometry, esriGeometryDimension.esriGeometry2Dimension);
				}

				pTopologicalOperator2.Simplify();

				IArea pArea = (IArea)pTopologicalOperator2;

				return pArea.LabelPoint;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return null;
		}

		/// <summary>
		/// The ABA is passed first to SubtypesAreCompatible for every member, so its own subtype
		/// selects the rule. An empty group gives true, and an exception gives false.
		/// </summary>
		private bool SubtypeIsCompatibleWithAbasInMaba(IFeature pAba, IMultiFeatureAdapter pMabaFeatureAdapter)
		{
			try
			{
				for (int i = 1; i <= pMabaFeatureAdapter.Count; i++)
				{
					if (!(SubtypesAreCompatible(pAba, pMabaFeatureAdapter.GetFeature(i))))
					{
						return false;
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// Loads every feature of the set into a list; with recycling off, each element is its own
		/// object. The features are not released here, so the caller owns them. An empty set gives
		/// an empty list, and an error gives null.
		/// </summary>
		public List<IFeature> CollectionFromSet(ISelectionSet pSelectionSet)
		{
			IFeatureCursor pFeatureCursor = null;
			IFeature pFeature = null;
			ICursor pCursor = null;

			try
			{
				pSelectionSet.Search(null, false, out pCursor);
				pFeatureCursor = (IFeatureCursor)pCursor;
				pFeature = pFeatureCursor.NextFeature();
				List<IFeature> pFeatureCollection = new List<IFeature>();

				while (pFeature != null)
				{
					pFeatureCollection.Add(pFeature);
					pFeature = pFeatureCursor.NextFeature();
				}

				return pFeatureCollection;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				if (pFeatureCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor);
					pFeatureCursor = null;
				}

				if (pCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
					pCursor = null;
				}
			}

			return null;
		}

		/// <summary>
		/// IsKnownSimple is cleared first so that Simplify does not skip the geometry. If that
		/// attempt throws, Simplify is tried once more on its own, and a second failure is logged.
		/// </summary>
		private void Simplify(ITopologicalOperator pTopoOperator)
		{
			try
			{
				try
				{
					//Simplify will not work on features created from ShapeCopy, but will work for features created from IFeatureCursor.NextFeature or IFeatureSelection.SelectionSet by executing the ITopologicalOperator interface's Simplify function surrounded by a try/catch block.
					if (pTopoOperator is ITopologicalOperator2)
					{
						ITopologicalOperator2 pTopologicalOperator2 = (ITopologicalOperator2)pTopoOperator;
						pTopologicalOperator2.IsKnownSimple = false;
					}
					pTopoOperator.Simplify();

				}
				catch
				{
					pTopoOperator.Simplify();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
		}

		/// <summary>
		/// For each member of the group, selects same-name, same-icao features in the chart. Every
		/// one of them that can combine with that member adds its own group to the result, compared
		/// by reference so the same object is not added twice. The returned group features stay
		/// unreleased for the caller.
		/// </summary>
		private List<IFeature> GetMabaCandidates(IMultiFeatureAdapter pMabaFeatureAdapter, IPCatInstance pPCatInstance)
		{
			List<IFeature> pFeatureCollection = null;
			IFeatureCursor pMABAFeaturesCursor = null;
			ICursor pCursor = null;
			IFeature pMabaFeature = null;
			IFeature pFeature = null;
			IFeature pMabaFeatureFromCollection = null;

			try
			{
				List<IFeature> pMABAFeatureCandidateCollection = new List<IFeature>();

				// Cycle through the AirBoundaryAreas collection and get the all the MABAs within the chart that contain an ABA with the same name

				for (int i = 1; i <= pMabaFeatureAdapter.Count; i++)
				{
					if (pMabaFeature != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pMabaFeature);
						pMabaFeature = null;
					}

					pMabaFeature = pMabaFeatureAdapter.GetFeature(i);
					IFeatureClass pMabaFC = (IFeatureClass)pMabaFeature.Class;
					IQueryFilter pFilter = GetTrueNameAndIcaoFilter(pMabaFeature, pPCatInstance);

					ISelectionSet pSelectionSet = pMabaFC.Select(pFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);

					//Create a collection of AirBoundaryAreas that have the same name as the source feature
					pFeatureCollection = CollectionFromSet(pSelectionSet);

					// The previous member's cursor is released before a new search replaces it.
					if (pCursor != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
						pCursor = null;
					}

					pSelectionSet.Search(null, false, out pCursor);

					if (pMABAFeaturesCursor != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pMABAFeaturesCursor);
						pMABAFeaturesCursor = null;
					}

					pMABAFeaturesCursor = (IFeatureCursor)pCursor;

					if (pFeature != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
						pFeature = null;
					}

					pFeature = pMABAFeaturesCursor.NextFeature();

					while (pFeature != null)
					{
						// The member's whole name-match list goes into CanCombineDataBoxes, so a
						// candidate linked to the member only through a chain of same-name
						// features also counts.
						if ((CanCombineDataBoxes(pMabaFeature, pFeature, pFeatureCollection)))
						{
							pMabaFeatureFromCollection = GetMultiFeatureForFeature(pFeature, pPCatInstance);

							if (pMabaFeatureFromCollection != null && !ItemIsInCollection(pMABAFeatureCandidateCollection, pMabaFeatureFromCollection))
							{
								pMABAFeatureCandidateCollection.Add(pMabaFeatureFromCollection);
							}
						}

						if (pFeature != null)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
							pFeature = null;
						}

						pFeature = pMABAFeaturesCursor.NextFeature();
					}
				}
				return pMABAFeatureCandidateCollection;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				if (pFeature != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
					pFeature = null;
				}

				if (pMABAFeaturesCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pMABAFeaturesCursor);
					pMABAFeaturesCursor = null;
				}

				if (pCursor != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pCursor);
					pCursor = null;
				}

				if (pMabaFeature != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pMabaFeature);
					pMabaFeature = null;
				}
			}

			return null;
		}

		/// <summary>
		/// Compares by object reference, not by OID. A null list throws into the handler and gives
		/// false.
		/// </summary>
		private bool ItemIsInCollection(List<IFeature> pCollection, IFeature vItem)
		{
			try
			{
				for (int i = 0; i < pCollection.Count(); i++)
				{
					if (object.ReferenceEquals(vItem, pCollection[i]))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// True when any listed suffix appears with a space before it; a null name throws into the
		/// handler and gives false.
		/// </summary>
		private bool TypeStringIsKnown(string sAbaName)
		{
			try
			{
				for (int i = 0; i < m_pTypeStringCollection.Count(); i++)
				{
					if (sAbaName.IndexOf(" " + m_pTypeStringCollection[i]) + 1 > 0)
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// Unlike the subtype check, this returns true both on an empty group and after a handled
		/// exception.
		/// </summary>
		private bool TypeStringIsCompatibleWithAbasInMaba(IFeature pAba, IMultiFeatureAdapter pMabaFeatureAdapter)
		{
			try
			{
				for (int i = 1; i <= pMabaFeatureAdapter.Count; i++)
				{
					if (!(TypeStringsAreCompatible(pAba, pMabaFeatureAdapter.GetFeature(i))))
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return true;
		}

		/// <summary>
		/// Uses the first feature's Name index for both features. For example, "BOSTON ARTCC" with
		/// "BOSTON" gives false, while "BOSTON ARTCC" with "BOSTON FIR" gives true.
		/// </summary>
		private bool TypeStringsAreCompatible(IFeature pAirBoundaryArea1, IFeature pAirBoundaryArea2)
		{
			try
			{
				int lngNameFieldIndex = pAirBoundaryArea1.Fields.FindField("Name");

				//If both names are unknown or if both names have type strings, then return True otherwise return False
				if (((TypeStringIsKnown(pAirBoundaryArea1.get_Value(lngNameFieldIndex).ToString())) && (TypeStringIsKnown(pAirBoundaryArea2.get_Value(lngNameFieldIndex).ToString()))) || ((!TypeStringIsKnown(pAirBoundaryArea1.get_Value(lngNameFieldIndex).ToString())) && (!TypeStringIsKnown(pAirBoundaryArea2.get_Value(lngNameFieldIndex).ToString()))))
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}

			return false;
		}

		/// <summary>
		/// Returns the feature's polygon clipped to the chart's first AOI in the given spatial
		/// reference. Null inputs or a non-polygon feature or AOI give null. When the two shapes do
		/// not overlap, the AOI polygon itself is returned, so Create still places its label inside
		/// the chart area.
		/// </summary>
		private IPolygon GetABAGeometry(IPCatInstance pPCatInstance, IFeature pFC, ISpatialReference pSR)
		{
			IGeometry pClipFeature;
			IGeometry pFeatureGeometry;
			IGeometry pIntersectedFeature;
			ITopologicalOperator2 pTopologicalOperator2;
			ITopologicalOperator2 pTopologicalOperator2Feature;

			try
			{
				if (pPCatInstance == null || pFC == null)
				{
					return null;
				}
				if (pFC.Shape.GeometryType != esriGeometryType.esriGeometryPolygon || pPCatInstance.RelatedAOIs.Item(0).Shape.GeometryType != esriGeometryType.esriGeometryPolygon)
				{
					return null;
				}

				pClipFeature = pPCatInstance.RelatedAOIs.Item(0).Shape;
				// ShapeCopy keeps the projection and simplification below off the stored feature
				// shape.
				pFeatureGeometry = pFC.ShapeCopy;

				pTopologicalOperator2 = (ITopologicalOperator2)pClipFeature;

				Simplify(pTopologicalOperator2);

				pTopologicalOperator2Feature = (ITopologicalOperator2)pFeatureGeometry;

				Simplify(pTopologicalOperator2Feature);

				try
				{
					pClipFeature.Project(pSR); //change SR of pAOI to match pABA SR
					pFeatureGeometry.Project(pSR); //change SR of pABA to match pAOI SR
					pFeatureGeometry.SpatialReference = pSR; //Needed as pABA.Project(pABA.SpatialReference) does not assign SR correctly to underlying geometry
					pClipFeature.SpatialReference = pSR; //Needed as pAOI.Project(pAOI.SpatialReference) does not assign SR correctly to underlying geometry

					IRelationalOperator pRelationalOperator = (IRelationalOperator)pClipFeature;
				}
				catch
				{
					//Operators can be null if calling the Project function has a problem.
					//Possibly due to geoprocessing having loaded the esriDefaultDifferenceTools.IToolboxDifferenceTool toolbox in the ArcGIS Catalog
					//process as this will cause projection IDs to be different.

					//If the spatial reference is already WGS 1984, then cancel call.
					if (pSR.Name.ToUpper().Trim() == "GCS_WGS_1984")
					{
						// The retry ends here once the spatial reference's name already reads
						// GCS_WGS_1984, which stops the recursion.
						return null;
					}
					else
					{
						//Set the spatial reference to WGS 1984 and call this function again.
						pSR = ESRI.Production.Engine.GeometryUtilities.SpatialReference_GetWGS1984();
						// Runs the whole method once more with WGS 1984, starting again from the
						// simplification steps.
						return GetABAGeometry(pPCatInstance, pFC, pSR);
					}
				}

				// The intersection is done in two dimensions, so only areal overlap counts.
				pIntersectedFeature = pTopologicalOperator2Feature.Intersect(pTopologicalOperator2 as IGeometry, esriGeometryDimension.esriGeometry2Dimension);

				if (pIntersectedFeature.IsEmpty)
				{
					IArea pArea = (IArea)pClipFeature;
					return (IPolygon)pArea;
				}
				else
				{
					return (IPolygon)pIntersectedFeature;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(GetType().Namespace, ex);
			}
			finally
			{
				// Only clears local references; nothing is released, and the returned polygon is
				// unaffected.
				pClipFeature = null;
				pTopologicalOperator2 = null;
				pIntersectedFeature = null;
				pFeatureGeometry = null;
				pTopologicalOperator2Feature = null;
			}

			return null;
		}
	}
}
