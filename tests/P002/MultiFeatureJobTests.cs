using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.Mabas;
using ESRI.Production.Aviation.WelreTo.MultiNavaids;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// Multi-features of the aviation add-in: J2.7 multi air boundary areas (UpdateMabasButton, AirBoundaryAreaCE),
    /// J2.8 multi-navaids (clsCreateMultiNavaids), J2.9 boundary lines from areas (CreateBoundaryLines).
    /// </summary>
    public class MultiFeatureJobTests
    {
        /// <summary>An aeronautical production database of the ZALTELIO data model (the product library is the same
        /// store) with a product catalog, and the classes given (as TestStore.Create takes them).</summary>
        internal static IFeatureWorkspace ChartStore(string path, params string[] classes)
        {
            IFeatureWorkspace ws = TestStore.Create(path, new[] {
                "PL_DataModel:table:NAME", "PL_DataModelVersion:table:MODELID=i,MAJOR=i,MINOR=i,EDITION=i,REVISION=i",
                "PD_DataModelVersion:table:MODELVERSIONID=i",
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d" }.Concat(classes).ToArray());
            TestStore.Add(ws, "PL_DataModel", null, "NAME", "ZALTELIO");
            TestStore.Add(ws, "PL_DataModelVersion", null, "MODELID", 1, "MAJOR", 10, "MINOR", 2, "EDITION", 1, "REVISION", 0);
            TestStore.Add(ws, "PD_DataModelVersion", null, "MODELVERSIONID", 1);
            return ws;
        }

        /// <summary>A chart of the catalog: its class (ENROUTE...), series, path (its MAPID) and area.</summary>
        internal static void AddChart(IFeatureWorkspace ws, string className, string series, string path, IPolygon area, double scale)
        {
            TestStore.Add(ws, "PCAT_INSTANCE", area, "SOLUTION", "Aeronautical", "CLASSNAME", className, "SERIESNAME", series,
                "PRODUCTNAME", path, "INSTANCENAME", path, "PATH", path, "MAPSCALE", scale, "REFERENCESCALE", scale);
        }

        /// <summary>Creates feature classes (as TestStore.Create takes them) in a feature dataset of the store.</summary>
        internal static void CreateInDataset(IFeatureWorkspace ws, string dataset, params string[] classes)
        {
            IFeatureWorkspace made = TestStore.Create(Path.Combine(TestStore.NewDirectory(), "schema.gdb"), classes);
            IFeatureDataset target = ws.CreateFeatureDataset(dataset, TestStore.Polygon(0, 0, 1, 0, 1, 1).SpatialReference);
            foreach (string definition in classes)
            {
                IFeatureClass fc = made.OpenFeatureClass(definition.Split(':')[0]);
                target.CreateFeatureClass(definition.Split(':')[0], fc.Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            }
        }

        /// <summary>The host's application on the store, the store named the production database (the user's
        /// setting): the aeronautical engine takes it as the host starts it.</summary>
        internal static ApplicationClass Start(IFeatureWorkspace ws, StringWriter log)
        {
            ESRI.Production.Engine.ExceptionHandler.Clear();
            AddInHost.SetProductionDatabase((IWorkspace)ws);
            ApplicationClass app = AddInHost.CreateApplication((IWorkspace)ws, log);
            // The engine keeps the host's extensions once a process: an earlier test's are dropped, and with them the
            // components it found in that test's product library (its product catalog).
            typeof(AeroReferenceUtilities).GetField("m_ipExtensionManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AeroReferenceUtilities.Initialize(app);
            typeof(AeroReferenceUtilities).GetField("m_ipWorkspace", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return app;
        }

        /// <summary>Runs the command as the host does; its chart dialog gets the chart checked and OK clicked, the
        /// message boxes are closed. Gives back the messages.</summary>
        internal static List<string> RunOnChart(ApplicationClass app, string progId, string chart, StringWriter log)
        {
            bool done = false;
            return StoreAndDialogTestSupport.RunDialogs(() => AddInHost.Run(app, progId, new RunOptions(), log), form =>
            {
                AeroProductBaseDialog dialog = form as AeroProductBaseDialog;
                if (dialog == null) return false;
                if (done) { dialog.Close(); return true; }
                done = true;
                Assert.True(dialog.ChartTree.CheckInstance(chart));
                ((Button)dialog.AcceptButton ?? FindButton(dialog, "OK")).PerformClick();
                return true;
            });
        }

        private static Button FindButton(Form form, string text)
        {
            return StoreAndDialogTestSupport.Descendants(form).OfType<Button>().First(b => b.Text == text);
        }

        [Fact]
        public void UpdateMabasMergesTheBoundaryAreasOfOneNameIntoMultiAreas()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = ChartStore(path,
                "AirBoundaryArea:polygon:Name,icao,fc_subtype=i,MAPID,special_exclusion=i,bdry_level,bdry_sector,bdry_class,upper_alt,lower_alt,ShowIt=i",
                "MultiAirBoundaryAreas:point:MAPID,ShowIt=i,LastUpdate=t,PRODUCT,n_1_OBJECTID=i,n_1_Name,n_1_icao,n_2_OBJECTID=i,n_2_Name,n_2_icao,n_3_OBJECTID=i,n_3_Name,n_3_icao");
            AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(5, 45, 10, 45, 10, 50, 5, 50), "Name", "ZURICH FIR", "icao", "LSAS", "fc_subtype", 7,
                "MAPID", "E-1", "special_exclusion", 0, "upper_alt", "FL245", "lower_alt", "GND", "ShowIt", 1);
            TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(5, 45, 10, 45, 10, 50, 5, 50), "Name", "ZURICH UIR", "icao", "LSAS", "fc_subtype", 12,
                "MAPID", "E-1", "special_exclusion", 0, "upper_alt", "UNLTD", "lower_alt", "FL245", "ShowIt", 1);
            TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(1, 45, 5, 45, 5, 50, 1, 50), "Name", "GENEVA FIR", "icao", "LSGG", "fc_subtype", 7,
                "MAPID", "E-1", "special_exclusion", 0, "upper_alt", "FL245", "lower_alt", "GND", "ShowIt", 1);
            TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(7, 47, 8, 47, 8, 48, 7, 48), "Name", "ZURICH CTR", "icao", "LSZH", "fc_subtype", 6,
                "MAPID", "E-1", "special_exclusion", 0, "upper_alt", "2000", "lower_alt", "GND", "ShowIt", 1);
            StringWriter log = new StringWriter();
            ApplicationClass app = Start(ws, log);

            List<string> messages = RunOnChart(app, "{" + typeof(UpdateMabasButton).GUID + "}", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete }, messages);
            // The areas of one true name and ICAO code (the FIR and UIR of ZURICH) share a multi area, the other FIR has
            // its own, the control zone none; each is hidden, stamped with the chart and its product class, and placed
            // at the label point of its first area within the chart.
            Assert.Equal(new[] {
                "MAPID=E-1,PRODUCT=ENROUTE,ShowIt=0,n_1_Name=GENEVA FIR,n_1_OBJECTID=3,n_2_Name=UNK,n_2_OBJECTID=-9999,n_3_OBJECTID=-9999",
                "MAPID=E-1,PRODUCT=ENROUTE,ShowIt=0,n_1_Name=ZURICH FIR,n_1_OBJECTID=1,n_2_Name=ZURICH UIR,n_2_OBJECTID=2,n_3_OBJECTID=-9999" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiAirBoundaryAreas", null, "MAPID", "PRODUCT", "ShowIt", "n_1_Name", "n_1_OBJECTID", "n_2_Name", "n_2_OBJECTID", "n_3_OBJECTID"));
            IFeature geneva = ws.OpenFeatureClass("MultiAirBoundaryAreas").Search(new QueryFilterClass { WhereClause = "n_1_OBJECTID = 3" }, false).NextFeature();
            Assert.True(((IRelationalOperator)TestStore.Polygon(1, 45, 5, 45, 5, 50, 1, 50)).Contains(geneva.Shape));
        }

        [Fact]
        public void TheClassExtensionAndTheRefreshKeepTheMultiAreasInStepWithTheirAreas()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            const string areaFields = "Name,icao,fc_subtype=i,MAPID,special_exclusion=i,bdry_level,bdry_sector,bdry_class,upper_alt,lower_alt,ShowIt=i";
            IFeatureWorkspace ws = ChartStore(path, "MultiAirBoundaryAreas:point:MAPID,ShowIt=i,LastUpdate=t,PRODUCT,n_1_OBJECTID=i,n_1_Name,n_2_OBJECTID=i,n_2_Name");
            AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            // The boundary areas' class has the aviation class extension, as the production database gives it.
            IFeatureClass schema = TestStore.Create(Path.Combine(TestStore.NewDirectory(), "schema.gdb"), "AirBoundaryArea:polygon:" + areaFields).OpenFeatureClass("AirBoundaryArea");
            ESRI.ArcGIS.esriSystem.UID extension = new ESRI.ArcGIS.esriSystem.UIDClass { Value = "{" + typeof(AirBoundaryAreaCE).GUID + "}" };
            ws.CreateFeatureClass("AirBoundaryArea", schema.Fields, null, extension, esriFeatureType.esriFTSimple, "SHAPE", "");
            StringWriter log = new StringWriter();
            ApplicationClass app = Start(ws, log);
            string[] fields = { "n_1_OBJECTID", "n_1_Name", "n_2_OBJECTID", "n_2_Name" };

            // Areas created are put into multi areas: the UIR joins the FIR of its name.
            int fir = TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(5, 45, 10, 45, 10, 50, 5, 50), "Name", "ZURICH FIR", "icao", "LSAS",
                "fc_subtype", 7, "MAPID", "E-1", "special_exclusion", 0, "upper_alt", "FL245", "lower_alt", "GND", "ShowIt", 1);
            int uir = TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(5, 45, 10, 45, 10, 50, 5, 50), "Name", "ZURICH UIR", "icao", "LSAS",
                "fc_subtype", 12, "MAPID", "E-1", "special_exclusion", 0, "upper_alt", "UNLTD", "lower_alt", "FL245", "ShowIt", 1);
            Assert.Equal(new[] { "n_1_OBJECTID=" + fir + ",n_1_Name=ZURICH FIR,n_2_OBJECTID=" + uir + ",n_2_Name=ZURICH UIR" },
                StoreAndDialogTestSupport.Rows(ws, "MultiAirBoundaryAreas", null, fields));

            // An area renamed out of its multi area leaves it for one of its own.
            IFeature renamed = ws.OpenFeatureClass("AirBoundaryArea").GetFeature(uir);
            renamed.set_Value(renamed.Fields.FindField("Name"), "BERN UIR");
            renamed.Store();
            Assert.Equal(new[] {
                "n_1_OBJECTID=" + fir + ",n_1_Name=ZURICH FIR,n_2_OBJECTID=-9999,n_2_Name=UNK",
                "n_1_OBJECTID=" + uir + ",n_1_Name=BERN UIR,n_2_OBJECTID=-9999,n_2_Name=UNK" },
                StoreAndDialogTestSupport.Rows(ws, "MultiAirBoundaryAreas", null, fields));

            // An area deleted is taken out of its multi area.
            ws.OpenFeatureClass("AirBoundaryArea").GetFeature(fir).Delete();
            Assert.Equal(new[] {
                "n_1_OBJECTID=-9999,n_1_Name=UNK,n_2_OBJECTID=-9999,n_2_Name=UNK",
                "n_1_OBJECTID=" + uir + ",n_1_Name=BERN UIR,n_2_OBJECTID=-9999,n_2_Name=UNK" },
                StoreAndDialogTestSupport.Rows(ws, "MultiAirBoundaryAreas", null, fields));

            // Updating the MABAs of the chart refreshes them: the emptied multi area is deleted.
            RunOnChart(app, "{" + typeof(UpdateMabasButton).GUID + "}", "E-1", log);
            Assert.Equal(new[] { "n_1_OBJECTID=" + uir + ",n_1_Name=BERN UIR,n_2_OBJECTID=-9999,n_2_Name=UNK" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiAirBoundaryAreas", null, fields));
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
        }

        private static readonly string[] NavaidFields = { "fc_subtype=i", "opr_hours=i", "freq", "nav_ident", "channel", "out_of_srvc=i", "voice=i",
            "freq_prot", "wpt_nav_flg=i", "tacan_dme_mode", "mult_prot=i", "RNAV=i", "paired_freq" };


        /// <summary>A chart store with navaids and multi-navaids; a multi-navaid holds five navaids, each in its N_&lt;i&gt;_ fields.</summary>
        private static IFeatureWorkspace MultiNavaidStore(string path)
        {
            string slots = string.Join(",", Enumerable.Range(1, 5).SelectMany(i => new[] { "N_" + i + "_OID=i" }.Concat(NavaidFields.Select(f => "N_" + i + "_" + f))));
            return ChartStore(path,
                "NAVAIDS:point:Name,wgs_lat,wgs_long,special_exclusion=i,Product,usage_code,MAPID," + string.Join(",", NavaidFields),
                "MultiNavaids:point:Name,wgs_lat,wgs_long,fc_subtype=i,ShowIt=i,Product,special_exclusion=i,LastUpdate=t,MapID," + slots);
        }

        [Fact]
        public void CreateMultiNavaidsGroupsTheNavaidsOfOneNameNearEachOther()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = MultiNavaidStore(path);
            AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            // A VOR-DME and an NDB of ZURICH 1 km apart, a KLOTEN NDB, another ZURICH NDB 100 km away.
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.5, 47.5), "Name", "ZURICH", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.VOR_DME, "nav_ident", "ZUE",
                "freq", "110.05", "wpt_nav_flg", 1, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.5, 47.509), "Name", "ZURICH", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "ZH",
                "freq", "370", "wpt_nav_flg", 0, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.6, 47.45), "Name", "KLOTEN", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "KLO",
                "freq", "320", "wpt_nav_flg", 0, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.5, 48.4), "Name", "ZURICH", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "ZN",
                "freq", "390", "wpt_nav_flg", 0, "special_exclusion", 0);
            // A FRANKFURT VORTAC and NDB 0.7 km apart east-west.
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.64, 50.05), "Name", "FRANKFURT", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.VORTAC, "nav_ident", "FFM",
                "freq", "114.20", "wpt_nav_flg", 1, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.65, 50.05), "Name", "FRANKFURT", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "FW",
                "freq", "323", "wpt_nav_flg", 0, "special_exclusion", 0);
            StringWriter log = new StringWriter();
            ApplicationClass app = Start(ws, log);

            List<string> messages = RunOnChart(app, "clsCrteMultiNavaids_NET.clsCrteMultiNavaids", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The VOR-DME and the NDB near it share one multi-navaid, the on-route VOR-DME first, as do the FRANKFURT
            // VORTAC and NDB; the far NDB and the KLOTEN NDB have their own.
            string[] fields = { "Name", "MapID", "N_1_OID", "N_1_nav_ident", "N_2_OID", "N_2_nav_ident", "N_2_freq", "N_3_OID" };
            Assert.Equal(new[] {
                "Name=FRANKFURT,MapID=E-1,N_1_OID=5,N_1_nav_ident=FFM,N_2_OID=6,N_2_nav_ident=FW,N_2_freq=323,N_3_OID=-9999",
                "Name=KLOTEN,MapID=E-1,N_1_OID=3,N_1_nav_ident=KLO,N_2_OID=-9999,N_2_nav_ident=UNK,N_2_freq=UNK,N_3_OID=-9999",
                "Name=ZURICH,MapID=E-1,N_1_OID=1,N_1_nav_ident=ZUE,N_2_OID=2,N_2_nav_ident=ZH,N_2_freq=370,N_3_OID=-9999",
                "Name=ZURICH,MapID=E-1,N_1_OID=4,N_1_nav_ident=ZN,N_2_OID=-9999,N_2_nav_ident=UNK,N_2_freq=UNK,N_3_OID=-9999" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", null, fields));
            IFeature zurich = ws.OpenFeatureClass("MultiNavaids").Search(new QueryFilterClass { WhereClause = "N_1_OID = 1" }, false).NextFeature();
            Assert.Equal(8.5, ((IPoint)zurich.Shape).X, 9);
            Assert.Equal(47.5, ((IPoint)zurich.Shape).Y, 9);

            // The batch process refreshes them: the NDB's new frequency is written into the multi-navaid it is in; a
            // new BERN VOR and DME 670 m apart east-west share a new one.
            IFeature ndb = ws.OpenFeatureClass("NAVAIDS").GetFeature(2);
            ndb.set_Value(ndb.Fields.FindField("freq"), "375");
            ndb.Store();
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(7.5, 46.9), "Name", "BERN", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.VOR, "nav_ident", "BER",
                "freq", "116.90", "wpt_nav_flg", 1, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(7.5088, 46.9), "Name", "BERN", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.DME, "nav_ident", "BER",
                "channel", "116X", "wpt_nav_flg", 0, "special_exclusion", 0);
            ESRI.Production.Aeronautical.Engine.IAeroProcess process = new apCreateMultiNavaids();
            ESRI.Production.Aeronautical.Engine.IPCatInstanceList charts = new ESRI.Production.Aeronautical.Engine.PCat.ComPCatInstanceList();
            charts.Add((ESRI.Production.Engine.IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath("E-1"));
            ESRI.ArcGIS.esriSystem.ITrackCancel cancel = new ESRI.ArcGIS.Display.CancelTrackerClass { Progressor = new StepProgressorClass() };
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.AERO_PROECSS_VALIDTATE_SUCCEEDED, process.Validate());
            process.Init(charts, 0, cancel);
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.AERO_PROCESS_EXECUTE_SUCCEEDED, process.Execute());
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal("Name=ZURICH,MapID=E-1,N_1_OID=1,N_1_nav_ident=ZUE,N_2_OID=2,N_2_nav_ident=ZH,N_2_freq=375,N_3_OID=-9999",
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", "OBJECTID = " + zurich.OID, fields).Single());
            Assert.Equal("Name=BERN,MapID=E-1,N_1_OID=7,N_1_nav_ident=BER,N_2_OID=8,N_2_nav_ident=BER,N_2_freq=UNK,N_3_OID=-9999",
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", "Name = 'BERN'", fields).Single());
            Assert.Equal(5, ws.OpenFeatureClass("MultiNavaids").FeatureCount(null));

            // Run again after the ZURICH NDB near the VOR-DME is deleted and a SION VOR added: the VOR-DME's
            // multi-navaid of two is deleted, the VOR-DME gets one of its own and SION a new one.
            IFeature zurichNdb = ws.OpenFeatureClass("NAVAIDS").GetFeature(2);
            zurichNdb.Delete();
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(7.4, 46.2), "Name", "SION", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.VOR, "nav_ident", "SIO",
                "freq", "113.05", "wpt_nav_flg", 1, "special_exclusion", 0);
            process = new apCreateMultiNavaids();
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.AERO_PROECSS_VALIDTATE_SUCCEEDED, process.Validate());
            process.Init(charts, 0, cancel);
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.AERO_PROCESS_EXECUTE_SUCCEEDED, process.Execute());
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", "OBJECTID = " + zurich.OID, fields));
            Assert.Equal(new[] {
                "Name=ZURICH,MapID=E-1,N_1_OID=1,N_1_nav_ident=ZUE,N_2_OID=-9999,N_2_nav_ident=UNK,N_2_freq=UNK,N_3_OID=-9999",
                "Name=ZURICH,MapID=E-1,N_1_OID=4,N_1_nav_ident=ZN,N_2_OID=-9999,N_2_nav_ident=UNK,N_2_freq=UNK,N_3_OID=-9999" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", "Name = 'ZURICH'", fields));
            Assert.Equal("Name=SION,MapID=E-1,N_1_OID=9,N_1_nav_ident=SIO,N_2_OID=-9999,N_2_nav_ident=UNK,N_2_freq=UNK,N_3_OID=-9999",
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", "Name = 'SION'", fields).Single());
            Assert.Equal(6, ws.OpenFeatureClass("MultiNavaids").FeatureCount(null));
        }

        /// <summary>
        /// J2.8 multi-navaids: a navaid of the same name as a group far from it gets a multi-navaid of its own, though
        /// its id is the sum of the group's ids (FRANKFURT FFM 1 and FW 2 near each other, FFD 3 94 km north).
        /// </summary>
        [Fact]
        public void ANavaidFarFromAGroupOfItsNameGetsItsOwnMultiNavaid()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = MultiNavaidStore(path);
            AddChart(ws, "ENROUTE", "LOW", "E-9", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.64, 50.05), "Name", "FRANKFURT", "MAPID", "E-9", "fc_subtype", (int)aeroNavaidsSubtype.VORTAC, "nav_ident", "FFM",
                "freq", "114.20", "wpt_nav_flg", 1, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.65, 50.05), "Name", "FRANKFURT", "MAPID", "E-9", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "FW",
                "freq", "323", "wpt_nav_flg", 0, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.64, 50.895), "Name", "FRANKFURT", "MAPID", "E-9", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "FFD",
                "freq", "350", "wpt_nav_flg", 0, "special_exclusion", 0);
            StringWriter log = new StringWriter();
            ApplicationClass app = Start(ws, log);

            RunOnChart(app, "clsCrteMultiNavaids_NET.clsCrteMultiNavaids", "E-9", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] {
                "Name=FRANKFURT,MapID=E-9,N_1_OID=1,N_1_nav_ident=FFM,N_2_OID=2,N_2_nav_ident=FW",
                "Name=FRANKFURT,MapID=E-9,N_1_OID=3,N_1_nav_ident=FFD,N_2_OID=-9999,N_2_nav_ident=UNK" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", null, "Name", "MapID", "N_1_OID", "N_1_nav_ident", "N_2_OID", "N_2_nav_ident"));
        }

        /// <summary>
        /// J2.8 multi-navaids: a run that deletes the multi-navaid of a deleted navaid keeps the rest of its edits
        /// (the new frequency of another navaid written into that navaid's multi-navaid).
        /// </summary>
        [Fact]
        public void AnObsoleteMultiNavaidIsDeletedAndTheOtherEditsOfTheRunAreKept()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = MultiNavaidStore(path);
            AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.5, 47.5), "Name", "ZURICH", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.VOR_DME, "nav_ident", "ZUE",
                "freq", "110.05", "wpt_nav_flg", 1, "special_exclusion", 0);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.6, 47.45), "Name", "KLOTEN", "MAPID", "E-1", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "KLO",
                "freq", "320", "wpt_nav_flg", 0, "special_exclusion", 0);
            StringWriter log = new StringWriter();
            ApplicationClass app = Start(ws, log);
            RunOnChart(app, "clsCrteMultiNavaids_NET.clsCrteMultiNavaids", "E-1", log);
            Assert.Equal(2, ws.OpenFeatureClass("MultiNavaids").FeatureCount(null));

            ws.OpenFeatureClass("NAVAIDS").GetFeature(2).Delete();
            IFeature vor = ws.OpenFeatureClass("NAVAIDS").GetFeature(1);
            vor.set_Value(vor.Fields.FindField("freq"), "110.50");
            vor.Store();
            RunOnChart(app, "clsCrteMultiNavaids_NET.clsCrteMultiNavaids", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { "Name=ZURICH,N_1_OID=1,N_1_freq=110.50" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "MultiNavaids", null, "Name", "N_1_OID", "N_1_freq"));
        }

        [Fact]
        public void CreateBoundaryLinesWritesTheLinesBetweenAreasWithTheirLabels()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = ChartStore(path);
            CreateInDataset(ws, "Aero",
                "AirBoundaryArea:polygon:Name,fc_subtype=i,icao,bdry_sector,com_freq1,com_freq2,com_freq3,com_freq4,com_freq5,MAPID,ShowIt=i",
                "AirBoundaryLine:polyline:fc_subtype=i,Left_Label,Right_Label,HasADIZ=i,MapID,ShowIt=i,LastUpdate=t");
            AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(5, 45, 10, 45, 10, 50, 5, 50), "Name", "ZURICH FIR", "icao", "LSAS", "fc_subtype", 7,
                "MAPID", "E-1", "ShowIt", 1);
            TestStore.Add(ws, "AirBoundaryArea", TestStore.Polygon(1, 45, 5, 45, 5, 50, 1, 50), "Name", "GENEVA FIR", "icao", "LSGG", "fc_subtype", 7,
                "MAPID", "E-1", "ShowIt", 1);
            StringWriter log = new StringWriter();
            ApplicationClass app = Start(ws, log);

            List<string> messages = RunOnChart(app, "CreateBoundaryLines_NET.CreateBoundaryLines", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The border the two FIRs share is labelled with both (name and ICAO code), each outer border with its own
            // FIR on one side; each line gets the symbology code of the areas beside it.
            Assert.Equal(new[] {
                "fc_subtype=5,Left_Label=ZURICH FIR LSAS,Right_Label=GENEVA FIR LSGG,HasADIZ=0,MapID=E-1,ShowIt=1",
                "fc_subtype=9,Left_Label=GENEVA FIR LSGG,Right_Label=,HasADIZ=0,MapID=E-1,ShowIt=1",
                "fc_subtype=9,Left_Label=ZURICH FIR LSAS,Right_Label=,HasADIZ=0,MapID=E-1,ShowIt=1" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "AirBoundaryLine", null, "fc_subtype", "Left_Label", "Right_Label", "HasADIZ", "MapID", "ShowIt"));
            IFeature border = ws.OpenFeatureClass("AirBoundaryLine").Search(new QueryFilterClass { WhereClause = "fc_subtype = 5" }, false).NextFeature();
            IPolyline shared = (IPolyline)border.Shape;
            Assert.Equal(5.0, shared.Envelope.XMin, 9);
            Assert.Equal(5.0, shared.Envelope.XMax, 9);
            Assert.Equal(5.0, shared.Length, 9);
        }
    }
}
