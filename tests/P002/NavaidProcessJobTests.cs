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
    public class NavaidProcessJobTests
    {
        internal static IPoint Point(double x, double y)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = TestStore.Polygon(0, 0, 1, 0, 1, 1).SpatialReference;
            return point;
        }

        internal static IPolyline Line(double x1, double y1, double x2, double y2)
        {
            IPointCollection line = new PolylineClass();
            object missing = Type.Missing;
            line.AddPoint(Point(x1, y1), ref missing, ref missing);
            line.AddPoint(Point(x2, y2), ref missing, ref missing);
            ((IGeometry)line).SpatialReference = Point(0, 0).SpatialReference;
            return (IPolyline)line;
        }

        /// <summary>The product library with the charts given ("PATH" or "PATH:DESCRIPTION"; L-1A when none is given),
        /// side by side at 1:500000 (with their enroute areas), the engine started on it and the given production database; gives back the chart list
        /// a process is handed.</summary>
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
            IFeatureWorkspace data = TestStore.Create(Path.Combine(dir, "aero.gdb"),
                "Waypoints:point:MAPID,nav_coflag=i,NavFlagKey,secondary_nav_key,usage_code,LastUpdate=t",
                "NAVAIDS:point:MAPID,wpt_nav_flg=i,rose_status=i,client_key,Name,RNav,usage_code,LastUpdate=t");
            TestStore.Add(data, "Waypoints", Point(1, 1), "MAPID", "L-1A", "nav_coflag", 1, "NavFlagKey", "N1", "usage_code", "H");
            TestStore.Add(data, "Waypoints", Point(3, 3), "MAPID", "L-1A", "nav_coflag", 0, "secondary_nav_key", "R1", "usage_code", "L");
            TestStore.Add(data, "Waypoints", Point(4, 4), "MAPID", "L-2A", "nav_coflag", 1, "NavFlagKey", "N2", "usage_code", "H");
            int n1 = TestStore.Add(data, "NAVAIDS", Point(1, 1), "MAPID", "L-1A", "client_key", "N1", "wpt_nav_flg", 0, "Name", "ONE", "RNav", "0");
            int n2 = TestStore.Add(data, "NAVAIDS", Point(2, 2), "MAPID", "L-1A", "client_key", "N2", "wpt_nav_flg", 1, "rose_status", 1, "Name", "TWO", "RNav", "0");
            int r1 = TestStore.Add(data, "NAVAIDS", Point(3, 3), "MAPID", "L-1A", "client_key", "R1", "wpt_nav_flg", 0, "Name", "RONE", "RNav", "1");
            TestStore.Add(data, "NAVAIDS", Point(5, 5), "MAPID", "L-1A", "client_key", "R2", "wpt_nav_flg", 0, "Name", "RTWO", "RNav", "1");
            int other = TestStore.Add(data, "NAVAIDS", Point(2, 2), "MAPID", "L-2A", "client_key", "N1", "wpt_nav_flg", 0, "Name", "ONE", "RNav", "0");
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
            int near = TestStore.Add(data, "NAVAIDS", Point(1, 1), "MAPID", "L-1A", "client_key", "N1");
            int far = TestStore.Add(data, "NAVAIDS", Point(3, 3), "MAPID", "L-1A", "client_key", "N2", "collocatedfss", 1);
            int other = TestStore.Add(data, "NAVAIDS", Point(1, 1), "MAPID", "L-2A", "client_key", "N1");
            TestStore.Add(data, "ChartNotes", Point(1.001, 1), "MAPID", "L-1A", "NOTE_TYPE", 10);
            TestStore.Add(data, "ChartNotes", Point(3, 3), "MAPID", "L-1A", "NOTE_TYPE", 5);
            TestStore.Add(data, "ChartNotes", Point(1.001, 1), "MAPID", "L-2A", "NOTE_TYPE", 10);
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
    }
}
