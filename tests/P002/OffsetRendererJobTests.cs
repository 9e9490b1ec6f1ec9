/*
 * Tests a point offset renderer against a small file geodatabase in World Mercator, drawn on a
 * host map held at 1:500,000. MakeStore builds the navaid and airport classes and their three
 * points, and MakeMap puts both classes on the focus map of a new document. Offset reads back the
 * offset text stored for one airport. The first test draws the airports, checks the written shift
 * and where the cached drawing lands, then draws again from the stored field. The second test
 * drives the property page, then round-trips the settings through a memory stream.
 */
using System;
using System.IO;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.StandIn;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.40 point offset renderer: drawn on a map at 1:500,000, it moves an airport that sits near a navaid away
    /// from it and writes the shift (page centimetres) to the offset field; its property page edits its settings,
    /// which it saves with the document and loads back.
    /// </summary>
    public class OffsetRendererJobTests
    {
        /// <summary>
        /// Scale used by MakeMap; every expected shift depends on it, since 1 cm of page stands for
        /// 5,000 m of ground at 1:500,000.
        /// </summary>
        private const double Scale = 500000;

        /// <summary>Navaids and airports in World Mercator (metres): airport 1 lies 1000 m east of a navaid, airport 2
        /// far from any.</summary>
        private static IFeatureWorkspace MakeStore()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "offsets.gdb");
            GdbStore.Forget(path);
            IFeatureWorkspace workspace = (IFeatureWorkspace)GdbStore.Open(path);
            // Both classes and the map share this projected system, so the coordinates below are
            // metres and convert to page centimetres through Scale alone.
            ISpatialReference mercator = new SpatialReferenceEnvironmentClass().CreateProjectedCoordinateSystem((int)esriSRProjCSType.esriSRProjCS_World_Mercator);
            CreatePointClass(workspace, "NAVAIDS", mercator, "IDENT", "wpt_nav_flg");
            CreatePointClass(workspace, "Airports", mercator, "IDENT", "offset", "Angle");
            // Navaid ABC, with wpt_nav_flg 1, sits at (1,000,000, 5,000,000). KABC is 1,000 m east
            // of it. KXYZ is 30,000 m east and 20,000 m north, and is expected to stay unmoved.
            AddPoint(workspace, "NAVAIDS", mercator, 1000000, 5000000, "IDENT", "ABC", "wpt_nav_flg", 1);
            AddPoint(workspace, "Airports", mercator, 1001000, 5000000, "IDENT", "KABC");
            AddPoint(workspace, "Airports", mercator, 1030000, 5020000, "IDENT", "KXYZ");
            return workspace;
        }

        private static void CreatePointClass(IFeatureWorkspace workspace, string name, ISpatialReference spatialReference, params string[] names)
        {
            IFieldsEdit fields = new FieldsClass();
            fields.AddField(Field("OBJECTID", esriFieldType.esriFieldTypeOID));
            // Field types are chosen by name: wpt_nav_flg becomes an integer, Angle a double, and
            // any other name a 50-character string, so IDENT and offset hold text.
            foreach (string field in names)
                fields.AddField(Field(field, field == "wpt_nav_flg" ? esriFieldType.esriFieldTypeInteger : field == "Angle" ? esriFieldType.esriFieldTypeDouble : esriFieldType.esriFieldTypeString));
            IGeometryDefEdit geometryDef = new GeometryDefClass();
            geometryDef.GeometryType_2 = esriGeometryType.esriGeometryPoint;
            geometryDef.SpatialReference_2 = spatialReference;
            IFieldEdit shape = Field("SHAPE", esriFieldType.esriFieldTypeGeometry);
            shape.GeometryDef_2 = geometryDef;
            fields.AddField(shape);
            workspace.CreateFeatureClass(name, (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
        }

        private static IFieldEdit Field(string name, esriFieldType type)
        {
            IFieldEdit field = new FieldClass();
            field.Name_2 = name;
            field.Type_2 = type;
            if (type == esriFieldType.esriFieldTypeString)
                field.Length_2 = 50;
            return field;
        }

        /// <summary>
        /// Adds one point feature; values alternate field name and value, for example "IDENT",
        /// "KABC", and are passed on unchanged to TestStore.Add.
        /// </summary>
        private static void AddPoint(IFeatureWorkspace workspace, string name, ISpatialReference spatialReference, double x, double y, params object[] values)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = spatialReference;
            TestStore.Add(workspace, name, point, values);
        }

        /// <summary>The document as the host keeps it: the navaids and airports on a projected map at 1:500,000.</summary>
        private static IMap MakeMap(IFeatureWorkspace workspace)
        {
            ApplicationClass app = new ApplicationClass("offsets.mxd");
            IMxDocument document = (IMxDocument)app.Document;
            IMap map = document.FocusMap;
            // The map takes the Airports class's spatial reference, so map units are the same
            // metres as the data.
            map.SpatialReference = ((IGeoDataset)workspace.OpenFeatureClass("Airports")).SpatialReference;
            foreach (string name in new[] { "NAVAIDS", "Airports" })
            {
                FeatureLayerClass layer = new FeatureLayerClass();
                layer.FeatureClass = workspace.OpenFeatureClass(name);
                layer.Name = name;
                map.AddLayer(layer);
            }
            IEnvelope extent = new EnvelopeClass();
            // This 80 km by 60 km extent holds all three points.
            extent.PutCoords(980000, 4980000, 1060000, 5040000);
            ((IActiveView)map).Extent = extent;
            // Scale is set after the extent so that the draw runs at 1:500,000, the scale at which
            // the expected page-centimetre shifts are worked out.
            map.MapScale = Scale;
            return map;
        }

        /// <summary>
        /// Returns the offset value of the first airport whose IDENT equals ident, as text; ident
        /// goes into the where clause as is, so it must hold no quote.
        /// </summary>
        private static string Offset(IFeatureWorkspace workspace, string ident)
        {
            IFeatureClass airports = workspace.OpenFeatureClass("Airports");
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = "IDENT = '" + ident + "'";
            IFeature airport = airports.Search(filter, false).NextFeature();
            return Convert.ToString(airport.get_Value(airport.Fields.FindField("offset")));
        }

        [Fact]
        public void AnAirportNearANavaidIsMovedOffItAndItsShiftWritten()
        {
            IFeatureWorkspace workspace = MakeStore();
            IMap map = MakeMap(workspace);
            // Cleared first so that the later null check sees only exceptions raised during this
            // test.
            ESRI.Production.Engine.ExceptionHandler.Clear();

            OffsetRenderer renderer = new OffsetRenderer();
            // The renderer is built with no layer, yet it must already name NAVAIDS as its fixed
            // layer, which it can only take from the open map.
            Assert.Equal("NAVAIDS", renderer.FixedLayer.Name);
            renderer.ResetFeatureCache();
            renderer.UpdateOffsetField = true;
            IFeatureClass airports = workspace.OpenFeatureClass("Airports");
            Assert.True(renderer.CanRender(airports, ((IActiveView)map).ScreenDisplay));
            renderer.Draw(airports.Search(null, false), esriDrawPhase.esriDPGeography, ((IActiveView)map).ScreenDisplay, null);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The airport is put 0.35 cm of the page (1750 m) from the navaid, on its own side: 750 m further east
            Assert.Equal("0.15, 0", Offset(workspace, "KABC"));
            // KXYZ lies about 36 km from ABC (30 km east, 20 km north), so zeros are expected in
            // its field.
            Assert.Equal("0, 0", Offset(workspace, "KXYZ"));
            IEnvelope around = new EnvelopeClass();
            // The box spans x 1,001,500 to 1,002,000, around the shifted KABC at 1,001,000 + 750 =
            // 1,001,750. It leaves out the unshifted place at 1,001,000, so exactly one cached
            // drawing must fall inside.
            around.PutCoords(1001500, 4999000, 1002000, 5001000);
            Assert.Single(renderer.QueryDrawCache(around));

            // A later draw takes the written shift from the field
            renderer.ResetFeatureCache();
            // Once the cache is emptied, the field is the only source of the shift, so the drawing
            // must land in the same box again.
            renderer.Draw(airports.Search(null, false), esriDrawPhase.esriDPGeography, ((IActiveView)map).ScreenDisplay, null);
            Assert.Single(renderer.QueryDrawCache(around));
        }

        [Fact]
        public void ThePropertyPageEditsTheSettingsWhichTheRendererSavesAndLoads()
        {
            IFeatureWorkspace workspace = MakeStore();
            IMap map = MakeMap(workspace);
            ESRI.Production.Engine.ExceptionHandler.Clear();
            OffsetRenderer renderer = new OffsetRenderer();
            IMxDocument document = (IMxDocument)ApplicationClass.Current.Document;
            // The page is opened on the airports layer's renderer
            for (int i = 0; i < map.LayerCount; i++)
                if (map.get_Layer(i).Name == "Airports")
                    ((ContentsViewClass)document.CurrentContentsView).SelectedItem = map.get_Layer(i);

            OffsetPropertyPage page = new OffsetPropertyPage();
            // CanEdit must accept an OffsetRenderer before the page is hosted in the form.
            Assert.True(page.CanEdit(renderer));
            using (ParentForm form = new ParentForm())
            {
                form.Initialize(renderer);
                // The page shows the renderer's navaid layer (it works on a clone of the renderer)
                Assert.Equal("NAVAIDS", ((ObjectComboBoxItem)((System.Windows.Forms.ComboBox)form.Controls.Find("cboNavaids", true)[0]).SelectedItem).Text);
                ((System.Windows.Forms.TextBox)form.Controls.Find("txtOffset", true)[0]).Text = "0.5";
                ((System.Windows.Forms.TextBox)form.Controls.Find("txtCoicidentalRadius", true)[0]).Text = "0.1";
                // Apply brings the typed 0.5 and 0.1 back to the renderer as doubles; the offset
                // field and navaid layer stay as they were.
                form.Apply(renderer);
            }
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(0.5, renderer.OffsetDistance);
            Assert.Equal(0.1, renderer.CoincidentalSearchDistance);
            Assert.Equal("offset", renderer.OffsetField);
            Assert.Equal("NAVAIDS", renderer.FixedLayer.Name);

            MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
            renderer.Save(stream, 1);
            // These values are changed after Save so that the loaded copy can only get 0.5 and
            // "offset" from the stream.
            renderer.OffsetDistance = 2;
            renderer.OffsetField = "other";
            // Rewound because Save leaves the position at the end of what it wrote.
            stream.Stream.Position = 0;
            OffsetRenderer loaded = new OffsetRenderer();
            loaded.Load(stream);
            Assert.Equal(0.5, loaded.OffsetDistance);
            Assert.Equal(0.1, loaded.CoincidentalSearchDistance);
            // 0.25 is never set in this test, so it is whatever value the renderer wrote for its
            // own search distance.
            Assert.Equal(0.25, loaded.OffsetSearchDistance);
            Assert.Equal("offset", loaded.OffsetField);
            Assert.Equal("Angle", loaded.RotationField);
            Assert.Same(map, loaded.Map);
            Assert.Equal("NAVAIDS", ((IDataset)loaded.FixedLayer.FeatureClass).Name);
            Assert.Equal(1, loaded.LegendGroupCount);
            // Position equal to Length shows that Load read exactly the bytes Save wrote.
            Assert.Equal(stream.Stream.Length, stream.Stream.Position);
        }
    }
}
