/*
 * Records edits to aeronautical features as reviewer results. Before an edit, SetRevFeatInfo takes
 * a snapshot of a feature's editable attributes and its shape. After the edit, GetRevStat compares
 * that snapshot with the feature's current state and turns the result into a JSON change record or
 * a no-change marker. Write2ReviewerTbl3 wraps a feature and such a text as a reviewer result and
 * appends it to a static collection shared by every caller. CommitReviewerRecords later writes
 * that collection through the active reviewer session, so the order is: snapshot, edit, GetRevStat
 * and Write2ReviewerTbl3 for each feature, then one commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms;

using ESRI.Reviewer.Public.Desktop;
using ESRI.Reviewer.Public.Engine;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Aviation.WelreTo
{
    [Guid("DC1DFBFB-C8CA-45AE-811F-FD187777F1C5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public class ReviewerUtils
    {
        /// <summary>
        /// Static, so results queued by the static Write2ReviewerTbl3 build up here across all
        /// instances until the instance method CommitReviewerRecords writes them.
        /// </summary>
        static IRevResultEnum m_pRevResultEnum;
        /// <summary>
        /// ChangeType is "A", "D" or "M", and only "M" compares values; it needs Feature, AttrDict
        /// from SetRevFeatInfo and, optionally, pOldGeom. Added, deleted and reported changed
        /// features get the serialized TableJson. A modification with nothing that counts gets "No
        /// change detected - ". A caught exception gives an empty string.
        /// </summary>
        public static string GetRevStat(string ChangeType, string sIdentifier, IFeature Feature = null, Dictionary<string, object> AttrDict = null, IGeometry pOldGeom = null)
        {
            try
            {
                TableJson PostData = new TableJson();
                // A null Feature gives the table name "Unknown", which keeps the boundary branch
                // below from reading fields of a feature that is not there.
                PostData.TableName = Feature != null ? Feature.Class.AliasName : "Unknown";
                // Only the last dot-separated part of the alias is compared, ignoring case, so
                // "GDB.AirBoundaryArea" matches.
                if (PostData.TableName.Split(".".ToCharArray()).ToList().Last().ToLower() == "airboundaryarea")
                {
                    var Boundary = WorkspaceUtilities.GetValue<string>(Feature, Feature.Fields.FindField("Name"), "");
                    var BDRY_Sector = WorkspaceUtilities.GetValue<string>(Feature, Feature.Fields.FindField("BDRY_SECTOR"), "");
                    var Icao = WorkspaceUtilities.GetValue<string>(Feature, Feature.Fields.FindField("ICAO"), "");
                    // For boundaries the identifier is rebuilt from name, sector and ICAO code. An
                    // empty middle part leaves a double space that Replace collapses, e.g.
                    // "Alpha", "", "AAAA" gives "Alpha AAAA".
                    sIdentifier = String.Format("{0} {1} {2}", Boundary, BDRY_Sector, Icao).Replace("  ", " ");
                }
                List<RowJson> Rows = new List<RowJson>();
                RowJson nwRow = new RowJson();
                nwRow.GFID = sIdentifier;
                List<FieldJson> Fields = new List<FieldJson>();
                string sSample = string.Empty;
                var isChanged = false;
                var iChangeCnt = 0;
                var isGeometryValid = false;
                if (ChangeType == "M")
                {
                    if (pOldGeom != null)
                    {
                        // The shapes are compared only when the current shape has a named spatial
                        // reference or the old one is also unknown; otherwise isGeometryValid
                        // stays false and no geometry change is reported.
                        if (Convert.ToString(Feature.Shape.SpatialReference.Name).ToUpper() != "UNKNOWN" || Convert.ToString(pOldGeom.SpatialReference.Name).ToUpper() == "UNKNOWN")
                        {
                            IClone ClonedOldGeom = (IClone)pOldGeom;
                            IClone ClonedFeatShape = (IClone)Feature.ShapeCopy;
                            // IsEqual compares the snapshot with a copy of the current shape, so
                            // isGeometryValid means the geometry differs, not that it is valid.
                            if (!ClonedOldGeom.IsEqual(ClonedFeatShape))
                            {
                                isGeometryValid = true;
                            }
                        }
                    }
                    if (isGeometryValid)
                    {
                        sSample = sSample + "(G)";
                        // This suffix is overwritten by the switch below, which sets the final
                        // ChangeType label.
                        nwRow.ChangeType += "(G)";
                        isChanged = true;
                    }

                    iChangeCnt = 0;
                    // Each snapshot entry is looked up on the feature by name, so AttrDict must
                    // hold field names of this feature's class.
                    foreach (KeyValuePair<string, object> kvp in AttrDict)
                    {
                        object cVal = kvp.Value;
                        object fVal = Feature.Value[Feature.Fields.FindField(kvp.Key)];
                        bool isValChanged = false;
                        // First rough test: one side null and the other not is a change, and both
                        // null is no change. Otherwise Equals decides, and it is type-sensitive: a
                        // boxed int 5 and a boxed short 5 differ here.
                        if (cVal == null && fVal != null || cVal != null && fVal == null)
                        {
                            isValChanged = true;
                        }
                        else if (cVal == null && fVal == null)
                        {
                            isValChanged = false;
                        }
                        else
                        {
                            isValChanged = !cVal.Equals(fVal);
                        }
                        // LastUpdate and LastCycleUpdate are never reported, whatever their
                        // values.
                        if (isValChanged && kvp.Key.ToUpper() != "LastUpdate".ToUpper() && kvp.Key.ToUpper() != "LastCycleUpdate".ToUpper())
                        {
                            // Doubles within 0.000001 count as equal: 12.3450001 and 12.3450004
                            // differ by 0.0000003, so the field is skipped.
                            if ((cVal) is double && (fVal is double))
                            {
                                double d1 = Convert.ToDouble(cVal);
                                double d2 = Convert.ToDouble(fVal);
                                if (Math.Abs(d2 - d1) < 0.000001)   //value is the same - so don't report on a change for this value
                                {
                                    continue;
                                }
                            }
                            // Strings get a second test in which DBNull on one side and an empty
                            // string on the other count as no change. For example, cVal DBNull and
                            // fVal "" gives false || false, so the field is skipped.
                            if (cVal is string || fVal is string)
                            {
                                if (cVal is string && fVal is string)
                                {
                                    isValChanged = !cVal.Equals(fVal);
                                }
                                else if (fVal is string)
                                {
                                    isValChanged = cVal != DBNull.Value || !string.IsNullOrEmpty(fVal.ToString());
                                }
                                else if (cVal is string)
                                {
                                    isValChanged = fVal != DBNull.Value || !string.IsNullOrEmpty(cVal.ToString());
                                }
                                if (!isValChanged)
                                {
                                    continue;
                                }
                            }
                            // A symbol_angle change is reported only when the geometry changed as
                            // well.
                            if (kvp.Key.ToUpper() != "symbol_angle".ToUpper() | isGeometryValid)
                            {
                                // Only the first reported attribute adds the "(A)" marker.
                                // iChangeCnt counts every reported field and drives the
                                // BothMod/AttributeMod choice below.
                                if (iChangeCnt < 1)
                                {
                                    sSample = sSample + "(A)";
                                    isChanged = true;
                                }
                                iChangeCnt = iChangeCnt + 1;
                                FieldJson Add1Feat = new FieldJson();
                                Add1Feat.Field = kvp.Key;
                                // Null values are written as the text "null", and DBNull becomes
                                // an empty string through its ToString.
                                Add1Feat.OldValue = cVal != null ? cVal.ToString() : "null";
                                Add1Feat.NewValue = fVal != null ? fVal.ToString() : "null";
                                Fields.Add(Add1Feat);
                                // This readable sample lists key and snapshot value, but the JSON
                                // below replaces it whenever a change is found.
                                sSample = sSample + " [" + kvp.Key.ToString() + ":" + kvp.Value.ToString() + "]";
                            }
                        }
                    }

                    if (isChanged)
                    {
                        sSample = "CHANGED FEATURE - " + sIdentifier + "-" + sSample;
                    }

                    // sSample is still empty only when neither the geometry nor any attribute
                    // counted as changed.
                    if (sSample == "")
                    {
                        sSample = "No change detected - ";
                    }
                }
                else if (ChangeType == "A")
                {
                    sSample = "NEW FEATURE - " + sIdentifier;
                }
                else if (ChangeType == "D")
                {
                    sSample = "DELETED FEATURE - " + sIdentifier;
                }

                switch (ChangeType)
                {
                    case "A":
                        nwRow.ChangeType = "Add";
                        break;
                    case "D":
                        nwRow.ChangeType = "Delete";
                        break;
                    case "M":
                        {
                            // isGeometryValid and iChangeCnt together choose one of four labels.
                            // For example, a moved feature with two changed attributes is
                            // "BothMod", and a moved one with none is "GeometryMod".
                            if (isGeometryValid && iChangeCnt > 0)
                                nwRow.ChangeType = "BothMod";
                            else if (isGeometryValid && iChangeCnt <= 0)
                                nwRow.ChangeType = "GeometryMod";
                            else if (!isGeometryValid && iChangeCnt > 0)
                                nwRow.ChangeType = "AttributeMod";
                            else
                                nwRow.ChangeType = "NoChange";
                            break;
                        }
                }
                nwRow.Fields = Fields;
                Rows.Add(nwRow);
                PostData.Rows = Rows;

                JavaScriptSerializer js = new JavaScriptSerializer();
                // Any sample other than the no-change marker is replaced by the serialized
                // PostData, so callers get JSON for every reported change and the marker text
                // otherwise.
                if (sSample.IndexOf("No change detected") < 0)
                {
                    sSample = js.Serialize(PostData);
                }
                return sSample; 
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(ReviewerUtils).Namespace, exc);
                return string.Empty;
            }

        }

        /// <summary>
        /// Takes the snapshot that GetRevStat later compares: every editable field that is not
        /// blob, geometry or ObjectID, keyed by field name, plus a copy of the shape. Call it
        /// before editing the feature. On failure it logs the error, shows a message box and
        /// returns false, with AttribDict holding whatever was gathered and OldGeom null.
        /// </summary>
        public static bool SetRevFeatInfo(IFeature pFeat, out Dictionary<string, object> AttribDict, out IGeometry OldGeom)
        {
            AttribDict = new Dictionary<string, object>();
            OldGeom = null;
            try
            {
                for (int iInt = 0; iInt <= pFeat.Fields.FieldCount - 1; iInt++)
                {
                    var fieldType = pFeat.Fields.Field[iInt].GetType();

                    if ((pFeat.Fields.Field[iInt].Type != esriFieldType.esriFieldTypeBlob) &&
                        (pFeat.Fields.Field[iInt].Type != esriFieldType.esriFieldTypeGeometry) &&
                        (pFeat.Fields.Field[iInt].Type != esriFieldType.esriFieldTypeOID) && pFeat.Fields.Field[iInt].Editable
                        && !AttribDict.ContainsKey(pFeat.Fields.Field[iInt].Name))
                    {
                        AttribDict.Add(pFeat.Fields.Field[iInt].Name, pFeat.Value[iInt]);
                    }
                }
                // ShapeCopy gives a separate geometry, so later edits to the feature's shape leave
                // OldGeom unchanged.
                OldGeom = pFeat.ShapeCopy;
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(ReviewerUtils).Namespace, exc);
                MessageBox.Show("Error trying to set reviewer info.");
                return false;
            }

        }

        /// <summary>
        /// Opens a cursor over the selected features: all of them when InGeometry is null,
        /// otherwise only those intersecting it. Recycling is off, so each fetched feature is a
        /// separate object. Errors are logged and return null, and so does a cursor that is not a
        /// feature cursor.
        /// </summary>
        IFeatureCursor GetMapFeatures(IGeometry InGeometry, ISelectionSet2 pSelectionSet)
        {
            try
            {
                ICursor pCursor;

                if (InGeometry == null)
                {
                    pSelectionSet.Search(null, false, out pCursor);
                }
                else
                {
                    ISpatialFilter pSpatFltr = new SpatialFilterClass();
                    pSpatFltr.Geometry = InGeometry;
                    pSpatFltr.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                    pSelectionSet.Search(pSpatFltr, false, out pCursor);
                }
                return pCursor as IFeatureCursor;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, exc);
            }
            return null;
        }

        /// <summary>
        /// Writes every result queued by Write2ReviewerTbl3 through the reviewer extension's
        /// current session, marked as new errors. Nothing is written when there is no session or
        /// the queue is empty, and true is returned then too. False comes only from a caught
        /// exception, such as when the extension is not found.
        /// </summary>
        public bool CommitReviewerRecords(ITrackCancel pTrackCancel)
        {
            try
            {
                var pRevExtension = DotNetArcApplicationProperties.ExtensionManager.FindExtension("{4d8c99bc-5096-406c-b48a-0581399add77}") as IRevExtension;
                IRevEngineExtension RevEngineExtension = pRevExtension.RevEngineExtension;
                IRevSession RevSession = RevEngineExtension.ReviewerSession;
                if (RevSession != null)
                {
                    if (m_pRevResultEnum != null)
                    {
                        if (m_pRevResultEnum.Count > 0)
                        {
                            //publish the results 
                            IReviewerResultsWriter revDynamicResults = new ESRI.Reviewer.Public.Desktop.ReviewerResultsWriterClass();
                            // The writer is initialized with the running application, taken from
                            // FrameworkUtilities.
                            revDynamicResults.Initialize(FrameworkUtilities.GetCurrentApplication() as AppRef);
                            IPLTSProcessingErrorCollection pltsProcessingErrs = revDynamicResults.WriterReviewerResults(RevSession,
                                                                                    m_pRevResultEnum,
                                                                                    true,
                                                                                    false,
                                                                                    false,
                                                                                    true,
                                                                                    reviewerResultsContext.esriContextNewErrors);
                        }
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(ReviewerUtils).Namespace, exc);
                return false;
            }
        }

        /// <summary>
        /// Queues one reviewer result for a feature without writing it; CommitReviewerRecords
        /// writes the queue later. RevStat, usually GetRevStat's output, becomes the result notes.
        /// The feature's MapID value becomes the specification parameters, and Geom becomes the
        /// result geometry.
        /// </summary>
        public static bool Write2ReviewerTbl3(IFeature Feature, string RevStat, IGeometry Geom, IFeatureClass UpdatedFC, IRevSession RevSession)
        {
            try
            {
                if (m_pRevResultEnum == null)
                {
                    // The shared queue is created on first use and then reused by every later
                    // call.
                    m_pRevResultEnum = new RevResultEnumClass();
                }
                string strGuid = System.Convert.ToString(Feature.Value[Feature.Fields.FindField("MapID")]);
                int iOID = 0;
                // A text starting with "DELETED" records ObjectID 0 instead of the feature's own.
                // A RevStat shorter than seven characters makes Substring throw, and the method
                // then returns false.
                if ("DELETED" == RevStat.Substring(0, 7))
                {
                    iOID = 0;
                }
                else
                {
                    iOID = Feature.OID;
                }
                IDataset ipDS = UpdatedFC as IDataset;

                var pResult = new RevResultClass();
                var pErrorSpec = new RevResultSpecificationClass();
                pErrorSpec.CheckName = "Aeronautical BELVEDOR Loader";
                pErrorSpec.ErrorClass = reviewerErrorClass.esriErrorAttribute;
                pErrorSpec.ErrorType = 500;
                pErrorSpec.RevStatus = "Aeronautical Feature Review";
                pErrorSpec.Parameters = strGuid;

                RevResultHelper pResultHelper = new RevResultHelperClass();
                pResultHelper.PutNotes(pResult, RevStat);
                pResult.RevErrorSpecification = pErrorSpec;

                IRevResource fRes = new RevResourceFeatureClass();
                fRes.Resource = (object)Feature;
                // The result specification is assigned again after the feature properties are
                // added.
                pResultHelper.AddFeatureResultProperties(pResult, Geom, fRes);
                pResult.RevErrorSpecification = pErrorSpec;
                m_pRevResultEnum.Append(pResult);
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(ReviewerUtils).Namespace, exc);
                return false;
            }
        }
    }
}
