/*
 * Builds text summaries of feature changes and stores them as Data Reviewer results with running
 * per-map statistics. SetRevFeatInfo snapshots a feature's editable attributes and a geometry copy
 * in the same dictionary-and-geometry form that DoGetRevStat takes. DoGetRevStat compares those
 * values with the feature's stored ones and produces a "NEW", "DELETED", "CHANGED" or "No change"
 * line. Write2ReviewerTbl turns such a description into a reviewer result and appends it to the
 * shared collections in modGlobalVars. GetMapFeatures separately filters a set of PCat instances
 * down to those that touch a given geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	[System.Runtime.InteropServices.GuidAttribute("67C9C71B-0C5A-43CA-B60D-D502B0F727BD")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ModReviewerTools
	{
		#region Class Member Variables

        /// <summary>
        /// Created on first use by Write2ReviewerTbl and then reused by every later call, since it
        /// is static.
        /// </summary>
        private static System.Web.Script.Serialization.JavaScriptSerializer m_oJSSerializer;

		#endregion
		
		#region Functions
				
		/// <summary>
		/// Dictionary values count as the new values and the feature's stored values as the old
		/// ones. For example, with ChangeType "M", a differing geometry and NAME changed to "X",
		/// the result is "CHANGED FEATURE - chg-42-(G)(A) [NAME:X]". Any ChangeType other than M, A
		/// or D returns an empty string.
		/// </summary>
		public string DoGetRevStat(string ChangeType, string sIdentifier, string ChgFileName, IFeature Feature = null, Dictionary<string, object> AttrDict = null, IGeometry pOldGeom = null)
		{
			try
			{
				ICodedValueDomain pCodedDomain = null;
				string revResults = "";
				string tmpValue = "";
				bool doRevCheck = false;
				bool geomModFlag = false;
				bool isCoded = false;
				int changeCounter = 0;
				
				if(ChangeType == "M")
				{
    				// The geometry check runs only when an old geometry is supplied and the
    				// spatial-reference test passes. Otherwise geomModFlag stays false.
    				if (pOldGeom != null && !(Convert.ToString(Feature.Shape.SpatialReference.Name).ToUpper() == "UNKNOWN " && Convert.ToString(pOldGeom.SpatialReference.Name).ToUpper() != "UNKNOWN"))
					{
						IClone pFromClone = (IClone)pOldGeom;
						IClone pToClone = (IClone)Feature.ShapeCopy;
						// Compare the clones
						if (!pFromClone.IsEqual(pToClone))
						{
							geomModFlag = true;
						}
					}
					
					if (geomModFlag)
					{
						// The geometry marker is placed first, so attribute details always follow
						// "(G)".
						revResults = "(G)";
						doRevCheck = true;
					}
					changeCounter = 0;

                    foreach (KeyValuePair<string, object> sAttrib in AttrDict)
					{
						// Compare attributes
    					int fieldIndex = Feature.Fields.FindField(sAttrib.Key);
						object oldvalue = Feature.get_Value(fieldIndex);
						object newvalue = sAttrib.Value;
						
						bool oldValIsNull = Utilities.GetValueIsNull(oldvalue);
						bool newValIsNull = Utilities.GetValueIsNull(newvalue);
						
						string compString = String.Empty;

						// LastUpdate, LastCycleUpdate and ident_concat are never compared, and
						// Classification is skipped for the MTRPoints class. special_exclusion and
						// symbol_angle are compared only when the geometry changed, because the ||
						// binds to the pair of them. All name checks ignore case.
						if ( (sAttrib.Key.ToUpper() != "LastUpdate".ToUpper() && sAttrib.Key.ToUpper() != "LastCycleUpdate".ToUpper() && sAttrib.Key.ToUpper() != "ident_concat".ToUpper()) && (Feature.Class.AliasName.ToUpper() != "MTRPoints".ToUpper() || (Feature.Class.AliasName.ToUpper() == "MTRPoints".ToUpper() && sAttrib.Key.ToUpper() != "Classification".ToUpper())) && 
							(sAttrib.Key.ToUpper() != "special_exclusion".ToUpper() && sAttrib.Key.ToUpper() != "symbol_angle".ToUpper() || geomModFlag == true))
						{
                            bool attrChanged = false;
							isCoded = false;
							if (Feature.Fields.get_Field(fieldIndex).Domain != null)
							{
								if (Feature.Fields.get_Field(fieldIndex).Domain.Type == esriDomainType.esriDTCodedValue)
								{
									isCoded = true;
									pCodedDomain = (ICodedValueDomain)Feature.Fields.get_Field(fieldIndex).Domain;
								}
							}

							// If the old value is null and the new one is not, that counts as a
							// change. If both are null, nothing is reported.
							if (oldValIsNull && !newValIsNull)
							{
								attrChanged = true;
								if(isCoded)
								{
									tmpValue = "";
                                    // This finds the domain name for the new code. If no code
                                    // matches, the name is left empty, e.g. " [TYPE:(5)]".
                                    for (int l = 0; l <= pCodedDomain.CodeCount - 1; l++)
									{
										if (Equals(pCodedDomain.get_Value(l), sAttrib.Value))
										{
                                            tmpValue = pCodedDomain.get_Name(l);
											break;
										}
									}
									compString = " [" + sAttrib.Key + ":" + tmpValue + "(" + sAttrib.Value + ")]";
								} 
								else 
								{
									compString = " [" + sAttrib.Key + ":" + sAttrib.Value + "]";
								}
							} 
                            else if ((!oldValIsNull) & newValIsNull)
							{
								attrChanged = true;
								compString = " [" + sAttrib.Key + ": <Null>]";
							} 
                            else if ((!oldValIsNull) && (!newValIsNull))
							{
								// Strings are compared after trimming and upper-casing, so "abc "
								// and "ABC" count as equal.
								if (sAttrib.Value is string)
								{
									if (sAttrib.Value.ToString().Trim().ToUpper() != oldvalue.ToString().Trim().ToUpper())
									{
										attrChanged = true;
										compString = " [" + sAttrib.Key + ":" + sAttrib.Value + "]";
									}
								}
								else
								{
									if (isCoded)
									{
										if (!Equals(sAttrib.Value, oldvalue))
										{
											attrChanged = true;
											tmpValue = "";
                                            for (int i = 0; i <= pCodedDomain.CodeCount - 1; i++)
											{
												if (Equals(pCodedDomain.get_Value(i), sAttrib.Value))
												{
                                                    tmpValue = pCodedDomain.get_Name(i);
													break;
												}
											}
											compString = " [" + sAttrib.Key + ":" + tmpValue + "(" + sAttrib.Value + ")]";
										}
									}
									else
									{
										// Non-string values without a coded domain are compared
										// with object.Equals. This means boxed values of different
										// types, such as an int and a short, compare as unequal.
										if (!Equals(sAttrib.Value, Feature.get_Value(fieldIndex)))
										{
											attrChanged = true;
											compString = " [" + Convert.ToString(sAttrib.Key) + ":" + Convert.ToString(sAttrib.Value) + "]";
										}
									}
								}								
							}
							if (attrChanged)
							{
								// The attribute marker "(A)" is added only for the first changed
								// attribute. Later changes just append their bracketed detail.
								if (changeCounter < 1)
								{
									revResults = revResults + "(A)";
									doRevCheck = true;
								}
								changeCounter = changeCounter + 1;
								revResults = String.IsNullOrEmpty(compString) ? revResults : revResults + compString;
							}
						}
					}
					
					if (doRevCheck | geomModFlag)
					{
						revResults = "CHANGED FEATURE - " + ChgFileName + "-" + sIdentifier + "-" + revResults;
					}
					// This is reached only when neither geometry nor any compared attribute
					// changed.
					if (revResults == "")
					{
						revResults = "No change detected - " + ChgFileName;
					}
				}
				else if (ChangeType == "A")
				{
					revResults = "NEW FEATURE - " + ChgFileName + "-" + sIdentifier;
				} 
				else if (ChangeType == "D")
				{
					revResults = "DELETED FEATURE - " + ChgFileName + "-" + sIdentifier;
				}
				
				return revResults;
			}
			catch(Exception ex)
			{
				// The error is logged and the user is alerted. The empty return cannot be told
				// apart from an unknown ChangeType.
				ExceptionHandler.HandleException(typeof(ModReviewerTools).Namespace, ex);
				MessageBox.Show("Error reading change.  Possible empty geometry.");
				return String.Empty;
			}
		}

		/// <summary>
		/// The snapshot skips OID, geometry, blob and non-editable fields. If a field name repeats,
		/// the first value is kept. On failure it returns false, and the out values may be partly
		/// filled.
		/// </summary>
		public bool SetRevFeatInfo (IFeature pFeat, out Dictionary<string, object> AttribDict, out IGeometry OldGeom)
		{
			AttribDict = new Dictionary<string, object>();
			OldGeom = null;
			
			try
			{
				for(int i = 0; i <= pFeat.Fields.FieldCount - 1; i++)
				{
					if(pFeat.Fields.get_Field(i).Type != esriFieldType.esriFieldTypeOID && pFeat.Fields.get_Field(i).Type != esriFieldType.esriFieldTypeGeometry
                        && pFeat.Fields.get_Field(i).Type != esriFieldType.esriFieldTypeBlob && pFeat.Fields.get_Field(i).Editable)
					{
                        if (!AttribDict.ContainsKey(pFeat.Fields.get_Field(i).Name))
						    AttribDict.Add(pFeat.Fields.get_Field(i).Name, pFeat.get_Value(i));
					}
				}
				
				// ShapeCopy is stored so that later edits to the feature's shape do not alter the
				// snapshot.
				OldGeom = pFeat.ShapeCopy;

				return true;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(typeof(ReviewerUtils).Namespace, ex);
				MessageBox.Show("Error trying to set reviewer info.");
				return false;
			}
		}

		/// <summary>
		/// Each instance's geometry is projected into InGeometry's spatial reference before the
		/// disjoint test. Matches are re-keyed 0, 1, 2… in the order they were enumerated, so the
		/// original keys are dropped. A null input or any exception returns null, and an empty
		/// input returns an empty dictionary.
		/// </summary>
		public Dictionary<int, IPCatInstance> GetMapFeatures(IGeometry InGeometry, Dictionary<int, IPCatInstance> pPCatInstances)
		{					
			try
			{
				Dictionary<int, IPCatInstance> pNearFeatures = new Dictionary<int, IPCatInstance>();

				if (pPCatInstances == null)
				{
					return null;
				}
				if (pPCatInstances.Count > 0)
				{
					foreach (KeyValuePair<int, IPCatInstance> pPCatInstance in pPCatInstances)
					{
                        IPCatInstance item = pPCatInstance.Value;
                        IGeometry tgtFeatGeometry = ESRI.Production.Aeronautical.Engine.PCat.PCatUtilities.GetPCatInstanceGeometry(item);

						tgtFeatGeometry.Project(InGeometry.SpatialReference);

                        var baseFeatGeometryRelational = (IRelationalOperator)tgtFeatGeometry;
						if (!baseFeatGeometryRelational.Disjoint(InGeometry))
						{
							// Using Count as the key gives contiguous keys starting at 0.
							pNearFeatures.Add(pNearFeatures.Count, item);
						}
					}
				}				
				return pNearFeatures;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(typeof(ModReviewerTools).Namespace, ex);
				return null;
			}
		}

		/// <summary>
		/// Builds one reviewer result from the feature, the description and the geometry. When
		/// strChangeType is "A", "M" or "D" it also updates the per-map, per-layer counters.
		/// Results are appended to the global enum batches unless the MapID is "MASTER". It returns
		/// false after logging any error.
		/// </summary>
		public static bool Write2ReviewerTbl(IFeature Feature, string UpdateDescription, IGeometry Geom, IFeatureClass UpdatedFC, string strChangeType = "")
		{
			try
			{
                string strMapID = Convert.ToString(Feature.get_Value(Feature.Fields.FindField("MapID")));
                int intOID;
                if ("DELETED" == UpdateDescription.Substring(0, 7))
                {
                    intOID = 0;
                }
                else
                {
                    intOID = Feature.OID;
                }
				
				// With no geometry passed in, the result falls back to a copy of the feature's own
				// shape.
				if (null == Geom)
				{
					Geom = Feature.ShapeCopy;
				}
				
				IDataset pDS = UpdatedFC as IDataset;
				IRevResult pRevResult = new RevResultClass();
                string statusDescription = "Aviation Feature Review";

                try
                {
                    if (m_oJSSerializer == null)
                    {
                        m_oJSSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    }
                    // UpdateDescription is expected to be TableJson text. If parsing fails, the
                    // error is only logged and the status stays "Aviation Feature Review".
                    ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms.TableJson oChangeJson = m_oJSSerializer.Deserialize<ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms.TableJson>(UpdateDescription);
                    if (oChangeJson.Rows.Count > 0)
                    {
                        // Only the first row's change type sets the status.
                        statusDescription = GetChangeTypeDescription(oChangeJson.Rows[0].ChangeType);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(ModReviewerTools).Namespace, ex);
                }

				IRevResultSpecification pRevResultSpecification;
				IRevResultHelper pRevResultHelper;
				IRevResource pRevResource;
				pRevResultSpecification = new RevResultSpecificationClass();
				pRevResultSpecification.CheckName = "Aviation Update";
                pRevResultSpecification.ErrorClass = reviewerErrorClass.esriRevEC1;
				pRevResultSpecification.ErrorType = 500;
				pRevResultSpecification.RevStatus = statusDescription;
                // The global change file name is recorded in the check parameters.
                pRevResultSpecification.Parameters = modGlobalVars.g_sChangeFileName;
				pRevResultHelper = new RevResultHelperClass();
                pRevResultHelper.PutNotes(pRevResult, UpdateDescription);
				pRevResult.RevErrorSpecification = pRevResultSpecification;
				pRevResource = new RevResourceFeatureClass();
				pRevResource.Resource = Feature;

				// The MapID is stored so the result can be grouped by map.
				pRevResult.ResultProperties.SetProperty("FIELD_Mapid_Txt", strMapID);

				try
				{
					pRevResultHelper.AddFeatureResultProperties(pRevResult, Geom, pRevResource);
				}
				catch
				{
					// If writing the geometry throws, the result is written again without
					// geometry, so the result is still recorded.
					pRevResultHelper.AddFeatureResultProperties(pRevResult, null, pRevResource);
                    if (modGlobalVars.g_Debugger != null)
                    {
                        modGlobalVars.g_Debugger.PrintDebug("Error writing reviewer geometry for feature " + Feature.OID.ToString());
                    }
				}
                
				if(null == modGlobalVars.g_pToolResultStatisticCollection)
					modGlobalVars.g_pToolResultStatisticCollection = new ESRI.Production.Engine.ToolResultStatisticCollectionClass();

				// update statistic
				if(!string.IsNullOrEmpty(strChangeType))
				{
					int nAdditions = 0;
					int nModifications = 0;
					int nDeletes = 0;

					// get index of required group
					int nIndex = modGlobalVars.g_pToolResultStatisticCollection.GetIndex(strMapID, pDS.Name);

					// get statistic or create new one
                    ESRI.Production.Engine.IToolResultStatistic pStatObj = (nIndex < 0) ? new ESRI.Production.Engine.ToolResultStatisticClass() : modGlobalVars.g_pToolResultStatisticCollection.GetItem(nIndex);

					// get/create property set
                    IPropertySet pPS = (nIndex >= 0) ? pStatObj.PropertySet : new ESRI.ArcGIS.esriSystem.PropertySetClass();

					// set id/name if new statistic was created
					if(nIndex < 0)
					{
						pStatObj.GroupKeyword = strMapID;
						pStatObj.LayerName = pDS.Name;
					}

					// read existing properties if already exist
					else
					{
						// The counters are read back as ints, which relies on earlier calls having
						// stored them with SetProperty as ints.
						nAdditions = (int) pPS.GetProperty("Additions");
						nModifications = (int) pPS.GetProperty("Modifications");
						nDeletes = (int) pPS.GetProperty("Deletes");
					}

					switch(strChangeType)
					{
						// Any other non-empty change type leaves all three counters as they were
						// but still stores them.
						case "A":
							nAdditions++;
							break;
						case "M":
							nModifications++;
							break;
						case "D":
							nDeletes++;
							break;
					}

					// update property set
					pPS.SetProperty("Additions", nAdditions);
					pPS.SetProperty("Modifications", nModifications);
					pPS.SetProperty("Deletes", nDeletes);

					// set property set 
					pStatObj.PropertySet = pPS;

					// if item was not in collection yet, add it otherwise set it
					if(nIndex < 0)
						modGlobalVars.g_pToolResultStatisticCollection.Add(pStatObj);
					else
						modGlobalVars.g_pToolResultStatisticCollection.SetItem(nIndex, pStatObj);
				}

				// Created on first use. This method does not append to it.
				if (modGlobalVars.g_pRevResultEnum == null)
				{
					modGlobalVars.g_pRevResultEnum = new RevResultEnumClass();
				}
				int intIndex = -1;
                if (modGlobalVars.g_pRevResultEnumDictionary == null)
				{
                    modGlobalVars.g_pRevResultEnumDictionary = new Dictionary<int, ESRI.Reviewer.Public.Engine.IRevResultEnum>();
					// Batches are keyed from 1 upward without gaps, so Count is always the key of
					// the newest batch.
					modGlobalVars.g_pRevResultEnumDictionary.Add(1, (ESRI.Reviewer.Public.Engine.IRevResultEnum)new ESRI.Reviewer.Public.Engine.RevResultEnumClass());
				}
				intIndex = modGlobalVars.g_pRevResultEnumDictionary.Count;
				// The comparison ignores case, so "master" is also excluded from the batches,
				// although its statistics were still updated above.
				if (strMapID.ToUpper() != "MASTER")
				{
					// A batch holds at most 1000 results. When the 1001st arrives, batch key 2 is
					// created and receives it, and so on.
					if (modGlobalVars.g_pRevResultEnumDictionary[intIndex].Count > 999)
					{
						modGlobalVars.g_pRevResultEnumDictionary.Add(intIndex + 1, (ESRI.Reviewer.Public.Engine.IRevResultEnum)new ESRI.Reviewer.Public.Engine.RevResultEnumClass());
						intIndex = intIndex + 1;
					}
					modGlobalVars.g_pRevResultEnumDictionary[intIndex].Append(pRevResult);
				}
				pRevResult = null;

				return true;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(typeof(ReviewerUtils).Namespace, ex);
				return false;
			}
        }

        /// <summary>
        /// Maps JSON change-type tokens to the desktop display strings. An unrecognised token,
        /// including null, is returned unchanged.
        /// </summary>
        private static string GetChangeTypeDescription(string strChangeType)
        {
            switch (strChangeType)
            {
                case "Add":
                    return ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.ChangeTypeAdd;
                case "Delete":
                    return ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.ChangeTypeDelete;
                case "GeometryMod":
                    return ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.ChangeTypeGeometryMod;
                case "AttributeMod":
                    return ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.ChangeTypeAttributeMod;
                case "BothMod":
                    return ESRI.Production.Aeronautical.Desktop.AeronauticalDesktop.ChangeTypeBothMod;
                default:
                    return strChangeType;
            }
        }

		#endregion
	}
}
