/*
 * Utility routines for ATS route records. They classify arrow direction from waypoint description
 * codes, build where clauses, rebuild the concatenated ident field, build airspace and
 * advisory-route geometries, and sum total distance along chained segments. Row data arrives
 * either as ADO.NET DataRow values or as geodatabase rows and features, and most field and layer
 * names come from the shared modGlobalVars settings. IdentConcat drives GetConcat, which reads
 * matching rows and writes back through raw SQL on the workspace. CreateAirspaceGeometry builds
 * four corner points and hands them to the two private dictionary helpers. Failures are passed to
 * ExceptionHandler and replaced by a fallback return value rather than rethrown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.DisplayUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aviation.WelreTo
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("3E588A08-EC7D-467C-8986-7DB43F8EB9FD")]
    public class modATSUtilities
    {
        /// <summary>
        /// Returns an arrow code for a route segment based on whether each waypoint's first
        /// description code is V or N. Only waypoint 2 a navaid gives 0, only waypoint 1 gives 1,
        /// both give 2, and neither gives 3. ATS types other than 0, 5 and 6 also give 3.
        /// </summary>
        public int ArrowDirPopulate(DataRow Flds, int ATSType)
        {
            try
            {
                int nWpt1Navaid = 0;
                int nWpt2Navaid = 0;
                if (ATSType == 0 || ATSType == 5 || ATSType == 6)
                {
                    // nWpt1Navaid marks waypoint 1 as V or N; nWpt2Navaid does the same for waypoint 2.
                    // Example: wpt1 "V" with wpt2 "E" returns 1.
                    if (Flds["wpt1_desc_code_1"].ToString() == "V" || Flds["wpt1_desc_code_1"].ToString() == "N")
                    {
                        nWpt1Navaid = 1;
                    }
                    else
                    {
                        nWpt1Navaid = 0;
                    }

                    if (Flds["wpt2_desc_code_1"].ToString() == "V" || Flds["wpt2_desc_code_1"].ToString() == "N")
                    {
                        nWpt2Navaid = 1;
                    }
                    else
                    {
                        nWpt2Navaid = 0;
                    }
                    if (nWpt1Navaid == 0 && nWpt2Navaid == 1)
                    {
                        return 0;
                    }
                    else if ((nWpt1Navaid==1) && (nWpt2Navaid==1))
                    {
                        return 2;
                    }
                    else if ((nWpt1Navaid==1) && (nWpt2Navaid==0))
                    {
                        return 1;
                    }
                    else if ((nWpt1Navaid == 0) && (nWpt2Navaid == 0))
                    {
                        return 3;
                    }
                }
                else
                {
                    return 3;
                }
                return 0;
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
                // 3 doubles as the failure value, so a caller cannot tell an error from a segment
                // with no navaid at either end.
                return 3;
            }
        }

        /// <summary>
        /// Uses the same navaid test as ArrowDirPopulate, but answers from the side of one
        /// waypoint, chosen by IsWpt1. When exactly one end is a navaid, that end gets 1 and the
        /// other end gets 2; both navaids give 1 for either end, and neither gives 0. Other ATS
        /// types and errors give 3. Example: wpt1 "N" with wpt2 "R" returns 1 when IsWpt1 is true
        /// and 2 when it is false.
        /// </summary>
        public int ArrowWptDirPopulate(DataRow Flds, int ATSType,bool IsWpt1)
        {
            try
            {
                int nWpt1Navaid = 0;
                int nWpt2Navaid = 0;
                if (ATSType == 0 || ATSType == 5 || ATSType == 6)
                {
                    if (Flds["wpt1_desc_code_1"].ToString() == "V" || Flds["wpt1_desc_code_1"].ToString() == "N")
                    {
                        nWpt1Navaid = 1;
                    }
                    else
                    {
                        nWpt1Navaid = 0;
                    }

                    if (Flds["wpt2_desc_code_1"].ToString() == "V" || Flds["wpt2_desc_code_1"].ToString() == "N")
                    {
                        nWpt2Navaid = 1;
                    }
                    else
                    {
                        nWpt2Navaid = 0;
                    }
                    if (nWpt1Navaid == 0 && nWpt2Navaid == 1)
                    {
                        return IsWpt1 ? 2 : 1;
                    }
                    else if ((nWpt1Navaid == 1) && (nWpt2Navaid == 1))
                    {
                        return 1;
                    }
                    else if ((nWpt1Navaid == 1) && (nWpt2Navaid == 0))
                    {
                        return IsWpt1 ? 1 : 2;
                    }
                    else if (nWpt1Navaid == 0)
                    {
                        return 0;
                    }
                }
                else
                {
                    return 3;
                }
                return 0;
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
                return 3;
            }
        }

        /// <summary>
        /// Recomputes the concatenated ident for the segment described by Fields, with the work
        /// chosen by TransCode. A and D run one GetConcat over rows sharing both waypoint idents
        /// and both altitude limit values. M does the same and then runs a second pass keyed on the
        /// concat field. Any other code does nothing.
        /// </summary>
        public void IdentConcat(DataRow Fields, IFeatureClass FeatureClass, string TransCode)
        {
            try
            {
                string SelectString = string.Empty;
                string SelectString2 = string.Empty;
                // Each row value has its quotes doubled before it is placed inside quotes. Both
                // clauses are built from the same fields, so GetConcat reads and updates the same
                // set of rows.
                SelectString = string.Format("{0} ='{1}' and {2} = '{3}' and {4} = '{5}' and {6} = '{7}'", modGlobalVars.g_WptIdent1Field,
                                                                                                           EscapeSqlLiteral(Fields[modGlobalVars.g_WptIdent1Field].ToString()), modGlobalVars.g_WptIdent2Field,
                                                                                                           EscapeSqlLiteral(Fields[modGlobalVars.g_WptIdent2Field].ToString()), modGlobalVars.g_LLimitFieldName,
                                                                                                           EscapeSqlLiteral(Fields[modGlobalVars.g_LLimitFieldName].ToString()), modGlobalVars.g_ULimitFieldName,
                                                                                                           EscapeSqlLiteral(Fields[modGlobalVars.g_ULimitFieldName].ToString()));
                SelectString2 = string.Format("{0} ='{1}' and {2} = '{3}' and {4} = '{5}' and {6} = '{7}'", modGlobalVars.g_WptIdent1Field,
                                                                                                               EscapeSqlLiteral(Fields[modGlobalVars.g_WptIdent1Field].ToString()), modGlobalVars.g_WptIdent2Field,
                                                                                                               EscapeSqlLiteral(Fields[modGlobalVars.g_WptIdent2Field].ToString()),
                                                                                                               modGlobalVars.g_LLimitFieldName,
                                                                                                               EscapeSqlLiteral(Fields[modGlobalVars.g_LLimitFieldName].ToString()),
                                                                                                               modGlobalVars.g_ULimitFieldName,
                                                                                                               EscapeSqlLiteral(Fields[modGlobalVars.g_ULimitFieldName].ToString()));

                string val1 = string.Empty;
                string val2 = string.Empty;
                if (TransCode == "A")
                {
                    GetConcat(SelectString, SelectString2, FeatureClass);
                }
                else if (TransCode == "M")
                {
                    // val1 is the row's ident_concat, or its ATS ident when GetValueIsNull reports
                    // ident_concat empty; val2 is a bracketed column reference to the layer's ATS
                    // ident field, not a literal.
                    if (Utilities.GetValueIsNull(Fields["ident_concat"].ToString()))
                    {
                        val1 = Convert.ToString(Fields[modGlobalVars.g_ATSField]);
                        val2 = string.Format("[{0}].[{1}]", modGlobalVars.ATSLayerName, modGlobalVars.g_ATSField);
                    }
                    else
                    {
                        val1 = Convert.ToString(Fields["ident_concat"]);
                        val2 = string.Format("[{0}].[{1}]", modGlobalVars.ATSLayerName, modGlobalVars.g_ATSField);
                    }
                    GetConcat(SelectString, SelectString2, FeatureClass);
                    SelectString = modGlobalVars.g_ConcatFieldName + " = '" + EscapeSqlLiteral(val1) + "'";

                    // This update clause compares the concat field with each row's own ATS ident
                    // column, so the second GetConcat writes only to rows whose concat value
                    // equals their own ident.
                    SelectString2 = modGlobalVars.g_ConcatFieldName + " = " + val2 + ";";
                    GetConcat(SelectString, SelectString2, FeatureClass);
                }
                else if (TransCode == "D")
                {
                    GetConcat(SelectString, SelectString2, FeatureClass);
                }
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
            }
        }

        /// <summary>
        /// Joins the distinct ATS idents of the rows matching sWhereClause with slashes, then
        /// writes the result into the concat field of the rows matching sWhereClause2 through an
        /// SQL UPDATE. Example: rows with idents J5, V12 and J5 give "J5/V12". Returns false when
        /// the concat field is missing or anything fails, and true after the update.
        /// </summary>
        public bool GetConcat(string sWhereClause, string sWhereClause2, IFeatureClass FClass)
        {
            try
            {
                IQueryFilter QFilter = new QueryFilter();
                IRow Rw;
                ICursor Curs;
                string str2 = string.Empty;
                string TestString = string.Empty;

                QFilter.WhereClause = sWhereClause;
                // The recycling cursor reuses its row object between reads; that is enough here
                // because each row's ident is copied into a string before the next read.
                Curs = (ICursor)FClass.Search(QFilter, true);
                Rw = Curs.NextRow();
                int Start;
                // With no matching rows the first NextRow returns null, so this lookup throws and
                // the catch returns false.
                int iFieldIndex = Rw.Fields.FindField(modGlobalVars.g_ConcatFieldName);
                if (iFieldIndex == -1)
                {
                    return false;
                }
                // Each new row is visited twice: the first visit appends its ident, and the second
                // finds the ident present and advances the cursor. A repeated ident is found on
                // its first visit and skipped. The test is a substring search, so an ident whose
                // text plus slash already occurs inside the string (for example J5 after AJ5) is
                // not added.
                while (Rw != null)
                {
                    TestString = Utilities.NzString(Rw.get_Value(Rw.Fields.FindField(modGlobalVars.g_ATSField))) + "/";
                    Start = str2.IndexOf(TestString);
                    if (Start == -1)
                    {
                        str2 += TestString;
                    }
                    else
                    {
                        Rw = Curs.NextRow();
                    }
                }
                // Drops the trailing slash left by the last append.
                str2 = str2.Substring(0, str2.Length - 1);

                // The joined string is escaped before quoting, but sWhereClause2 is inserted
                // exactly as given, so callers must escape their own literals, as IdentConcat
                // does. The concat field name is upper-cased in the statement.
                String strSQLStatement = string.Format("UPDATE {0} SET {3} = '{1}' WHERE {2}", modGlobalVars.ATSLayerName, EscapeSqlLiteral(str2), sWhereClause2, modGlobalVars.g_ConcatFieldName.ToUpper());
                IWorkspace WrkSpc = ((IDataset)FClass).Workspace;
                WrkSpc.ExecuteSQL(strSQLStatement);
                // Remote database workspaces get an explicit COMMIT after the update; other
                // workspace types do not.
                if (WrkSpc.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                {
                    strSQLStatement = "COMMIT";
                    WrkSpc.ExecuteSQL(strSQLStatement);
                }
                return true;
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
                return false;
            }
        }


        /// <summary>
        /// Builds a where clause that pairs a waypoint ident field with an ATS ident, or returns
        /// empty when the waypoint description is V or N. An ident whose last character is D or F,
        /// in either case, also matches its base form plus the base with F and with D appended: J5F
        /// matches J5, J5F and J5D. An empty ATSIdent makes Substring throw, and the catch returns
        /// empty as well.
        /// </summary>
        public string GetSQLString(string WptDesc, string WptIdent, string ATSIdent, string WptFld)
        {
            try
            {
                string SelectString = string.Empty;
                if (WptDesc != "V" && WptDesc != "N")
                {
                    string IsForD = ATSIdent.Substring(ATSIdent.Length - 1).ToUpper();
                    switch (IsForD)
                    {
                        case "D":
                        case "F":
                            SelectString = ATSIdent.Substring(0, ATSIdent.Length - 1);
                            return string.Format("({0} = '{1}' and {2} = '{3}') or ({0} = '{1}' and {2} = '{3}F') or ({0} = '{1}' and {2} = '{3}D')", WptFld, EscapeSqlLiteral(WptIdent),
                                             modGlobalVars.g_ATSField, EscapeSqlLiteral(SelectString));
                        default:
                            return string.Format("{0} ='{1}' and {2} = '{3}'", WptFld, EscapeSqlLiteral(WptIdent), modGlobalVars.g_ATSField, EscapeSqlLiteral(ATSIdent));
                    }

                }
                return string.Empty;
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds airspace and advisory-route geometries around an ATS route polyline, keyed by
        /// AirspaceTypes values. The line is projected to a spherical azimuthal equidistant system
        /// centred on its start X and offset on both sides by the width field. The resulting corner
        /// points become a polygon, two side lines, or both, projected back to WGS 84. Returns null
        /// when the advisory field is missing, the width is not positive, the shape is not a
        /// polyline, the spatial reference is neither projected nor geographic, the flags match no
        /// branch, or an error occurs.
        /// </summary>
        public Dictionary<int, IGeometry> CreateAirspaceGeometry(IFeature pATSFeat)
        {
            try
            {
                string sATSIdent = string.Empty;
                string sATSFreqCls = string.Empty;

                int iADVFldIdx = pATSFeat.Fields.FindField(modGlobalVars.g_ADVFlgFieldName);
                if (iADVFldIdx == -1)
                {
                    return null;
                }

                Dictionary<int, IGeometry> Dictionary = new Dictionary<int, IGeometry>();
                ISpatialReference OriginalSpatialRefWGS84, TargetSpatialRefNorthPole;
                ISpatialReferenceFactory SpatRefEnv = new SpatialReferenceEnvironmentClass();

                IProjectedCoordinateSystem PJCS = SpatRefEnv.CreateProjectedCoordinateSystem((int)esriSRProjCSType.esriSRProjCS_Sphere_AzimuthalEquidistant);
                IGeographicCoordinateSystem GCS = SpatRefEnv.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);

                OriginalSpatialRefWGS84 = GCS;
                TargetSpatialRefNorthPole = PJCS;

                if (Convert.ToInt16(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_WidthFldName))) > 0)
                {
                    sATSIdent = Convert.ToString(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_ATSField)));
                    sATSFreqCls = Convert.ToString(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_FreqClsFieldName)));

                    // ShapeCopy is edited and projected below, which leaves the stored feature
                    // shape untouched.
                    IGeometry pSegment = pATSFeat.ShapeCopy;
                    pSegment.SpatialReference = pATSFeat.Shape.SpatialReference;

                    if ((pSegment is IPolyline4))
                    {
                        IPolyline4 line = (IPolyline4)pSegment;
                        // The central meridian is given in degrees (the true argument), read from
                        // the line's start X in whatever system the shape has at this point,
                        // before any projection is applied.
                        PJCS.set_CentralMeridian(true, line.FromPoint.X);
                    }

                    if (pSegment.GeometryType == esriGeometryType.esriGeometryPolyline)
                    {
                        // A projected shape is first brought to WGS 84 so the next test sees a
                        // geographic reference; both paths then continue to the azimuthal
                        // equidistant projection.
                        if (pSegment.SpatialReference is IProjectedCoordinateSystem)
                        {
                            pSegment.Project(OriginalSpatialRefWGS84);
                        }
                        if (pSegment.SpatialReference is IGeographicCoordinateSystem)
                        {
                            IMultipoint pMultiPoint = new Multipoint();
                            pSegment.Project(TargetSpatialRefNorthPole);

                            IPolyline2 pLine = (IPolyline2)pSegment;
                            pLine.SpatialReference = pSegment.SpatialReference;

                            ISpatialReference destSR = pLine.SpatialReference;

                            IPoint PointOne = new PointClass();
                            PointOne.SpatialReference = destSR;
                            IConstructPoint pConPoint_One = (IConstructPoint)PointOne;
                            IPoint PointTwo = new PointClass();
                            PointTwo.SpatialReference = destSR;
                            IConstructPoint pConPoint_Two = (IConstructPoint)PointTwo;
                            IPoint PointThree = new PointClass();
                            PointThree.SpatialReference = destSR;
                            IConstructPoint pConPoint_Three = (IConstructPoint)PointThree;
                            IPoint PointFour = new PointClass();
                            PointFour.SpatialReference = destSR;
                            IConstructPoint pConPoint_Four = (IConstructPoint)PointFour;

                            pMultiPoint.SpatialReference = destSR;
                            IPolygon oPolygon = new PolygonClass();
                            oPolygon.SpatialReference = destSR;
                            IPointCollection pPoint = (IPointCollection)pMultiPoint;

                            IPolyline pAdvSeg1 = new PolylineClass();
                            pAdvSeg1.SpatialReference = destSR;
                            IPolyline pAdvSeg2 = new PolylineClass();
                            pAdvSeg2.SpatialReference = destSR;
                            ILine AdvZero = new LineClass();
                            AdvZero.SpatialReference = destSR;
                            ILine AdvZeroTwo = new LineClass();
                            AdvZeroTwo.SpatialReference = destSR;
                            
						    // Corners sit at the line's start (ratio 0) and end (ratio 1), offset
						    // by the width value times 1852, with opposite signs on the two sides;
						    // a width of 5 gives offsets of -9260 and 9260. The order start -w,
						    // start +w, end +w, end -w traces a ring, and both helpers rely on
						    // that order.
						    pConPoint_One.ConstructOffset(pLine, esriSegmentExtension.esriNoExtension, 0, true, (Convert.ToInt32(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_WidthFldName))) * -1852));
                            pPoint.AddPoint((IPoint)pConPoint_One);
                            pConPoint_Two.ConstructOffset(pLine, esriSegmentExtension.esriNoExtension, 0, true, Convert.ToInt32(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_WidthFldName))) * 1852);
                            pPoint.AddPoint((IPoint)pConPoint_Two);
                            pConPoint_Three.ConstructOffset(pLine, esriSegmentExtension.esriNoExtension, 1, true, Convert.ToInt32(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_WidthFldName))) * 1852);
                            pPoint.AddPoint((IPoint)pConPoint_Three);
                            pConPoint_Four.ConstructOffset(pLine, esriSegmentExtension.esriNoExtension, 1, true, Convert.ToInt32(pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_WidthFldName))) * -1852);
                            pPoint.AddPoint((IPoint)pConPoint_Four);

                            // The flag values pick the output. Subtype and advisory flag both
                            // equal to FL180_High give the side lines and the polygon; an advisory
                            // flag of AdvCntrl gives the side lines only; an advisory flag of 0
                            // gives the polygon only. Any other value falls through to return
                            // null.
                            if ((int)pATSFeat.get_Value(pATSFeat.Fields.FindField(modGlobalVars.g_SubTypeFldName)) == (int)ATSCodes.FL180_High && Convert.ToInt32(pATSFeat.get_Value(iADVFldIdx)) == (int)ATSCodes.FL180_High)
                            {
                                AddAdvisoryRoutes2Dictionary(ref Dictionary, pPoint, pAdvSeg1, pAdvSeg2, OriginalSpatialRefWGS84);
                                AddAirspace2Dictionary(ref Dictionary, pPoint, oPolygon, OriginalSpatialRefWGS84, destSR);
                                return Dictionary;
                            }
                            else if ((int)pATSFeat.get_Value(iADVFldIdx) == (int)ATSCodes.AdvCntrl)
                            {
                                AddAdvisoryRoutes2Dictionary(ref Dictionary, pPoint, pAdvSeg1, pAdvSeg2, OriginalSpatialRefWGS84);
                                return Dictionary;
                            }
                            else if ((int)pATSFeat.get_Value(iADVFldIdx) == 0)
                            {
                                AddAirspace2Dictionary(ref Dictionary, pPoint, oPolygon, OriginalSpatialRefWGS84, destSR);
                                return Dictionary;
                            }
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.GeometryMustBePolyline);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ATSFeatureWidthValueGreaterThanZero);
                }

                pATSFeat = null;
                PJCS = null;
                TargetSpatialRefNorthPole = null;
                OriginalSpatialRefWGS84 = null;
                return null;
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
                return null;
            }
        }

        /// <summary>
        /// For each route that has a segment starting at a waypoint whose third description code is
        /// C and ending at one whose code is not, walks forward from that segment. Each step
        /// follows the row whose first waypoint ident equals the previous row's second waypoint
        /// ident, summing the distance field until a segment ends at a C waypoint or no next
        /// segment exists. The sum goes to the starting segment's total distance, and every later
        /// segment in the chain gets the default total. Example: distances 10, 15 and 20, where the
        /// third segment ends at C, give 45 on the first segment.
        /// </summary>
        public void CalcTotalDistance(OleDbConnection ChangeDatabase, IFeatureClass FeatClass)
        {
            try
            {
                string SQLStmt = string.Empty;
                DataTable pRecordset;
                IQueryFilter oQueryFilter;
                ICursor pFeatCursor;
                ICursor oUpdateCursotr;
                IRow pFeat, pNextFeat;
                bool stopsearch;
                double dDist;

                ITable pATSTable = GeodatabaseUtilities.Workspace_OpenTable(modGlobalVars.g_pEnrouteFWS as IWorkspace, modGlobalVars.ATSLayerName);

                // The grouped query on the change database only supplies the distinct route idents
                // to process; the segments themselves are read and updated in the table opened
                // above.
                SQLStmt = string.Format("SELECT {0}, {1}, {2} FROM {3} GROUP BY {0}, {1}, {2} HAVING (({1}='C') AND ({2}<>'C'));",
                    modGlobalVars.g_ATSField, modGlobalVars.g_DescCode3WptFieldName1, modGlobalVars.g_DescCode3WptFieldName2, modGlobalVars.ATSLayerName);

                pRecordset = AeronauticalUpdateUtilities.OpenRecordSet(ChangeDatabase, SQLStmt);
                pRecordset.BeginInit();
                oQueryFilter = new QueryFilterClass();
                foreach (DataRow row in pRecordset.Rows)
                {
                    oQueryFilter.WhereClause = string.Format("{0} = '{1}' and {2}  = 'C' and {3} <> 'C'", modGlobalVars.g_ATSField, EscapeSqlLiteral(row[modGlobalVars.g_ATSField].ToString()), 
                                                            modGlobalVars.g_DescCode3WptFieldName1, modGlobalVars.g_DescCode3WptFieldName2);
                    pFeatCursor = pATSTable.Update(oQueryFilter, true);
                    pFeat = pFeatCursor.NextRow();
                    while (pFeat != null)
                    {
                        stopsearch = false;
                        dDist = 0;
                        pNextFeat = pFeat;
                        // The loop ends only through stopsearch, which is set when the next
                        // segment is missing or ends at C. pNextFeat is never null at the top of
                        // an iteration, because a null fetch stops the search at once.
                        while (stopsearch == false)
                        {
                            if (pNextFeat != null)
                            {
                                dDist = Convert.ToDouble(pNextFeat.get_Value(Convert.ToInt32(pNextFeat.Fields.FindField(modGlobalVars.g_DistFieldName)))) + dDist;

                                if (Convert.ToString(pNextFeat.get_Value(pNextFeat.Fields.FindField(modGlobalVars.g_DescCode3WptFieldName2))) != "C")
                                {
                                    // The next segment is found by route ident and by a first
                                    // waypoint equal to the current segment's second waypoint;
                                    // only the first match is followed.
                                    oQueryFilter.WhereClause = modGlobalVars.g_ATSField + "= '" + EscapeSqlLiteral(row[modGlobalVars.g_ATSField].ToString()) + "' and "
                                                                + modGlobalVars.g_WptIdent1Field + " = '" + EscapeSqlLiteral((pNextFeat.get_Value(Convert.ToInt32(pNextFeat.Fields.FindField(modGlobalVars.g_WptIdent2Field)))).ToString()) + "'";
                                    oUpdateCursotr = pATSTable.Update(oQueryFilter, true);
                                    pNextFeat = oUpdateCursotr.NextRow();
                                    if (pNextFeat == null)
                                    {
                                        stopsearch = true;
                                    }
                                    else
                                    {
                                        // Segments after the start receive the default total, so
                                        // only the first segment of the chain carries the sum.
                                        pNextFeat.set_Value(pNextFeat.Fields.FindField(modGlobalVars.g_TotDistFieldName), modGlobalVars.g_TotDistDefaultValue);
                                        oUpdateCursotr.UpdateRow(pNextFeat);
                                    }
                                    Marshal.ReleaseComObject(oUpdateCursotr);
                                }
                                else
                                {
                                    stopsearch = true;
                                }
                            }
                        }

                        pNextFeat = null;
                        pFeat.set_Value(pFeat.Fields.FindField(modGlobalVars.g_TotDistFieldName), dDist);
                        pFeatCursor.UpdateRow(pFeat);

                        pFeat = pFeatCursor.NextRow();
                    }
                    // Each route's update cursor is released before the next route's cursor is
                    // opened.
                    Marshal.ReleaseComObject(pFeatCursor);
                }
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
            }
        }

        /// <summary>
        /// Builds the two side lines of the corridor from the four corners. Segment 1 runs from
        /// corner 1 to corner 2 and segment 2 from corner 3 back to corner 0, giving one line per
        /// offset side. Both are projected to SpatRef and added under AdvRouteSeg1 and
        /// AdvRouteSeg2. The collection must hold at least four points; any failure, including a
        /// duplicate key, is reported through the handler.
        /// </summary>
        private void AddAdvisoryRoutes2Dictionary(ref Dictionary<int, IGeometry> Dictionary, IPointCollection PointCollection, IPolyline AdvSeg1, IPolyline AdvSeg2,
                                                  ISpatialReference SpatRef)
        {
            try
            {
                IPoint oPoint_1, oPoint_2;
                for (int i = 0; i <= 2; i++)
                {
                    oPoint_1 = PointCollection.get_Point(i);
                    oPoint_2 = PointCollection.get_Point(i + 1);
                    if (i == 1)
                    {
                        AdvSeg1.FromPoint = oPoint_1;
                        AdvSeg1.ToPoint = oPoint_2;
                    }
                    if (i == 2)
                    {
                        AdvSeg2.FromPoint = PointCollection.get_Point(i + 1);
                        AdvSeg2.ToPoint = PointCollection.get_Point(0);
                    }
                }

                AdvSeg1.Project(SpatRef);
                AdvSeg2.Project(SpatRef);

                if ((Dictionary.ContainsValue(AdvSeg1)) == false)
                {
                    Dictionary.Add((int)AirspaceTypes.AdvRouteSeg1, AdvSeg1);
                    Dictionary.Add((int)AirspaceTypes.AdvRouteSeg2, AdvSeg2);
                }
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
            }
        }

        /// <summary>
        /// Copies the corner points into a new polygon, gives it the projected reference SpatRef2,
        /// closes and simplifies the ring, projects it to SpatRef1, and stores it under
        /// AirspaceTypes.Airspace. The pAirPolygon parameter is reassigned to the new polygon, so
        /// the caller's polygon object is left unchanged.
        /// </summary>
        private void AddAirspace2Dictionary(ref Dictionary<int, IGeometry> Dictionary, IPointCollection PointColl, IPolygon pAirPolygon, ISpatialReference SpatRef1, ISpatialReference SpatRef2)
        {
            try
            {
                IPointCollection ppPoly = new PolygonClass();
                IPoint tpoint;
                for (int i = 0; i <= (PointColl.PointCount - 1); i++)
                {
                    tpoint = PointColl.get_Point(i);
                    ppPoly.AddPoint(tpoint);
                }

                pAirPolygon = (IPolygon)ppPoly;
                // Project needs the polygon to know its current system, which is why SpatRef2 is
                // set before closing, simplifying and projecting.
                pAirPolygon.SpatialReference = SpatRef2;
                pAirPolygon.Close();
                pAirPolygon.SimplifyPreserveFromTo();
                pAirPolygon.Project(SpatRef1);

                if ((Dictionary.ContainsValue(pAirPolygon)) == false)
                {
                    Dictionary.Add((int)AirspaceTypes.Airspace, pAirPolygon);
                }
            }
            catch (Exception err)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, err);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: ST'A becomes
        /// ST''A. Null passes through as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
