/*
 * Tests the ATS route and waypoint aero processes against small file geodatabases, checking the
 * field values each process writes. MakeStore builds a store whose product catalog holds one chart
 * polygon, plus whatever classes the test names. Run starts the engine on that store, gives the
 * process a one-chart list, and calls Init, Validate and Execute in that order. Value reads single
 * fields back by object ID. The tests rely on object IDs following the order in which rows were
 * added, starting at 1.
 */
using System;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Engine;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.30 the ATS route and waypoint aero processes, each run as the runner runs it: Init with the chart, Validate,
    /// Execute, on a production database made for it.
    /// </summary>
    public class AtsProcessJobTests
    {
        /// <summary>
        /// Catalog path of the single chart. MakeStore writes it into the PATH and MAPID fields,
        /// and Run looks the chart entry up by it, so all three must stay in step.
        /// </summary>
        internal const string Chart = "ENR::Low::L-1::L-1A";

        /// <summary>The production database, with its product catalog (one chart, L-1A, over 0..10, 0..10) in it.</summary>
        internal static IFeatureWorkspace MakeStore(params string[] classes)
        {
            // Each call gets a fresh directory, so tests never share or reuse a geodatabase.
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            // The catalog class always takes slot 0 and the caller's class specs follow it, so a
            // call with no classes still yields a valid catalog-only store.
            string[] all = new string[classes.Length + 1];
            all[0] = "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d";
            classes.CopyTo(all, 1);
            IFeatureWorkspace workspace = TestStore.Create(path, all);
            // The chart covers the square 0..10 by 0..10. Tests place geometry beyond x = 10 to
            // model a route that leaves the chart.
            TestStore.Add(workspace, "PCAT_INSTANCE", TestStore.Polygon(0, 0, 10, 0, 10, 10, 0, 10), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                "SERIESNAME", "Low", "PRODUCTNAME", "L-1", "INSTANCENAME", "L-1A", "PATH", Chart, "MAPSCALE", 500000.0, "REFERENCESCALE", 500000.0);
            return workspace;
        }



        /// <summary>Runs the process as the runner does on the chart: Init, Validate, Execute.</summary>
        internal static aeroProcessExecuteResult Run(Func<IAeroProcess> create, IFeatureWorkspace workspace)
        {
            // The same workspace is passed twice, so one store plays both roles the engine is
            // started with.
            ChartLeadTextTests.StartEngine((IWorkspace)workspace, (IWorkspace)workspace);
            IAeroProcess process = create();
            IPCatInstanceList charts = new ComPCatInstanceList();
            // The entry is found through the catalog by the Chart path, so it resolves only after
            // StartEngine and only if MakeStore wrote the matching PATH row.
            charts.Add((IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath(Chart));
            // Init takes a cancel tracker that carries a step progressor, so one is built even
            // though nothing here cancels.
            ITrackCancel cancel = new CancelTrackerClass();
            cancel.Progressor = new StepProgressorClass();
            // Clearing first means the LastException check after Execute sees only errors raised
            // during this run, not leftovers from earlier tests.
            ExceptionHandler.Clear();
            process.Init(charts, 0, cancel);
            // Validate must succeed before Execute is called; a failed validation stops the test
            // here rather than running Execute on a bad setup.
            Assert.Equal(aeroProcessValidateResult.aeroProcessValidateSuccess, process.Validate());
            aeroProcessExecuteResult result = process.Execute();
            // A process can report success yet log an exception through the handler, so both are
            // checked. The result is returned for the caller to assert on.
            Assert.Null(ExceptionHandler.LastException);
            return result;
        }

        /// <summary>
        /// Opens the class and fetches the feature on every call, so each read sees what Execute
        /// stored.
        /// </summary>
        private static object Value(IFeatureWorkspace workspace, string className, int oid, string field)
        {
            IFeatureClass fc = workspace.OpenFeatureClass(className);
            return fc.GetFeature(oid).get_Value(fc.FindField(field));
        }

        [Fact]
        public void TotalDistanceIsWrittenOnOneSegmentOfEachRouteBetweenCompulsoryPoints()
        {
            // Both classes are created, but this test only adds ATSRoutes rows, so Waypoints stays
            // empty.
            IFeatureWorkspace ws = MakeStore(
                "ATSRoutes:polyline:MAPID,fc_subtype=i,client_key,ats_ident,wpt1_key,wpt2_key,wpt1_desc_1,wpt2_desc_1,wpt1_desc_3,wpt2_desc_3,total_dist=d,distance=d,AbbrIt=i,MidSegLabelStatus=i,ChartType",
                "Waypoints:point:MAPID,client_key,nav_coflag=i");
            // Route V1 has three segments of 10, 12 and 8, all inside the chart. Its total, 30, is
            // expected on the first segment (OID 1), and -1 on OIDs 2 and 3.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 1, "client_key", "S1", "ats_ident", "V1", "wpt1_key", "A", "wpt2_key", "B", "distance", 10.0);
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 3, 1), "MAPID", Chart, "fc_subtype", 1, "client_key", "S2", "ats_ident", "V1", "wpt1_key", "B", "wpt2_key", "C", "distance", 12.0);
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(3, 1, 4, 1), "MAPID", Chart, "fc_subtype", 1, "client_key", "S3", "ats_ident", "V1", "wpt1_key", "C", "wpt2_key", "D", "distance", 8.0);

            // V2 is reported at the compulsory point Q: two totals. V3 leaves the chart: no total.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 2, 2, 2), "MAPID", Chart, "fc_subtype", 1, "client_key", "S4", "ats_ident", "V2", "wpt1_key", "P", "wpt2_key", "Q", "distance", 10.0, "wpt2_desc_3", "C");
            // Q is marked "C" on both sides: as wpt2_desc_3 of S4 and wpt1_desc_3 of S5. So V2
            // splits there: S4 carries 10, S5 carries 12 + 8 = 20, and S6 gets -1.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 2, 3, 2), "MAPID", Chart, "fc_subtype", 1, "client_key", "S5", "ats_ident", "V2", "wpt1_key", "Q", "wpt2_key", "R", "distance", 12.0, "wpt1_desc_3", "C");
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(3, 2, 4, 2), "MAPID", Chart, "fc_subtype", 1, "client_key", "S6", "ats_ident", "V2", "wpt1_key", "R", "wpt2_key", "S", "distance", 8.0);
            // This segment runs from x = 9 to x = 11 and crosses the chart edge at 10, so OID 7 is
            // expected to keep -1.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(9, 3, 11, 3), "MAPID", Chart, "fc_subtype", 1, "client_key", "S7", "ats_ident", "V3", "wpt1_key", "T", "wpt2_key", "U", "distance", 40.0);

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroATSTotalDis(), ws));

            // Expected values follow OIDs 1..7 in insertion order; fields the process does not set
            // are expected to read -1.
            Assert.Equal(new object[] { 30.0, -1.0, -1.0, 10.0, 20.0, -1.0, -1.0 },
                Enumerable.Range(1, 7).Select(oid => Value(ws, "ATSRoutes", oid, "total_dist")).ToArray());
        }

        [Fact]
        public void NoTotalDistanceIsWrittenForARouteThatLeavesTheChartBeyondItsFirstSegment()
        {
            IFeatureWorkspace ws = MakeStore(
                "ATSRoutes:polyline:MAPID,fc_subtype=i,client_key,ats_ident,wpt1_key,wpt2_key,wpt1_desc_1,wpt2_desc_1,wpt1_desc_3,wpt2_desc_3,total_dist=d,distance=d,AbbrIt=i,MidSegLabelStatus=i,ChartType",
                "Waypoints:point:MAPID,client_key,nav_coflag=i");
            // V4 starts at X inside the chart and leaves it after T: no total.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(5, 5, 8, 5), "MAPID", Chart, "fc_subtype", 1, "client_key", "S1", "ats_ident", "V4", "wpt1_key", "X", "wpt2_key", "T", "distance", 10.0);
            // Only the second segment crosses x = 10. Both segments are still expected to get -1,
            // so one off-chart segment anywhere in the route rules out the total.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(8, 5, 12, 5), "MAPID", Chart, "fc_subtype", 1, "client_key", "S2", "ats_ident", "V4", "wpt1_key", "T", "wpt2_key", "U", "distance", 20.0);

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroATSTotalDis(), ws));

            Assert.Equal(new object[] { -1.0, -1.0 }, new[] { 1, 2 }.Select(oid => Value(ws, "ATSRoutes", oid, "total_dist")).ToArray());
        }

        [Fact]
        public void TFlagsMarkWhereTheAltitudesOfARouteChange()
        {
            IFeatureWorkspace ws = MakeStore(
                "ATSRoutes:polyline:MAPID,fc_subtype=i,ats_ident,wpt1_key,wpt2_key,wpt1_desc_1,wpt2_desc_1,min_alt_west,min_alt_east,lower_limit,upper_limit,maa,ChartType,Direction,Product,t_flag=i,Wpt1AnnoAbbrIt=i,Wpt2AnnoAbbrIt=i,special_exclusion=i,LastUpdate=t");
            // lower_limit rises from 2000 here to 3000 on the next segment, while upper_limit
            // stays 17999 throughout.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 1, "ats_ident", "V1", "wpt1_key", "A", "wpt2_key", "B",
                "lower_limit", "2000", "upper_limit", "17999", "Direction", "BE", "Wpt1AnnoAbbrIt", 1, "Wpt2AnnoAbbrIt", 0);
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 3, 1), "MAPID", Chart, "fc_subtype", 1, "ats_ident", "V1", "wpt1_key", "B", "wpt2_key", "C",
                "lower_limit", "3000", "upper_limit", "17999", "Direction", "BE", "Wpt1AnnoAbbrIt", 0, "Wpt2AnnoAbbrIt", 0);
            // This segment starts with t_flag 3. The expected 0 shows the process overwrites the
            // old value rather than keeping it.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(3, 1, 4, 1), "MAPID", Chart, "fc_subtype", 1, "ats_ident", "V1", "wpt1_key", "C", "wpt2_key", "D",
                "lower_limit", "3000", "upper_limit", "17999", "Direction", "BE", "t_flag", 3, "Wpt1AnnoAbbrIt", 0, "Wpt2AnnoAbbrIt", 0);

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroATSUpdateTStatus(), ws));

            // Expected t_flag values are 2, 1 and 0 for OIDs 1 to 3.
            Assert.Equal(new object[] { 2, 1, 0 }, new[] { 1, 2, 3 }.Select(oid => Value(ws, "ATSRoutes", oid, "t_flag")).ToArray());
            // OID 1 started with Wpt1AnnoAbbrIt 1, so the process is also expected to reset that
            // field.
            Assert.Equal(0, Value(ws, "ATSRoutes", 1, "Wpt1AnnoAbbrIt"));
        }

        [Fact]
        public void NoReportFlagFollowsTheReportingWaypointsAndTheDirection()
        {
            IFeatureWorkspace ws = MakeStore(
                "ATSRoutes:polyline:MAPID,fc_subtype=i,wpt1_key,wpt2_key,wpt1_desc_3,wpt2_desc_3,no_rpt=i,Direction,LastUpdate=t",
                "Waypoints:point:MAPID,fc_subtype=i,client_key");
            // The three waypoints differ only in fc_subtype (0, 1 and 4), which the routes below
            // reference by client_key.
            TestStore.Add(ws, "Waypoints", TestStore.Point(1, 1), "MAPID", Chart, "fc_subtype", 0, "client_key", "W1");
            TestStore.Add(ws, "Waypoints", TestStore.Point(2, 1), "MAPID", Chart, "fc_subtype", 1, "client_key", "W2");
            TestStore.Add(ws, "Waypoints", TestStore.Point(3, 1), "MAPID", Chart, "fc_subtype", 4, "client_key", "W3");
            // Every route starts with no_rpt 4, so each expected value is one the process wrote.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 1, "wpt1_key", "W1", "wpt2_key", "W2", "no_rpt", 4, "Direction", "BE");
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 1, 1), "MAPID", Chart, "fc_subtype", 1, "wpt1_key", "W2", "wpt2_key", "W1", "no_rpt", 4, "Direction", "W");
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 3, 1), "MAPID", Chart, "fc_subtype", 1, "wpt1_key", "W1", "wpt2_key", "W3", "no_rpt", 4, "Direction", "E");
            // Same endpoints as OID 3 but marked "C" at W3 and with Direction BE. Expected no_rpt:
            // 2, 2, 1, 2 for OIDs 1 to 4.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 3, 1), "MAPID", Chart, "fc_subtype", 1, "wpt1_key", "W1", "wpt2_key", "W3", "wpt2_desc_3", "C", "no_rpt", 4, "Direction", "BE");

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroATSPopulateNR(), ws));

            Assert.Equal(new object[] { 2, 2, 1, 2 }, new[] { 1, 2, 3, 4 }.Select(oid => Value(ws, "ATSRoutes", oid, "no_rpt")).ToArray());
        }

        [Fact]
        public void SegmentsSharedByRoutesGetOneLabelWithAllTheirIdents()
        {
            IFeatureWorkspace ws = MakeStore(
                "ATSRoutes:polyline:MAPID,fc_subtype=i,Flt_Level,client_key,ats_ident,ident_concat,wpt1_key,wpt2_key,lower_limit,upper_limit,min_alt_east,min_alt_west,freq_class,ChartType,MidSegLabelStatus=i,no_rpt=i,total_dist=d,distance=d,direction,LastUpdate=t");
            // The first three rows share A–B in one direction or the other, while V7 runs B–C. All
            // four share identical geometry and attributes apart from ident and endpoints.
            foreach (object[] r in new[] { new object[] { "V3", "A", "B" }, new object[] { "J5", "B", "A" }, new object[] { "V1", "A", "B" }, new object[] { "V7", "B", "C" } })
                TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 5, "Flt_Level", "L", "ats_ident", r[0], "wpt1_key", r[1], "wpt2_key", r[2],
                    "lower_limit", "2000", "upper_limit", "17999", "min_alt_east", "", "min_alt_west", "", "freq_class", "L", "ChartType", "L", "no_rpt", 1, "distance", 10.0);

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroATSIdentConcat(), ws));

            // The three A–B segments each get the sorted ident list "J5 V1 V3"; V7, alone on B–C,
            // keeps its own ident.
            Assert.Equal(new object[] { "J5 V1 V3", "J5 V1 V3", "J5 V1 V3", "V7" }, new[] { 1, 2, 3, 4 }.Select(oid => Value(ws, "ATSRoutes", oid, "ident_concat")).ToArray());
            // Only one segment of the shared group, the first added, gets MidSegLabelStatus 1, so
            // the label appears once; V7 gets 1 as its own group.
            Assert.Equal(new object[] { 1, 0, 0, 1 }, new[] { 1, 2, 3, 4 }.Select(oid => Value(ws, "ATSRoutes", oid, "MidSegLabelStatus")).ToArray());
        }

        [Fact]
        public void WaypointNotesGetTheMinimumReceptionAndCrossingAltitudesOfTheirRoutes()
        {
            IFeatureWorkspace ws = MakeStore(
                "Waypoints:point:MAPID,client_key,wpt_ident,original_note,notes,usage_code,LastUpdate=t",
                "ATSRoutes:polyline:MAPID,client_key,ats_ident,wpt1_key,wpt2_key,wpt_mra=i,wpt_mca=i,wpt1_brg,wpt2_brg,direction,wpt1_desc_1,wpt2_desc_1",
                "MRA_MCALUT:table:client_key,mra1_alt,mra2_alt,mca1_alt,mca2_alt",
                "OffRouteMCALUT:table:client_key,wpt_ident,wpt_country,mca,direction,ats_ident");
            // BRAVO's note is not ALPHA's, which comes after it and has none.
            TestStore.Add(ws, "Waypoints", TestStore.Point(2, 1), "MAPID", Chart, "client_key", "W2", "wpt_ident", "BRAVO", "original_note", "REPORT");
            // Added second, so ALPHA is OID 2 and BRAVO is OID 1 in the assertions below.
            TestStore.Add(ws, "Waypoints", TestStore.Point(1, 1), "MAPID", Chart, "client_key", "W1", "wpt_ident", "ALPHA");
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "client_key", "R1", "ats_ident", "V23", "wpt1_key", "W1", "wpt2_key", "W2",
                "wpt_mra", 1, "wpt_mca", 2, "wpt1_brg", "90", "wpt2_brg", "90");
            // Only mra1_alt and mca2_alt are set. The expected notes show 5000 landing on ALPHA
            // (wpt1 of R1) and 7000 on BRAVO (wpt2).
            TestStore.Add(ws, "MRA_MCALUT", null, "client_key", "R1", "mra1_alt", "5000", "mca2_alt", "7000");

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroWaypointNotes(), ws));

            // BRAVO's existing note "REPORT" comes first, then the crossing altitude with "E" and
            // the route ident V23.
            Assert.Equal("REPORT MCA E V23 7000", Value(ws, "Waypoints", 1, "notes"));
            Assert.Equal("MRA 5000", Value(ws, "Waypoints", 2, "notes"));
        }

        /// <summary>A waypoint with two MRAs is labelled MRA once; one whose note has an MCA label gets its MRA labelled.</summary>
        [Fact]
        public void EachWaypointNoteLabelsItsMinimumReceptionAltitudesOnce()
        {
            IFeatureWorkspace ws = MakeStore(
                "Waypoints:point:MAPID,client_key,wpt_ident,original_note,notes,usage_code,LastUpdate=t",
                "ATSRoutes:polyline:MAPID,client_key,ats_ident,wpt1_key,wpt2_key,wpt_mra=i,wpt_mca=i,wpt1_brg,wpt2_brg,direction,wpt1_desc_1,wpt2_desc_1",
                "MRA_MCALUT:table:client_key,mra1_alt,mra2_alt,mca1_alt,mca2_alt",
                "OffRouteMCALUT:table:client_key,wpt_ident,wpt_country,mca,direction,ats_ident");
            // OIDs are ALPHA 1, BRAVO 2 and CHARLIE 3.
            TestStore.Add(ws, "Waypoints", TestStore.Point(1, 1), "MAPID", Chart, "client_key", "W1", "wpt_ident", "ALPHA");
            TestStore.Add(ws, "Waypoints", TestStore.Point(2, 1), "MAPID", Chart, "client_key", "W2", "wpt_ident", "BRAVO", "original_note", "MCA E V9 8000");
            TestStore.Add(ws, "Waypoints", TestStore.Point(3, 1), "MAPID", Chart, "client_key", "W3", "wpt_ident", "CHARLIE");
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "client_key", "R1", "ats_ident", "V23", "wpt1_key", "W1", "wpt2_key", "W2",
                "wpt_mra", 3, "wpt_mca", 0);
            // R2 ends at ALPHA, so its mra2_alt of 6000 joins R1's mra1_alt of 5000 on that
            // waypoint.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(3, 1, 1, 1), "MAPID", Chart, "client_key", "R2", "ats_ident", "V24", "wpt1_key", "W3", "wpt2_key", "W1",
                "wpt_mra", 2, "wpt_mca", 0);
            // R1 also carries mra2_alt 5500, which is expected on BRAVO, its wpt2.
            TestStore.Add(ws, "MRA_MCALUT", null, "client_key", "R1", "mra1_alt", "5000", "mra2_alt", "5500");
            TestStore.Add(ws, "MRA_MCALUT", null, "client_key", "R2", "mra2_alt", "6000");

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroWaypointNotes(), ws));

            // Both altitudes share a single "MRA" prefix, in the order 5000 then 6000.
            Assert.Equal("MRA 5000 6000", Value(ws, "Waypoints", 1, "notes"));
            // BRAVO's note already holds an MCA entry, and the MRA label is appended after it
            // rather than replacing it.
            Assert.Equal("MCA E V9 8000 MRA 5500", Value(ws, "Waypoints", 2, "notes"));
        }

        [Fact]
        public void WaypointSymbologyFollowsTheRoutesThroughEachWaypoint()
        {
            IFeatureWorkspace ws = MakeStore(
                "Waypoints:point:MAPID,client_key,wpt_ident,original_note,fc_subtype=i,freq_class,flag_color=i,flag_type=i,ATS_OID=i,NavFlagKey,LastUpdate=t",
                "ATSRoutes:polyline:MAPID,fc_subtype=i,freq_class,client_key,mileage_breakdown=i,wpt1_key,wpt2_key,wpt1_desc_3,wpt2_desc_3,wpt_mra=i,wpt_mca=i,flt_level,wpt1_flyover=i,wpt2_flyover=i,ShowIt=i,Product,special_exclusion=i,wpt1_ident,wpt2_ident,wpt1_desc_1,wpt2_desc_1",
                "NAVAIDS:point:MAPID,fc_subtype=i,client_key");
            // All three waypoints start with the same symbology values and lie at the same point;
            // only the notes differ, with CHARLIE carrying "(.CRP)".
            foreach (object[] w in new[] { new object[] { "W1", "ALPHA", "" }, new object[] { "W2", "BRAVO", "" }, new object[] { "W3", "CHARLIE", "(.CRP)" } })
                TestStore.Add(ws, "Waypoints", TestStore.Point(1, 1), "MAPID", Chart, "client_key", w[0], "wpt_ident", w[1], "original_note", w[2],
                    "fc_subtype", 1, "freq_class", "B", "flag_color", 0, "flag_type", 0);
            // One route joins W1 and W2: W1 is marked "C" in wpt1_desc_3, and W2 is marked "V" in
            // wpt2_desc_1. CHARLIE is on no route.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 1, "freq_class", "L", "client_key", "R1", "wpt1_key", "W1", "wpt2_key", "W2",
                "wpt1_ident", "ALPHA", "wpt2_ident", "BRAVO", "wpt1_desc_3", "C", "wpt2_desc_3", "", "wpt1_desc_1", "", "wpt2_desc_1", "V", "wpt_mra", 1, "wpt_mca", 2);

            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, Run(() => new AeroWptSymbology(), ws));

            string[] fields = { "fc_subtype", "freq_class", "flag_color", "flag_type" };
            // W1 is expected to end with fc_subtype 0, freq_class "B" and flag_type 2.
            Assert.Equal(new object[] { 0, "B", 0, 2 }, fields.Select(f => Value(ws, "Waypoints", 1, f)).ToArray());
            // W2 is expected to end with fc_subtype 1, freq_class "A" and flag_type 4.
            Assert.Equal(new object[] { 1, "A", 0, 4 }, fields.Select(f => Value(ws, "Waypoints", 2, f)).ToArray());
            // CHARLIE, on no route, is expected to end with fc_subtype 0, freq_class "A" and
            // flag_type 0.
            Assert.Equal(new object[] { 0, "A", 0, 0 }, fields.Select(f => Value(ws, "Waypoints", 3, f)).ToArray());
        }

        /// <summary>The T status updater that has no debugger yet hands out one of its own.</summary>
        [Fact]
        public void TStatusUpdaterWithoutADebuggerHandsOutOne()
        {
            // No Debugger is assigned beforehand, so the property itself must supply a non-null
            // one.
            Assert.NotNull(new ATSRouteTStatusUpdater().Debugger);
        }

        /// <summary>The debugger the T status updater makes writes to the T status update log.</summary>
        [Fact]
        public void TStatusUpdaterDebuggerWritesToTheTStatusLog()
        {
            // The debugger is turned on before printing, so PrintDebug should reach the log.
            ITraceDebugger debugger = new ATSRouteTStatusUpdater().Debugger;
            // A fresh GUID makes the line unique, so the Contains check cannot match output left
            // by earlier runs in the shared log file.
            string line = "T status " + Guid.NewGuid();
            debugger.TurnOn();
            debugger.PrintDebug(line);
            // Reads the whole log file from the path the utilities report, the same path the
            // updater's debugger writes to.
            Assert.Contains(line, File.ReadAllText(AeroPostLoadUtilities.GetATSTStatusUpdateLogFilePath()));
        }
    }
}
