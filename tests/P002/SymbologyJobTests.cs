/*
 * Builds chart stores with navaid, waypoint, radial and special use airspace features, and gives
 * their feature classes representation rules. The navaid and SUA symbology then runs either
 * through its command on chart E-1 or as a process initialised directly for E-1. NavaidRules and
 * Rules name the representation rules, Represent creates the representation class whose
 * coded-value RuleID domain RuleID reads back, and each store places one feature for each rule
 * case. The assertions read each feature's stored RuleID, the processes' feature counts after a
 * second run, and the SpecUseAirRenderer's legend before and after a save and load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// Symbology of the aviation add-in: J2.5 navaid symbology (NavaidSymbologyCommand: each navaid of a chart gets the
    /// representation rule of its subtype and of how it sits on the routes), J2.6 SUA symbology (SuaRendererBtn: each
    /// special use airspace gets its area or point rule by its size at the chart's scale; SpecUseAirRenderer).
    /// </summary>
    public class SymbologyJobTests
    {
        /// <summary>The navaid rules the product's style holds: for each navaid subtype, off route, on a compulsory,
        /// non-compulsory or mileage-breakdown point, for the enroute (E) and area charts (AAC); on and off route for the
        /// AP1B charts (AP) of the five subtypes drawn on them.</summary>
        private static List<string> NavaidRules()
        {
            // Each subtype name other than NULL gets eight rules, four placements times two chart
            // products, named by plain concatenation. For VOR_DME that gives VOR_DME, OFE, then
            // VOR_DME, OFAAC, then VOR_DME, CRP, ONE, and so on. The five AP1B subtypes get two
            // more each, for example VOR_DME, OFAP and VOR_DME, ONAP, so VOR_DME has ten rules.
            List<string> rules = new List<string>();
            foreach (string subtype in Enum.GetNames(typeof(aeroNavaidsSubtype)).Where(n => n != "NULL"))
            {
                foreach (string kind in new[] { "OF", "CRP, ON", "NCRP, ON", "MB, ON" })
                    foreach (string product in new[] { "E", "AAC" })
                        rules.Add(subtype + ", " + kind + product);
                if (new[] { "TACAN", "UHF_NDB", "VOR", "VOR_DME", "VORTAC" }.Contains(subtype))
                    rules.AddRange(new[] { subtype + ", OFAP", subtype + ", ONAP" });
            }
            return rules;
        }

        private static IRepresentationRules Rules(IEnumerable<string> names)
        {
            // Each Add returns the new rule's ID, which set_Name uses to give that rule its name;
            // RuleID later looks these names up in the RuleID domain.
            RepresentationRulesClass rules = new RepresentationRulesClass();
            foreach (string name in names)
                rules.set_Name(rules.Add(new RepresentationRuleClass()), name);
            return rules;
        }

        /// <summary>Gives the feature class a representation class with the rules named, as the production database has.</summary>
        private static void Represent(IFeatureWorkspace ws, string featureClass, IEnumerable<string> rules)
        {
            // The representation extension is found by its CLSID. The new class is named after the
            // feature class with _Rep added, and it stores each feature's rule in the RuleID
            // field.
            GdbRepresentationWorkspaceExtension extension = (GdbRepresentationWorkspaceExtension)((IWorkspaceExtensionManager)ws)
                .FindExtension(new ESRI.ArcGIS.esriSystem.UIDClass { Value = GdbRepresentationWorkspaceExtension.CLSID });
            extension.CreateRepresentationClass(ws.OpenFeatureClass(featureClass), featureClass + "_Rep", "RuleID", Rules(rules));
        }

        private static int RuleID(IFeatureWorkspace ws, string featureClass, string rule)
        {
            // Searches the RuleID field's coded-value domain for the code whose name is rule and
            // returns that code's value. It returns -1 when no code has that name, as for FIR in
            // the style test.
            ICodedValueDomain domain = (ICodedValueDomain)ws.OpenFeatureClass(featureClass).Fields.get_Field(ws.OpenFeatureClass(featureClass).FindField("RuleID")).Domain;
            for (int i = 0; i < domain.CodeCount; i++)
                if (domain.get_Name(i) == rule) return Convert.ToInt32(domain.get_Value(i));
            return -1;
        }


        /// <summary>A navaid store: a VOR-DME at a compulsory reporting point, a DME a radial starts at, an NDB off route,
        /// and a navaid of another chart.</summary>
        private static IFeatureWorkspace NavaidStore(string path)
        {
            IFeatureWorkspace ws = MultiFeatureJobTests.ChartStore(path,
                "NAVAIDS:point:client_key,fc_subtype=i,nav_ident,usage_code,MAPID,freq,channel,wpt_nav_flg=i,voice=i,special_exclusion=i,LastUpdate=t",
                "Waypoints:point:client_key,wpt_ident,freq_class,MAPID,secondary_nav_key,secondary_nav_ident,fc_subtype=i,NavFlagKey,secondary_nav_bearing,"
                    + "secondary_nav_distance=d,LastUpdate=t,MasterOID=i,usage_code,nav_coflag=i",
                "FacilityFormingRadials:polyline:wptOID=i,facilitylocator=i,freq,distance,bearing,MAPID,channel,nav_ident,freq_class,special_exclusion=i,"
                    + "voice=i,LastUpdate=t,ShowIt=i,fc_subtype=i,dme_abbrit");
            // Chart E-1 is the square from 0,40 to 20,60 at 1:500000. ZUE (N1) shares its location
            // with waypoint W1, a compulsory reporting point whose NavFlagKey names N1. KLO (N2)
            // is the first point of the radial, ZH (N3) has no waypoint or radial, and GVA (N4)
            // belongs to chart E-2.
            MultiFeatureJobTests.AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(8.5, 47.5), "client_key", "N1", "fc_subtype", (int)aeroNavaidsSubtype.VOR_DME, "nav_ident", "ZUE", "MAPID", "E-1");
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(9.5, 47.0), "client_key", "N2", "fc_subtype", (int)aeroNavaidsSubtype.DME, "nav_ident", "KLO", "MAPID", "E-1");
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(7.5, 46.5), "client_key", "N3", "fc_subtype", (int)aeroNavaidsSubtype.LF_NDB, "nav_ident", "ZH", "MAPID", "E-1");
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(7.0, 46.0), "client_key", "N4", "fc_subtype", (int)aeroNavaidsSubtype.VOR, "nav_ident", "GVA", "MAPID", "E-2");
            TestStore.Add(ws, "Waypoints", TestStore.Point(8.5, 47.5), "client_key", "W1", "wpt_ident", "ZUE", "MAPID", "E-1", "fc_subtype", (int)aeroWaypointsSubtype.CompRepPt,
                "NavFlagKey", "N1", "nav_coflag", 1);
            // The radial runs from KLO's location at 9.5,47.0 toward 9.0,47.3 and carries KLO's
            // ident, so it starts at N2.
            IPointCollection radial = new PolylineClass();
            object missing = Type.Missing;
            radial.AddPoint(TestStore.Point(9.5, 47.0), ref missing, ref missing);
            radial.AddPoint(TestStore.Point(9.0, 47.3), ref missing, ref missing);
            TestStore.Add(ws, "FacilityFormingRadials", (IGeometry)radial, "nav_ident", "KLO", "MAPID", "E-1");
            return ws;
        }

        [Fact]
        public void NavaidSymbologyGivesEachNavaidOfTheChartItsRule()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = NavaidStore(path);
            // The representation holds every rule that NavaidRules names, so no rule is missing
            // when the command's process validates.
            Represent(ws, "NAVAIDS", NavaidRules());
            StringWriter log = new StringWriter();
            ApplicationClass app = MultiFeatureJobTests.Start(ws, log);

            // Runs the command, identified by its GUID in braces, on chart E-1 and collects the
            // messages it shows. The expected list is the completion message followed by an empty
            // one.
            List<string> messages = MultiFeatureJobTests.RunOnChart(app, "{" + typeof(NavaidSymbologyCommand).GUID + "}", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete, "" }, messages);
            // The VOR-DME at the compulsory point gets its on-route rule, the DME a radial starts at its non-compulsory
            // on-route rule, the NDB its off-route rule, all of the enroute chart; the other chart's navaid none.
            Assert.Equal(new[] {
                "nav_ident=GVA,RuleID=",
                "nav_ident=KLO,RuleID=" + RuleID(ws, "NAVAIDS", "DME, NCRP, ONE"),
                "nav_ident=ZH,RuleID=" + RuleID(ws, "NAVAIDS", "LF_NDB, OFE"),
                "nav_ident=ZUE,RuleID=" + RuleID(ws, "NAVAIDS", "VOR_DME, CRP, ONE") },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "NAVAIDS", null, "nav_ident", "RuleID"));
        }

        [Fact]
        public void OfTwoNavaidsOfOneIdentTheOneARadialStartsAtIsOnRoute()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = NavaidStore(path);
            // A second DME KLO on the chart, far from the radial.
            TestStore.Add(ws, "NAVAIDS", TestStore.Point(12.0, 50.0), "client_key", "N5", "fc_subtype", (int)aeroNavaidsSubtype.DME, "nav_ident", "KLO", "MAPID", "E-1");
            Represent(ws, "NAVAIDS", NavaidRules());
            StringWriter log = new StringWriter();
            ApplicationClass app = MultiFeatureJobTests.Start(ws, log);

            List<string> messages = MultiFeatureJobTests.RunOnChart(app, "{" + typeof(NavaidSymbologyCommand).GUID + "}", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingComplete, "" }, messages);
            // Only the KLO rows are read. N2, where the radial starts, gets the non-compulsory
            // on-route rule, while N5 at 12,50, with the same ident and chart, gets the off-route
            // rule. The ident alone therefore does not put a navaid on route.
            Assert.Equal(new[] {
                "client_key=N2,RuleID=" + RuleID(ws, "NAVAIDS", "DME, NCRP, ONE"),
                "client_key=N5,RuleID=" + RuleID(ws, "NAVAIDS", "DME, OFE") },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "NAVAIDS", "nav_ident = 'KLO'", "client_key", "RuleID"));
        }

        /// <summary>J2.5 navaid symbology run twice by one process (as the process runner keeps it): the second run
        /// counts the chart's three navaids once, all up to date.</summary>
        [Fact]
        public void NavaidSymbologyRunAgainCountsEachNavaidOnce()
        {
            IFeatureWorkspace ws = NavaidStore(Path.Combine(TestStore.NewDirectory(), "aero.gdb"));
            Represent(ws, "NAVAIDS", NavaidRules());
            MultiFeatureJobTests.Start(ws, new StringWriter());
            // The process is driven directly, without the command. Init gets the list holding
            // chart E-1 and a cancel tracker with a step progressor, a fresh statistic is set, and
            // the same instance is validated and then executed twice.
            ESRI.Production.Aviation.WelreTo.NavaidSymbology.apNavaidSymbology process = new ESRI.Production.Aviation.WelreTo.NavaidSymbology.apNavaidSymbology();
            ESRI.Production.Aeronautical.Engine.IPCatInstanceList charts = new ESRI.Production.Aeronautical.Engine.PCat.ComPCatInstanceList();
            charts.Add((ESRI.Production.Engine.IPCatInstance)ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath("E-1"));
            process.Init(charts, 0, new CancelTrackerClass { Progressor = new StepProgressorClass() });
            process.ResultStatistic = new ESRI.Production.Engine.ToolResultStatisticClass();
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateSuccess, process.Validate());
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, process.Execute());
            // The first Execute stores the rules; the second finds all three E-1 navaids already
            // carrying theirs.
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, process.Execute());

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            ESRI.ArcGIS.esriSystem.IPropertySet counts = process.ResultStatistic.PropertySet;
            // The figures are those of a run that changed nothing: 3 to process, 0 updated, 3 up
            // to date. GVA, which belongs to chart E-2, is not among them.
            Assert.Equal(new object[] { 3, 0, 3 }, new[] { "Features to Process", "Features Updated", "Features Up-to-date" }.Select(counts.GetProperty));
        }

        [Fact]
        public void RulesMissingFromTheRepresentationAreTakenFromTheStyleOrRefused()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = NavaidStore(path);
            // These two are rules that E-1 features need (ZUE and ZH), so leaving them out of the
            // representation makes validation fail.
            string[] missing = { "VOR_DME, CRP, ONE", "LF_NDB, OFE" };
            Represent(ws, "NAVAIDS", NavaidRules().Except(missing));
            ApplicationClass app = MultiFeatureJobTests.Start(ws, new StringWriter());
            string style = Path.Combine(new StyleGalleryClass().DefaultStylePath, "Enroute.style");
            // A factory, so each validation below works on a new process initialised for E-1
            // rather than on one that has already validated.
            Func<ESRI.Production.Aeronautical.Engine.IAeroProcess> process = () =>
            {
                ESRI.Production.Aeronautical.Engine.IAeroProcess symbology = new ESRI.Production.Aviation.WelreTo.NavaidSymbology.apNavaidSymbology();
                ESRI.Production.Aeronautical.Engine.IPCatInstanceList charts = new ESRI.Production.Aeronautical.Engine.PCat.ComPCatInstanceList();
                charts.Add((ESRI.Production.Engine.IPCatInstance)ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath("E-1"));
                symbology.Init(charts, 0, new CancelTrackerClass { Progressor = new StepProgressorClass() });
                return symbology;
            };
            try
            {
                // Without the style the rules stay missing: the process refuses to run and names them.
                ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult result = 0;
                // The handler declines every form. The returned message list holds the single
                // message that names the missing rules, each on its own line after the heading.
                List<string> messages = StoreAndDialogTestSupport.RunDialogs(() => result = process().Validate(), f => false);
                Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateError, result);
                Assert.Equal(new[] { "following Rule(s) are missing in Representation " + Environment.NewLine + string.Join(Environment.NewLine, missing) }, messages);

                // The style of the enroute charts gives them (its Navaids rules only): they are added to the representation.
                IFeatureWorkspace styleStore = TestStore.Create(style, "Representation Rules:table:NAME,CATEGORY");
                TestStore.Add(styleStore, "Representation Rules", null, "NAME", "LF_NDB, OFE", "CATEGORY", "Navaids");
                TestStore.Add(styleStore, "Representation Rules", null, "NAME", "VOR_DME, CRP, ONE", "CATEGORY", "Navaids");
                TestStore.Add(styleStore, "Representation Rules", null, "NAME", "FIR", "CATEGORY", "Boundaries");
                ESRI.Production.Aeronautical.Engine.IAeroProcess symbology = process();
                Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateSuccess, symbology.Validate());
                Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, symbology.Execute());
            }
            finally
            {
                // The style file is dropped from GdbStore and deleted even if an assertion fails,
                // so no later test finds it at the default style path.
                GdbStore.Forget(style);
                File.Delete(style);
            }
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // After the run the domain holds every name NavaidRules gives: the two rules taken
            // from the style filled the gap, and FIR, of the Boundaries category, was not added.
            Assert.Equal(NavaidRules().Count, ((ICodedValueDomain)ws.OpenFeatureClass("NAVAIDS").Fields.get_Field(ws.OpenFeatureClass("NAVAIDS").FindField("RuleID")).Domain).CodeCount);
            Assert.Equal(-1, RuleID(ws, "NAVAIDS", "FIR"));
            // With the rules restored, the rows match those of the first navaid test.
            Assert.Equal(new[] {
                "nav_ident=GVA,RuleID=",
                "nav_ident=KLO,RuleID=" + RuleID(ws, "NAVAIDS", "DME, NCRP, ONE"),
                "nav_ident=ZH,RuleID=" + RuleID(ws, "NAVAIDS", "LF_NDB, OFE"),
                "nav_ident=ZUE,RuleID=" + RuleID(ws, "NAVAIDS", "VOR_DME, CRP, ONE") },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "NAVAIDS", null, "nav_ident", "RuleID"));
        }

        /// <summary>Special use airspace of a chart at 1:500,000, where an area below 3.8 km² is drawn as a point: a
        /// restricted area and a MOA of each size, a hidden one and one of another chart.</summary>
        private static IFeatureWorkspace SuaStore(string path)
        {
            // Chart E-1 is the square from 0,40 to 20,60 at 1:500000. Restricted areas have
            // subtype 0 and MOAs subtype 1. R-1 and M-1 are one-degree squares with symbol angles
            // 30 and 60, while R-2 and M-2 are squares a hundredth of a degree on a side. R-3 has
            // ShowIt 0, and R-4 belongs to chart E-2.
            IFeatureWorkspace ws = MultiFeatureJobTests.ChartStore(path, "SpecialUseAirspace:polygon:Ident,fc_subtype=i,MAPID,ShowIt=i,symbol_angle=d");
            MultiFeatureJobTests.AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 0, 60, 20, 60, 20, 40), 500000);
            TestStore.Add(ws, "SpecialUseAirspace", TestStore.Polygon(8, 46, 8, 47, 9, 47, 9, 46), "Ident", "R-1", "fc_subtype", 0, "MAPID", "E-1", "ShowIt", 1, "symbol_angle", 30.0);
            TestStore.Add(ws, "SpecialUseAirspace", TestStore.Polygon(8, 46, 8, 46.01, 8.01, 46.01, 8.01, 46), "Ident", "R-2", "fc_subtype", 0, "MAPID", "E-1", "ShowIt", 1);
            TestStore.Add(ws, "SpecialUseAirspace", TestStore.Polygon(6, 46, 6, 47, 7, 47, 7, 46), "Ident", "M-1", "fc_subtype", 1, "MAPID", "E-1", "ShowIt", 1, "symbol_angle", 60.0);
            TestStore.Add(ws, "SpecialUseAirspace", TestStore.Polygon(6, 46, 6, 46.01, 6.01, 46.01, 6.01, 46), "Ident", "M-2", "fc_subtype", 1, "MAPID", "E-1", "ShowIt", 1);
            TestStore.Add(ws, "SpecialUseAirspace", TestStore.Polygon(5, 46, 5, 47, 6, 47, 6, 46), "Ident", "R-3", "fc_subtype", 0, "MAPID", "E-1", "ShowIt", 0);
            TestStore.Add(ws, "SpecialUseAirspace", TestStore.Polygon(5, 46, 5, 47, 6, 47, 6, 46), "Ident", "R-4", "fc_subtype", 0, "MAPID", "E-2", "ShowIt", 1);
            return ws;
        }

        [Fact]
        public void SuaSymbologyGivesEachAirspaceItsAreaOrPointRule()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = SuaStore(path);
            // The four rules are an area rule and a point rule for each kind: a restricted area
            // takes SUA or SUA_POINT, and a MOA takes MOA or MOA_POINT.
            Represent(ws, "SpecialUseAirspace", new[] { "SUA", "MOA", "SUA_POINT", "MOA_POINT" });
            StringWriter log = new StringWriter();
            ApplicationClass app = MultiFeatureJobTests.Start(ws, log);

            List<string> messages = MultiFeatureJobTests.RunOnChart(app, "{" + typeof(SuaRendererBtn).GUID + "}", "E-1", log);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The large squares get area rules and the small ones point rules; the hidden R-3 and
            // R-4, which belongs to the other chart, keep an empty RuleID.
            Assert.Equal(new[] {
                "Ident=M-1,RuleID=" + RuleID(ws, "SpecialUseAirspace", "MOA"),
                "Ident=M-2,RuleID=" + RuleID(ws, "SpecialUseAirspace", "MOA_POINT"),
                "Ident=R-1,RuleID=" + RuleID(ws, "SpecialUseAirspace", "SUA"),
                "Ident=R-2,RuleID=" + RuleID(ws, "SpecialUseAirspace", "SUA_POINT"),
                "Ident=R-3,RuleID=",
                "Ident=R-4,RuleID=" },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "SpecialUseAirspace", null, "Ident", "RuleID"));
        }

        /// <summary>The SUA symbology process of the store's chart E-1, started, initialised and validated.</summary>
        private static ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer ValidatedSuaProcess(IFeatureWorkspace ws)
        {
            // Starts the application on the store and builds the process with the E-1 chart list
            // and a cancel tracker whose progressor is a step progressor. It asserts that
            // validation succeeded, so callers only need to execute.
            MultiFeatureJobTests.Start(ws, new StringWriter());
            ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer process = new ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer();
            ESRI.Production.Aeronautical.Engine.IPCatInstanceList charts = new ESRI.Production.Aeronautical.Engine.PCat.ComPCatInstanceList();
            charts.Add((ESRI.Production.Engine.IPCatInstance)ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath("E-1"));
            process.Init(charts, 0, new CancelTrackerClass { Progressor = new StepProgressorClass() });
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessValidateResult.aeroProcessValidateSucceeded, process.Validate());
            return process;
        }

        /// <summary>J2.6 SUA symbology run twice by one process: the second run counts each shown airspace of the chart
        /// once, all four up to date.</summary>
        [Fact]
        public void SuaSymbologyRunAgainCountsEachAirspaceOnce()
        {
            IFeatureWorkspace ws = SuaStore(Path.Combine(TestStore.NewDirectory(), "aero.gdb"));
            Represent(ws, "SpecialUseAirspace", new[] { "SUA", "MOA", "SUA_POINT", "MOA_POINT" });
            ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer process = ValidatedSuaProcess(ws);
            // The first run stores the rules of the four shown airspaces.
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSucceeded, process.Execute());

            // A fresh collection is set before the second run, so GetItem(0) below is that run's
            // statistic alone: the 4 shown airspaces of E-1 to process, none updated, all up to
            // date.
            process.ResultStatisticCollection = new ESRI.Production.Engine.ToolResultStatisticCollectionClass();
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultSucceeded, process.Execute());

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            ESRI.ArcGIS.esriSystem.IPropertySet counts = process.ResultStatisticCollection.GetItem(0).PropertySet;
            Assert.Equal(new object[] { 4, 0, 4 }, new[] { "Features to Process", "Features Updated", "Features Up-to-date" }.Select(counts.GetProperty));
        }

        /// <summary>J2.6 SUA symbology on a chart with an airspace that has no shape yet: its area cannot be measured, so
        /// the run fails for the chart rather than storing -1 as the airspace's rule.</summary>
        [Fact]
        public void SuaSymbologyFailsRatherThanStoringNoRuleForAnAirspaceWithoutShape()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = SuaStore(path);
            // R-5 has no geometry, but it is shown on E-1, so it is among the airspaces the run
            // processes.
            TestStore.Add(ws, "SpecialUseAirspace", null, "Ident", "R-5", "fc_subtype", 0, "MAPID", "E-1", "ShowIt", 1);
            Represent(ws, "SpecialUseAirspace", new[] { "SUA", "MOA", "SUA_POINT", "MOA_POINT" });
            ESRI.Production.Aviation.WelreTo.SpecialUseRenderer.apSpecialUseRenderer process = ValidatedSuaProcess(ws);

            // Execute reports failure, and reopening the store shows R-5 without a RuleID rather
            // than with -1.
            Assert.Equal(ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.aeroProcessExecuteResultFailed, process.Execute());
            Assert.Equal(new[] { "Ident=R-5,RuleID=" }, StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "SpecialUseAirspace", "Ident = 'R-5'", "Ident", "RuleID"));
            // Clears whatever exception the failed run recorded, since other tests assert that
            // ExceptionHandler.LastException is null.
            ESRI.Production.Engine.ExceptionHandler.Clear();
        }

        [Fact]
        public void TheSuaRendererDrawsAreasWithItsLegendSymbolsWhichItSavesAndLoads()
        {
            IFeatureWorkspace ws = SuaStore(Path.Combine(TestStore.NewDirectory(), "aero.gdb"));
            ApplicationClass app = MultiFeatureJobTests.Start(ws, new StringWriter());
            ESRI.ArcGIS.Carto.IActiveView view = (ESRI.ArcGIS.Carto.IActiveView)((ESRI.ArcGIS.ArcMapUI.IMxDocument)app.Document).FocusMap;
            // No representation is created here, because the renderer draws with its legend
            // symbols rather than with rules.
            view.ScreenDisplay.DisplayTransformation.ScaleRatio = 500000;
            SpecUseAirRenderer renderer = new SpecUseAirRenderer();
            // Reads the first class symbol of a legend group as a line fill symbol. Groups 0 and 1
            // hold the MOA and restricted-area area symbols, as the labels checked later show.
            Func<SpecUseAirRenderer, int, ILineFillSymbol> areaSymbol = (r, group) => (ILineFillSymbol)r.get_LegendGroup(group).get_Class(0).Symbol;

            // The airspace large enough at the display's scale is drawn with the area symbol of its kind (the
            // restricted area's, the MOA's), turned to its symbol angle; the small ones as points.
            List<string> messages = StoreAndDialogTestSupport.RunDialogs(() => renderer.Draw(ws.OpenFeatureClass("SpecialUseAirspace").Search(
                new QueryFilterClass { WhereClause = "MAPID = 'E-1' AND ShowIt = 1" }, false), esriDrawPhase.esriDPGeography, view.ScreenDisplay,
                new CancelTrackerClass()), f => false);
            // The cursor passes only E-1's shown airspaces, so the area symbols take R-1's angle
            // of 30 in group 1 and M-1's angle of 60 in group 0.
            Assert.Empty(messages);
            Assert.Equal(30.0, areaSymbol(renderer, 1).Angle);
            Assert.Equal(60.0, areaSymbol(renderer, 0).Angle);

            // The renderer saved with the document keeps its legend and its symbols.
            ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass stream = new ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass();
            // The renderer is saved to a memory stream, which is then rewound to position 0 so
            // that Load reads from the start into a new renderer.
            renderer.Save(stream, 1);
            stream.Stream.Position = 0;
            SpecUseAirRenderer loaded = new SpecUseAirRenderer();
            loaded.Load(stream);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The loaded renderer has four legend groups. Group 0's heading comes from the
            // resources, and the class labels are the resource strings MOALAreas, SUALAreas,
            // MOASAreas and SUASAreas, in that order.
            Assert.Equal(4, loaded.LegendGroupCount);
            Assert.Equal(ESRI.Production.Aviation.WelreTo.Properties.Resources.SpecialUseAirspace, loaded.get_LegendGroup(0).Heading);
            Assert.Equal(new[] { "MOALAreas", "SUALAreas", "MOASAreas", "SUASAreas" }.Select(n => ESRI.Production.Aviation.WelreTo.Properties.Resources.ResourceManager.GetString(n)),
                Enumerable.Range(0, 4).Select(i => loaded.get_LegendGroup(i).get_Class(0).Label));
            Assert.Equal(30.0, areaSymbol(loaded, 1).Angle);
            Assert.Equal(60.0, areaSymbol(loaded, 0).Angle);
            // Besides the angles, the area symbol's cyan of 54 and group 3's marker size of 4.75
            // survive the round trip.
            Assert.Equal(54, ((ICmykColor)areaSymbol(loaded, 1).Color).Cyan);
            Assert.Equal(4.75, ((ISimpleMarkerSymbol)loaded.get_LegendGroup(3).get_Class(0).Symbol).Size);
        }
    }
}
