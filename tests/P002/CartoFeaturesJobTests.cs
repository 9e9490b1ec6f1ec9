using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo.Forms;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// Cartographic features of the aviation add-in, each job started from its command on a store named the
    /// production database: J2.21 cartographic copies per chart, J2.20 carto feature migration between geodatabases.
    /// </summary>
    public class CartoFeaturesJobTests
    {
        /// <summary>
        /// A store that is both the product library (its product catalog holds the given charts, each "path:x1,y1,x2,y2")
        /// and the production database of the ZALTELIO data model, with the classes given.
        /// </summary>
        internal static IFeatureWorkspace AviationStore(string path, string[] charts, params string[] classes)
        {
            IFeatureWorkspace ws = TestStore.Create(path, new[]
            {
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d",
                "PL_DataModel:table:NAME", "PL_DataModelVersion:table:MODELID=i,MAJOR=i,MINOR=i,EDITION=i,REVISION=i",
                "PD_DataModelVersion:table:MODELVERSIONID=i",
            }.Concat(classes).ToArray());
            TestStore.Add(ws, "PL_DataModel", null, "NAME", "ZALTELIO");
            TestStore.Add(ws, "PL_DataModelVersion", null, "MODELID", 1, "MAJOR", 10, "MINOR", 2, "EDITION", 1, "REVISION", 0);
            TestStore.Add(ws, "PD_DataModelVersion", null, "MODELVERSIONID", 1);
            foreach (string chart in charts)
            {
                string[] parts = chart.Split(':');
                double[] c = parts[1].Split(',').Select(double.Parse).ToArray();
                TestStore.Add(ws, "PCAT_INSTANCE", TestStore.Polygon(c[0], c[1], c[2], c[1], c[2], c[3], c[0], c[3]), "SOLUTION", "Aeronautical",
                    "CLASSNAME", "ENR", "SERIESNAME", "Low", "PRODUCTNAME", "L", "INSTANCENAME", parts[0], "PATH", parts[0], "MAPSCALE", 500000.0);
            }
            return ws;
        }

        /// <summary>
        /// The application as the host example makes it on the store, the store named the aeronautical production
        /// database (the user's Aviation setting), and the engine started on it.
        /// </summary>
        internal static ApplicationClass StartAviation(IFeatureWorkspace ws)
        {
            AddInHost.SetProductionDatabase((IWorkspace)ws);
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);
            return AddInHost.CreateApplication((IWorkspace)ws, TextWriter.Null);
        }


        /// <summary>The control of the type with the text, among all the controls of the form.</summary>
        internal static T Find<T>(Control parent, string text) where T : Control
        {
            return StoreAndDialogTestSupport.Descendants(parent).OfType<T>().FirstOrDefault(c => c.Text == text);
        }

        /// <summary>
        /// J2.21 (CreateCartoFeaturesCommand opens CreateCartoFeaturesForm): the master features of the checked classes
        /// that lie on the checked chart are copied for it, with the chart's MAPID, and the class is recorded for the
        /// chart in CartoFeatureCreateLUT; a second run makes no second copy.
        /// </summary>
        [Fact]
        public void TheCommandCopiesTheMastersOnTheChart()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = AviationStore(path, new[] { "ENR-1:0,0,10,10" },
                "Airports:point:MAPID,client_key,NAME", "CartoFeatureCreateLUT:table:MapID,FeatureClassName");
            TestStore.Add(ws, "Airports", TestStore.Point(5, 5), "MAPID", "MASTER", "client_key", "A1", "NAME", "INSIDE");
            TestStore.Add(ws, "Airports", TestStore.Point(15, 5), "MAPID", "MASTER", "client_key", "A2", "NAME", "OUTSIDE");
            ApplicationClass app = StartAviation(ws);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            int runs = 0;
            System.Collections.Generic.List<string> messages = StoreAndDialogTestSupport.RunDialogs(
                () => AddInHost.Run(app, "{8E525C4A-2BED-4E17-BB65-C1E655E78FA5}", new RunOptions(), TextWriter.Null),
                form =>
                {
                    CreateCartoFeaturesForm carto = form as CreateCartoFeaturesForm;
                    if (carto == null) return false;
                    if (runs++ == 2) return false;
                    // A second run for the same chart makes no second copy.
                    carto.ChartTree.CheckInstance("ENR-1");
                    CheckedListBox classes = (CheckedListBox)carto.Controls.Find("lstFeatureClasses", true).Single();
                    classes.SetItemChecked(classes.Items.IndexOf("Airports"), true);
                    Find<Button>(carto, "OK").PerformClick();
                    return true;
                });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal(new[] { "MAPID=ENR-1,client_key=A1,NAME=INSIDE" }, StoreAndDialogTestSupport.Rows(saved, "Airports", "MAPID <> 'MASTER'", "MAPID", "client_key", "NAME"));
            Assert.Equal(new[] { "MapID=ENR-1,FeatureClassName=Airports" }, StoreAndDialogTestSupport.Rows(saved, "CartoFeatureCreateLUT", null, "MapID", "FeatureClassName"));
            // Each run ends with its message; the dialog is closed after the second.
            string done = ESRI.Production.Aviation.WelreTo.Properties.Resources.CartographicFeatureComp;
            Assert.Equal(new[] { done, done, "" }, messages);
        }

        /// <summary>
        /// A geodatabase of the aeronautical schema as the migration wizard asks for it: the classes in the Aeronautical
        /// feature dataset (those it checks for, Airports with a MasterOID), and CartoFeatureCreateLUT.
        /// </summary>
        private static IFeatureWorkspace MigrationStore(string path, params string[] classes)
        {
            IFeatureWorkspace ws = TestStore.Create(path, "CartoFeatureCreateLUT:table:MapID,FeatureClassName");
            string[] all = new[] { "Airports:point:MAPID,client_key,NAME,MasterOID=i", "ATSRoutes:polyline:MAPID", "ORTCA:point:MAPID", "Airspace:polygon:MAPID",
                "MultiNavaids:point:MAPID,N_1_OID=i,N_2_OID=i,N_3_OID=i,N_4_OID=i,N_5_OID=i", "Waypoints:point:MAPID,fc_subtype=i" }.Concat(classes).ToArray();
            IFeatureWorkspace definitions = TestStore.Create(path + ".definitions", all);
            IFeatureDataset dataset = ws.CreateFeatureDataset("Aeronautical", TestStore.Polygon(0, 0, 1, 0, 1, 1).SpatialReference);
            foreach (string name in all.Select(c => c.Split(':')[0]))
                dataset.CreateFeatureClass(name, definitions.OpenFeatureClass(name).Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            GdbStore.Save((IWorkspace)ws);
            return ws;
        }

        /// <summary>The five slots of MultiNavaids (N_1_OID ... N_5_OID), each the key of a relationship from the navaid class.</summary>
        private static void LinkNavaidSlots(IFeatureWorkspace ws, string navaids)
        {
            IFeatureClass origin = ws.OpenFeatureClass(navaids), multi = ws.OpenFeatureClass("MultiNavaids");
            for (int i = 1; i <= 5; i++)
                ws.CreateRelationshipClass(navaids + "_MultiNavaids_" + i, origin, multi, "MultiNavaids", navaids, esriRelCardinality.esriRelCardinalityOneToMany,
                    esriRelNotification.esriRelNotificationNone, false, false, null, origin.OIDFieldName, "", "N_" + i + "_OID", "");
            GdbStore.Save((IWorkspace)ws);
        }

        /// <summary>
        /// Runs the wizard from its command, as the user does: source.gdb and target.gdb of the directory picked, the
        /// classes and then the charts checked, the deletion agreed to. Gives the messages shown, and the charts listed.
        /// </summary>
        private static System.Collections.Generic.List<string> RunWizard(string dir, string[] classNames, string[] charts, out object[] listed)
        {
            IFeatureWorkspace production = AviationStore(Path.Combine(dir, "aero.gdb"), new string[0]);
            ApplicationClass app = StartAviation(production);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            int stage = 0;
            string browseFor = null;
            object[] items = null;
            System.Collections.Generic.List<string> messages = StoreAndDialogTestSupport.RunDialogs(
                () => AddInHost.Run(app, "CartoFeatMigrationBtn_NET.CartoFeatMigrationBtn", new RunOptions(), TextWriter.Null),
                form =>
                {
                    ESRI.ArcGIS.CatalogUI.GxDialogForm browse = form as ESRI.ArcGIS.CatalogUI.GxDialogForm;
                    if (browse != null)
                    {
                        browse.Navigate(dir);
                        browse.Controls.OfType<TextBox>().ElementAt(1).Text = browseFor;
                        browse.AcceptButton.PerformClick();
                        return true;
                    }
                    Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                    if (yes != null)
                    {
                        // The wizard asks before it replaces the target's features.
                        yes.PerformClick();
                        return true;
                    }
                    ESRI.Production.Aviation.WelreTo.CartoMigration.frmWizard wizard = form as ESRI.Production.Aviation.WelreTo.CartoMigration.frmWizard;
                    if (wizard == null) return false;
                    Control Named(string name) => wizard.Controls.Find(name, true).Single();
                    switch (stage++)
                    {
                        case 0:
                            browseFor = "source.gdb";
                            ((Button)Named("cmdOpenSourceGDB")).PerformClick();
                            return true;
                        case 1:
                            browseFor = "target.gdb";
                            ((Button)Named("cmdOpenTargetGDB")).PerformClick();
                            return true;
                        case 2:
                            ((Button)Named("cmdNext")).PerformClick();
                            return true;
                        case 3:
                            CheckedListBox classes = (CheckedListBox)Named("lstFeatClasses");
                            foreach (string name in classNames)
                                classes.SetItemChecked(classes.Items.IndexOf(name), true);
                            ((Button)Named("cmdNext")).PerformClick();
                            return true;
                        case 4:
                            CheckedListBox maps = (CheckedListBox)Named("lstMapIDs");
                            items = maps.Items.Cast<object>().ToArray();
                            foreach (string chart in charts)
                                maps.SetItemChecked(maps.Items.IndexOf(chart), true);
                            ((Button)Named("cmdNext")).PerformClick();
                            return true;
                    }
                    return false;
                });
            listed = items;
            return messages;
        }

        /// <summary>
        /// J2.20 (CartoFeatMigrationBtn opens frmWizard): the chart's cartographic features of
        /// the classes chosen are copied from the source geodatabase into the target, replacing the target's, each
        /// linked to the target's master of the same client key; the chart's lookup rows are copied too.
        /// </summary>
        [Fact]
        public void TheWizardMigratesTheChartsCartoFeatures()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace source = MigrationStore(Path.Combine(dir, "source.gdb"));
            TestStore.Add(source, "Airports", TestStore.Point(5, 5), "MAPID", "MASTER", "client_key", "A1", "NAME", "ZURICH");
            TestStore.Add(source, "Airports", TestStore.Point(5.1, 5), "MAPID", "ENR-1", "client_key", "A1", "NAME", " ZURICH NEW ", "MasterOID", 1);
            TestStore.Add(source, "Airports", TestStore.Point(5, 5), "MAPID", "ENR-2", "client_key", "A1", "NAME", "ZURICH 2", "MasterOID", 1);
            TestStore.Add(source, "Airports", TestStore.Point(6, 6), "MAPID", "ENR-1", "client_key", "A7", "NAME", "NO MASTER IN TARGET");
            TestStore.Add(source, "CartoFeatureCreateLUT", null, "MapID", "ENR-1", "FeatureClassName", "Airports");
            TestStore.Add(source, "CartoFeatureCreateLUT", null, "MapID", "ENR-2", "FeatureClassName", "Airports");
            string targetPath = Path.Combine(dir, "target.gdb");
            IFeatureWorkspace target = MigrationStore(targetPath);
            TestStore.Add(target, "Airports", TestStore.Point(0, 0), "MAPID", "MASTER", "client_key", "B9", "NAME", "OTHER");
            int master = TestStore.Add(target, "Airports", TestStore.Point(5, 5), "MAPID", "MASTER", "client_key", "A1", "NAME", "ZURICH");
            TestStore.Add(target, "Airports", TestStore.Point(5, 5), "MAPID", "ENR-1", "client_key", "A1", "NAME", "ZURICH OLD", "MasterOID", master);
            TestStore.Add(target, "Airports", TestStore.Point(5, 5), "MAPID", "ENR-2", "client_key", "A1", "NAME", "ZURICH 2 KEPT", "MasterOID", master);
            TestStore.Add(target, "CartoFeatureCreateLUT", null, "MapID", "ENR-1", "FeatureClassName", "Airports");
            object[] listed;
            System.Collections.Generic.List<string> messages = RunWizard(dir, new[] { "Airports" }, new[] { "ENR-1" }, out listed);

            Assert.Equal(new object[] { "ENR-1", "ENR-2" }, listed);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.CFMigComplete }, messages);
            IFeatureWorkspace saved = TestStore.Reopen(targetPath);
            // The chart's copy replaces the target's, its name trimmed, linked to the target's master; one without a master in the
            // target is not copied; the other chart's stays.
            Assert.Equal(new[]
            {
                "MAPID=ENR-1,NAME=ZURICH NEW,MasterOID=" + master,
                "MAPID=ENR-2,NAME=ZURICH 2 KEPT,MasterOID=" + master,
            }, StoreAndDialogTestSupport.Rows(saved, "Airports", "MAPID <> 'MASTER'", "MAPID", "NAME", "MasterOID"));
            Assert.Equal(new[] { "MapID=ENR-1,FeatureClassName=Airports" }, StoreAndDialogTestSupport.Rows(saved, "CartoFeatureCreateLUT", null, "MapID", "FeatureClassName"));
        }

        /// <summary>A class standalone in the target, outside any feature dataset, has its masters too: the copy is linked to its master.</summary>
        [Fact]
        public void AStandaloneClassIsLinkedToItsMasters()
        {
            string dir = TestStore.NewDirectory();
            int master = 0;
            foreach (string name in new[] { "source.gdb", "target.gdb" })
            {
                IFeatureWorkspace store = MigrationStore(Path.Combine(dir, name));
                IFeatureClass definition = TestStore.Create(Path.Combine(dir, name + ".heliports"), "Heliports:point:MAPID,client_key,MasterOID=i").OpenFeatureClass("Heliports");
                store.CreateFeatureClass("Heliports", definition.Fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
                master = TestStore.Add(store, "Heliports", TestStore.Point(5, 5), "MAPID", "MASTER", "client_key", "H1");
                TestStore.Add(store, "Heliports", TestStore.Point(5, 5), "MAPID", "ENR-1", "client_key", "H1", "MasterOID", master);
                TestStore.Add(store, "CartoFeatureCreateLUT", null, "MapID", "ENR-1", "FeatureClassName", "Heliports");
            }

            object[] listed;
            RunWizard(dir, new[] { "Heliports" }, new[] { "ENR-1" }, out listed);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { "MAPID=ENR-1,MasterOID=" + master },
                StoreAndDialogTestSupport.Rows(TestStore.Reopen(Path.Combine(dir, "target.gdb")), "Heliports", "MAPID <> 'MASTER'", "MAPID", "MasterOID"));
        }

        /// <summary>
        /// A chosen class without MAPID (Navaids here), first in the list, copies nothing and deletes nothing: the
        /// multi-navaids of another chart stay in the target.
        /// </summary>
        [Fact]
        public void AClassWithoutMapIDLeavesTheMultiNavaidsOfOtherCharts()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace source = MigrationStore(Path.Combine(dir, "source.gdb"), "Navaids:point:client_key");
            LinkNavaidSlots(source, "Navaids");
            TestStore.Add(source, "CartoFeatureCreateLUT", null, "MapID", "ENR-1", "FeatureClassName", "Airports");
            string targetPath = Path.Combine(dir, "target.gdb");
            IFeatureWorkspace target = MigrationStore(targetPath, "Navaids:point:client_key");
            LinkNavaidSlots(target, "Navaids");
            TestStore.Add(target, "MultiNavaids", TestStore.Point(5, 5), "MAPID", "ENR-2");

            object[] listed;
            RunWizard(dir, new[] { "Navaids" }, new[] { "ENR-1" }, out listed);

            Assert.Equal(new[] { "MAPID=ENR-2" }, StoreAndDialogTestSupport.Rows(TestStore.Reopen(targetPath), "MultiNavaids", null, "MAPID"));
        }

        /// <summary>An annotation class with a MAPID, related to the feature class by its FeatureID.</summary>
        private static void LinkedAnnotation(IFeatureWorkspace ws, string featureClass, string name)
        {
            IFeatureClass annotation = AnnotationConversionTests.CreateAnnotationClass(ws, name);
            IFieldEdit mapID = new FieldClass();
            mapID.Name_2 = "MAPID";
            mapID.Type_2 = esriFieldType.esriFieldTypeString;
            annotation.AddField(mapID);
            IFeatureClass origin = ws.OpenFeatureClass(featureClass);
            ws.CreateRelationshipClass(name + "_" + featureClass, origin, annotation, "Annotation", "Feature", esriRelCardinality.esriRelCardinalityOneToMany,
                esriRelNotification.esriRelNotificationForward, true, false, null, origin.OIDFieldName, "", "FeatureID", "");
            GdbStore.Save((IWorkspace)ws);
        }

        /// <summary>An annotation of the chart with the text, linked to the feature.</summary>
        private static void Annotation(IFeatureWorkspace ws, string className, string text, int feature, string chart)
        {
            ITextElement element = new TextElementClass { Text = text };
            ((IElement)element).Geometry = TestStore.Point(5, 5);
            IFeature anno = ws.OpenFeatureClass(className).CreateFeature();
            ((IAnnotationFeature)anno).Annotation = (IElement)element;
            anno.set_Value(anno.Fields.FindField("FeatureID"), feature);
            anno.set_Value(anno.Fields.FindField("MAPID"), chart);
            anno.Store();
            GdbStore.Save((IWorkspace)ws);
        }

        /// <summary>
        /// The chart's contour annotation is copied, relinked to the new contours; one whose contour is gone is copied
        /// too, unlinked, and the annotation after it is still copied.
        /// </summary>
        [Fact]
        public void ContourAnnotationWithoutItsContourIsCopiedWithTheRest()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace source = MigrationStore(Path.Combine(dir, "source.gdb"), "Contours:polyline:MAPID");
            LinkedAnnotation(source, "Contours", "Contour_anno");
            int contour = TestStore.Add(source, "Contours", TestStore.Line(5, 5, 6, 6), "MAPID", "ENR-1");
            Annotation(source, "Contour_anno", "ORPHAN", 99, "ENR-1");
            Annotation(source, "Contour_anno", "500", contour, "ENR-1");
            TestStore.Add(source, "CartoFeatureCreateLUT", null, "MapID", "ENR-1", "FeatureClassName", "Contours");
            string targetPath = Path.Combine(dir, "target.gdb");
            IFeatureWorkspace target = MigrationStore(targetPath, "Contours:polyline:MAPID");
            LinkedAnnotation(target, "Contours", "Contour_anno");

            object[] listed;
            RunWizard(dir, new[] { "Contours" }, new[] { "ENR-1" }, out listed);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(targetPath);
            int copied = saved.OpenFeatureClass("Contours").Search(null, false).NextFeature().OID;
            Assert.Equal(new[] { "TextString=500,FeatureID=" + copied, "TextString=ORPHAN,FeatureID=" },
                StoreAndDialogTestSupport.Rows(saved, "Contour_anno", null, "TextString", "FeatureID"));
        }

        /// <summary>
        /// The chart's multi-navaid is copied with the navaid class, its slot of the navaid relinked to the navaid's
        /// copy, its empty slots left empty (-9999).
        /// </summary>
        [Fact]
        public void AMultiNavaidsEmptySlotStaysEmpty()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace source = MigrationStore(Path.Combine(dir, "source.gdb"), "Navaids:point:MAPID");
            LinkNavaidSlots(source, "Navaids");
            int navaid = TestStore.Add(source, "Navaids", TestStore.Point(5, 5), "MAPID", "ENR-1");
            TestStore.Add(source, "MultiNavaids", TestStore.Point(5, 5), "MAPID", "ENR-1", "N_1_OID", navaid, "N_2_OID", -9999, "N_3_OID", -9999, "N_4_OID", -9999, "N_5_OID", -9999);
            TestStore.Add(source, "CartoFeatureCreateLUT", null, "MapID", "ENR-1", "FeatureClassName", "Navaids");
            string targetPath = Path.Combine(dir, "target.gdb");
            IFeatureWorkspace target = MigrationStore(targetPath, "Navaids:point:MAPID");
            LinkNavaidSlots(target, "Navaids");
            TestStore.Add(target, "Navaids", TestStore.Point(1, 1), "MAPID", "ENR-2");

            object[] listed;
            RunWizard(dir, new[] { "Navaids" }, new[] { "ENR-1" }, out listed);

            IFeatureWorkspace saved = TestStore.Reopen(targetPath);
            int copied = saved.OpenFeatureClass("Navaids").Search(new QueryFilterClass { WhereClause = "MAPID = 'ENR-1'" }, false).NextFeature().OID;
            Assert.Equal(new[] { "MAPID=ENR-1,N_1_OID=" + copied + ",N_2_OID=-9999" }, StoreAndDialogTestSupport.Rows(saved, "MultiNavaids", null, "MAPID", "N_1_OID", "N_2_OID"));
        }
    }
}
