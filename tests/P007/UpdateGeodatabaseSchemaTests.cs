/*
 * Tests the UpdateGeodatabaseSchema program by building a new file geodatabase per test with
 * Target, optionally seeded with objects that partly match the schema. Each test runs Compare, and
 * usually Update, on the program's form or directly on its model, then checks the report text, the
 * model's difference lists and the store. Every call into the program goes through Run, whose
 * timer closes and records windows other than the form, so an error message box cannot hang a test
 * and m_dialogs lists their captions. Some tests write altered copies of the schema XML into the
 * test folder to reach the error and attributed-relationship paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using UpdateGeodatabaseSchema;
using Xunit;

namespace Tests.P007
{
    /// <summary>
    /// UpdateGeodatabaseSchema: its start (S7), compare and report (J7.1), update (J7.2), and the
    /// compare rules they rest on, on Data/TransportSchema.xml and target stores made here.
    /// </summary>
    public class UpdateGeodatabaseSchemaTests : IDisposable
    {
        /// <summary>
        /// SourceFolder is called with no argument, so CallerFilePath gives this source file's path
        /// and the schema is read from beside the test source rather than from the run folder.
        /// </summary>
        private static readonly string Schema = Path.Combine(SourceFolder(), "Data", "TransportSchema.xml");
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder and its own
        /// empty m_dialogs list.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p007_" + Guid.NewGuid().ToString("N"));
        // Windows other than the program's form that opened during a test (error message boxes).
        private readonly List<string> m_dialogs = new List<string>();

        private static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
        {
            return Path.GetDirectoryName(file);
        }

        public UpdateGeodatabaseSchemaTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Deletion is recursive; an IOException is ignored, leaving the folder behind rather
            // than failing a test that passed.
            try { Directory.Delete(m_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Sets only the name and type; every other field property keeps its default.
        /// </summary>
        private static IFieldEdit Field(string name, esriFieldType type)
        {
            IFieldEdit f = new FieldClass();
            f.Name = name;
            f.Type = type;
            return f;
        }

        /// <summary>
        /// Every field set starts with an OBJECTID field, so callers pass only the fields after it.
        /// </summary>
        private static IFields Fields(params IField[] fields)
        {
            IFieldsEdit f = new FieldsClass();
            f.AddField(Field("OBJECTID", esriFieldType.esriFieldTypeOID));
            foreach (IField field in fields) f.AddField(field);
            return (IFields)f;
        }

        /// <summary>
        /// The geometry field is named SHAPE, matching the shape field name passed to
        /// CreateFeatureClass in these tests.
        /// </summary>
        private static IField Shape(esriGeometryType type, ISpatialReference sr)
        {
            IGeometryDefEdit g = new GeometryDefClass();
            g.GeometryType = type;
            g.SpatialReference = sr;
            IFieldEdit f = Field("SHAPE", esriFieldType.esriFieldTypeGeometry);
            f.GeometryDef = g;
            return f;
        }

        /// <summary>A target file geodatabase holding a point feature class (whose spatial reference
        /// the update takes) and whatever <paramref name="fill"/> adds.</summary>
        private IWorkspace Target(Action<IFeatureWorkspace, ISpatialReference> fill = null)
        {
            // The file name is always target.gdb, but m_dir is unique per test, so stores never
            // meet.
            string path = Path.Combine(m_dir, "target.gdb");
            IWorkspace ws = GdbStore.Open(path);
            ISpatialReference sr = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            IFeatureWorkspace fws = (IFeatureWorkspace)ws;
            // The Existing point class is created before fill runs, so every target holds it
            // whatever else is seeded.
            fws.CreateFeatureClass("Existing", Fields(Shape(esriGeometryType.esriGeometryPoint, sr)), null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            // fill gets the same WGS 1984 reference, so seeded feature datasets and classes share
            // it with Existing.
            if (fill != null) fill(fws, sr);
            GdbStore.Save(ws);
            return ws;
        }

        /// <summary>
        /// codesAndNames alternate code and name, e.g. (1, "Highway") adds code 1 named Highway;
        /// names must be strings, and an odd count reads past the array and throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static ICodedValueDomain CodedDomain(string name, esriFieldType type, params object[] codesAndNames)
        {
            ICodedValueDomain d = new CodedValueDomainClass();
            ((IDomain)d).Name = name;
            ((IDomain)d).FieldType = type;
            for (int i = 0; i < codesAndNames.Length; i += 2) d.AddCode(codesAndNames[i], (string)codesAndNames[i + 1]);
            return d;
        }

        /// <summary>Runs an action with a timer that closes (and records) any message box it opens,
        /// so an error path cannot block the test.</summary>
        private void Run(Action action)
        {
            // Forms open before the action, and the program's own form, are left alone; only
            // windows that appear during the action are closed.
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            using (Timer timer = new Timer { Interval = 200 })
            {
                // Timer ticks are handled only while a message loop runs, such as a message box's
                // own modal loop, which is when they are needed.
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f is FormUpdateGeodatabaseModel || before.Contains(f)) continue;
                        m_dialogs.Add(f.Text);
                        f.Close();
                    }
                };
                timer.Start();
                // The action runs synchronously inside the using block; the timer is disposed as
                // soon as it returns.
                action();
            }
        }

        /// <summary>
        /// Log and report files are named after name in the test folder; if Compare writes no
        /// report, ReadAllText throws FileNotFoundException.
        /// </summary>
        private string Compare(FormUpdateGeodatabaseModel form, IWorkspace ws, string name)
        {
            string report = Path.Combine(m_dir, name + ".txt");
            Run(() => form.Compare(ws, Schema, Path.Combine(m_dir, name + ".log"), report));
            return File.ReadAllText(report);
        }

        [Fact]
        public void StartShowsTheLicenceMessageAndEnds()
        {
            // The program's entry point is invoked through reflection with no arguments, inside
            // Run so the message it shows is closed.
            MethodInfo main = typeof(FormUpdateGeodatabaseModel).Assembly.EntryPoint;
            Run(() => main.Invoke(null, null));

            // Exactly one window, with the program's caption, appeared and was closed, and no
            // program form stays open, so the start ended after that message.
            Assert.Equal(new[] { "Update Geodatabase Schema" }, m_dialogs);
            Assert.Empty(Application.OpenForms.OfType<FormUpdateGeodatabaseModel>());
        }

        [Fact]
        public void CompareWritesTheReportOfWhatTheTargetLacks()
        {
            IWorkspace ws = Target();
            using (FormUpdateGeodatabaseModel form = new FormUpdateGeodatabaseModel())
            {
                string report = Compare(form, ws, "report");

                Assert.Empty(m_dialogs);
                Assert.True(form.Model.CompareComplete);
                Assert.Contains("Input Database: " + ws.PathName, report);
                // The base target holds only Existing, so each schema object is expected to be
                // reported as missing.
                Assert.Contains("Feature Dataset - Missing - Transport", report);
                Assert.Contains("Feature Class - Missing - Roads", report);
                Assert.Contains("Table - Missing - Signs", report);
                Assert.Contains("Relationship Class - Missing - RoadsHaveSigns", report);
                Assert.Contains("Domain - Missing - RoadType", report);
                Assert.Contains("Domain - Missing - Lanes", report);
                // The heading, its dashed line and a blank line must precede the text exactly,
                // with the platform's line breaks, and the section reports no differences.
                Assert.Contains("Field and Subtype Difference " + Environment.NewLine + "--------------------------------------" + Environment.NewLine + Environment.NewLine + "No detected differences.", report);
                Assert.Contains("#####", report);
            }
        }

        [Fact]
        public void UpdateAddsWhatIsMissingSoASecondCompareFindsNothing()
        {
            IWorkspace ws = Target();
            using (FormUpdateGeodatabaseModel form = new FormUpdateGeodatabaseModel())
            {
                // Compare must run before UpdateTarget, which works from the comparison's result;
                // this first report is not checked.
                Compare(form, ws, "report1");
                Run(form.UpdateTarget);
                Assert.Empty(m_dialogs);

                // The store file holds the result: read it again from disk.
                GdbStore.Forget(ws.PathName);
                IWorkspace reopened = GdbStore.Open(ws.PathName);
                IFeatureWorkspace fws = (IFeatureWorkspace)reopened;
                IFeatureClass roads = fws.OpenFeatureClass("Roads");
                Assert.Equal("Transport", roads.FeatureDataset.Name);
                Assert.Equal(esriGeometryType.esriGeometryPolyline, roads.ShapeType);
                Assert.Equal("RoadType", roads.Fields.get_Field(roads.FindField("ROADTYPE")).Domain.Name);
                ISubtypes subtypes = (ISubtypes)roads;
                Assert.Equal("ROADTYPE", subtypes.SubtypeFieldName);
                Assert.Equal("Highway", subtypes.get_SubtypeName(1));
                Assert.Equal("Lanes", subtypes.get_Domain(1, "LANES").Name);
                // Subtype 1, Highway, gets a LANES default of 4, while the class's default subtype
                // code is 2.
                Assert.Equal(4, subtypes.get_DefaultValue(1, "LANES"));
                Assert.Equal(2, subtypes.DefaultSubtypeCode);
                ITable signs = fws.OpenTable("Signs");
                Assert.Equal(esriFieldType.esriFieldTypeGlobalID, signs.Fields.get_Field(signs.FindField("GlobalID")).Type);
                IRelationshipClass rel = fws.OpenRelationshipClass("RoadsHaveSigns");
                Assert.Equal(esriRelCardinality.esriRelCardinalityOneToMany, rel.Cardinality);
                Assert.Equal("ROAD_ID", rel.OriginForeignKey);
                IRelationshipRule rule = (IRelationshipRule)rel.RelationshipRules.Next();
                Assert.Equal(roads.ObjectClassID, rule.OriginClassID);
                Assert.Equal(((IObjectClass)signs).ObjectClassID, rule.DestinationClassID);
                // The destination maximum cardinality of 5 comes from the schema's relationship
                // rule.
                Assert.Equal(5, rule.DestinationMaximumCardinality);
                IRangeDomain lanes = (IRangeDomain)((IWorkspaceDomains)reopened).get_DomainByName("Lanes");
                Assert.Equal(8, lanes.MaxValue);

                string second = Compare(form, reopened, "report2");
                Assert.DoesNotContain("Missing", second);
                Assert.DoesNotContain("Difference -", second);
                // Splitting on the sentence gives one more piece than matches, so exactly three
                // sections must each report no differences.
                Assert.Equal(3, second.Split(new[] { "No detected differences." }, StringSplitOptions.None).Length - 1);
            }
        }

        [Fact]
        public void AMissingDomainCodeIsReportedAndAdded()
        {
            // The seeded RoadType domain holds only code 1; the schema's code 2, Street, is what
            // the comparison should find missing.
            IWorkspace ws = Target((fws, sr) => ((IWorkspaceDomains)fws).AddDomain((IDomain)CodedDomain("RoadType", esriFieldType.esriFieldTypeSmallInteger, 1, "Highway")));
            // The model is used without the form; each model test sets the log file before
            // Compare.
            UpdateGeodatabaseModel model = new UpdateGeodatabaseModel { TargetWorkspace = ws, InputSchema = Schema };
            model.Log.SetLogfile(Path.Combine(m_dir, "log.txt"));
            Run(model.Compare);

            Assert.Contains("Domain RoadType Code Missing from Input Database ----- 2", model.MissingDomainStringList);
            // RoadType exists in the target, so it is only a code difference and must not be in
            // the list of missing domains.
            Assert.DoesNotContain(model.MissingDomainList, d => d.DomainName == "RoadType");

            Run(model.Update);
            Assert.Empty(m_dialogs);
            ICodedValueDomain roadType = (ICodedValueDomain)((IWorkspaceDomains)ws).get_DomainByName("RoadType");
            Assert.Equal(2, roadType.CodeCount);
            // The domain is of SmallInteger type, so the added code comes back as a short, 2, at
            // index 1 after the existing code.
            Assert.Equal((short)2, roadType.get_Value(1));
            Assert.Equal("Street", roadType.get_Name(1));
        }

        [Fact]
        public void AFieldTypeDifferenceIsReportedAndTheFieldLeftAsItIs()
        {
            // Signs is seeded with TEXT as an integer, where the schema has a string, and without
            // the GlobalID field.
            IWorkspace ws = Target((fws, sr) => fws.CreateTable("Signs", Fields(Field("ROAD_ID", esriFieldType.esriFieldTypeInteger), Field("TEXT", esriFieldType.esriFieldTypeInteger)), null, null, ""));
            UpdateGeodatabaseModel model = new UpdateGeodatabaseModel { TargetWorkspace = ws, InputSchema = Schema };
            model.Log.SetLogfile(Path.Combine(m_dir, "log.txt"));
            Run(model.Compare);

            Assert.Contains("Table - Difference - Signs", model.MissingSchemaObjectStringList);
            // Single throws unless exactly one entry starts with "Table  Signs" (two spaces), so
            // one field report per table is expected.
            string fields = model.MissingFieldStringList.Single(s => s.StartsWith("Table  Signs"));
            Assert.Contains("Fields Missing ---GlobalID", fields);
            Assert.Contains("TEXT: Schema type is esriFieldTypeString while target is esriFieldTypeInteger.", fields);

            Run(model.Update);
            Assert.Empty(m_dialogs);
            ITable signs = ((IFeatureWorkspace)ws).OpenTable("Signs");
            // Update adds the missing GlobalID field but leaves the differing TEXT type unchanged.
            Assert.Equal(esriFieldType.esriFieldTypeInteger, signs.Fields.get_Field(signs.FindField("TEXT")).Type);
            Assert.True(signs.FindField("GlobalID") >= 0);
        }

        [Fact]
        public void ARelationshipRuleDifferenceIsReported()
        {
            IWorkspace ws = Target((fws, sr) =>
            {
                IFeatureClass roads = fws.CreateFeatureDataset("Transport", sr).CreateFeatureClass("Roads",
                    Fields(Shape(esriGeometryType.esriGeometryPolyline, sr), Field("ROADTYPE", esriFieldType.esriFieldTypeSmallInteger)), null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
                ((ISubtypes)roads).SubtypeFieldName = "ROADTYPE";
                ((ISubtypes)roads).AddSubtype(1, "Highway");
                ITable signs = fws.CreateTable("Signs", Fields(Field("ROAD_ID", esriFieldType.esriFieldTypeInteger)), null, null, "");
                IRelationshipClass rel = fws.CreateRelationshipClass("RoadsHaveSigns", roads, (IObjectClass)signs, "Signs", "Road",
                    esriRelCardinality.esriRelCardinalityOneToMany, esriRelNotification.esriRelNotificationNone, false, false, null, "OBJECTID", "", "ROAD_ID", "");
                // Rule 7 differs from the schema only in its destination maximum cardinality, 3
                // against the schema's 5.
                IRelationshipRule rule = new RelationshipRuleClass
                {
                    ID = 7, OriginClassID = roads.ObjectClassID, OriginSubtypeCode = 1, OriginMaximumCardinality = 1,
                    DestinationClassID = ((IObjectClass)signs).ObjectClassID, DestinationMaximumCardinality = 3
                };
                rel.AddRelationshipRule(rule);
            });
            UpdateGeodatabaseModel model = new UpdateGeodatabaseModel { TargetWorkspace = ws, InputSchema = Schema };
            model.Log.SetLogfile(Path.Combine(m_dir, "log.txt"));
            Run(model.Compare);

            Assert.Empty(m_dialogs);
            string difference = model.MissingSchemaObjectStringList.Single(s => s.StartsWith("Relationship Class - Difference - RoadsHaveSigns"));
            Assert.Contains("differing relationship rule: rule ID 7 schema destination maximum cardinality is 5 while target is 3", difference);
            // No mention of the origin side may appear, so matching origin values must not be
            // reported as differing.
            Assert.DoesNotContain("origin", difference);
        }

        [Fact]
        public void ARelationshipClassWhoseOriginClassIsMissingIsReportedAsAnError()
        {
            string schema = Path.Combine(m_dir, "noorigin.xml");
            // The origin class is renamed to Rivers, which the comparison does not find among the
            // schema's classes or the target's.
            string xml = File.ReadAllText(Schema).Replace("<OriginClassNames xsi:type=\"esri:Names\"><Name>Roads</Name>", "<OriginClassNames xsi:type=\"esri:Names\"><Name>Rivers</Name>");
            // Singleline makes the dot match line breaks, and the lazy pattern ends at the first
            // closing tag, so the rules block is removed whole.
            File.WriteAllText(schema, System.Text.RegularExpressions.Regex.Replace(xml, "<RelationshipRules .*?</RelationshipRules>", "", System.Text.RegularExpressions.RegexOptions.Singleline));
            IWorkspace ws = Target();
            UpdateGeodatabaseModel model = new UpdateGeodatabaseModel { TargetWorkspace = ws, InputSchema = schema };
            model.Log.SetLogfile(Path.Combine(m_dir, "log.txt"));
            Run(model.Compare);

            Run(model.Update);
            // The error report ends with Application.Exit; its quit message is taken here, not by the next test's dialogs.
            Application.DoEvents();
            // The update's error path shows a single message box captioned Error!, which Run
            // closed.
            Assert.Equal(new[] { "Error!" }, m_dialogs);
        }

        [Fact]
        public void AnAttributedRelationshipClassDifferingInRuleAndFieldsIsUpdatedOnce()
        {
            string schema = Path.Combine(m_dir, "attributed.xml");
            // Each relationship class marked not attributed in the copy becomes attributed, with
            // one nullable integer field, SINCE.
            File.WriteAllText(schema, File.ReadAllText(Schema).Replace("<IsAttributed>false</IsAttributed>", "<IsAttributed>true</IsAttributed>"
                + "<Fields><FieldArray><Field><Name>SINCE</Name><Type>esriFieldTypeInteger</Type><IsNullable>true</IsNullable><Length>4</Length><Precision>0</Precision><Scale>0</Scale></Field></FieldArray></Fields>"));
            IWorkspace ws = Target((fws, sr) =>
            {
                IFeatureClass roads = fws.CreateFeatureDataset("Transport", sr).CreateFeatureClass("Roads",
                    Fields(Shape(esriGeometryType.esriGeometryPolyline, sr), Field("ROADTYPE", esriFieldType.esriFieldTypeSmallInteger)), null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
                ITable signs = fws.CreateTable("Signs", Fields(Field("ROAD_ID", esriFieldType.esriFieldTypeInteger)), null, null, "");
                // The target relationship class is created attributed but with no fields and no
                // rules, so it differs from the schema in both.
                fws.CreateRelationshipClass("RoadsHaveSigns", roads, (IObjectClass)signs, "Sign", "Road",
                    esriRelCardinality.esriRelCardinalityOneToMany, esriRelNotification.esriRelNotificationNone, false, true, null, "OBJECTID", "", "ROAD_ID", "");
            });
            UpdateGeodatabaseModel model = new UpdateGeodatabaseModel { TargetWorkspace = ws, InputSchema = schema };
            model.Log.SetLogfile(Path.Combine(m_dir, "log.txt"));
            Run(model.Compare);

            // One difference entry holds both the rule and the field differences, so the class is
            // updated once.
            Assert.Single(model.DifferenceRelationshipClassList);
            Run(model.Update);
            Assert.Empty(m_dialogs);
            // The attributed relationship class is read as a table, and the SINCE field must now
            // be found in it.
            Assert.True(((ITable)((IFeatureWorkspace)ws).OpenRelationshipClass("RoadsHaveSigns")).FindField("SINCE") >= 0);
        }
    }
}
