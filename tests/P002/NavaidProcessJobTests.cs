using System;
using System.IO;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Engine;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.30 navaid aero processes (route status, facility-forming radials, collocated FSS), run as their runner runs
    /// them on the selected charts of the production database: Init(chart list, hWnd, cancel tracker), Validate,
    /// Execute. The helpers here make the product library with its charts and start the engine on the two stores.
    /// </summary>
    public class NavaidProcessJobTests
    {


        /// <summary>The product library with the charts given ("PATH" or "PATH:DESCRIPTION"; L-1A when none is
        /// given), side by side at 1:500000 with their enroute areas, the engine started on it and the given production
        /// database; gives back the chart list a process is handed.</summary>
        internal static IPCatInstanceList StartOn(string dir, IFeatureWorkspace data, params string[] paths)
        {
            IFeatureWorkspace library = TestStore.Create(Path.Combine(dir, "library.gdb"),
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,DESCRIPTION,MAPSCALE=d,REFERENCESCALE=d",
                "PL_ENR_AOI:polygon:NAME");
            if (paths.Length == 0) paths = new[] { "L-1A" };
            for (int i = 0; i < paths.Length; i++)
            {
                string[] chart = paths[i].Split(':');
                TestStore.Add(library, "PCAT_INSTANCE", TestStore.Polygon(10 * i, 0, 10 * i + 10, 0, 10 * i + 10, 10, 10 * i, 10), "SOLUTION", "Aeronautical",
                    "CLASSNAME", "ENR", "SERIESNAME", "Low", "PRODUCTNAME", "L-" + (i + 1), "INSTANCENAME", chart[0], "PATH", chart[0],
                    "DESCRIPTION", chart.Length > 1 ? chart[1] : "", "MAPSCALE", 500000.0);
                TestStore.Add(library, "PL_ENR_AOI", TestStore.Polygon(10 * i, 0, 10 * i + 10, 0, 10 * i + 10, 10, 10 * i, 10), "NAME", chart[0]);
            }
            ChartLeadTextTests.StartEngine((IWorkspace)library, (IWorkspace)data);
            IPCatInstanceList charts = new ComPCatInstanceList();
            foreach (string path in paths)
                charts.Add((IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath(path.Split(':')[0]));
            return charts;
        }

        internal static ITrackCancel Cancel()
        {
            ITrackCancel cancel = new CancelTrackerClass();
            cancel.Progressor = new StepProgressorClass();
            return cancel;
        }

        internal static object Value(IFeatureClass featureClass, int oid, string field)
        {
            IFeature feature = featureClass.GetFeature(oid);
            return feature.get_Value(feature.Fields.FindField(field));
        }

        /// <summary>The waypoints and navaids the navaid route status reads.</summary>
        private static IFeatureWorkspace RouteStatusStore(string dir)
        {
            return TestStore.Create(Path.Combine(dir, "aero.gdb"),
                "Waypoints:point:MAPID,nav_coflag=i,NavFlagKey,secondary_nav_key,usage_code,LastUpdate=t",
                "NAVAIDS:point:MAPID,wpt_nav_flg=i,rose_status=i,client_key,Name,RNav,usage_code,LastUpdate=t");
        }

        /// <summary>
        /// J2.30 navaid route status (AeroNavCalcRouteStatus): a navaid that a waypoint of the chart names (by its
        /// navaid key or its secondary navaid key) is on route with a full compass rose; one that none names is off
        /// route without a rose; an area navigation point that none names is deleted, one that is named takes the
        /// waypoint's usage code. Navaids of other charts are left alone.
        /// </summary>
        [Fact]
        public void NavaidsNamedByTheChartsWaypointsAreOnRouteTheOthersOff()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace data = RouteStatusStore(dir);
            TestStore.Add(data, "Waypoints", TestStore.Point(1, 1), "MAPID", "L-1A", "nav_coflag", 1, "NavFlagKey", "N1", "usage_code", "H");
            TestStore.Add(data, "Waypoints", TestStore.Point(3, 3), "MAPID", "L-1A", "nav_coflag", 0, "secondary_nav_key", "R1", "usage_code", "L");
            TestStore.Add(data, "Waypoints", TestStore.Point(4, 4), "MAPID", "L-2A", "nav_coflag", 1, "NavFlagKey", "N2", "usage_code", "H");
            int n1 = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-1A", "client_key", "N1", "wpt_nav_flg", 0, "Name", "ONE", "RNav", "0");
            int n2 = TestStore.Add(data, "NAVAIDS", TestStore.Point(2, 2), "MAPID", "L-1A", "client_key", "N2", "wpt_nav_flg", 1, "rose_status", 1, "Name", "TWO", "RNav", "0");
            int r1 = TestStore.Add(data, "NAVAIDS", TestStore.Point(3, 3), "MAPID", "L-1A", "client_key", "R1", "wpt_nav_flg", 0, "Name", "RONE", "RNav", "1");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(5, 5), "MAPID", "L-1A", "client_key", "R2", "wpt_nav_flg", 0, "Name", "RTWO", "RNav", "1");
            int other = TestStore.Add(data, "NAVAIDS", TestStore.Point(2, 2), "MAPID", "L-2A", "client_key", "N1", "wpt_nav_flg", 0, "Name", "ONE", "RNav", "0");
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            AeroNavCalcRouteStatus process = new AeroNavCalcRouteStatus();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.eAeroValidated, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.eAeroSuccess, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass navaids = TestStore.Reopen(Path.Combine(dir, "aero.gdb")).OpenFeatureClass("NAVAIDS");
            Assert.Equal(4, navaids.FeatureCount(null));
            Assert.Equal(1, Value(navaids, n1, "wpt_nav_flg"));
            Assert.Equal(2, Value(navaids, n1, "rose_status"));
            Assert.Equal(0, Value(navaids, n2, "wpt_nav_flg"));
            Assert.Equal(0, Value(navaids, n2, "rose_status"));
            Assert.Equal(1, Value(navaids, r1, "wpt_nav_flg"));
            Assert.Equal("L", Value(navaids, r1, "usage_code"));
            // The change is stamped on the navaid's own LastUpdate; its other fields keep their values.
            Assert.IsType<DateTime>(Value(navaids, n1, "LastUpdate"));
            Assert.Equal("0", Value(navaids, n1, "RNav"));
            Assert.Equal(0, Value(navaids, other, "wpt_nav_flg"));
            Assert.Equal(DBNull.Value, Value(navaids, other, "LastUpdate"));
        }

        /// <summary>A navaid not yet flagged (wpt_nav_flg null) is flagged too: on route where a waypoint names it, else off.</summary>
        [Fact]
        public void NavaidsWithoutARouteFlagAreFlagged()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace data = RouteStatusStore(dir);
            TestStore.Add(data, "Waypoints", TestStore.Point(1, 1), "MAPID", "L-1A", "nav_coflag", 1, "NavFlagKey", "N1", "usage_code", "H");
            int n1 = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-1A", "client_key", "N1", "Name", "ONE", "RNav", "0");
            int n2 = TestStore.Add(data, "NAVAIDS", TestStore.Point(2, 2), "MAPID", "L-1A", "client_key", "N2", "Name", "TWO", "RNav", "0");
            AeroNavCalcRouteStatus process = new AeroNavCalcRouteStatus();
            process.Init(StartOn(dir, data), 0, Cancel());
            ExceptionHandler.Clear();

            Assert.Equal(aeroProcessExecuteResult.eAeroSuccess, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass navaids = TestStore.Reopen(Path.Combine(dir, "aero.gdb")).OpenFeatureClass("NAVAIDS");
            Assert.Equal(1, Value(navaids, n1, "wpt_nav_flg"));
            Assert.Equal(0, Value(navaids, n2, "wpt_nav_flg"));
        }

        /// <summary>A chart that fails part way (its waypoints lack usage_code) fails the run and closes its edit session.</summary>
        [Fact]
        public void AFailedRunClosesItsEditSession()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace data = TestStore.Create(Path.Combine(dir, "aero.gdb"), "Waypoints:point:MAPID,nav_coflag=i,NavFlagKey,secondary_nav_key",
                "NAVAIDS:point:MAPID,wpt_nav_flg=i,rose_status=i,client_key,Name,RNav,usage_code,LastUpdate=t");
            TestStore.Add(data, "Waypoints", TestStore.Point(1, 1), "MAPID", "L-1A", "NavFlagKey", "N1");
            AeroNavCalcRouteStatus process = new AeroNavCalcRouteStatus();
            process.Init(StartOn(dir, data), 0, Cancel());
            ExceptionHandler.Clear();

            Assert.Equal(aeroProcessExecuteResult.eAeroUnSuccessful, process.Execute());

            Assert.NotNull(ExceptionHandler.LastException);
            Assert.False(((IWorkspaceEdit)AeroReferenceUtilities.ProductionDatabase.Workspace).IsBeingEdited());
        }

        /// <summary>
        /// Collocated FSS (FSSProximityProcessor): a navaid of the selected charts that lies within the buffer of a flight
        /// service station note (NOTE_TYPE 10) of its chart gets collocatedfss 1, the others 0; navaids of other
        /// charts are left as they were.
        /// </summary>
        [Fact]
        public void NavaidsNearAFlightServiceStationNoteOfTheirChartAreFlagged()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "NAVAIDS:point:MAPID,client_key,collocatedfss=i", "ChartNotes:point:MAPID,NOTE_TYPE=i,FC_SUBTYPE=i");
            int near = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-1A", "client_key", "N1");
            int far = TestStore.Add(data, "NAVAIDS", TestStore.Point(3, 3), "MAPID", "L-1A", "client_key", "N2", "collocatedfss", 1);
            int other = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-2A", "client_key", "N1");
            TestStore.Add(data, "ChartNotes", TestStore.Point(1.001, 1), "MAPID", "L-1A", "NOTE_TYPE", 10);
            TestStore.Add(data, "ChartNotes", TestStore.Point(3, 3), "MAPID", "L-1A", "NOTE_TYPE", 5);
            TestStore.Add(data, "ChartNotes", TestStore.Point(1.001, 1), "MAPID", "L-2A", "NOTE_TYPE", 10);
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            FSSProximityProcessor process = new FSSProximityProcessor();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.apvrSUCCEEDED, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.apxrSUCCEEDED, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass navaids = TestStore.Reopen(path).OpenFeatureClass("NAVAIDS");
            Assert.Equal(1, Value(navaids, near, "collocatedfss"));
            Assert.Equal(0, Value(navaids, far, "collocatedfss"));
            Assert.Equal(DBNull.Value, Value(navaids, other, "collocatedfss"));
        }

        /// <summary>
        /// Facility-forming radials (AeroFFRsProcessing): a waypoint of the chart whose master names a secondary
        /// navaid gets a radial on the chart, from the navaid towards the master waypoint, cut back at the waypoint
        /// end by the chart's cutback (0.000000022 x scale), with the navaid's frequency and ident and the master's
        /// bearing and distance; a radial of the chart whose waypoint is gone is deleted.
        /// </summary>
        [Fact]
        public void AWaypointFixedFromANavaidGetsItsRadialOnTheChart()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "NAVAIDS:point:client_key,fc_subtype=i,nav_ident,usage_code,MAPID,freq,channel,wpt_nav_flg=i,voice=i,special_exclusion=i,LastUpdate=t",
                "Waypoints:point:client_key,wpt_ident,freq_class,MAPID,secondary_nav_key,secondary_nav_ident,fc_subtype=i,NavFlagKey,"
                    + "secondary_nav_bearing,secondary_nav_distance=d,LastUpdate=t,MasterOID=i,usage_code",
                "FacilityFormingRadials:polyline:wptOID=i,facilitylocator=i,freq,distance=d,bearing,MAPID,channel,nav_ident,freq_class,"
                    + "special_exclusion=i,voice=i,LastUpdate=t,ShowIt=i,fc_subtype=i,dme_abbrit=i");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "client_key", "N1", "fc_subtype", 1, "nav_ident", "ABC", "MAPID", "L-1A", "freq", "113.5");
            int master = TestStore.Add(data, "Waypoints", TestStore.Point(1, 2), "client_key", "W1", "wpt_ident", "WONE", "MAPID", "MASTER",
                "secondary_nav_key", "N1", "secondary_nav_bearing", "000", "secondary_nav_distance", 60.0, "freq_class", "H");
            TestStore.Add(data, "Waypoints", TestStore.Point(1, 2), "client_key", "W1", "wpt_ident", "WONE", "MAPID", "L-1A",
                "secondary_nav_key", "N1", "MasterOID", master);
            int gone = TestStore.Add(data, "FacilityFormingRadials", TestStore.Line(5, 5, 6, 6), "wptOID", 99, "MAPID", "L-1A");
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            AeroFFRsProcessing process = new AeroFFRsProcessing();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.OK, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.AllSuccessful, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass radials = TestStore.Reopen(path).OpenFeatureClass("FacilityFormingRadials");
            Assert.Equal(1, radials.FeatureCount(null));
            IFeature radial = radials.Search(null, false).NextFeature();
            Assert.NotEqual(gone, radial.OID);
            Assert.Equal(master, radial.get_Value(radials.FindField("wptOID")));
            Assert.Equal("L-1A", radial.get_Value(radials.FindField("MAPID")));
            Assert.Equal("113.5", radial.get_Value(radials.FindField("freq")));
            Assert.Equal("ABC", radial.get_Value(radials.FindField("nav_ident")));
            Assert.Equal("360", radial.get_Value(radials.FindField("bearing")));
            Assert.Equal(60.0, radial.get_Value(radials.FindField("distance")));
            Assert.Equal("H", radial.get_Value(radials.FindField("freq_class")));
            IPointCollection line = (IPointCollection)radial.Shape;
            Assert.Equal(1.0, line.get_Point(0).X, 9);
            Assert.Equal(1.0, line.get_Point(0).Y, 9);
            Assert.Equal(1.0, line.get_Point(line.PointCount - 1).X, 9);
            Assert.Equal(2.0 - 0.011, line.get_Point(line.PointCount - 1).Y, 9);
        }

        /// <summary>
        /// The radials follow the chart type and the dates: on a low chart a radial whose navaid serves high charts
        /// only is deleted, one whose navaid serves low charts is made; an existing radial newer than its waypoint
        /// and navaid is left as it is.
        /// </summary>
        [Fact]
        public void RadialsFollowTheChartTypeAndAreRewrittenOnlyWhenTheirSourcesChanged()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "NAVAIDS:point:client_key,fc_subtype=i,nav_ident,usage_code,MAPID,freq,channel,wpt_nav_flg=i,voice=i,special_exclusion=i,LastUpdate=t",
                "Waypoints:point:client_key,wpt_ident,freq_class,MAPID,secondary_nav_key,secondary_nav_ident,fc_subtype=i,NavFlagKey,"
                    + "secondary_nav_bearing,secondary_nav_distance=d,LastUpdate=t,MasterOID=i,usage_code",
                "FacilityFormingRadials:polyline:wptOID=i,facilitylocator=i,freq,distance=d,bearing,MAPID,channel,nav_ident,freq_class,"
                    + "special_exclusion=i,voice=i,LastUpdate=t,ShowIt=i,fc_subtype=i,dme_abbrit=i");
            DateTime past = new DateTime(2020, 1, 1), later = new DateTime(2021, 1, 1);
            TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "client_key", "HIGH", "usage_code", "H", "MAPID", "L-1A", "LastUpdate", past);
            TestStore.Add(data, "NAVAIDS", TestStore.Point(3, 1), "client_key", "LOW", "usage_code", "L", "MAPID", "L-1A", "LastUpdate", past);
            TestStore.Add(data, "NAVAIDS", TestStore.Point(5, 1), "client_key", "BOTH", "usage_code", "B", "MAPID", "L-1A", "LastUpdate", past);
            int[] masters = new int[3];
            string[] navaids = { "HIGH", "LOW", "BOTH" };
            for (int i = 0; i < 3; i++)
            {
                masters[i] = TestStore.Add(data, "Waypoints", TestStore.Point(1 + 2 * i, 2), "client_key", "W" + i, "MAPID", "MASTER", "usage_code", "B",
                    "secondary_nav_key", navaids[i], "LastUpdate", past);
                TestStore.Add(data, "Waypoints", TestStore.Point(1 + 2 * i, 2), "client_key", "W" + i, "MAPID", "L-1A", "secondary_nav_key", navaids[i],
                    "MasterOID", masters[i]);
            }
            int high = TestStore.Add(data, "FacilityFormingRadials", TestStore.Line(1, 1, 1, 2), "wptOID", masters[0], "MAPID", "L-1A", "LastUpdate", later);
            int current = TestStore.Add(data, "FacilityFormingRadials", TestStore.Line(5, 1, 5, 2), "wptOID", masters[2], "MAPID", "L-1A", "LastUpdate", later,
                "nav_ident", "KEPT");
            IPCatInstanceList charts = StartOn(dir, data, "L-1A:Low");
            ExceptionHandler.Clear();

            AeroFFRsProcessing process = new AeroFFRsProcessing();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.OK, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.AllSuccessful, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass radials = TestStore.Reopen(path).OpenFeatureClass("FacilityFormingRadials");
            Assert.Equal(0, radials.FeatureCount(new QueryFilterClass { WhereClause = "OBJECTID = " + high }));
            Assert.Equal(1, radials.FeatureCount(new QueryFilterClass { WhereClause = "wptOID = " + masters[1] }));
            Assert.Equal("KEPT", Value(radials, current, "nav_ident"));
            Assert.Equal(2, radials.FeatureCount(null));
        }
    }
}
