/*
 * Recomputes the combined ATS route identifier label stored on ATSRoutes features, one map
 * instance at a time, inside a single edit session. Init must run before Execute, because it
 * supplies the instance list, the cancel tracker and the progressor. Validate checks the
 * connections that the constructor captured. For each instance, Execute reads the matching
 * segments once and groups those that share waypoints (in either order) and a compatible direction
 * through ATSIdentConcatRowComparer, collecting each group's distinct idents. It then walks the
 * same segments with an update cursor, writing the joined idents to ident_concat and giving the
 * first member of each group MidSegLabelStatus 1 and later members 0.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using System.Collections;
using ESRI.Production.Desktop;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using System.Linq;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Engine;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using resources = ESRI.Production.Aviation.WelreTo.Properties.Resources;
using Runtime = System.Runtime;
namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// COM-visible process class; Reg and Unreg register it in the aero process component category
    /// under this GUID.
    /// </summary>
    [System.Runtime.InteropServices.Guid("75F7B05A-8CBF-421D-896C-99D21EE4040C")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]

    /// <summary>
    /// Description: update the ATS ident concatenation
    /// </summary>
    public class AeroATSIdentConcat : IAeroProcess
    {
        /// <summary>
        /// Separator used to join idents before and after ATSDBUtils.CombineIdents; commas in the
        /// final label are later turned into spaces.
        /// </summary>
        private const string m_sDELIMITER = ",";
        private const string m_sDELIMITER2 = " ";

        /// <summary>
        /// These references are read once in the constructor. The product library and PCat
        /// environment stay null when no production database is found, which Validate then reports
        /// as InvalidInput, through a caught exception in the library's case.
        /// </summary>
        private IProductionDatabase m_pProductionDatabase;
        private IProductLibrary m_pProductLibrary;
        private IPCatEnvironment m_pPCatEnvironment;
        /// <summary>
        /// Set by Init; Execute and Validate both read it, so Init has to be called before either.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList;
        /// <summary>
        /// Taken from the cancel tracker's progressor with "as", so it is null when that progressor
        /// is not an IStepProgressor.
        /// </summary>
        private IStepProgressor m_pStepProg;
        private ITrackCancel m_pTrackCancel;
        /// <summary>
        /// Exceptions are passed to ExceptionHandler and not rethrown, so a failed lookup leaves
        /// the fields null instead of stopping construction.
        /// </summary>
        public AeroATSIdentConcat()
        {
            try
            {
                m_pProductionDatabase = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase;
                if (m_pProductionDatabase != null)
                {
                    m_pProductLibrary = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductLibrary;
                    m_pPCatEnvironment = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroATSIdentConcat).Namespace, ex);
            }
        }


        #region IAeroProcess Member

        public string Description
        {
            get {
                return resources.ATSIdentsConcat;
            }
        }

        /// <summary>
        /// Returns Failure for an empty instance list or any exception, Cancelled when a cancel is
        /// seen between instances, and Succeeded otherwise.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            try
            {
                // A null list throws here and ends as Failure in the catch; Validate rejects a
                // null list first.
                if (m_ipPCatInstanceList.Count == 0)
                { 
                    return aeroProcessExecuteResult.aeroProcessExecuteResultFailure;
                }
                bool bisFail = false;
                IFeatureClass pFeatClass;
                IFeatureWorkspace pFWorkspace = m_pProductionDatabase.Workspace as IFeatureWorkspace;
                // The feature class is opened from the production workspace; pFWorkspace is taken
                // from the same database and is only released at the end.
                pFeatClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");

                // Each name is looked up once. ATSIdentConcatRow reads its values through the
                // resulting name-to-index map, and the writes below use it for MidSegLabelStatus,
                // ident_concat and LastUpdate.
                string[] PolyLineWorkflowProcessFields = new string[] { "wpt1_key", "wpt2_key", "lower_limit", "upper_limit", "min_alt_east", "min_alt_west",
                                                                            "ats_ident", "client_key", "ident_concat", "freq_class", "ChartType", "MidSegLabelStatus",
                                                                            "no_rpt", "total_dist", "distance", "fc_subtype", "LastUpdate", "direction" };
                Dictionary<string, int> DicWorkflowProcessFields = SummaryTableUtilities.GetFieldIndices(pFeatClass.Fields, PolyLineWorkflowProcessFields, true);
                EditSessionHelper pEditHelper = new EditSessionHelper(pFeatClass);
                // Every Store call for every instance happens inside this one session, so the
                // single StopEditing call at the end settles the outcome for all of them.
                pEditHelper.StartEditing(true);

                IFeatureCursor pFeatCursor = null;
                string strTempChartType = string.Empty;
                string special_exclusion_clause = string.Empty;
                IRow pRowAtsRoute = null;
                ICursor pCursor2 = null;
                IQueryFilter pQfChartType = null;
                IQueryFilter2 pQueryFilter = null;
                // The loop ends early once a cancel check at the end of an iteration sets bisFail.
                for (int i = 0; i < m_ipPCatInstanceList.Count && !bisFail; i++)
                {

                    int intTotalRecords;
                    IPCatInstance aPcat = m_ipPCatInstanceList.Item(i);
                    string strExpression;
                    string strExpression1;

                    // get the chart type from the ATSRoutes class
                    string strMapID = aPcat.PCatID.Path;
                    // Doubling single quotes lets the path sit inside a SQL string literal, e.g.
                    // A'B becomes A''B; a null path becomes an empty literal.
                    string strMapIDSql = (strMapID ?? "").Replace("'", "''");
                    string strAreaFeatureClassName = aPcat.PCatID.ClassName;
                    // Only the first ATSRoutes row with this MAPID is read, to learn the chart
                    // type; if there is no such row, the whole instance is skipped.
                    pQfChartType = new QueryFilterClass();
                    pQfChartType.SubFields = "ChartType";
                    pQfChartType.WhereClause = "MAPID = '" + strMapIDSql + "'";
                    pCursor2 = (pFeatClass.Search(pQfChartType, true) as ICursor);

                    pRowAtsRoute = pCursor2.NextRow();
                    Dictionary<ATSIdentConcatRow, List<string>> storeData_ATSIdentConcatRow = new Dictionary<ATSIdentConcatRow, List< string>>(new ATSIdentConcatRowComparer());
                    if (pRowAtsRoute != null)
                    {
                        object o = pRowAtsRoute.get_Value(pRowAtsRoute.Fields.FindField("ChartType"));
                        string stro = o.ToString();
                        // strTempChartType is declared outside the loop, so a null or empty
                        // ChartType keeps the value left by the previous instance.
                        if (!Utilities.GetValueIsNull(stro))
                            strTempChartType = stro;

                        // H charts keep flight levels H and B, and L charts keep L and B; any
                        // other chart type adds no flight-level condition.
                        if (strTempChartType == "H")
                        {
                            strExpression = " AND (Flt_Level = 'H' OR Flt_Level = 'B')";
                        }
                        else if (strTempChartType == "L")
                        {
                            strExpression = " AND (Flt_Level = 'L' OR Flt_Level = 'B')";
                        }
                        else
                        {
                            strExpression = "";
                        }

                        pQueryFilter = new QueryFilterClass() as IQueryFilter2;

                        // For an H chart this builds MAPID = 'X' AND FC_SUBTYPE <> 7 AND
                        // FC_SUBTYPE <> 8 AND (Flt_Level = 'H' OR Flt_Level = 'B'). Placeholder 2
                        // is the escaped path and placeholder 3 is the flight-level suffix, which
                        // may be empty.
                        strExpression1 = string.Format("{0} = '{2}' AND {1} <> 7 AND {1} <> 8{3}",
                            "MAPID",
                            "FC_SUBTYPE",
                            strMapIDSql,
                            strExpression);

                        // Drops segments whose SPECIAL_EXCLUSION equals the code CartoEnv returns
                        // for this instance's class name. Rows where it is null are kept
                        // explicitly, because in SQL a plain <> comparison never matches null.
                        if (pRowAtsRoute.Fields.FindField("SPECIAL_EXCLUSION") > -1)
                        {
                            special_exclusion_clause = "(SPECIAL_EXCLUSION <> " + ((int)CartoEnv.GetExclusionCode(strAreaFeatureClassName)).ToString() + " OR SPECIAL_EXCLUSION IS NULL)";
                        }
                        if (!string.IsNullOrEmpty(special_exclusion_clause))
                        {
                            strExpression1 += " AND " + special_exclusion_clause;
                        }

                        pQueryFilter.WhereClause = strExpression1;
                        pFeatCursor = pFeatClass.Search(pQueryFilter, true);

                        // The count uses the same filter as both cursors, so the progressor range
                        // matches the features they visit.
                        intTotalRecords = pFeatClass.FeatureCount(pQueryFilter);

                        m_pStepProg.Message = resources.ATSIdentsConcat + "-" + strMapID;
                        m_pStepProg.MinRange = 0;
                        m_pStepProg.Position = 0;
                        // A zero count still gets MaxRange 1, so the progressor never has an empty
                        // range.
                        if (intTotalRecords <= 0)
                        {
                            m_pStepProg.MaxRange = 1;
                        }
                        else
                        {
                            m_pStepProg.MaxRange = (intTotalRecords);
                        }
                        m_pStepProg.StepValue = 1;
                        m_pStepProg.Show();
                        // First pass, over a recycling read-only cursor: ATSIdentConcatRow copies
                        // the values it needs, so each recycled feature can be released right
                        // away.
                        IFeature aFeature = pFeatCursor.NextFeature();
                        while (aFeature != null)
                        {
                            ATSIdentConcatRow tmp = new ATSIdentConcatRow(aFeature as IRow, DicWorkflowProcessFields);
                            List<string> straIdentConcat = null;
                            // A feature that matches a stored key joins that key's ident list. An
                            // R11_AS_ATSRoutes feature instead replaces the group's list with a
                            // fresh one holding only its own ident. Assigning through the indexer
                            // keeps the first stored key and swaps only the value. Off-route and
                            // MOA rows never compare equal, so each one is added under its own
                            // key.
                            if (storeData_ATSIdentConcatRow.ContainsKey(tmp) && tmp.FC_Subtype != (int)R4R11CartoUtils.R4R11FCSubtype.R11_AS_ATSRoutes)
                            {                                
                                straIdentConcat = storeData_ATSIdentConcatRow[tmp];
                            }
                            else
                            {                                
                                straIdentConcat = new List<string>();
                            }
                            // Repeated idents within a group are kept once, e.g. segments with V1,
                            // V1 and V2 give [V1, V2].
                            if (!straIdentConcat.Contains(tmp.Ident))
                            {
                                straIdentConcat.Add(tmp.Ident);
                            }
                            storeData_ATSIdentConcatRow[tmp] = straIdentConcat;
                            Runtime.InteropServices.Marshal.ReleaseComObject(aFeature);
                            aFeature = null;
                            aFeature = pFeatCursor.NextFeature();
                        }
                        Runtime.InteropServices.Marshal.ReleaseComObject(pFeatCursor);
                        pFeatCursor = null;

                        // Second pass: the same filter is run again with a non-recycling update
                        // cursor, and its visit order decides which member of a group is written
                        // first.
                        pFeatCursor = pFeatClass.Update(pQueryFilter, false);

                        aFeature = pFeatCursor.NextFeature();

                        PLTSAlphanumericComparer pComparer = new PLTSAlphanumericComparer();
                        // Caches the finished label per group. The first feature of a group
                        // computes it and takes MidSegLabelStatus 1; each later match reuses it
                        // and takes 0.
                        Dictionary<ATSIdentConcatRow, string> storeData_ATSIdentConcatString = new Dictionary<ATSIdentConcatRow, string>(new ATSIdentConcatRowComparer());
                        int countEditWrite = 0;
                        while (aFeature != null)
                        {
                            ATSIdentConcatRow tmpRow = new ATSIdentConcatRow(aFeature as IRow, DicWorkflowProcessFields);
                            string strNewIdentConcat = "";
                            if (storeData_ATSIdentConcatString.ContainsKey(tmpRow))
                            {
                                strNewIdentConcat = storeData_ATSIdentConcatString[tmpRow];
                                // Store runs only when the status or the text differs, so a rerun
                                // on unchanged data writes nothing and leaves LastUpdate as it
                                // was.
                                if ((tmpRow.MidSegLabelStatus != 0) || (tmpRow.Ident_Concat != strNewIdentConcat))
                                {
                                    aFeature.set_Value(DicWorkflowProcessFields["MidSegLabelStatus"], 0);
                                    aFeature.set_Value(DicWorkflowProcessFields["ident_concat"], strNewIdentConcat);
                                    aFeature.set_Value(DicWorkflowProcessFields["LastUpdate"], DateTime.Now);

                                    aFeature.Store();
                                    ++countEditWrite;
                                }
                            }
                            else if (storeData_ATSIdentConcatRow.ContainsKey(tmpRow))
                            {
                                List<string> tmpAllIDs = storeData_ATSIdentConcatRow[tmpRow];
                                // With several idents, the list is sorted with
                                // PLTSAlphanumericComparer, joined with commas, passed through
                                // ATSDBUtils.CombineIdents, split on commas and sorted again. The
                                // final order therefore follows the comparer whatever order
                                // CombineIdents returns. The first Sort reorders the list stored
                                // in the first-pass dictionary itself.
                                if (tmpAllIDs.Count > 1)
                                {
                                    tmpAllIDs.Sort(pComparer);
                                    string strTempAllIDs = String.Join(m_sDELIMITER, tmpAllIDs.ToArray());

                                    string strConcatenatedIdents = ATSDBUtils.CombineIdents(strTempAllIDs);

                                    tmpAllIDs = strConcatenatedIdents.Split(',').ToList();
                                    tmpAllIDs.Sort(pComparer);
                                    strNewIdentConcat = string.Join(m_sDELIMITER, tmpAllIDs.ToArray()).Trim();
                                }
                                else
                                {

                                    // A single ident is used as is, without a CombineIdents call.
                                    strNewIdentConcat = tmpRow.Ident;
                                }

                                // The label is stored space-separated, e.g. J5,V12 becomes J5 V12;
                                // the comparison below checks this form against the stored
                                // ident_concat.
                                strNewIdentConcat = strNewIdentConcat.Replace(",", " ");

                                if ((tmpRow.MidSegLabelStatus != 1) || (tmpRow.Ident_Concat != strNewIdentConcat))
                                {
                                    aFeature.set_Value(DicWorkflowProcessFields["MidSegLabelStatus"], 1);
                                    aFeature.set_Value(DicWorkflowProcessFields["ident_concat"], strNewIdentConcat);
                                    aFeature.set_Value(DicWorkflowProcessFields["LastUpdate"], DateTime.Now);
                                    aFeature.Store();

                                    ++countEditWrite;
                                }
                                // Add cannot hit a duplicate here, because this branch runs only
                                // when the cache has no match for tmpRow.
                                storeData_ATSIdentConcatString.Add(tmpRow, strNewIdentConcat);
                            }
                            else
                            {
                                // Reached by rows that match no stored group, such as off-route
                                // and MOA rows, which the comparer never equals. Of these, only
                                // R11_AS_ATSRoutes rows are written, with their own ident; the
                                // rest are left unchanged.
                                if (tmpRow.FC_Subtype == (int)R4R11CartoUtils.R4R11FCSubtype.R11_AS_ATSRoutes)
                                {
                                    //write out the original ident
                                    string strIdent = tmpRow.Ident;
                                    if ((tmpRow.MidSegLabelStatus != 1) || (tmpRow.Ident_Concat != strIdent))
                                    {
                                        aFeature.set_Value(DicWorkflowProcessFields["MidSegLabelStatus"], 1);
                                        aFeature.set_Value(DicWorkflowProcessFields["ident_concat"], strIdent);
                                        aFeature.set_Value(DicWorkflowProcessFields["LastUpdate"], DateTime.Now);

                                        aFeature.Store();
                                        ++countEditWrite;
                                    }
                                }
                            }
                            Runtime.InteropServices.Marshal.ReleaseComObject(aFeature);
                            aFeature = null;
                            aFeature = pFeatCursor.NextFeature();
                        }
                        Runtime.InteropServices.Marshal.ReleaseComObject(pFeatCursor);
                        pFeatCursor = null;

                    }
                    // If operation canceled
                    if (!m_pTrackCancel.Continue())
                    { bisFail = true; }
                }
                // After the loop, the progressor is hidden, the cancel tracker is reset, and the
                // COM objects still held from the last instance are released, including the
                // chart-type row, the cursors and the filters.
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();
                if (pFeatClass != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pFeatClass);
                    pFeatClass = null;
                }
                if (pFWorkspace != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pFWorkspace);
                    pFWorkspace = null;
                }
                if (pFeatCursor != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pFeatCursor);
                    pFeatCursor = null;
                }
                if (pRowAtsRoute != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pRowAtsRoute);
                    pRowAtsRoute = null;
                }
                if (pCursor2 != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pCursor2);
                    pCursor2 = null;
                }
                if (pQfChartType != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pQfChartType);
                    pQfChartType = null;
                }
                if (pQueryFilter != null)
                {
                    Runtime.InteropServices.Marshal.ReleaseComObject(pQueryFilter);
                    pQueryFilter = null;
                } 
                // The edit session is closed with true only when no cancel occurred; a cancel
                // closes it with false, shows a message and returns Cancelled.
                if (bisFail == false)
                {
                    pEditHelper.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultSucceeded;
                }
                else
                {
                    pEditHelper.StopEditing(false);
                    MessageBox.Show(resources.ProcessingCanceled);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultCancelled;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroATSIdentConcat).Namespace, ex);
                return aeroProcessExecuteResult.aeroProcessExecuteResultFailure;
            }
        }

        /// <summary>
        /// Keeps the instance list and cancel tracker for Execute; lHWnd is not stored.
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = pPCatInstanceList;
                m_pTrackCancel = pTrackCancel;
                m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroATSIdentConcat).Namespace, ex);
            }
        }

        public string Name
        {
            get 
            {
                return resources.ATSIdentsConcat;
            }
        }

        /// <summary>
        /// Checks, in order, the product library workspace, the instance list, the PCat environment
        /// and the production database workspace, warning and returning InvalidInput at the first
        /// failure. Any exception, for example from a null product library, also gives
        /// InvalidInput.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                if ((m_pProductLibrary.Workspace == null))
                {

                    MessageBox.Show(resources.DbConnFail, resources.ATSIdentCon, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalidInput;

                }

              
                else if (m_ipPCatInstanceList == null)
                {
                    MessageBox.Show(resources.NotvalidWorkSpace, resources.ATSIdentCon, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalidInput;
                }
                else if (m_pPCatEnvironment == null)
                {
                    MessageBox.Show(resources.NoValidPCat, resources.ATSIdentCon, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalidInput;
                }
                else if (m_pProductionDatabase.Workspace == null)
                {
                    MessageBox.Show(resources.NotvalidWorkSpace, resources.ATSIdentCon, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalidInput;
                }
                //validate the feature class includes field 'ATS_IDENT'
                ATSDBUtils.CheckATSIdent();
                return aeroProcessValidateResult.aeroProcessValidateResultSuccess;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroATSIdentConcat).Namespace, ex);
                return aeroProcessValidateResult.aeroProcessValidateResultInvalidInput;
            }
        }

        #endregion
        #region Register/Unregister

        /// <summary>
        /// Runs during COM registration to add the class to the aero process component category;
        /// Unreg removes it again.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction()]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion
    }

    /// <summary>
    /// Equality used by both grouping dictionaries in Execute. Equals looks only at the subtype
    /// exclusions, the waypoints and the direction; the other attributes enter only through
    /// GetHashCode.
    /// </summary>
    public class ATSIdentConcatRowComparer : IEqualityComparer<ATSIdentConcatRow>
    {
        public bool Equals(ATSIdentConcatRow obj1, ATSIdentConcatRow obj2)
        {
            bool bSegIsEqual = false;
            // Off-route closed, off-route open and MOA segments never compare equal, not even to
            // themselves, so they never form groups.
            switch ((R4R11CartoUtils.R4R11FCSubtype)obj1.FC_Subtype)
            {
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteClosed:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteOpen:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_MOA:
                    return false;
                default:
                    break;
            }

            switch ((R4R11CartoUtils.R4R11FCSubtype)obj2.FC_Subtype)
            {
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteClosed:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteOpen:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_MOA:
                    return false;
                default:
                    break;
            }
            // The waypoint pair may match in either order. When neither side has direction E or W,
            // the two are equal whatever the values; otherwise the directions must match exactly.
            // For example, "" and "N" are equal, "E" and "W" are not, and "E" and "" are not.
            if (((obj1.WPT1Key == obj2.WPT1Key) && (obj1.WPT2Key == obj2.WPT2Key)) ||
                ((obj1.WPT1Key == obj2.WPT2Key) && (obj1.WPT2Key == obj2.WPT1Key)))
            {
                if (((obj1.Direction == "E") || 
                      (obj1.Direction == "W") || 
                      (obj2.Direction == "E") || 
                      (obj2.Direction == "W")) == false)
                {
                    bSegIsEqual = true;
                }
                else if (obj1.Direction == obj2.Direction) 
                {
                    bSegIsEqual = true;
                }
            }

            return (bSegIsEqual);
        }

        public int GetHashCode(ATSIdentConcatRow obj)
        {
            // Summing per-field hashes makes the code independent of waypoint order, so A-B and
            // B-A reach the same bucket as Equals requires. Null strings hash as empty, and the
            // sum wraps on overflow in the default unchecked context.
            int code = (obj.freq_class ?? "").GetHashCode() + (obj.WPT1Key ?? "").GetHashCode()+ (obj.WPT2Key ?? "").GetHashCode() +(obj.Lower_Limit ?? "").GetHashCode()
                +(obj.Upper_Limit ?? "").GetHashCode() +(obj.Min_Alt_East ?? "").GetHashCode()+(obj.Min_Alt_West ?? "").GetHashCode()+obj.Distance.GetHashCode()+ obj.No_RPT.GetHashCode();
            return code;
        }
    }
    /// <summary>
    /// Snapshot of one ATSRoutes row's attributes, read through the field-index map built in
    /// Execute and used there as the grouping key.
    /// </summary>
    public class ATSIdentConcatRow : IComparable<ATSIdentConcatRow>
    {
        public string WPT1Key { get; private set; }
        public string WPT2Key { get; private set; }
        public string Lower_Limit { get; private set; }
        public string Upper_Limit { get; private set; }
        public string Min_Alt_East { get; private set; }
        public string Min_Alt_West { get; private set; }
        public string freq_class { get; private set; }
        public double Distance { get; private set; }
        public string Ident { get; private set; }
        public string Ident_Concat { get; private set; }
        public int FC_Subtype { get; private set; }
        public int No_RPT { get; private set; }
        public int MidSegLabelStatus { get; private set; }
        public string NewIdent_Concat { get; private set; }
        public string Direction { get; private set; }

        /// <summary>
        /// Each name must be a key in the map, or the indexer throws. The fallback passed to
        /// GetValue is null for most fields, -1 for MidSegLabelStatus and "" for direction; -1
        /// matches neither 0 nor 1 as written by Execute.
        /// </summary>
        public ATSIdentConcatRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields)
        {
            this.WPT1Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], null);
            this.WPT2Key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], null);
            this.Lower_Limit = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["lower_limit"], null);
            this.Upper_Limit = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["upper_limit"], null);
            this.Min_Alt_East = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["min_alt_east"], null);
            this.Min_Alt_West = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["min_alt_west"], null);
            this.freq_class = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["freq_class"], null);
            this.Distance = SummaryTableUtilities.GetValue<double>(ipRow, oDicWorkFlowProcessesFields["distance"], null);
            this.Ident = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ats_ident"], null);
            this.Ident_Concat = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ident_concat"], null);
            this.FC_Subtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
            this.No_RPT = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["no_rpt"], null);
            this.MidSegLabelStatus = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["MidSegLabelStatus"], -1);
            this.Direction = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["direction"], "");
        }

        //return an indication of whether the object.equals another object
        public override bool Equals(object obj)
        {

            // Stricter than ATSIdentConcatRowComparer: on top of the subtype exclusions and the
            // waypoint and direction rule, it also requires equal subtype, frequency class,
            // distance, limits, minimum altitudes and report count. The dictionaries in Execute
            // use the comparer, not this override.
            if (obj as ATSIdentConcatRow == null)
                return false;


            ATSIdentConcatRow other = obj as ATSIdentConcatRow;

            bool bSegIsEqual = false;
            switch ((R4R11CartoUtils.R4R11FCSubtype)this.FC_Subtype)
            {
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteClosed:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteOpen:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_MOA:
                    return false;
                default:
                    break;
            }

            switch ((R4R11CartoUtils.R4R11FCSubtype)other.FC_Subtype)
            {
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteClosed:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteOpen:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_MOA:
                    return false;
                default:
                    break;
            }

            if (this.FC_Subtype          != other.FC_Subtype             ||
                this.freq_class          != other.freq_class             ||
                this.Distance            != other.Distance               ||
                this.Lower_Limit         != other.Lower_Limit            ||
                this.Min_Alt_East        != other.Min_Alt_East           ||
                this.Min_Alt_West        != other.Min_Alt_West           ||
                this.No_RPT              != other.No_RPT                 ||
                this.Upper_Limit         != other.Upper_Limit)
            {
                return false;
            }

            if (((this.WPT1Key == other.WPT1Key) && (this.WPT2Key == other.WPT2Key)) ||
                ((this.WPT1Key == other.WPT2Key) && (this.WPT2Key == other.WPT1Key)))
            {
                if (((this.Direction == "E") || (this.Direction == "W") || 
                     (other.Direction == "E") || (other.Direction == "W")) == false)
                {
                    bSegIsEqual = true;
                }
                else if (this.Direction == other.Direction) 
                {
                    bSegIsEqual = true;
                }
            }

            return (bSegIsEqual);
        }

        //Allow ATS segments with different characteristics to set apart in the returned dictionary.
        //return an indication of whether an object precedes, follows, or occurs in
        //the same position in the sort order as another object. specifies whether
        //this object should come before or after the other reference object.
        public int CompareTo(ATSIdentConcatRow other)
        {
            // Returns only -1 or 0: 0 exactly when Equals would return true and -1 otherwise, so
            // the result marks a match, not a sort order.
            const int CHGTYPECONST = -1;
            const int SAMECONST = 0;
            switch ((R4R11CartoUtils.R4R11FCSubtype)this.FC_Subtype)
            {
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteClosed:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteOpen:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_MOA:
                    return CHGTYPECONST;
                default:
                    break;
            }

            switch ((R4R11CartoUtils.R4R11FCSubtype)other.FC_Subtype)
            {
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteClosed:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_OffRouteOpen:
                case R4R11CartoUtils.R4R11FCSubtype.R11_AS_MOA:
                    return CHGTYPECONST;
                default:
                    break;
            }

            if (this.FC_Subtype          != other.FC_Subtype             ||
                this.freq_class          != other.freq_class             ||
                this.Distance            != other.Distance               ||
                this.Lower_Limit         != other.Lower_Limit            ||
                this.Min_Alt_East        != other.Min_Alt_East           ||
                this.Min_Alt_West        != other.Min_Alt_West           ||
                this.No_RPT              != other.No_RPT                 ||
                this.Upper_Limit         != other.Upper_Limit)
            {
                return CHGTYPECONST;
            }

            if (((this.WPT1Key == other.WPT1Key) && (this.WPT2Key == other.WPT2Key)) ||
                ((this.WPT1Key == other.WPT2Key) && (this.WPT2Key == other.WPT1Key)))
            {
                 if (((this.Direction == "E") || (this.Direction == "W") || 
                     (other.Direction == "E") || (other.Direction == "W")) == false)
                {
                    return SAMECONST;
                }
                else if (this.Direction != other.Direction) 
                {
                    return CHGTYPECONST;
                }
                return SAMECONST;
            }
            return -1;
        }
    }
}
