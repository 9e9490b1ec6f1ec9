/*
 * Loads a fixed-width DVOF text file into a point feature class and then thins the points for
 * display. UpdateDVOF drives the flow: ParseAndSortDVOFFile turns each long enough line into a
 * DvofObject ordered by its ToString key, then PopulateDVOFs, inside an edit session, calls
 * ChangeFC to update or add features matched by client_key, and ShowHighestDVOFs to set ShowIt and
 * IsMult. Every query and update cursor is limited to rows whose MAPID equals the given map id, so
 * several maps can share one feature class. Failures in each step go to ExceptionHandler and come
 * back as null or false results, which the callers turn into messages.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Catalog;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;

namespace ESRI.Production.Aviation.WelreTo.DVOF
{
    /// <summary>
    /// The GUID identifies this class to COM callers, so changing it breaks any existing
    /// registration.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("12C13280-2B15-4BDD-8CBC-CBFC3FEC9062")]
    [ComVisible(true)]
    public class mod_Utilities
    {
        private IWorkspaceEdit pWorkspaceEdit;
        #region Miscelaneous
        //Browse Feature classes
        public static IFeatureClass ShowBrowser(string Title, IGxObjectFilter Filter, int Handle)
        {
            try
            {
                IGxDialog utilDialog = null;
                utilDialog = new GxDialogClass();
                // Shows the catalog browse dialog for the window Handle, limited by Filter; when
                // no object comes back, the method returns null.
                IGxObject newObject = CatalogUtilities.BrowseForObject(Handle, Title, Properties.Resources.Open, "", Filter, out utilDialog);
                if (!(newObject == null))
                {
                    IName objName = newObject.InternalObjectName;
                    // The chosen object is opened from its name and cast to a feature class; an
                    // object of another kind makes the cast throw, and the catch returns null.
                    return (IFeatureClass)objName.Open();
                }
                return null;
            }
            catch (Exception e)
            {
                // The error is handed to ExceptionHandler with this class's namespace and is not
                // rethrown, so callers only see the null result.
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }
        #endregion
        #region DVOF_Functions
        public void UpdateDVOF(IFeatureClass pFC,string fileName,string sMapId)
        {
            IFeatureWorkspace pFWS = default(IFeatureWorkspace);
            int numFiles;
            string[] files;
            List<DvofObject> dvofList;
            try
            {
                // GetNumFiles returns 1, so files is a one-element array holding fileName, and the
                // parser reads fileName a single time.
                numFiles = GetNumFiles(fileName);
                files = GetFiles(fileName, numFiles);
                dvofList = ParseAndSortDVOFFile(fileName, numFiles);
                // A missing required field only triggers a warning and processing goes on; a later
                // FindField for that name returns -1, and the write that uses it fails inside that
                // helper's catch.
                if (pFC.Fields.FindField("OBJECTID") < 0 || pFC.Fields.FindField("fc_subtype") < 0 || pFC.Fields.FindField("LastUpdate") < 0 || pFC.Fields.FindField("ShowIt") < 0 || pFC.Fields.FindField("IsMult") < 0 || pFC.Fields.FindField("hgt") < 0 || pFC.Fields.FindField("elev") < 0 || pFC.Fields.FindField("client_key") < 0 || pFC.Fields.FindField("MAPID") < 0)
					MessageBox.Show(Properties.Resources.DVOFFC_Missing + Environment.NewLine,
						Properties.Resources.DVOF_FixRestart);
                // The workspace is reached through FeatureDataset, so pFC has to sit inside a
                // feature dataset for the update to run.
                pFWS = (IFeatureWorkspace)pFC.FeatureDataset.Workspace;
                EditSessionHelper sessionHelper = new EditSessionHelper((IWorkspaceEdit)pFC.FeatureDataset.Workspace);
                // All writes from PopulateDVOFs happen between StartEditing and StopEditing; an
                // exception in between skips StopEditing and goes straight to the catch.
                sessionHelper.StartEditing(false);
                if (PopulateDVOFs(pFC, dvofList,sMapId) == false)
                    MessageBox.Show(Properties.Resources.DVOF_NotPop);
                sessionHelper.StopEditing(true);
            }
            catch (Exception e)
            {
				ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
            }
        }

        /// <summary>
        /// Runs ChangeFC, then ShowHighestDVOFs whatever ChangeFC returned, and only after that
        /// reports ChangeFC's result. A null result, from a failed add or an exception in ChangeFC,
        /// shows no message and still returns true. ADD_ERROR, which ChangeFC returns only when the
        /// key dictionary is null, returns false.
        /// </summary>
        private static bool PopulateDVOFs(IFeatureClass pFC, List<DvofObject> ipDVOFList,string sMapId)
        {
            try
            {
                string retstring = null;           
                retstring = ChangeFC(pFC, ipDVOFList,sMapId);
                if (ShowHighestDVOFs(pFC,sMapId) == false)
                {
                    MessageBox.Show(Properties.Resources.DVOF_NotSelect);
                    return false;
                }
                if (retstring!=null)
                {
                    switch (retstring)
                    {
                        case "ADD_ERROR":
                            MessageBox.Show(Properties.Resources.DVOF_NotAddFC);
                            return false;
                        case "CHANGE":
                           MessageBox.Show(Properties.Resources.DVOF_FinishedProcess);
                            break;
                        case "NO_CHANGE":
                            MessageBox.Show(Properties.Resources.DVOF_NoChange);
                            break;
                    }
                }
               return true;
  
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);

            }
            return false;
        }


        /// <summary>
        /// Returns the feature whose OID sits at position index in OIDLongs, or null when index is
        /// not below maxFCount. ShowHighestDVOFs calls it with indexes running from FeatCount - 1
        /// down to 0.
        /// </summary>
        private static IFeature SortedFeature(IFeatureClass pFC, int[] OIDLongs, int maxFCount, int index)
        {
            try
            {
                if (maxFCount > index)
                    return pFC.GetFeature(OIDLongs[index]);
                else
                    return null;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }
        
        /// <summary>
        /// Merges the parsed records into one map's features. Each record is matched to an existing
        /// feature by client_key: a match goes to Changed and is stored only if a value differed,
        /// and a record without a match is added. The result is NO_CHANGE if nothing was written,
        /// CHANGE if at least one feature was stored or added, null after a failed add or an
        /// exception, and ADD_ERROR only when the dictionary is null.
        /// </summary>
        private static string ChangeFC(IFeatureClass pDvofFC, List<DvofObject> ipDVOFList,string sMapId)
        {
            try
            {
                Dictionary<string, int> pDVOFFCDictonary;
                IFeature pFeat;
                int pOID;
                int ic;
                string pClientKey;
                string strRetString = string.Empty;
                strRetString = "NO_CHANGE";
                pDVOFFCDictonary = GetDvofFCDictonary(pDvofFC,sMapId);
                if (pDVOFFCDictonary==null)
                {
                    return "ADD_ERROR";
                }
                for (ic = 0; ic < ipDVOFList.Count; ic++)
                {
                    // The key is the raw fixed-width id substring, so it must equal the stored
                    // client_key text exactly, including any padding spaces.
                    pClientKey = Convert.ToString(ipDVOFList[ic]._VOIDENT_FIELD);
                    if (pDVOFFCDictonary.ContainsKey(pClientKey))
                    {
                        pOID = pDVOFFCDictonary[pClientKey];
                        pFeat = pDvofFC.GetFeature(pOID);
                        if (Changed(pFeat, ipDVOFList[ic],sMapId))
                        {
                            pFeat.Store();
                            strRetString = "CHANGE";
                        }
                        // Removing the matched key means a later record with the same id is no
                        // longer found and is added as a new feature. Features whose key never
                        // appears in the list stay in the dictionary and are left untouched.
                        pDVOFFCDictonary.Remove(pClientKey);
                    }
                    else if (AddFeatureToFC(pDvofFC, ipDVOFList[ic],sMapId))
                        strRetString = "CHANGE";
                    else
                    {
                        strRetString = "ADD_ERROR";
                        // The first failed add stops the loop; features already stored or added
                        // before it remain written in the edit session.
                        break;
                    }
                }
                if (strRetString == "ADD_ERROR")
                    return null;
                else
                    return strRetString;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }
        /// <summary>
        /// Copies the parsed values onto an existing feature and returns true when a compared
        /// value differed, false otherwise or if an exception occurs; the caller stores the
        /// feature only when this returns true.
        /// </summary>
        private static bool Changed(IFeature pFeat, DvofObject ipDVOF,string sMapId)
        {
            IPoint pPoint;
            int iFC;
            double dBC;
            double dBC2;
            bool chgd = false;
            try
            {
                pPoint = ((IPoint)(pFeat.Shape));
                // Coordinates are compared after passing their string forms through
                // modUpdateFeatures.Left with length 7. For example, 45.504166 and 45.504199 both
                // give 45.5041, so the point is not moved and no change is flagged.
                dBC = System.Convert.ToDouble(modUpdateFeatures.Left(Convert.ToString(pPoint.Y), 7));
                dBC2 = System.Convert.ToDouble(modUpdateFeatures.Left(Convert.ToString(ipDVOF._LATITUDE_FIELD), 7));
                if (dBC != dBC2)
                {
                    pPoint.Y = (System.Convert.ToDouble(ipDVOF._LATITUDE_FIELD));
                    chgd = true;
                }
                dBC = System.Convert.ToDouble(modUpdateFeatures.Left(Convert.ToString(pPoint.X), 7));
                dBC2 = System.Convert.ToDouble(modUpdateFeatures.Left(Convert.ToString(ipDVOF._LONGITUDE_FIELD), 7));
                if (dBC != dBC2)
                {
                    pPoint.X=(System.Convert.ToDouble(ipDVOF._LONGITUDE_FIELD));
                    chgd = true;
                }
                pFeat.Shape = pPoint;

                //AHGT
                if (Convert.ToString(pFeat.Value[pFeat.Fields.FindField("hgt")]) != ipDVOF._HEIGHT_AGL_FIELD)
                {
                    pFeat.Value[pFeat.Fields.FindField("hgt")]= ipDVOF._HEIGHT_AGL_FIELD;
                    chgd = true;
                }
                //AMSL_ELEV 
                if ((ipDVOF._HEIGHT_AMSL_FIELD.IndexOf("UND") + 1) == 0)
                {
                    if (Convert.ToString(pFeat.Value[pFeat.Fields.FindField("elev")]) != ipDVOF._HEIGHT_AMSL_FIELD)
                    {
                        pFeat.Value[pFeat.Fields.FindField("elev")]= ipDVOF._HEIGHT_AMSL_FIELD;
                        chgd = true;
                    }
                }
                else if (Convert.ToDouble(pFeat.Value[pFeat.Fields.FindField("elev")]) != 0)
                {
                    pFeat.Value[pFeat.Fields.FindField("elev")]=0;
                    chgd = true;
                }              
                // A null fc_subtype is set to 0 without flagging a change, so it is saved only
                // when some other value also changed and the caller stores the feature.
                if(Utilities.GetValueIsNull(pFeat.Value[pFeat.Fields.FindField("fc_subtype")]))
                    pFeat.Value[pFeat.Fields.FindField("fc_subtype")]=0;
                //MapID
                if (Utilities.GetValueIsNull(pFeat.Value[pFeat.Fields.FindField("MapID")])||Convert.ToString(pFeat.Value[pFeat.Fields.FindField("MapID")]) !=sMapId)
                {
                    pFeat.Value[pFeat.Fields.FindField("MapID")] = sMapId;
                    chgd = true;
                
                }
                
                //Last Update
                if (chgd == true)
                    pFeat.Value[pFeat.Fields.FindField("LastUpdate")]= System.DateTime.Now;

                return chgd;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return false;
            }
        }
        /// <summary>
        /// Creates and stores a new feature from one record, with the parse-time text in LastUpdate
        /// and fc_subtype 0. Any failure returns false, which makes ChangeFC stop processing.
        /// </summary>
        private static bool AddFeatureToFC(IFeatureClass pFC, DvofObject oDVOF,string sMapId)
        {
            try
            {
                IFeature pFeat;
                IPoint pPoint;
                ISpatialReferenceFactory pSpatRefFact = new SpatialReferenceEnvironmentClass();
                IProjectedCoordinateSystem pPrjCoordSys = null;
                pPrjCoordSys = pSpatRefFact.CreateProjectedCoordinateSystem(53004);
                ISpatialReference pSpatRef = pPrjCoordSys;

                pPoint = new ESRI.ArcGIS.Geometry.PointClass();
                // Latitude goes to Y and longitude to X, the same pairing that Changed compares.
                pPoint.Y= System.Convert.ToDouble(oDVOF._LATITUDE_FIELD);
                pPoint.X=System.Convert.ToDouble(oDVOF._LONGITUDE_FIELD);

                pFeat = pFC.CreateFeature();
                pFeat.Shape = pPoint;

                pFeat.set_Value(pFeat.Fields.FindField("client_key"), oDVOF._VOIDENT_FIELD);
                
                pFeat.set_Value(pFeat.Fields.FindField("LastUpdate"), oDVOF._LASTUPDATE_FIELD);
                // hgt and elev are converted to double here, so non-numeric height text throws and
                // the add fails.
                pFeat.set_Value(pFeat.Fields.FindField("hgt"),System.Convert.ToDouble(oDVOF._HEIGHT_AGL_FIELD));
                if (((oDVOF._HEIGHT_AMSL_FIELD.IndexOf("UND")) + 1) == 0)
                {
                    pFeat.set_Value(pFeat.Fields.FindField("elev"),System.Convert.ToDouble(oDVOF._HEIGHT_AMSL_FIELD));
                }
                else
                {
                    pFeat.set_Value(pFeat.Fields.FindField("elev"),0);
                }
                pFeat.set_Value(pFeat.Fields.FindField("fc_subtype"),0);
                // Map ID
                pFeat.set_Value(pFeat.Fields.FindField("MAPID"), sMapId);
                pFeat.Store();
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return false;
            }
        }
        /// <summary>
        /// Returns the OIDs of this map's rows sorted ascending by fieldString, in an array of
        /// length maxFCount. The caller passes the count from the same MAPID filter, so the array
        /// is filled exactly.
        /// </summary>
        private static int[] GetFCSortedOIDs(IFeatureClass pFC, int maxFCount, string fieldString, int fieldLength,string sMapId)
        {
            try
            {
                ITableSort pTableSort;
                int i;
                int[] OIDLongs = new int[maxFCount];
                IQueryFilter pQFilter = new QueryFilterClass();
                pQFilter.SubFields = "MAPID";
                // Single quotes in the map id are doubled, so the id stays inside the SQL string
                // literal.
                pQFilter.WhereClause = "MAPID = '" + sMapId.Replace("'", "''") + "'";
                pTableSort = new ESRI.ArcGIS.Geodatabase.TableSortClass();
                pTableSort.Fields = fieldString;
                pTableSort.set_Ascending(fieldString, true);
                pTableSort.QueryFilter = pQFilter;
                pTableSort.Table = (ITable)pFC;
                // Sort(null) runs without a progress tracker; Rows then returns the rows in the
                // sorted order.
                pTableSort.Sort(null);
                ICursor pCursor = pTableSort.Rows;
                IRow pRow = pCursor.NextRow();
                i = 0;
                while (!(pRow == null))
                {
                    OIDLongs[i] = pRow.OID;
                    i++;
                    if (!(pRow == null))
                    {
                        // Each row is released as soon as its OID is copied, so COM row objects do
                        // not pile up over a long cursor.
                        Marshal.ReleaseComObject(pRow);
                        pRow = null;
                    }
                    pRow = pCursor.NextRow();
                }
                return OIDLongs;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }

        /// <summary>
        /// Decides which points of one map are shown. Every feature first gets ShowIt = 1; then
        /// features are visited from highest to lowest elev, and each one still shown hides every
        /// shown feature within BUFFER_DISTANCE, itself included, and is shown again at the end.
        /// Example: A (elev 300) and B (200) lie within range and C (100) is far off. A hides A and
        /// B, lun = 2, so A gets IsMult = 1. B is now hidden and is skipped. C hides only itself,
        /// lun = 1, so IsMult = 0. The closing loops restore A and C, and B stays hidden.
        /// </summary>
        private static bool ShowHighestDVOFs(IFeatureClass pFC,string sMapId)
        {
            try
            {
                ITopologicalOperator tarTopoOperator = null;               
                IFeatureCursor pFCursor = null;
                IFeature pFeat = null;
                IFeature pSearchFeat = null;
                IPoint pHeightPoint = null;
                ISpatialReference pOutSpatRef = null;
                ISpatialReference pSpatRef = null;
                IGeographicCoordinateSystem utilWGS84 = null;
                IProjectedCoordinateSystem utilWMC = null;
               
                int elev;
                int wx;
                int lun;
                SpatialReferenceEnvironment utilEnv = new SpatialReferenceEnvironmentClass();
                // Distances are measured after projecting points into the system created from code
                // 53004, so BUFFER_DISTANCE is in that system's units.
                utilWMC = (IProjectedCoordinateSystem)utilEnv.CreateProjectedCoordinateSystem(53004);
                utilWGS84 = (IGeographicCoordinateSystem)utilEnv.CreateGeographicCoordinateSystem((int)(esriSRGeoCSType.esriSRGeoCS_WGS1984));
                pSpatRef = utilWGS84;
                pOutSpatRef = utilWMC;
                IQueryFilter pQFilter = new QueryFilterClass();
                pQFilter.SubFields = "*";
                pQFilter.WhereClause = "MAPID = '" + sMapId.Replace("'", "''") + "'";
                ISpatialFilter pSFilter = new SpatialFilterClass();
                pSFilter.GeometryField = pFC.ShapeFieldName;
                pSFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelEnvelopeIntersects;
                pSFilter.SubFields = "*";
                // Only features that are still shown on this map are candidates for hiding.
                pSFilter.WhereClause = "ShowIt = " + 1 + " AND MAPID = '" + sMapId.Replace("'", "''") + "'";
                pSFilter.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
                
                IEnvelope pEnv = new EnvelopeClass();

                pFCursor = (IFeatureCursor)pFC.Update(pQFilter,false);
                pFeat = pFCursor.NextFeature();
                // With no features on this map there is nothing to thin, and the method reports
                // success.
                if (pFeat is IFeature == false)
                {
                    return true;
                }
                pSFilter.set_OutputSpatialReference(pSFilter.GeometryField, pFeat.Shape.SpatialReference);
                while (!(pFeat == null))
                {
                    pFeat.set_Value(pFeat.Fields.FindField("ShowIt"), 1);
                    pFCursor.UpdateFeature(pFeat);
                    if (!(pFeat == null))
                    {
                        Marshal.ReleaseComObject(pFeat);
                        pFeat = null;
                    }
                    pFeat = pFCursor.NextFeature();
                }
                int[] dOIDs = null;
                int[] elevOIDs;
                int[] FeatOIDs;
                int FeatCount;
                int FeatMax = 0;
                int dOIDCount;
                int dOIDMax;
                IQueryFilter pQFilter2 = new QueryFilterClass();
                pQFilter2.SubFields = "MAPID";
                pQFilter2.WhereClause = "MAPID = '" + sMapId.Replace("'", "''") + "'";
                // FeatCount sizes the sorted OID array and both result arrays. Each feature lands
                // in at most one of elevOIDs and FeatOIDs, so neither array overflows.
                FeatCount = pFC.FeatureCount(pQFilter2);
                dOIDMax = 0;
                dOIDCount = 0;
                elevOIDs = new int[FeatCount];
                FeatOIDs = new int[FeatCount];
                if (FeatCount != 0)
                    dOIDs = GetFCSortedOIDs(pFC, FeatCount, "elev", 2,sMapId);
                // Walking the ascending elev order backwards visits the highest elevation first,
                // so the tallest point in a cluster is the one kept.
                for (wx = FeatCount - 1; wx >= 0; wx--)
                {
                    pSearchFeat = SortedFeature(pFC, dOIDs, FeatCount,wx);
                    // A feature hidden by a higher neighbour earlier in this loop is skipped.
                    if ((System.Convert.ToInt32(pSearchFeat.Value[pSearchFeat.Fields.FindField("ShowIt")])) == 1)
                    {
                        pHeightPoint = (IPoint)pSearchFeat.ShapeCopy;
                        pHeightPoint.SpatialReference = (pSearchFeat.Shape.SpatialReference);
                        pHeightPoint.Project(pOutSpatRef);
                        // The envelope, grown by BUFFER_DISTANCE on each side, only narrows the
                        // search; the circular buffer below makes the exact distance test.
                        pEnv = pHeightPoint.Envelope; pEnv.Expand(mod_GlobalVars.BUFFER_DISTANCE, mod_GlobalVars.BUFFER_DISTANCE, false);
                        pSFilter.Geometry = pEnv;
                        pFCursor = (IFeatureCursor)pFC.Update(pSFilter,false);
                        pFeat = pFCursor.NextFeature();
                        tarTopoOperator =(ITopologicalOperator)pHeightPoint;
                        tarTopoOperator =(ITopologicalOperator)tarTopoOperator.Buffer(mod_GlobalVars.BUFFER_DISTANCE);
                        lun = 0;
                        while (!(pFeat == null))
                        {
                            pHeightPoint = (IPoint)pFeat.ShapeCopy;
                            pHeightPoint.SpatialReference = (pFeat.Shape.SpatialReference);
                            pHeightPoint.Project(pOutSpatRef);
                            // Intersecting a point with the buffer polygon at dimension 0 gives an
                            // empty result when the point lies outside, so only points within
                            // range are hidden.
                            if (!(tarTopoOperator.Intersect(pHeightPoint, esriGeometryDimension.esriGeometry0Dimension).IsEmpty))
                            {
                                // This also hides pSearchFeat itself, because its own point lies
                                // inside its buffer, and lun counts it too.
                                pFeat.set_Value(pFeat.Fields.FindField("ShowIt"), 0);
                                lun = lun + 1;
                                pFeat.Store();
                            }
                            if (!(pFeat == null))
                            {
                                Marshal.ReleaseComObject(pFeat);
                                pFeat = null;
                            }
                            pFeat = pFCursor.NextFeature();
                        }
                        if (!(lun < 1))
                        {
                            // lun == 1 means only the feature itself was in range, so IsMult = 0.
                            // A higher lun means it covers neighbours, so IsMult = 1. The two
                            // cases are recorded in separate OID lists.
                            if (lun == 1)
                            {
                                pSearchFeat.set_Value(pSearchFeat.Fields.FindField("IsMult"), 0);
                                elevOIDs[dOIDMax] = pSearchFeat.OID;
                                dOIDMax ++;
                                pSearchFeat.Store();
                            }
                            else
                            {
                                pSearchFeat.set_Value(pSearchFeat.Fields.FindField("IsMult"), 1);
                                FeatOIDs[dOIDCount] = pSearchFeat.OID;
                                dOIDCount ++;
                                pSearchFeat.Store();
                            }
                        }
                        
                    }
                }
                // Each search feature was hidden by its own pass, so both lists are shown again
                // here, while the neighbours they hid keep ShowIt = 0.
                for (wx = 0; wx <= dOIDCount - 1; wx++)
                {
                    pSearchFeat = pFC.GetFeature(FeatOIDs[wx]);
                    pSearchFeat.set_Value(pSearchFeat.Fields.FindField("ShowIt"), 1);
                    pSearchFeat.Store();
                }
                for (wx = 0; wx <= dOIDMax - 1; wx++)
                {
                    pSearchFeat = pFC.GetFeature(elevOIDs[wx]);
                    pSearchFeat.set_Value(pSearchFeat.Fields.FindField("ShowIt"), 1);
                    pSearchFeat.Store();
                }
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return false;
            }
        }
        #endregion
        #region Miscellaneous_Functions

        /// <summary>
        /// Turns 8-character text of degrees (3), minutes (2), seconds (2) and a hemisphere letter
        /// into signed decimal degrees, padding 7-character text with a leading 0. Example: 453015N
        /// becomes 0453015N, giving 45 + 30/60 + 15/3600 = 45.504166..., positive for N; 1234530W
        /// gives -123.758333.... Other lengths show a message but are still parsed. A letter other
        /// than N, S, E or W shows a message and returns 0.0, as does any parse exception.
        /// </summary>
        private static double ConvertCoords(string coordinate)
        {
            try
            {
                if (coordinate.Length == 7)
                {
                    coordinate = "0" + coordinate;
                }
                else if (coordinate.Length != 8)
                {
                    MessageBox.Show(Properties.Resources.DVOF_UnValicCoord);
                }
                double dpt = Convert.ToDouble(modUpdateFeatures.Left(coordinate, 3)) + Convert.ToDouble(modUpdateFeatures.Right(modUpdateFeatures.Left(coordinate, 5), 2))/60 + Convert.ToDouble(modUpdateFeatures.Right(modUpdateFeatures.Left(coordinate, 7), 2))/3600;
                if (modUpdateFeatures.Right(coordinate, 1).ToUpper() == "S" || modUpdateFeatures.Right(coordinate, 1).ToUpper() == "W")
                    return -dpt;
                else if (modUpdateFeatures.Right(coordinate, 1).ToUpper() != "N" && modUpdateFeatures.Right(coordinate, 1).ToUpper() != "E")
                {
                    MessageBox.Show(Properties.Resources.DVOF_UnValicCoord);
                    return 0.0;
                }
                else
                {
                    return dpt;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
            }
            return 0.0;
        }

        /// <summary>
        /// Returns 1 whatever fileName holds, so the single-file branch of GetFiles is taken and
        /// the file loop in ParseAndSortDVOFFile runs once.
        /// </summary>
        private static int GetNumFiles(string fileName)
        {
            try
            {
                int retVal;
                retVal = 1;
                return retVal;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return 0;
            }
        }

        /// <summary>
        /// When numFiles is above 1, fileName is read as space-separated tokens, and the first
        /// token is a prefix joined to each of the following tokens. Example: C:\dir\ a.txt b.txt
        /// with numFiles 2 gives the prefix C:\dir\ and then C:\dir\a.txt and C:\dir\b.txt.
        /// </summary>
        private static string[] GetFiles(string fileName, int numFiles)
        {
            try
            {
                string[] array1 = new string[numFiles];
                string sLagFile;
                int aNumber;
                sLagFile = String.Empty;
                if (numFiles == 1)
                {
                    array1[0] = fileName;
                    return array1;
                }
                else
                    for (aNumber = -1; aNumber <= (numFiles - 1); aNumber++)
                    {
                        if (aNumber == -1)
                        {
                            sLagFile = fileName.Substring(0, (FirstLeftSpace(fileName) - 1));
                        }
                        else
                            array1[aNumber] = sLagFile + fileName.Substring(0, (FirstLeftSpace(fileName) - 1));
                        if (aNumber != numFiles - 1)
                        {
                            // This cuts off the token just consumed together with its space; the
                            // last token is not cut because nothing follows it.
                            fileName = fileName.Substring(fileName.Length - (fileName.Length - FirstLeftSpace(fileName)));
                        }
                    }
                return array1;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }

        /// <summary>
        /// Returns the 1-based position of the first space, or Length + 1 when there is none, so
        /// the position minus 1 is always the length of the first token.
        /// </summary>
        private static int FirstLeftSpace(string str_Renamed)
        {
            try
            {
                int i;
                for (i = 1; i <= str_Renamed.Length; i++)
                    if (str_Renamed.Substring(i - 1, 1) == " ")
                        return i;
                return str_Renamed.Length + 1;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return -1;
            }

        }
        /// <summary>
        /// Reads every line longer than MIN_NUM_DVOF_CHARS into a DvofObject and returns the
        /// objects ordered by PLTSAlphanumericComparer over their ToString keys; any exception
        /// returns null.
        /// </summary>
        private static List<DvofObject> ParseAndSortDVOFFile(string files, int numFiles)
        {
            try
            {
                string inputString = string.Empty;
                List<string> result = new List<string>();
                List<DvofObject> sortedDvofList = new List<DvofObject>();
                int count = 0, i = 0;
                StreamReader fileReader = new StreamReader(files);                
                PLTSAlphanumericComparer testComparer = new PLTSAlphanumericComparer();
                SortedList<string, DvofObject> sortedObject = new SortedList<string, DvofObject>(testComparer);

                List<DVOFFeature> DVOFFeatureList = new List<DVOFFeature>();
                ISpatialReference utilWGS84 = null;
                ISpatialReference utilWMC = null;
                IGeographicCoordinateSystem utilGCS = null;
                IProjectedCoordinateSystem utilPCS = null;
                int x;
                int lun = 0;                
                SpatialReferenceEnvironment utilEnv = new SpatialReferenceEnvironmentClass();
                utilPCS = (IProjectedCoordinateSystem)utilEnv.CreateProjectedCoordinateSystem(53004);
                utilGCS = (IGeographicCoordinateSystem)utilEnv.CreateGeographicCoordinateSystem((int)(esriSRGeoCSType.esriSRGeoCS_WGS1984));
                utilWGS84 = utilGCS;
                utilWMC = utilPCS;
                ISpatialReference pWGSScref = GeometryUtilities.SpatialReference_GetWGS1984();

                
                for (i = 0; i <= numFiles - 1; i++)
                {
                    fileReader = File.OpenText(files);
                    while ((inputString = fileReader.ReadLine()) != null)
                    {
                        if (inputString.Length > mod_GlobalVars.MIN_NUM_DVOF_CHARS)
                        {

                            DVOFFeature ipDVOFFeat =new DVOFFeature(inputString, pWGSScref, utilPCS);

                            DvofObject unsortedObject= new DvofObject(inputString);
                            
                            // SortedList.Add throws on a duplicate key, so two lines giving the
                            // same id, heights and coordinates make the whole parse return null.
                            sortedObject.Add(unsortedObject.ToString(), unsortedObject);
                            count=count + 1;
                        }
                    }
                    fileReader.Close();
                }
                foreach (string sKey in sortedObject.Keys)
                {
                    sortedDvofList.Add(sortedObject[sKey]);
                }
                return sortedDvofList;
           
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }
        /// <summary>
        /// Maps client_key text to OID for every feature of the map. The recycling cursor reuses
        /// one feature object, which works here because only the OID and the key text are copied
        /// out. When several features share a key, the first one returned keeps the entry.
        /// </summary>
        private static Dictionary<string, int> GetDvofFCDictonary(IFeatureClass pDvofFC, string sMapId)
        {
            Dictionary<string, int> pDVOFFCDictonary;
            IQueryFilter pQF;
            IFeatureCursor pFCursor = null;
            IFeature pFeat = null;
            int iCK;
            int iFC;
            string pClientKey;
            try
            {                
                iCK = pDvofFC.Fields.FindField("client_key");
                pDVOFFCDictonary = new Dictionary<string, int>();
                
                pQF = new QueryFilterClass();
                pQF.SubFields=pDvofFC.OIDFieldName + ", client_key" + " ,MAPID";
                pQF.WhereClause = "MAPID = '" + sMapId.Replace("'", "''") + "'";
                pFCursor = pDvofFC.Search(pQF, true);
                if (!(pFeat == null))
                {
                    Marshal.ReleaseComObject(pFeat);
                    pFeat = null;
                }
                pFeat = pFCursor.NextFeature();
                while (!(pFeat == null))
                {
                    string fd;
                    iFC = pFeat.OID;
                    fd= Convert.ToString((pFeat.Value[iCK]));
                    if(!(pDVOFFCDictonary.ContainsKey(fd)))
                        pDVOFFCDictonary.Add(fd, iFC);
                       
                    if (!(pFeat == null))
                    {
                        Marshal.ReleaseComObject(pFeat);
                        pFeat = null;
                    }
                    pFeat = pFCursor.NextFeature();

                }
                return pDVOFFCDictonary;               
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, e);
                return null;
            }
        }
        #endregion
        /// <summary>
        /// One record cut from a fixed-width line: the id from column 0, AGL height from 43, AMSL
        /// height from 47, latitude from 27 and longitude from 35, with widths taken from
        /// mod_GlobalVars. A line too short for these ranges makes Substring throw.
        /// </summary>
        public class DvofObject
        {
            public string _VOIDENT_FIELD
            { get; private set; }
            public string _HEIGHT_AGL_FIELD
            { get; private set; }
            public string _HEIGHT_AMSL_FIELD
            { get; private set; }
            public double _LATITUDE_FIELD
            { get; private set; }
            public double _LONGITUDE_FIELD
            { get; private set; }
            public string _LASTUPDATE_FIELD
            { get; private set; }
            public DvofObject(string unshorted)
            {
                _VOIDENT_FIELD = unshorted.Substring(0, mod_GlobalVars.VOIDENT_LENGTH);
                _HEIGHT_AGL_FIELD = unshorted.Substring(43, mod_GlobalVars.HEIGHT_AGL_LENGTH);
                _HEIGHT_AMSL_FIELD = unshorted.Substring(47, mod_GlobalVars.HEIGHT_AMSL_LENGTH);
                _LATITUDE_FIELD = ConvertCoords(unshorted.Substring(27, mod_GlobalVars.LATITUDE_LENGTH));
                _LONGITUDE_FIELD = ConvertCoords(unshorted.Substring(35, mod_GlobalVars.LONGITUDE_LENGTH));
                // The update stamp is the local time at parsing, stored as text, which
                // AddFeatureToFC writes to LastUpdate.
                _LASTUPDATE_FIELD = DateTime.Now.ToString();
            }
            public override string ToString()
            {
                // This string is the sort key in ParseAndSortDVOFFile, so identical records
                // produce the same key.
                return _VOIDENT_FIELD + _HEIGHT_AGL_FIELD + _HEIGHT_AMSL_FIELD + _LATITUDE_FIELD.ToString() + _LONGITUDE_FIELD.ToString();
            }

        }
    }
}
