using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Foundation.Forms;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.DVOF;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public.Desktop;
using ESRI.Reviewer.Public.Engine;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// Data loading of the aviation add-in, each job started from its command on a store named the production
    /// database: J2.19 DVOF obstacle load, J2.17 aeronautical update from source databases (up to its Access call).
    /// </summary>
    public class DataLoadJobTests
    {
        private static string DataFile(string name, [CallerFilePath] string sourceFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sourceFile), "Data", name);
        }

        /// <summary>
        /// J2.19 (DVOFClass opens DVOFLoad): the obstacles of a fixed-width DVOF file that lie on the checked chart are
        /// merged into the chart's DVOF features (new ones added, changed ones updated, those marked X deleted),
        /// collocated obstacles grouped with the highest one shown, and each change reported in the reviewer session.
        /// </summary>
        [Fact]
        public void TheDvofFileIsMergedIntoTheChartAndReported()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace ws = CartoFeaturesJobTests.AviationStore(path, new[] { "ENR-1:0,0,10,10" },
                "DVOF:point:fc_subtype=i,LastUpdate=t,ShowIt=i,IsMult=i,hgt=i,elev=i,client_key,MAPID,CollocatedFeature");
            TestStore.Add(ws, "DVOF", TestStore.Point(5, 5), "client_key", "OBST0000001", "MAPID", "ENR-1", "hgt", 150, "elev", 500, "ShowIt", 1, "IsMult", 0);
            TestStore.Add(ws, "DVOF", TestStore.Point(8, 8), "client_key", "OBST0000003", "MAPID", "ENR-1", "hgt", 100, "elev", 200, "ShowIt", 1, "IsMult", 0);
            IWorkspace reviewer = (IWorkspace)TestStore.Create(Path.Combine(dir, "reviewer.gdb"));
            IRevSession session = new RevSessionManagerClass().NewRevSession(reviewer, null, "user", null, null);

            ApplicationClass app = CartoFeaturesJobTests.StartAviation(ws);
            // The reviewer extension of the host, a session in use.
            RevExtensionClass revExtension = new RevExtensionClass();
            app.AddExtension(revExtension);
            revExtension.RevEngineExtension.StartSession(session);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            string statistics = null;
            StoreAndDialogTestSupport.RunDialogs(
                () => AddInHost.Run(app, "{DED56C77-46F4-4C31-81F8-1D35551B9B3F}", new RunOptions(), TextWriter.Null),
                form =>
                {
                    ToolResultStatisticsDialog result = form as ToolResultStatisticsDialog;
                    if (result != null)
                    {
                        // The counts the load reports for the chart.
                        IToolResultStatistic chart = (IToolResultStatistic)result.Controls.OfType<ListView>().First().Items[0].Tag;
                        statistics = chart.GroupKeyword + ": " + string.Join(",", new[] { Resources.FeaturesCreated, Resources.FeaturesUpdated, Resources.FeaturesDeleted }
                            .Select(p => chart.PropertySet.GetProperty(p)));
                        return false;
                    }
                    DVOFLoad load = form as DVOFLoad;
                    if (load == null || statistics != null) return false;
                    load.ChartTree.CheckInstance("ENR-1");
                    load.Controls.Find("txtDVOFDB", true)[0].Text = DataFile("DataLoadJobTests.dvof.txt");
                    Button ok = CartoFeaturesJobTests.Find<Button>(load, "OK");
                    Assert.True(ok.Enabled);
                    ok.PerformClick();
                    return true;
                });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal("ENR-1: 1,1,1", statistics);
            // The obstacle off the chart is not loaded; the two 5.5 km apart are grouped, the higher one shown.
            Assert.Equal(new[]
            {
                "client_key=OBST0000001,MAPID=ENR-1,hgt=150,elev=600,ShowIt=1,IsMult=1,CollocatedFeature=1,3",
                "client_key=OBST0000002,MAPID=ENR-1,hgt=120,elev=300,ShowIt=0,IsMult=1,CollocatedFeature=1,3",
            }, StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "DVOF", null, "client_key", "MAPID", "hgt", "elev", "ShowIt", "IsMult", "CollocatedFeature"));
            Assert.Equal(new[]
            {
                "ORIGINOBJECTID=1,REVSTATUS=Attribute modified,Mapid_Txt=ENR-1",
                "ORIGINOBJECTID=2,REVSTATUS=Deleted,Mapid_Txt=ENR-1",
                "ORIGINOBJECTID=3,REVSTATUS=Added,Mapid_Txt=ENR-1",
            }, StoreAndDialogTestSupport.Rows((IFeatureWorkspace)reviewer, "REVTABLEMAIN", "SESSIONID = " + session.SessionID, "ORIGINOBJECTID", "REVSTATUS", "Mapid_Txt"));
        }

        /// <summary>
        /// J2.17 (AeroUpdateCommand opens frmAeroUpdate), with the specification database the user chose on the aviation
        /// properties page: the update of the checked classes from the source (dump) database records its changes for the
        /// reviewer, with the source database as their change file, and opens the specification database in Office
        /// Access, into which it imports the change tables. Access is not here (its stand-in fails every call): the run
        /// stops there, and the production database is left as it was.
        /// </summary>
        [Fact]
        public void TheUpdateOpensTheSpecificationDatabaseInAccessAndRecordsItsChangesForTheReviewer()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace ws = CartoFeaturesJobTests.AviationStore(path, new string[0], "Navaids:point:IDENT,MAPID");
            TestStore.Add(ws, "Navaids", TestStore.Point(5, 5), "IDENT", "ZUE", "MAPID", "MASTER");
            ApplicationClass app = CartoFeaturesJobTests.StartAviation(ws);
            TestStore.Create(Path.Combine(dir, "spec.mdb"), "Navaids:table:ident");
            PropertiesPageJobTests.SetSpecificationDatabase(app, Path.Combine(dir, "spec.mdb"));
            // The update's settings as a new process has them.
            modGlobalVars.g_bWrite2Reviewer = false;
            modGlobalVars.g_sChangeFileName = null;
            ESRI.Production.Engine.ExceptionHandler.Clear();

            bool clicked = false;
            StoreAndDialogTestSupport.RunDialogs(
                () => AddInHost.Run(app, "{2F6684DD-3F00-4652-8C3B-3F1485ADBFBE}", new RunOptions(), TextWriter.Null),
                form =>
                {
                    frmAeroUpdate update = form as frmAeroUpdate;
                    if (update == null || clicked) return false;
                    clicked = true;
                    update.SourceDatabase = Path.Combine(dir, "dump.mdb");
                    Assert.True(update.CheckClass("Navaids"));
                    update.AcceptButton.PerformClick();
                    return true;
                });

            Assert.True(clicked);
            Assert.True(modGlobalVars.g_bWrite2Reviewer);
            Assert.Equal(Path.Combine(dir, "dump.mdb"), modGlobalVars.g_sChangeFileName);
            Exception e = ESRI.Production.Engine.ExceptionHandler.LastException;
            Assert.IsType<COMException>(e);
            Assert.EndsWith("OpenCurrentDatabase", e.Message);
            Assert.Contains("RunUpdate", e.StackTrace);
            Assert.Equal(new[] { "IDENT=ZUE,MAPID=MASTER" }, StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "Navaids", null, "IDENT", "MAPID"));
        }

        /// <summary>
        /// J2.17 past its Access and OleDb calls: before a class's changes are applied, the classes they touch are opened
        /// into the update's globals; for the ORTCA grid, its points, which its modifies and deletes update.
        /// </summary>
        [Fact]
        public void TheOrtcaUpdateOpensItsGridPoints()
        {
            IFeatureWorkspace ws = TestStore.Create(Path.Combine(TestStore.NewDirectory(), "aero.gdb"), "CartoFeatureCreateLUT:table:MapID,FeatureClassName",
                "ORTCA:polygon:ortca_ident=i,alt=i,DegreeSpacing=i,MAPID", "ORTCAPoint:point:ortca_ident=i,alt=i,DegreeSpacing=i,MAPID");
            modGlobalVars.g_pEnrouteFWS = ws;
            modGlobalVars.g_ORTCAPoint = null;
            ESRI.Production.Engine.ExceptionHandler.Clear();

            new modReadTransFile().OpenFCs((IDataset)ws.OpenFeatureClass("ORTCA"));

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal("ORTCAPoint", ((IDataset)modGlobalVars.g_ORTCAPoint).Name);
        }

        /// <summary>
        /// J2.17 on a modified ORTCA cell (ModOrtcaPolygonFeat, as the update calls it for an "M" row): the new altitude
        /// is written to the one-degree cell and its point, and the two-degree cell around it, with its point, takes
        /// the altitude and ident of its highest one-degree point.
        /// </summary>
        [Fact]
        public void AnOrtcaChangeRecalculatesItsTwoDegreeCell()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = TestStore.Create(path, "ORTCA:polygon:ortca_ident=i,alt=i,DegreeSpacing=i,MAPID,client_key,LastUpdate",
                "ORTCAPoint:point:ortca_ident=i,alt=i,DegreeSpacing=i,MAPID,client_key,LastUpdate,MasterOID=i");
            TestStore.Add(ws, "ORTCA", TestStore.Polygon(0, 0, 1, 0, 1, 1, 0, 1), "ortca_ident", 101, "alt", 3000, "DegreeSpacing", 0, "MAPID", "MASTER", "client_key", "101");
            TestStore.Add(ws, "ORTCA", TestStore.Polygon(0, 0, 2, 0, 2, 2, 0, 2), "ortca_ident", 102, "alt", 4000, "DegreeSpacing", 1, "MAPID", "MASTER", "client_key", "102");
            TestStore.Add(ws, "ORTCAPoint", TestStore.Point(0.5, 0.5), "ortca_ident", 101, "alt", 3000, "DegreeSpacing", 0, "MAPID", "MASTER");
            TestStore.Add(ws, "ORTCAPoint", TestStore.Point(1.5, 0.5), "ortca_ident", 102, "alt", 4000, "DegreeSpacing", 0, "MAPID", "MASTER");
            TestStore.Add(ws, "ORTCAPoint", TestStore.Point(1, 1), "ortca_ident", 102, "alt", 4000, "DegreeSpacing", 1, "MAPID", "MASTER");
            modGlobalVars.g_ORTCAPoint = ws.OpenFeatureClass("ORTCAPoint");
            modGlobalVars.g_Debugger = new TraceDebuggerClass();
            // No chart is maintained, so no chart copies are made.
            modGlobalVars.g_pPCatInstancesAACDTD = modGlobalVars.g_pPCatInstancesAP1B = modGlobalVars.g_pPCatInstancesEnroute = new Dictionary<int, IPCatInstance>();
            DataTable changes = new DataTable();
            changes.Columns.Add("alt");
            ESRI.Production.Engine.ExceptionHandler.Clear();

            List<string> messages = StoreAndDialogTestSupport.RunDialogs(() => Assert.NotNull(modUpdateFeatures.ModOrtcaPolygonFeat(
                changes.Rows.Add("5000"), ws.OpenFeatureClass("ORTCA"), "client_key = '101'")), form => false);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages);
            Assert.Equal(new[] { "ortca_ident=101,alt=5000,DegreeSpacing=0", "ortca_ident=101,alt=5000,DegreeSpacing=1" },
                StoreAndDialogTestSupport.Rows(ws, "ORTCA", null, "ortca_ident", "alt", "DegreeSpacing"));
            Assert.Equal(new[] { "ortca_ident=101,alt=5000,DegreeSpacing=0", "ortca_ident=101,alt=5000,DegreeSpacing=1", "ortca_ident=102,alt=4000,DegreeSpacing=0" },
                StoreAndDialogTestSupport.Rows(ws, "ORTCAPoint", null, "ortca_ident", "alt", "DegreeSpacing"));
        }

        /// <summary>
        /// J2.17 MTR turn (modGeometryUtilities.BuildMTRTurn): a left turn of 5 nm radius between two points 6 nm apart
        /// is a polyline of one circular arc from the one point to the other.
        /// </summary>
        [Fact]
        public void AnMtrTurnIsAPolylineOfItsArc()
        {
            IFeatureWorkspace ws = TestStore.Create(Path.Combine(TestStore.NewDirectory(), "aero.gdb"));
            MultiFeatureJobTests.CreateInDataset(ws, "Aero", "MTR:polyline:client_key");
            DataTable turns = new DataTable();
            turns.Columns.Add("turn_direct");
            turns.Columns.Add("turn_radius", typeof(double));
            turns.Columns.Add("client_key");
            DataRow turn = turns.Rows.Add("L", 5.0, "MTR-1");
            ESRI.Production.Engine.ExceptionHandler.Clear();

            object built = modGeometryUtilities.BuildMTRTurn(turn, TestStore.Point(8, 47), TestStore.Point(8, 47.1), ws.OpenFeatureClass("MTR"));

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            ESRI.ArcGIS.Geometry.IPolyline polyline = Assert.IsAssignableFrom<ESRI.ArcGIS.Geometry.IPolyline>(built);
            Assert.IsAssignableFrom<ESRI.ArcGIS.Geometry.ICircularArc>(((ESRI.ArcGIS.Geometry.ISegmentCollection)polyline).get_Segment(0));
            Assert.Equal(47.0, polyline.FromPoint.Y, 6);
            Assert.Equal(47.1, polyline.ToPoint.Y, 6);
        }

        /// <summary>
        /// J2.17 on an updated route (ChangeOver, as the update's route processing calls it): a route whose changeover is
        /// taken away (below 1) loses its changeover waypoint, and that deletion is saved.
        /// </summary>
        [Fact]
        public void ARouteWithoutChangeoverLosesItsChangeoverWaypoint()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = TestStore.Create(path,
                "ATSRoutes:polyline:direction,distance=d,changeover=i,total_dist=d,MapID,freq_class,flt_level,Product",
                "Waypoints:point:ATS_OID=i,fc_subtype=i,LastUpdate=t,wgs_long,wgs_lat,Abbrit=i,ShowIt=i,angle=d,wpt_ident,freq_class,notes,"
                + "wpt_distance_1=d,wpt_distance_2=d,cnf=i,secondary_nav_ident,secondary_nav_bearing,secondary_nav_distance,flag_color=i,"
                + "flag_type=i,flag_angle=d,client_key,original_note,usage_code,MapID,Product");
            int route = TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "distance", 60.0, "changeover", 0, "MapID", "ENR-1");
            TestStore.Add(ws, "Waypoints", TestStore.Point(1.5, 1), "ATS_OID", route, "fc_subtype", 3, "MapID", "ENR-1");
            ESRI.Production.Engine.ExceptionHandler.Clear();

            Assert.True(new ChangeOver().Create(ws.OpenFeatureClass("ATSRoutes").GetFeature(route), ws.OpenFeatureClass("Waypoints"), true));

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "Waypoints", null, "ATS_OID"));
        }
    }
}
