using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.ATSRouteHider;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.1–J2.4, the annotation hiders: each command opens its dialog, the user checks the chart (and the
    /// annotation classes), and the dialog's process writes the ShowIt flags of the chart's routes, waypoints
    /// and route annotation.
    /// </summary>
    public class HiderJobTests
    {
        private const string Chart = "L-1A";

        /// <summary>The production database and product library in one store: the chart L-1A (and L-2A) in the
        /// product catalog, the ZALTELIO data model, ATSRoutes and Waypoints.</summary>
        internal static IFeatureWorkspace MakeStore(out string path)
        {
            path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = TestStore.Create(path,
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH",
                "PL_DataModel:table:NAME",
                "PL_DataModelVersion:table:MODELID=i,MAJOR=i,MINOR=i,EDITION=i,REVISION=i",
                "PD_DataModelVersion:table:MODELVERSIONID=i",
                "ATSRoutes:polyline:MAPID,fc_subtype=i,ShowIt=i,special_exclusion=i,wpt1_key,wpt2_key,client_key,ident_concat,freq_class,status=i,"
                + "ChartType,wpt1_brg=d,wpt2_brg=d,wpt1_desc_1,wpt2_desc_1,ats_ident,t_flag=i,total_dist=d,direction,Wpt1AnnoAbbrIt=i,Wpt2AnnoAbbrIt=i,"
                + "course_grid,LastUpdate=t",
                "Waypoints:point:MAPID,fc_subtype=i,ShowIt=i,ATS_OID=i,LastUpdate=t");
            foreach (string chart in new[] { "L-1A", "L-2A" })
                TestStore.Add(ws, "PCAT_INSTANCE", TestStore.Polygon(0, 0, 10, 0, 10, 10, 0, 10), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                    "SERIESNAME", "Low", "PRODUCTNAME", "L-1", "INSTANCENAME", chart, "PATH", chart);
            TestStore.Add(ws, "PL_DataModel", null, "NAME", "ZALTELIO");
            TestStore.Add(ws, "PL_DataModelVersion", null, "MODELID", 1, "MAJOR", 10, "MINOR", 2, "EDITION", 1, "REVISION", 0);
            TestStore.Add(ws, "PD_DataModelVersion", null, "MODELVERSIONID", 1);
            return ws;
        }



        /// <summary>A feature-linked annotation class of the routes with the ShowIt, MapID and LastUpdate fields the
        /// hiders read and write.</summary>
        internal static IFeatureClass RouteAnnotation(IFeatureWorkspace ws, string name)
        {
            IFeatureClass annotation = AnnotationConversionTests.CreateAnnotationClass(ws, name);
            foreach (string field in new[] { "ShowIt", "MapID", "LastUpdate" })
            {
                IFieldEdit added = new FieldClass();
                added.Name_2 = field;
                added.Type_2 = field == "ShowIt" ? esriFieldType.esriFieldTypeInteger : field == "MapID" ? esriFieldType.esriFieldTypeString : esriFieldType.esriFieldTypeDate;
                annotation.AddField(added);
            }
            IFeatureClass routes = ws.OpenFeatureClass("ATSRoutes");
            ws.CreateRelationshipClass(name + "_ATSRoutes", routes, annotation, "Annotation", "Feature", esriRelCardinality.esriRelCardinalityOneToMany,
                esriRelNotification.esriRelNotificationForward, true, false, null, routes.OIDFieldName, "", "FeatureID", "");
            return annotation;
        }

        /// <summary>An annotation of a route on a chart, with its ShowIt.</summary>
        private static int Label(IFeatureWorkspace ws, string className, int route, string chart, int showIt)
        {
            return TestStore.Add(ws, className, TestStore.Polygon(1, 1, 1.2, 1, 1.2, 1.1, 1, 1.1), "FeatureID", route, "MapID", chart, "ShowIt", showIt);
        }

        /// <summary>The application as the host example makes it on the store, with the store the aeronautical
        /// production database and product library (the user's Aviation setting).</summary>
        internal static ApplicationClass StartHost(IFeatureWorkspace ws)
        {
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);
            return AddInHost.CreateApplication((IWorkspace)ws, new StringWriter());
        }

        private static int ShowIt(IFeatureWorkspace ws, string className, int oid)
        {
            IFeature feature = ws.OpenFeatureClass(className).GetFeature(oid);
            return Convert.ToInt32(feature.get_Value(feature.Fields.FindField("ShowIt")));
        }

        /// <summary>Clicks the command; in the dialog it opens the chart is checked in the chart tree and OK pressed,
        /// as the user does, and the dialog is closed if it stays open; message boxes are closed. Gives back their
        /// texts.</summary>
        private static List<string> RunOnChart(Action click)
        {
            AeroProductBaseDialog done = null;
            return StoreAndDialogTestSupport.RunDialogs(click, form =>
            {
                AeroProductBaseDialog dialog = form as AeroProductBaseDialog;
                if (dialog == null || dialog == done) return false;
                done = dialog;
                Assert.True(dialog.ChartTree.CheckInstance(Chart));
                Button ok = StoreAndDialogTestSupport.Descendants(dialog).OfType<Button>().Single(b => b.Text == "OK");
                Assert.True(ok.Enabled);
                ok.PerformClick();
                return true;
            }).Where(m => m.Length > 0).ToList();
        }

        [Fact]
        public void RouteHiderShowsTheHighestPriorityRouteOfOverlappingSegments()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // Two routes join W1 and W2 on the chart: the class A one, hidden by an earlier run, is shown again and
            // the class B one hidden; W2-W3 overlaps nothing. The route of the other chart is left as it is.
            int b = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 0, "ShowIt", 1, "wpt1_key", "W1", "wpt2_key", "W2",
                "client_key", "V1", "freq_class", "B", "status", 0, "wpt1_brg", 90.0);
            int a = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 0, "ShowIt", 0, "wpt1_key", "W1", "wpt2_key", "W2",
                "client_key", "J2", "freq_class", "A", "status", 0, "wpt1_brg", 90.0);
            int single = TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 2, 2), "MAPID", Chart, "fc_subtype", 0, "ShowIt", 1, "wpt1_key", "W2", "wpt2_key", "W3",
                "client_key", "J3", "freq_class", "A", "status", 0, "wpt1_brg", 0.0);
            int other = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", "L-2A", "fc_subtype", 0, "ShowIt", 0, "wpt1_key", "W1", "wpt2_key", "W2",
                "client_key", "J2", "freq_class", "A", "status", 0, "wpt1_brg", 90.0);
            // Three routes join W5 and W6, the pair sorted last: the unusable class A one is shown, the class B ones hidden.
            int[] last = new[] { "B", "A", "B" }.Select((freq, i) => TestStore.Add(ws, "ATSRoutes", TestStore.Line(5, 5, 6, 5), "MAPID", Chart, "fc_subtype", 0,
                "ShowIt", 1 - i % 2, "wpt1_key", "W5", "wpt2_key", "W6", "client_key", "V5" + i, "freq_class", freq, "status", i % 2, "wpt1_brg", 90.0)).ToArray();
            int wptB = TestStore.Add(ws, "Waypoints", TestStore.Point(1.5, 1), "MAPID", Chart, "fc_subtype", 3, "ShowIt", 1, "ATS_OID", b);
            int wptA = TestStore.Add(ws, "Waypoints", TestStore.Point(1.5, 1), "MAPID", Chart, "fc_subtype", 3, "ShowIt", 0, "ATS_OID", a);
            ApplicationClass app = StartHost(ws);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            clsAeroATSRouteHider command = new clsAeroATSRouteHider();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            List<string> messages = RunOnChart(command.OnClick);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, messages);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("0 1 1 0 0 1", string.Join(" ", ShowIt(saved, "ATSRoutes", b), ShowIt(saved, "ATSRoutes", a), ShowIt(saved, "ATSRoutes", single),
                ShowIt(saved, "ATSRoutes", other), ShowIt(saved, "Waypoints", wptB), ShowIt(saved, "Waypoints", wptA)));
            Assert.Equal("0 1 0", string.Join(" ", last.Select(oid => ShowIt(saved, "ATSRoutes", oid))));
        }

        [Fact]
        public void RouteHiderHidesRepeatedRnavRoutesAndRoutesWithinTwoDegreesOfAVector()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // Two RNAV routes (subtype 9) join W1 and W2: the first is hidden. A route (subtype 0) leaves W3 within
            // two degrees of a vector (subtype 1) from there: the route and its waypoint are hidden.
            Func<int, string, string, double, IPolyline, int> route = (subtype, from, to, bearing, shape) => TestStore.Add(ws, "ATSRoutes", shape,
                "MAPID", Chart, "fc_subtype", subtype, "ShowIt", 1, "wpt1_key", from, "wpt2_key", to, "client_key", from + to + subtype,
                "freq_class", "A", "status", 0, "wpt1_brg", bearing);
            int[] routes =
            {
                route(9, "W1", "W2", 90, TestStore.Line(1, 1, 2, 1)), route(9, "W1", "W2", 90, TestStore.Line(1, 1, 2, 1)),
                route(0, "W3", "W4", 45, TestStore.Line(1, 1, 2, 2)), route(1, "W3", "W5", 46, TestStore.Line(1, 1, 3, 3))
            };
            int waypoint = TestStore.Add(ws, "Waypoints", TestStore.Point(1, 1), "MAPID", Chart, "fc_subtype", 3, "ShowIt", 1, "ATS_OID", routes[2]);
            ApplicationClass app = StartHost(ws);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            clsAeroATSRouteHider command = new clsAeroATSRouteHider();
            command.OnCreate(app);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, RunOnChart(command.OnClick));

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("0 1 0 1", string.Join(" ", routes.Select(oid => ShowIt(saved, "ATSRoutes", oid))));
            Assert.Equal(0, ShowIt(saved, "Waypoints", waypoint));
        }

        [Fact]
        public void MidSegmentHiderKeepsTheLabelOfTheLongerSegmentOfARouteLeavingANavaid()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // V1 leaves the navaid W1 on a short segment and goes on along a longer one: the label of the longer one
            // is shown, the short one's hidden. V2 joins two navaids: shown. The label of the other chart stays.
            int s1 = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "ats_ident", "V1", "wpt1_key", "W1", "wpt2_key", "W2",
                "wpt1_desc_1", "V", "wpt2_desc_1", "R", "t_flag", 0, "total_dist", 180.0);
            int s2 = TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 4, 1), "MAPID", Chart, "ats_ident", "V1", "wpt1_key", "W2", "wpt2_key", "W3",
                "wpt1_desc_1", "R", "wpt2_desc_1", "R", "t_flag", 0, "total_dist", 180.0);
            int s3 = TestStore.Add(ws, "ATSRoutes", TestStore.Line(5, 5, 6, 6), "MAPID", Chart, "ats_ident", "V2", "wpt1_key", "W4", "wpt2_key", "W5",
                "wpt1_desc_1", "V", "wpt2_desc_1", "N", "t_flag", 0, "total_dist", 80.0);
            RouteAnnotation(ws, "ATSMidSeg_anno");
            int a1 = Label(ws, "ATSMidSeg_anno", s1, Chart, 1), a2 = Label(ws, "ATSMidSeg_anno", s2, Chart, 0), a3 = Label(ws, "ATSMidSeg_anno", s3, Chart, 0);
            int other = Label(ws, "ATSMidSeg_anno", s1, "L-2A", 1);
            ApplicationClass app = StartHost(ws);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            HideMidSegAnnoCommand command = new HideMidSegAnnoCommand();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            List<string> messages = RunOnChart(command.OnClick);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, messages);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("0 1 1 1", string.Join(" ", new[] { a1, a2, a3, other }.Select(oid => ShowIt(saved, "ATSMidSeg_anno", oid))));
        }

        [Fact]
        public void MidSegmentHiderKeepsTheLabelOfTheLongerSegmentOfARouteReachingANavaid()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // V1 goes along a long segment to W2 and on along a short one to the navaid W3: the label of the long
            // one is shown, the short one's hidden.
            int s1 = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 4, 1), "MAPID", Chart, "ats_ident", "V1", "wpt1_key", "W1", "wpt2_key", "W2",
                "wpt1_desc_1", "R", "wpt2_desc_1", "R", "t_flag", 0, "total_dist", 180.0);
            int s2 = TestStore.Add(ws, "ATSRoutes", TestStore.Line(4, 1, 5, 1), "MAPID", Chart, "ats_ident", "V1", "wpt1_key", "W2", "wpt2_key", "W3",
                "wpt1_desc_1", "R", "wpt2_desc_1", "V", "t_flag", 0, "total_dist", 180.0);
            RouteAnnotation(ws, "ATSMidSeg_anno");
            int a1 = Label(ws, "ATSMidSeg_anno", s1, Chart, 0), a2 = Label(ws, "ATSMidSeg_anno", s2, Chart, 1);
            ApplicationClass app = StartHost(ws);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            HideMidSegAnnoCommand command = new HideMidSegAnnoCommand();
            command.OnCreate(app);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, RunOnChart(command.OnClick));

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("1 0", string.Join(" ", new[] { a1, a2 }.Select(oid => ShowIt(saved, "ATSMidSeg_anno", oid))));
        }

        [Fact]
        public void TotalDistanceHiderGivesEachRouteLabelItsRouteShowIt()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // The labels take their route's ShowIt; a Mercator segment's label and the other chart's are left alone.
            int hidden = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", Chart, "fc_subtype", 0, "ShowIt", 0, "wpt1_key", "W1", "wpt2_key", "W2");
            int shown = TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 3, 1), "MAPID", Chart, "fc_subtype", 0, "ShowIt", 1, "wpt1_key", "W2", "wpt2_key", "W3");
            int mercator = TestStore.Add(ws, "ATSRoutes", TestStore.Line(3, 1, 4, 1), "MAPID", Chart, "fc_subtype", 10, "ShowIt", 0, "wpt1_key", "W3", "wpt2_key", "W4");
            RouteAnnotation(ws, "ATSTotalDistance_Anno");
            int[] labels =
            {
                Label(ws, "ATSTotalDistance_Anno", hidden, Chart, 1), Label(ws, "ATSTotalDistance_Anno", shown, Chart, 0),
                Label(ws, "ATSTotalDistance_Anno", mercator, Chart, 1), Label(ws, "ATSTotalDistance_Anno", hidden, "L-2A", 1)
            };
            ApplicationClass app = StartHost(ws);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            ATSDistAnnoHider command = new ATSDistAnnoHider();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            List<string> messages = RunOnChart(command.OnClick);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, messages);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("0 1 1 1", string.Join(" ", labels.Select(oid => ShowIt(saved, "ATSTotalDistance_Anno", oid))));
        }

        [Fact]
        public void BearingHiderHidesRepeatedAndStackedBearings()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // V1 goes on from W2 on the same course: the bearings at W2 repeat and are hidden. J1 lies on V1's first
            // segment: its bearings are stacked under V1's (class A outranks class B) and are hidden.
            int[] routes =
            {
                Segment(ws, "V1", "W1", "W2", "A", TestStore.Line(1, 1, 2, 1)), Segment(ws, "V1", "W2", "W3", "A", TestStore.Line(2, 1, 3, 1)),
                Segment(ws, "J1", "W1", "W2", "B", TestStore.Line(1, 1, 2, 1))
            };
            RouteAnnotation(ws, "Bearing1_Anno");
            RouteAnnotation(ws, "Bearing2_Anno");
            int[] bearings1 = routes.Select(route => Label(ws, "Bearing1_Anno", route, Chart, 1)).ToArray();
            int[] bearings2 = routes.Select(route => Label(ws, "Bearing2_Anno", route, Chart, 1)).ToArray();
            int other = Label(ws, "Bearing1_Anno", routes[2], "L-2A", 1);
            ApplicationClass app = StartHost(ws);

            ESRI.Production.Engine.ExceptionHandler.Clear();
            ATSWPTAnnoHider command = new ATSWPTAnnoHider();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            List<string> messages = RunOnChart(command.OnClick);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, messages);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("1 0 0 1", string.Join(" ", bearings1.Concat(new[] { other }).Select(oid => ShowIt(saved, "Bearing1_Anno", oid))));
            Assert.Equal("0 1 0", string.Join(" ", bearings2.Select(oid => ShowIt(saved, "Bearing2_Anno", oid))));
        }

        [Fact]
        public void HiderProcessesRunInTurnOnTheChartsAskingForTheirAnnotationClasses()
        {
            string path;
            IFeatureWorkspace ws = MakeStore(out path);
            // V1 leaves the navaid W1; J1 lies on its first segment, with a lower frequency class.
            int s1 = Segment(ws, "V1", "W1", "W2", "A", TestStore.Line(1, 1, 2, 1)), s2 = Segment(ws, "V1", "W2", "W3", "A", TestStore.Line(2, 1, 3, 1));
            int j1 = Segment(ws, "J1", "W1", "W2", "B", TestStore.Line(1, 1, 2, 1));
            IFeature first = ws.OpenFeatureClass("ATSRoutes").GetFeature(s1);
            first.set_Value(first.Fields.FindField("wpt1_desc_1"), "V");
            first.Store();
            int[] routes = { s1, s2, j1 };
            var labels = new Dictionary<string, int[]>();
            foreach (string name in new[] { "ATSMidSeg_anno", "ATSTotalDistance_Anno", "Bearing1_Anno", "Bearing2_Anno" })
            {
                RouteAnnotation(ws, name);
                labels[name] = routes.Select(route => Label(ws, name, route, Chart, name == "ATSMidSeg_anno" ? 0 : 1)).ToArray();
            }
            StartHost(ws);
            ESRI.Production.Aeronautical.Engine.IPCatInstanceList charts = new ESRI.Production.Aeronautical.Engine.PCat.ComPCatInstanceList();
            charts.Add((ESRI.Production.Engine.IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath(Chart));

            // The process runner (the aero commander) runs them in turn: the route hider first, whose ShowIt the
            // total distance hider then gives the labels. Each annotation hider asks for its classes, the defaults
            // picked, and the user presses OK.
            ESRI.Production.Engine.ExceptionHandler.Clear();
            List<string> lines = null;
            List<string> messages = StoreAndDialogTestSupport.RunDialogs(() => lines = ESRI.Production.Aviation.WelreTo.Forms.AeroCommanderForm.RunProcesses(charts,
                new List<ESRI.Production.Aeronautical.Engine.IAeroProcess> { new clsAeroCmdImp(), new apTotalDistanceHider(), new apBearingHider(),
                    new ESRI.Production.Aviation.WelreTo.ATSMidSegAnnoHider.apHideMideSegAnno() },
                0, Utilities.GetCancelTracker(0, "")), form =>
            {
                if (!(form is ESRI.Production.Aviation.WelreTo.Forms.SelectAnnotationClassesForm)) return false;
                form.AcceptButton.PerformClick();
                return true;
            }).Where(m => m.Length > 0).ToList();

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages);
            Assert.Equal(4, lines.Count);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal("1 1 0", string.Join(" ", routes.Select(oid => ShowIt(saved, "ATSRoutes", oid))));
            Assert.Equal("1 1 0", string.Join(" ", labels["ATSTotalDistance_Anno"].Select(oid => ShowIt(saved, "ATSTotalDistance_Anno", oid))));
            Assert.Equal("1 0 0", string.Join(" ", labels["Bearing1_Anno"].Select(oid => ShowIt(saved, "Bearing1_Anno", oid))));
            Assert.Equal("0 1 0", string.Join(" ", labels["Bearing2_Anno"].Select(oid => ShowIt(saved, "Bearing2_Anno", oid))));
            Assert.Equal("1 0 0", string.Join(" ", labels["ATSMidSeg_anno"].Select(oid => ShowIt(saved, "ATSMidSeg_anno", oid))));
        }

        /// <summary>An eastbound route segment of the chart, bearing 090 from its first waypoint and 270 back.</summary>
        private static int Segment(IFeatureWorkspace ws, string ident, string from, string to, string frequencyClass, IPolyline shape)
        {
            return TestStore.Add(ws, "ATSRoutes", shape, "MAPID", Chart, "fc_subtype", 0, "ShowIt", 1, "ats_ident", ident, "wpt1_key", from, "wpt2_key", to,
                "wpt1_brg", 90.0, "wpt2_brg", 270.0, "wpt1_desc_1", "R", "wpt2_desc_1", "R", "t_flag", 0, "direction", "E", "freq_class", frequencyClass,
                "status", 0, "course_grid", "0", "Wpt1AnnoAbbrIt", 0, "Wpt2AnnoAbbrIt", 0);
        }
    }
}
